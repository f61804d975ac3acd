/*
 * Sums this map's star levels for levels 1 to 7 once at start and shows them out of 21 in a Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TotalStarInMap : MonoBehaviour
{
    public int Map;

    void Start()
    {
        int total = 0;
        for (int i = 1; i < 8; i++)
        {
            total += GameData.GetStarLevel(Map, i);
        }
        
        GetComponent<Text>().text = total + "/21";
    }

    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Splash screen that loads the Home scene after a fixed 2-second delay.
/// </summary>
public class Intro : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Invoke finds LoadHome by its name as a string, so renaming the method breaks this call
        // without a compile error.
        Invoke("LoadHome", 2.0f);
    }

    private void LoadHome()
    {
        SceneManager.LoadScene("Home");
    }
    // Update is called once per frame
    void Update()
    {

    }
}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loading scene that starts loading the "Main" scene asynchronously as soon as it opens.
/// </summary>
public class Loading : MonoBehaviour {
    private AsyncOperation load;
    public Text txtprocess;
	// Use this for initialization
	void Start () {
        load = SceneManager.LoadSceneAsync("Main");
    }
	
	// Update is called once per frame
	void Update () {
        if (!load.isDone)
        {
            // The progress value is read but not shown; the text stays a fixed message.
            float process = load.progress;
            txtprocess.text = "Game is loading.Please wait...";
            
        }
    }
}

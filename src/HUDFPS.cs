/*
 * Shows the average frame rate over each updateInterval seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class HUDFPS : MonoBehaviour {

	public Text txtFPS;
	public float updateInterval = 0.5f;
	float accum;
	int frames;
	float timeleft;
	void Start () {
		timeleft = updateInterval;
	}

	void Update () {
		timeleft -= Time.deltaTime;
		// Adds each frame's rate scaled by timeScale. At timeScale 1, 30 frames of 1/60 s sum to
		// 1800, which gives 60.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		if(timeleft <= 0.0) {
			float fps = accum / frames;
			txtFPS.text = "FPS: " + fps;
			txtFPS.color = Color.red;
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}

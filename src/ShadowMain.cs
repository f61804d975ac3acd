using Spine.Unity;
using UnityEngine;

/// <summary>
/// Draws the Spine skeleton fully black so it serves as the character's shadow.
/// </summary>
public class ShadowMain : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	    GetComponent<SkeletonAnimation>().skeleton.SetColor(Color.black);
	}
	
}

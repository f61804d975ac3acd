/*
 * Moves the object right at one unit per second every frame while IsMove holds.
 */
using MoreMountains.CorgiEngine;
using UnityEngine;

public class Fish3 : MonoBehaviour
{
	private bool IsMove = true;

	private void Start()
	{
	}

	private void Update()
	{
		if (IsMove)
		{
			transform.position += Vector3.right * Time.deltaTime;
		}
	}
}

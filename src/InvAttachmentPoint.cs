using UnityEngine;

/// <summary>
/// A simple script attached to objects that's meant to house objects indicating equipped items.
/// Whenever an item is equipped, its model will be instantiated and parented to the appropriate
/// attachment point.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to the attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again returns the existing model without instantiating a new
		// one.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// The old model is removed before any new one. Passing null just clears the point.
			if (mChild != null) Destroy(mChild);

			// Use the model as a prefab
			if (mPrefab != null)
			{
				Transform t = transform;

				// Instante the model
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;

				// Child the model to this container
				Transform ct = mChild.transform;
				ct.parent = t;
				// Reset after parenting, so the model sits on the point, matches its rotation and
				// takes on the container's scale.
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}

using UnityEngine;

/// <summary>
/// Attachment point used with the paper doll system. If you create a paper doll and want to add things like gloves, helmets, swords, etc,
/// these points will be used to parent the attachments to.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;	// Prefab currently being instantiated
	GameObject mChild;	// Instantiated child game object

	/// <summary>
	/// Attach the specified prefab to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the same prefab again returns the existing child without instantiating another.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Only one attachment exists at a time, so the old child goes first; passing null just
			// clears the point.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				var t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				var ct = mChild.transform;
				ct.parent = t;
				// Resets the local transform so the child sits exactly on the point, whatever the
				// prefab's own offset or scale.
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}

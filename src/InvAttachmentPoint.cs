using UnityEngine;

/// <summary>
/// An empty game object that represents a point of attachment. For example, the hand of a character.
/// You can attach items to this by specifying their prefab. The script will take care of adding and removing them.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach an instance of the specified prefab to this attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Attaching the same prefab again does nothing and returns the current child. Passing null
		// only removes it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Destroy is deferred until the end of the frame.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation);
				Transform ct = mChild.transform;
				ct.parent = t;
				// The local transform is reset after parenting so the child sits exactly on the
				// point.
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}

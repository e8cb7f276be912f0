using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Remembers where a UI transform lived so it can be lifted above another element and later put
/// back exactly.
/// </summary>
public class UIArrangeElement {

	public Transform transform;
	public Transform originalParent;
	public int originalSiblingIndex;
	public Transform transformBelow;

	public UIArrangeElement (Transform transform, Transform transformBelow) {
		this.transform = transform;
		originalParent = transform.parent;
		originalSiblingIndex = this.transform.GetSiblingIndex();
		this.transformBelow = transformBelow;
	}

	/// <summary>
	/// The index is read before reparenting, so the element lands directly above transformBelow
	/// among its new siblings.
	/// </summary>
	public void BringToFront () {
		int belowSiblingIndex = transformBelow.GetSiblingIndex();
		transform.SetParent(transformBelow.parent, true);
		transform.SetSiblingIndex(belowSiblingIndex + 1);
	}

	public void Reset () {
		transform.SetParent(originalParent);
		transform.SetSiblingIndex(originalSiblingIndex);
	}
}

/// <summary>
/// One entry per transform; the first BringToFront call fixes the original parent and index used by
/// every later Reset, and each call sets the element to sit above.
/// </summary>
public static class UIArranger {

	private static Dictionary<Transform, UIArrangeElement> elements = new Dictionary<Transform, UIArrangeElement>();

	public static void BringToFront (Transform transform, Transform transformBelow) {
		if (!elements.ContainsKey(transform)) {
			elements.Add(transform, new UIArrangeElement(transform, transformBelow));
		}
		elements[transform].transformBelow = transformBelow;
		elements[transform].BringToFront();
	}

	/// <summary>
	/// Throws if BringToFront was never called for this transform.
	/// </summary>
	public static void Reset (Transform transform) {
		elements[transform].Reset();
	}
}

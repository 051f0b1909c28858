using UnityEngine;

public class PopupTutoArrow : Popup {
	public UILabel label;
	public Transform arrow;
	public Vector3 thisPos;

	/// <summary>
	/// Places the arrow with its text at pos; an inverse arrow is flipped.
	/// </summary>
	public void SetArrow(string desc, Vector3 pos, bool isInverse) {
		label.text = desc;
		thisPos = pos;
		this.transform.localPosition = pos;
		arrow.localScale = new Vector3(isInverse ? -1 : 1, 1, 1);
	}
}

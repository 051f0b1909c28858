using UnityEngine;

/// <summary>
/// Base of every pop-up. Close takes it off UIManager's stack only when it is the current pop-up,
/// so loading screens and untracked pop-ups close without touching the stack.
/// </summary>
public class Popup : MonoBehaviour {
	public virtual void Awake() {
	}

	public virtual void Start() {
	}

	public virtual void Close() {
		if(UIManager.Instance.GetCurrentPopup() == this.gameObject) {
			UIManager.Instance.ClosePopup(this);
		}
		Destroy(this.gameObject);
	}
}

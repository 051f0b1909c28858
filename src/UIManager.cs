/*
 * Keeps one persistent popup layer that opens prefab-based popups, loading overlays and tutorial
 * arrows under its own transform, and gates input to the underlying page while they are shown.
 * Each Open method loads a prefab from Resources and instantiates it as a child of this object.
 * Most Open methods also make it the tracked current popup. Some first hide the previous popup and
 * push it onto a stack, which ClosePopup pops to bring it back. Whenever popup state changes,
 * PageActive and PopupActive switch the event masks of the page's and this layer's UI cameras, so
 * only the visible layer receives clicks. The same current-popup and stack state is read by the
 * loading overlay and by the pause handling of the driving level.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class UIManager : MonoBehaviour {
	/// <summary>
	/// Cached singleton; filled lazily by Instance rather than in Awake.
	/// </summary>
	private static UIManager instance;
	/// <summary>
	/// Camera for this popup layer; PopupActive switches its event receiver mask between 2048 and
	/// 0.
	/// </summary>
	public UICamera uiCam;

	/// <summary>
	/// Prefabs loaded once in Awake and reused on every open; OpenLoading and OpenLoadingSmall skip
	/// instantiation if the matching load returned null.
	/// </summary>
	private GameObject loadingObject;
	private GameObject loadingSmallObject;
	/// <summary>
	/// Live loading overlay instance, non-null only while one is shown; both loading openers return
	/// early while it is set, so at most one overlay exists.
	/// </summary>
	private GameObject loadingOnStage;
	private GameObject tutoArrowObject;
	/// <summary>
	/// Popup now in front and receiving input; null means no popup is tracked, which PageActive and
	/// ClosePopup use to decide whether the page gets input back.
	/// </summary>
	private GameObject currentPopup;
	/// <summary>
	/// Stack of hidden popups, with the last element being the most recently hidden one; ClosePopup
	/// reactivates from the end.
	/// </summary>
	private List<GameObject> tempPopup = new List<GameObject>();
	/// <summary>
	/// Arrows currently shown, in creation order; CloseArrowIndex addresses them by position in
	/// this list.
	/// </summary>
	private List<PopupTutoArrow> currentTutoArrow = new List<PopupTutoArrow>();

	public UITexture playServiceTexture;

	/// <summary>
	/// Returns an instance found in the scene, or else one created from the Resources prefab, and
	/// marks it to survive scene loads; later calls reuse the cached field until the object is
	/// destroyed.
	/// </summary>
	public static UIManager Instance {
		get {
			if(instance == null) {
				instance = FindObjectOfType(typeof(UIManager)) as UIManager;
				
				if(instance == null) {
					GameObject newObject = Instantiate(Resources.Load("Prefabs/UIManager")) as GameObject;
					newObject.name = "UIManager";
					instance = newObject.GetComponent<UIManager>();
				}
				
				DontDestroyOnLoad(instance);
			}
			
			return instance;
		}
	}

	public void Init() {
	}

	/// <summary>
	/// Prefab loads happen here so they are ready before any Open call made after this object
	/// wakes.
	/// </summary>
	void Awake() {
		this.loadingObject = Resources.Load("Prefabs/Popup/Loading") as GameObject;
		this.loadingSmallObject = Resources.Load("Prefabs/Popup/Loading_small") as GameObject;
		this.tutoArrowObject = Resources.Load("Prefabs/Popup/tuto_arrow") as GameObject;
	}

	void Start() {
		GameManager.Instance.PlayRandomBGM();
	}

	/// <summary>
	/// When true, shows the texture, waits 3 seconds, fades its alpha to 0 over 1 second and then
	/// destroys it. When false it is destroyed at once.
	/// </summary>
	public void ShowRequireUpdate(bool isRequire) {
		if(isRequire) {
			playServiceTexture.gameObject.SetActive(true);
			HOTween.To(playServiceTexture, 1, new TweenParms().Prop("alpha", 0f).Delay(3).OnComplete(DestroyPlayServiceTexture));
		} else {
			DestroyPlayServiceTexture();
		}
	}

	/// <summary>
	/// Also the tween's completion callback; the null check covers a texture already destroyed by
	/// an earlier call.
	/// </summary>
	void DestroyPlayServiceTexture() {
		if(playServiceTexture != null) {
			Destroy(playServiceTexture.gameObject);
		}
	}

	/// <summary>
	/// Searches only the hidden stack, not currentPopup, and removes just the first match found
	/// from the bottom of the stack; a visible job-select popup is left alone.
	/// </summary>
	public void CloseSelectJobPopup() {
		GameObject temp = null;
		for(int i = 0; i < tempPopup.Count; i++) {
			if(tempPopup[i].GetComponent<PopupJobSelect>() != null) {
				temp = tempPopup[i];
				break;
			}
		}

		if(temp != null) {
			tempPopup.Remove(temp);
			Destroy(temp);
		}
	}

	/// <summary>
	/// Same search as CloseSelectJobPopup, keyed on the PopupDailyBonus component; only the first
	/// hidden match is destroyed.
	/// </summary>
	public void CloseDailyBonusPopup() {
		GameObject temp = null;
		for(int i = 0; i < tempPopup.Count; i++) {
			if(tempPopup[i].GetComponent<PopupDailyBonus>() != null) {
				temp = tempPopup[i];
				break;
			}
		}

		if(temp != null) {
			tempPopup.Remove(temp);
			Destroy(temp);
		}
	}

	/// <summary>
	/// Removes every tutorial arrow and disables input on both the page and the popup layer, so the
	/// overlay blocks all clicks until CloseLoading runs.
	/// </summary>
	public void OpenLoading() {
		if(this.loadingOnStage != null) {
			return;
		}

		// The list is created with the field, so this call always runs; CloseTutoArrow itself
		// returns when the list is empty.
		if(currentTutoArrow != null) {
			this.CloseTutoArrow();
		}

		if(this.loadingObject) {
			PageActive(false);
			PopupActive(false);

			// The prefab asset's scale is set to this object's scale before copying. The copy's
			// local scale is then forced to one after parenting.
			this.loadingObject.transform.localScale = this.transform.localScale;
			this.loadingOnStage = Instantiate(this.loadingObject) as GameObject;
			this.loadingOnStage.transform.parent = this.transform;
			this.loadingOnStage.transform.localScale = Vector3.one;
			this.loadingOnStage.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Popup input is always re-enabled, but page input comes back only when no popup is current
	/// and none is hidden. For example, with a message still open the page stays locked.
	/// </summary>
	public void CloseLoading() {
		PopupActive(true);
		
		if(this.loadingOnStage) {
			// The overlay is closed through its Popup component rather than destroyed here;
			// clearing the field lets the next OpenLoading proceed.
			this.loadingOnStage.GetComponent<Popup>().Close();
			this.loadingOnStage = null;
		}

		if(this.currentPopup == null && this.tempPopup.Count == 0) {
			PageActive(true);
		}
	}

	/// <summary>
	/// Same as OpenLoading but with the small overlay; both share loadingOnStage, so either one
	/// blocks the other.
	/// </summary>
	public void OpenLoadingSmall() {
		if(this.loadingOnStage != null) {
			return;
		}
		
		if(currentTutoArrow != null) {
			this.CloseTutoArrow();
		}

		if(this.loadingSmallObject) {
			PageActive(false);
			PopupActive(false);
			
			this.loadingSmallObject.transform.localScale = this.transform.localScale;
			this.loadingOnStage = Instantiate(this.loadingSmallObject) as GameObject;
			this.loadingOnStage.transform.parent = this.transform;
			this.loadingOnStage.transform.localScale = Vector3.one;
			this.loadingOnStage.transform.localPosition = Vector3.zero;
		}
	}

	/// <summary>
	/// Enabling input also turns the banner off. Disabling leaves the banner untouched.
	/// </summary>
	public void PageActive(bool active) {
		if(active) {
			GameManager.Instance.BannerOff();
		}

		// How the page is gated depends on the current level; any level not listed here is left
		// unchanged.
		switch(GameManager.Instance.currentLevel) {
		case CustomLevel.MAIN:
			if(MainManager.Instance != null) {
				MainManager.Instance.SetActive(active);
			}
			break;
		case CustomLevel.DRIVE:
			if(DriveManager.Instance != null) {
				// Even when asked to enable, the mask stays 0 while a popup is current, so the
				// driving UI cannot take clicks behind a popup.
				DriveManager.Instance.uiCam.GetComponent<UICamera>().eventReceiverMask = (active && this.currentPopup == null ? 1024 : 0);
			}
			break;
		case CustomLevel.SPLASH:
			// The splash camera is found by hierarchy, as the first child of the object named "UI
			// Root (2D)"; the call fails with an exception if that object is absent.
			GameObject.Find("UI Root (2D)").transform.GetChild(0).GetComponent<UICamera>().eventReceiverMask = (active && this.currentPopup == null ? 1024 : 0);
			break;
		}
	}

	/// <summary>
	/// Only this layer's camera is switched; 0 makes it ignore all layers.
	/// </summary>
	public void PopupActive(bool active) {
		uiCam.eventReceiverMask = (active ? 2048 : 0);
	}

	/// <summary>
	/// Fire-and-forget message: it is not stored in currentPopup or the stack, so ClosePopupAll and
	/// ClosePopup do not touch it.
	/// </summary>
	public void OpenSmallMessage(string message) {
		GameObject prefab = Resources.Load("Prefabs/Popup/message_small") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		GameObject smallMessage = Instantiate(prefab) as GameObject;
		smallMessage.transform.parent = this.transform;
		smallMessage.transform.localScale = Vector3.one;
		smallMessage.transform.localPosition = new Vector3(0, 0, -10);
		
		// Restores the shared prefab asset to unit scale after the copy is made.
		prefab.transform.localScale = Vector3.one;
		
		smallMessage.GetComponent<PopupMessageSmall>().SetMessage(message);
	}

	/// <summary>
	/// Convenience overloads fill the missing arguments with PopupType.MESSAGE, null callbacks and
	/// empty button labels.
	/// </summary>
	public void OpenMessage(string message) {
		OpenMessage(message, PopupType.MESSAGE, null, null, string.Empty, string.Empty);
	}
	public void OpenMessage(string message, MessageConfirmCallback callback) {
		OpenMessage(message, PopupType.MESSAGE, callback, null, string.Empty, string.Empty);
	}
	public void OpenMessage(string message, PopupType popupType, MessageConfirmCallback callback) {
		OpenMessage(message, popupType, callback, null, string.Empty, string.Empty);
	}
	public void OpenMessage(string message, PopupType popupType, MessageConfirmCallback callback, MessageConfirmCallback callback2) {
		OpenMessage(message, popupType, callback, callback2, string.Empty, string.Empty);
	}
	/// <summary>
	/// Page input is disabled before the duplicate check, so even a call that returns early leaves
	/// the page locked.
	/// </summary>
	public void OpenMessage(string message, PopupType popupType, MessageConfirmCallback callback, MessageConfirmCallback callback2, string btn1Label, string btn2Label) {
		PageActive(false);

		if(this.currentPopup != null) {
			// A message whose text equals the one already shown is not opened twice; any other
			// current popup is hidden and pushed so it reappears when this message closes.
			if(this.currentPopup.GetComponent<PopupMessage>() != null && this.currentPopup.GetComponent<PopupMessage>().messageLabel.text == message) {
				return;
			}

			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
		}

		GameObject messagePopup = Resources.Load("Prefabs/Popup/message") as GameObject;
		messagePopup.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(messagePopup) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);

		messagePopup.transform.localScale = Vector3.one;
		this.currentPopup.GetComponent<PopupMessage>().SetMessage(message, popupType, callback, callback2, btn1Label, btn2Label);
	}

	/// <summary>
	/// Standard stacking open: hide and push the current popup, then make the new instance current.
	/// Closing it with ClosePopup brings the previous one back.
	/// </summary>
	public void OpenRanking() {
		PageActive(false);

		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject rankingPopup = Resources.Load("Prefabs/Popup/ranking") as GameObject;
		rankingPopup.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(rankingPopup) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		rankingPopup.transform.localScale = Vector3.one;
	}

	public void OpenPromotion() {
		PageActive(false);

		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/promotion") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenDailyBonus() {
		PageActive(false);
		
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/daily_bonus") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenStartItem() {
		PageActive(false);
		
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/start_item") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenShop(ShopItemType shopType) {
		PageActive(false);
		
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/shop") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		prefab.transform.localScale = Vector3.one;

		// The shop popup is told which item type to show only after it has been instantiated and
		// parented.
		this.currentPopup.GetComponent<PopupShop>().OpenShop(shopType);
	}

	public void OpenCarInfo(CarData data) {
		PageActive(false);
		
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/car_info") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		prefab.transform.localScale = Vector3.one;

		this.currentPopup.GetComponent<PopupCarInfo>().SetData(data);
	}

	public void OpenCarShop(CarData data) {
		PageActive(false);
		
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/car_shop") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		prefab.transform.localScale = Vector3.one;
		
		this.currentPopup.GetComponent<PopupCarShop>().SetData(data);
	}

	public void OpenNewRecord() {
		PageActive(false);
		
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/share") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenNewRanking(int rank) {
		PageActive(false);
		
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
			this.currentPopup = null;
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/share") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = new Vector3(0, 0, -10);
		
		prefab.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Unlike the other openers, the result popup never takes over a visible popup. If one is
	/// current, the result is pushed hidden onto the stack and shows when ClosePopup reaches it;
	/// otherwise it becomes current.
	/// </summary>
	public void OpenResult(int currentRecord) {
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/result") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		GameObject popup = Instantiate(prefab) as GameObject;
		popup.transform.parent = this.transform;
		popup.transform.localScale = Vector3.one;
		popup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
		popup.GetComponent<PopupResult>().SetData(currentRecord);

		if(this.currentPopup != null) {
			this.tempPopup.Add(popup);
			popup.SetActive(false);
		} else {
			this.currentPopup = popup;
		}
	}

	/// <summary>
	/// Pushes the current popup but does not clear the field first; it is overwritten by the new
	/// instance right after, so the effect matches the other stacking openers.
	/// </summary>
	public void OpenMail() {
		PageActive(false);
		
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
		}
		
		GameObject prefab = Resources.Load("Prefabs/Popup/mail") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Does not hide or push an existing popup; currentPopup is simply replaced, so the earlier
	/// object stays in the scene but is no longer tracked.
	/// </summary>
	public void OpenStageInfo(int stage) {
		PageActive(false);

		GameObject prefab = Resources.Load("Prefabs/Popup/mission_main") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenPlayerLicense(UserData data) {
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/license") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;

		this.currentPopup.GetComponent<PopupLicense>().SetData(data);
	}

	/// <summary>
	/// Gives callers the tracked popup, or null when none is current.
	/// </summary>
	public GameObject GetCurrentPopup() {
		return this.currentPopup;
	}

	/// <summary>
	/// Destroys every hidden and current popup but does not call PageActive, so page input stays as
	/// it was until something re-enables it.
	/// </summary>
	public void ClosePopupAll() {
		for(int i = 0; i<this.tempPopup.Count; i++) {
			Destroy(this.tempPopup[i]);
		}
		
		this.tempPopup.Clear();
		
		if(this.currentPopup != null) {
			Destroy(this.currentPopup);
			this.currentPopup = null;
		}
	}

	/// <summary>
	/// With a non-empty stack, the top popup becomes current and visible again whichever popup is
	/// passed. Only with an empty stack is the argument checked, and current is cleared if it
	/// matches. Example: current B over stack [A]; closing B makes A current and empties the stack,
	/// and closing A then clears current. A null argument with an empty stack throws.
	/// </summary>
	public void ClosePopup(Popup popup) {
		if(this.tempPopup != null && this.tempPopup.Count > 0) {
			this.currentPopup = this.tempPopup[this.tempPopup.Count - 1];
			if(this.currentPopup != null) {
				this.currentPopup.SetActive(true);
			}

			this.tempPopup.RemoveAt(this.tempPopup.Count - 1);
		} else {
			if(popup.gameObject == this.currentPopup) {
				this.currentPopup = null;
			}
		}

		// Page input returns only when nothing is current; the driving level is also unpaused at
		// that point if it was paused.
		PageActive(this.currentPopup == null);

		if(this.currentPopup == null) {
			if(GameManager.Instance.currentLevel == CustomLevel.DRIVE) {
				if(DriveManager.Instance.isPause) {
					DriveManager.Instance.Pause(false);
				}
			}
		}
	}

	/// <summary>
	/// Refused while any popup is current, so this popup is never stacked over another one.
	/// </summary>
	public void OpenMissionGame() {
		if(this.currentPopup != null) {
			return;
		}

		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/select_friends") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenResumeGame() {
		if(this.currentPopup != null) {
			return;
		}

		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/resume") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Replaces currentPopup without stacking. Page input is disabled after creation, and with
	/// false the mask is 0 regardless of order.
	/// </summary>
	public void OpenTutorialControl() {
		GameObject prefab = Resources.Load("Prefabs/Popup/tutorial_control") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;

		PageActive(false);
	}

	public void OpenTutorial() {
		GameObject prefab = Resources.Load("Prefabs/Popup/tutorial") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
		
		PageActive(false);
	}

	public void OpenTutorialCollision(int index) {
		GameObject prefab = Resources.Load("Prefabs/Popup/tutorial_collision") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
		
		PageActive(false);

		// The collision index is passed once the popup exists.
		this.currentPopup.GetComponent<PopupTutorialCollision>().SetIndex(index);
	}

	public void OpenPause() {
		if(this.currentPopup != null) {
			return;
		}

		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/pause") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Hides and pushes any current popup before opening, so the previous one returns on close; the
	/// flag argument is not passed to the popup.
	/// </summary>
	public void OpenSettingLocale(bool isLocale) {
		if(this.currentPopup != null) {
			this.currentPopup.SetActive(false);
			this.tempPopup.Add(this.currentPopup);
		}

		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/setting_locale") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;

		this.currentPopup.GetComponent<PopupSettingLocale>().SetFlag();
	}

	public void OpenSettings() {
		if(this.currentPopup != null) {
			return;
		}
		
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/settings") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// Shorthand for a non-inverted arrow.
	/// </summary>
	public void SetTutoArrow(string desc, Vector3 pos) {
		SetTutoArrow(desc, pos, false);
	}
	/// <summary>
	/// Skips creating an arrow when one already has exactly the same position (Vector3.Equals
	/// compares components exactly) and the same label text. desc must be non-null once any arrow
	/// exists, since Equals is called on it.
	/// </summary>
	public void SetTutoArrow(string desc, Vector3 pos, bool isInverse) {
		GameManager.DebugLog("SetTutoArrow   " + desc + "//" + pos);
		
		if(this.currentTutoArrow.Count > 0) {
			bool isSame = false;
			for(int i = 0; i < currentTutoArrow.Count; i++) {
				GameManager.DebugLog(i + " || " + currentTutoArrow[i].thisPos + " || " + pos);
				if(currentTutoArrow[i].thisPos.Equals(pos) && desc.Equals(currentTutoArrow[i].label.text)) {
					GameManager.DebugLog("!!!!!!!!!!!!!!!!!!!!!!");
					isSame = true;
					break;
				}
			}
			
			if(isSame) {
				return;
			}
		}
		
		// The arrow prefab's scale is not adjusted beforehand, unlike the popup prefabs.
		GameObject arrow = Instantiate(this.tutoArrowObject) as GameObject;
		arrow.transform.parent = this.transform;
		arrow.transform.localScale = Vector3.one;
		arrow.transform.localPosition = Vector3.zero;

		PopupTutoArrow temp = arrow.GetComponent<PopupTutoArrow>();
		// Only arrows carrying PopupTutoArrow are tracked; an instance without it stays in the
		// scene and is not removed by CloseTutoArrow.
		if(temp != null) {
			this.currentTutoArrow.Add(temp);
			temp.SetArrow(desc, pos, isInverse);
		}
	}

	/// <summary>
	/// Destroys every tracked arrow and empties the list so later SetTutoArrow duplicate checks
	/// start fresh.
	/// </summary>
	public void CloseTutoArrow() {
		if(currentTutoArrow.Count < 1) {
			return;
		}
		
		for(int i = 0; i < currentTutoArrow.Count; i++) {
			Destroy(this.currentTutoArrow[i].gameObject);
		}
		
		currentTutoArrow.Clear();
	}

	/// <summary>
	/// Removes one arrow by list position and shifts later ones down. For example, with arrows [a,
	/// b, c], closing index 0 leaves [b, c] with b at index 0. A negative index throws from the
	/// indexer.
	/// </summary>
	public void CloseArrowIndex(int index) {
		GameManager.DebugLog(currentTutoArrow.Count);
		if(currentTutoArrow.Count > index) {
			GameObject temp = this.currentTutoArrow[index].gameObject;

			this.currentTutoArrow.RemoveAt(index);

			GameManager.DebugLog(temp);
			Destroy(temp);
		}
	}

	/// <summary>
	/// The current popup is destroyed rather than stacked, and the stack is left as is. The title
	/// comes from Prefabs/title and is handed to GameManager as its title.
	/// </summary>
	public void OpenTitle() {
		if(this.currentPopup != null) {
			Destroy(this.currentPopup);
			this.currentPopup = null;
		}

		PageActive(false);
		
		GameObject titlePopup = Resources.Load("Prefabs/title") as GameObject;
		titlePopup.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(titlePopup) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		titlePopup.transform.localScale = Vector3.one;

		GameManager.Instance.title = this.currentPopup.GetComponent<TitleManager>();
	}

	/// <summary>
	/// Same prefab as OpenViewType, but this path stacks over the current popup and sets select
	/// mode. The view path refuses to open while a popup is current.
	/// </summary>
	public void OpenSelectType() {
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
		}
		
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/select_job") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;

		this.currentPopup.GetComponent<PopupJobSelect>().SetSelect();
	}

	public void OpenViewType() {
		if(this.currentPopup != null) {
			return;
		}

		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/select_job") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
		
		this.currentPopup.GetComponent<PopupJobSelect>().SetView();
	}

	/// <summary>
	/// Stacking open: the current popup is hidden and pushed before the notice replaces it.
	/// </summary>
	public void OpenNotice() {
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
		}
		
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/notice") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenSelectLanguage() {
		if(this.currentPopup != null) {
			this.tempPopup.Add(this.currentPopup);
			this.currentPopup.SetActive(false);
		}
		
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/setting_language") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// These last openers replace currentPopup without stacking or hiding, so an existing popup
	/// stays visible but untracked.
	/// </summary>
	public void OpenControlSelect() {
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/control") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenBonus() {
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/bonus") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenFreeCoin() {
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/cross_promotion") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}

	public void OpenTerms() {
		PageActive(false);
		
		GameObject prefab = Resources.Load("Prefabs/Popup/terms") as GameObject;
		prefab.transform.localScale = this.transform.localScale;
		this.currentPopup = Instantiate(prefab) as GameObject;
		this.currentPopup.transform.parent = this.transform;
		this.currentPopup.transform.localScale = Vector3.one;
		this.currentPopup.transform.localPosition = Vector3.zero;
		prefab.transform.localScale = Vector3.one;
	}
}

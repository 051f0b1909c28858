/*
 * Runs the options popup: sound, effect and push toggles saved in PlayerPrefs, a language cycle, a
 * flag picker, a tilt-sensitivity stepper and a three-page carousel for choosing the control type.
 * Awake wires the carousel callback and fills the labels, then schedules InitControl 0.1 seconds
 * later. InitControl centers the saved control page and turns on isInit, after which centering a
 * page also writes GameManager.controlType. The sensitivity is held in currentSensi while the
 * popup is open and is written back only in Close.
 */
using UnityEngine;

public class PopupSettings : Popup {
	public GameObject bgmCheck;
	public GameObject effectCheck;
	public GameObject pushCheck;
	public UILabel bgmLabel;
	public UILabel effectLabel;
	public UILabel pushLabel;
	public UILabel optionTitleLabel;
	public UILabel versionLabel;
	public UILabel btnContactLabel;
	public UILabel btnLoginOutLabel;
	public UILabel controlLabel;
	public UILabel controlDescLabel;
	public Transform controlTiltingTransform;
	public Transform controlPadLeftTransform;
	public Transform controlPadRightTransform;
	public GameObject btnRightObj;
	public GameObject btnLeftObj;
	public UISprite dotSprite1;
	public UISprite dotSprite2;
	public UISprite dotSprite3;
	public UICenterOnChild grid;

	/// <summary>
	/// Stays false until InitControl runs, so carousel callbacks fired while the popup is still
	/// being laid out only change visuals and never overwrite the saved control type.
	/// </summary>
	private bool isInit = false;
	public GameObject googleLoginBtn;
	public GameObject gameCenterLoginBtn;
	
	
	public void GoogleLogin(){
		UIManager.Instance.OpenLoadingSmall();
		GPGSManager.Instance.ConnectService();
	}

	public override void Awake(){
		base.Awake();
		isInit = false;
		grid.onCenter = GridOnCenter;
		SetText();
		// The 0.1 second delay lets the grid exist before CenterOn is asked to move it; the banner
		// shown here is hidden again in Close.
		Invoke("InitControl",0.1f);
    GameManager.Instance.BannerOn();
	}
  /// <summary>
  /// Rebuilds every label and sprite from saved state; the sensitivity is read only while the popup
  /// is built, so a value not yet saved survives. OnEnable calls it and OnLanguage calls it
  /// again, so it must stay safe to repeat.
  /// </summary>
  public void SetText(){
    // The Google sign-in button shows only while the Play connection is not yet connected.
    googleLoginBtn.SetActive (GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED);
		
		if(gameCenterLoginBtn != null)
		{
			gameCenterLoginBtn.SetActive(false);
		}
		
		// GetInt returns 0 for a missing key, so BGM and effects show unchecked until they are
		// first toggled on.
		bgmCheck.SetActive(PlayerPrefs.GetInt("SettingBGM")==1);
		effectCheck.SetActive(PlayerPrefs.GetInt("SettingEffect")==1);
		// Push notifications, unlike the sound settings, default to on by writing 1 the first
		// time.
		if(!PlayerPrefs.HasKey("SettingNotification")){
			PlayerPrefs.SetInt("SettingNotification",1);
		}
		pushCheck.SetActive(PlayerPrefs.GetInt("SettingNotification")==1);
		btnContactLabel.text = GameManager.Instance.GetTextKey("option_ask");
		bgmLabel.text = GameManager.Instance.GetTextKey("option_bgm");
		effectLabel.text = GameManager.Instance.GetTextKey("option_effect");
		pushLabel.text = GameManager.Instance.GetTextKey("option_push");
		versionLabel.text = "Ver."+GameManager.Instance.version;
		languageLabel.text = GameManager.Instance.GetTextKey("option_language");
		flagLabel.text = GameManager.Instance.GetTextKey("option_flag");
		
		switch(GameManager.Instance.locale){
		case Locale.KR:
			languageSprite.spriteName = "ko_KR";
			break;
		case Locale.JP:
			languageSprite.spriteName = "ja_JP";
			break;
		case Locale.ID:
			languageSprite.spriteName = "language_ID";
			break;
		default:
			languageSprite.spriteName = "language_US";
			break;
		}
		// The stored flag number is cast to LocaleKey and the enum member's name is used as the
		// sprite name.
		flagSprite.spriteName = ((LocaleKey)GameManager.Instance.playerData.flag).ToString();
		
		// A control type other than these three leaves both control labels with their previous
		// text.
		switch(GameManager.Instance.controlType){
		case ControlType.TILTING:
			controlLabel.text = GameManager.Instance.GetTextKey("control_info_tilting");
			controlDescLabel.text = GameManager.Instance.GetTextKey("option_control_tilting");
			break;
		case ControlType.PAD_LEFT:
			controlLabel.text = GameManager.Instance.GetTextKey("control_info_touch_l");
			controlDescLabel.text = GameManager.Instance.GetTextKey("option_control_button");
			break;
		case ControlType.PAD_RIGHT:
			controlLabel.text = GameManager.Instance.GetTextKey("control_info_touch_r");
			controlDescLabel.text = GameManager.Instance.GetTextKey("option_control_button");
			break;
		}
		
		if(!isInit){
			currentSensi = GameManager.Instance.GetTiltingSensitive();
		}
		sensiLabel.text = currentSensi.ToString();
	}
	/// <summary>
	/// Sets isInit before centering, so the callback this centering can raise already stores the
	/// type.
	/// </summary>
	private void InitControl(){
		isInit = true;
		SetControl(GameManager.Instance.controlType);
	}
	/// <summary>
	/// Registered as the grid's onCenter callback in Awake. The pages run tilting, left pad, right
	/// pad: the left arrow hides on the first page, the right arrow on the last, and the matching
	/// page dot gets the selected sprite.
	/// </summary>
	private void GridOnCenter(GameObject centeredObject){
		if (centeredObject == controlTiltingTransform.gameObject) {
			controlLabel.text = GameManager.Instance.GetTextKey("control_info_tilting");
			btnLeftObj.SetActive (false);
			btnRightObj.SetActive (true);
			controlDescLabel.text = GameManager.Instance.GetTextKey ("option_control_tilting");
			
			dotSprite1.spriteName = "pagedots_select";
			dotSprite1.MakePixelPerfect ();
			
			dotSprite2.spriteName = "pagedots";
			dotSprite2.MakePixelPerfect ();
			
			dotSprite3.spriteName = "pagedots";
			dotSprite3.MakePixelPerfect ();
	
			if(isInit){
				GameManager.Instance.controlType = ControlType.TILTING;
			}
		}else if(centeredObject == controlPadLeftTransform.gameObject){
			controlLabel.text = GameManager.Instance.GetTextKey("control_info_touch_l");
			btnLeftObj.SetActive (true);
			btnRightObj.SetActive (true);
			controlDescLabel.text = GameManager.Instance.GetTextKey ("option_control_button");

			dotSprite1.spriteName = "pagedots";
			dotSprite1.MakePixelPerfect ();
			
			dotSprite2.spriteName = "pagedots_select";
			dotSprite2.MakePixelPerfect ();
			
			dotSprite3.spriteName = "pagedots";
			dotSprite3.MakePixelPerfect ();

			if(isInit){
				GameManager.Instance.controlType = ControlType.PAD_LEFT;
			}
		}else if(centeredObject == controlPadRightTransform.gameObject){
			controlLabel.text = GameManager.Instance.GetTextKey("control_info_touch_r");
			btnLeftObj.SetActive (true);
			btnRightObj.SetActive (false);
			controlDescLabel.text = GameManager.Instance.GetTextKey ("option_control_button");

			dotSprite1.spriteName = "pagedots";
			dotSprite1.MakePixelPerfect ();
			
			dotSprite2.spriteName = "pagedots";
			dotSprite2.MakePixelPerfect ();
			
			dotSprite3.spriteName = "pagedots_select";
			dotSprite3.MakePixelPerfect ();

			if(isInit){
				GameManager.Instance.controlType = ControlType.PAD_RIGHT;
			}
		}
	}
	
	/// <summary>
	/// A value outside the three known types matches no case and leaves the carousel where it is.
	/// </summary>
	private void SetControl(ControlType control){
		switch (control) {
		case ControlType.TILTING:
			grid.CenterOn (controlTiltingTransform);	
			break;
		case ControlType.PAD_LEFT:
			grid.CenterOn (controlPadLeftTransform);	
			break;
		case ControlType.PAD_RIGHT:
			grid.CenterOn (controlPadRightTransform);	
			break;
		}
	}
	/// <summary>
	/// Tints the object's "bg" child white or gray and shows its "selected" child only when
	/// enabled.
	/// </summary>
	private void SetControlObj(GameObject obj, bool isEnable){
		obj.transform.FindChild ("bg").GetComponent <UISprite>().color = isEnable ? Color.white : Color.gray;
		obj.transform.FindChild ("selected").gameObject.SetActive (isEnable);
	}
	/// <summary>
	/// Steps the control type by one in enum order; the new type is stored by GridOnCenter once the
	/// grid reports the centered page.
	/// </summary>
	public void OnControlLeft(){
		SetControl (GameManager.Instance.controlType - 1);
	}
	public void onControlRight(){
		SetControl (GameManager.Instance.controlType + 1);
	}
	public void onEffect(){
		// Flips the stored value: 0 becomes 1 and any other value becomes 0, then the checkmark is
		// redrawn from what was saved.
		PlayerPrefs.SetInt("SettingEffect",PlayerPrefs.GetInt("SettingEffect")==0 ? 1 : 0);
		effectCheck.SetActive(PlayerPrefs.GetInt("SettingEffect")==1);
		
	}
	public void onBGM(){
		PlayerPrefs.SetInt("SettingBGM",PlayerPrefs.GetInt("SettingBGM")==0 ? 1 : 0);
		bgmCheck.SetActive(PlayerPrefs.GetInt("SettingBGM")==1);
		// Runs after the new value is saved, so the mute state it applies matches the checkmark.
		GameManager.Instance.SetBGMMute();
	}
	public void onPush(){
		PlayerPrefs.SetInt("SettingNotification",PlayerPrefs.GetInt("SettingNotification")==0 ? 1 : 0);
		pushCheck.SetActive(PlayerPrefs.GetInt("SettingNotification")==1);
	}
	public void onMail(){
		Application.OpenURL("https://support.example/game");
	}
	
	public UILabel languageLabel;
	public UILabel flagLabel;
	public UISprite languageSprite;
	public UISprite flagSprite;
	
	public void OnLanguage(){
		// Cycles through the locales from EN to ID and then wraps to EN. Adding a locale means
		// changing the bound ID.
		Locale nextLocale = GameManager.Instance.locale < Locale.ID ? GameManager.Instance.locale + 1 : Locale.EN;
		GameManager.Instance.SetLanguage(nextLocale);
		// The chosen locale is saved as its enum integer under "SettingLocale".
		PlayerPrefs.SetInt("SettingLocale",(int)nextLocale);
		
		MainManager.Instance.UpdatePlayerInfo( );
		
		SetText();
	}
	public void OnFlag(){
		UIManager.Instance.OpenSettingLocale (false);
	}

	void OnEnable(){
		// Text is reloaded before SetText so the labels use the current language's strings.
		GameManager.Instance.LoadText();
		MainManager.Instance.UpdatePlayerInfo( );
		
		SetText();
	}


	public int currentSensi;
	public UILabel sensiLabel;

	/// <summary>
	/// currentSensi stays between 1 and sensiStepMax; at either bound the press does nothing.
	/// </summary>
	public void OnSensiUp(){
		if (currentSensi >= GameManager.Instance.sensiStepMax) {
			return;
		}
		currentSensi++;
		sensiLabel.text = currentSensi.ToString();
	}
		
	public void OnSensiDown(){
		if (currentSensi <= 1) {
			return;
		}
		currentSensi--;
		sensiLabel.text = currentSensi.ToString();
	}


	public override void Close ()
	{
    GameManager.Instance.BannerOff();
		base.Close ();
		// The sensitivity is saved after base.Close, so every path that closes the popup,
		// including TesetReset, keeps the stepped value.
		GameManager.Instance.SetTiltingSensitive (currentSensi);
	}

  /// <summary>
  /// Asks for confirmation; on confirm it closes the popup first, which saves sensitivity and hides
  /// the banner, and then calls TestResetPlayer.
  /// </summary>
  public void TesetReset(){
    UIManager.Instance.OpenMessage("really reset?",PopupType.MESSAGE_CONFIRM,()=>{
      Close();

      GameManager.Instance.TestResetPlayer();
    });
  }
	
}

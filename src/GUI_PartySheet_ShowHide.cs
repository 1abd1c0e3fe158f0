/*
 * Opens and closes the party sheet, which shows location, coins, fishing rank, arrows, play time
 * and two control settings next to the automap. A press runs DoShow or DoHide a quarter second
 * later, depending on the action field. Other code can call the same methods through the lazily
 * found Instance. Start caches the label and checkbox components from Core's objects, and
 * UpdatePartySheet writes through those caches, so it must not run before Start.
 */
using UnityEngine;

public class GUI_PartySheet_ShowHide : MonoBehaviour {
	
	public bool isShowing{get; set;}
	
	private static GUI_PartySheet_ShowHide _privateInstance;
	/// <summary>
	/// The first read searches the scene with FindObjectOfType and caches what it finds. If no such
	/// object exists, the property returns null and searches again on the next read.
	/// </summary>
	public static GUI_PartySheet_ShowHide Instance {
		get {
			if (_privateInstance == null) {
				_privateInstance = (GUI_PartySheet_ShowHide) FindObjectOfType(typeof(GUI_PartySheet_ShowHide));
			}
			return _privateInstance;
		}
	}
	
	/// <summary>
	/// Sets what a press does: Show opens the sheet, and any other value closes it.
	/// </summary>
	public Core.ElementAction action;
	private bool buttonEngaged = false;
	
	private UILabel UIPartySheetArrowsLabel;
	private UICheckbox UIPartySheetCheckboxReverseSwipes;
	private UICheckbox UIPartySheetCheckboxTraditionalControls;
	private UICheckbox UIPartySheetCheckboxOneTapPickup;
	private UILabel UIPartySheetCoinsLabel;
	private UILabel UIPartySheetFishingRankLabel;
	private UILabel UIPartySheetLocationLabel;
	private UILabel UIPartySheetPlaytimeLabel;
	
	/// <summary>
	/// These caches fill only here; each refresh reads from them.
	/// </summary>
	private void Start () {
		UIPartySheetLocationLabel = Core.instance.UIPartySheetLocationLabel.GetComponent<UILabel>();
		UIPartySheetCoinsLabel = Core.instance.UIPartySheetCoinsLabel.GetComponent<UILabel>();
		UIPartySheetFishingRankLabel = Core.instance.UIPartySheetFishingRankLabel.GetComponent<UILabel>();
		UIPartySheetArrowsLabel = Core.instance.UIPartySheetArrowsLabel.GetComponent<UILabel>();
		UIPartySheetPlaytimeLabel = Core.instance.UIPartySheetPlaytimeLabel.GetComponent<UILabel>();
		UIPartySheetCheckboxReverseSwipes = Core.instance.UIPartySheetCheckboxReverseSwipes.GetComponent<UICheckbox>();
		UIPartySheetCheckboxTraditionalControls = Core.instance.UIPartySheetCheckboxTraditionalControls.GetComponent<UICheckbox>();
	}

	public void UpdatePartySheet(){
		UIPartySheetLocationLabel.text = string.Format("[FFFFFF]Zone actuelle: [77FF00]{0}", Location.instance.location);
		UIPartySheetCoinsLabel.text = string.Format("[77FF00]Pièces d'or: [FFFFFF]{0}", Party.instance.coins);
		// The fishing rank is floored to a whole number and shown out of 100.
		UIPartySheetFishingRankLabel.text = string.Format("[77FF00]Habileté en pêche: [FFFFFF]{0}/100", Mathf.FloorToInt(Party.instance.fishingRank));
		UIPartySheetArrowsLabel.text = string.Format("[77FF00]Flèches: [FFFFFF]{0}", Party.instance.arrows);
		// Play time is shown as hours:minutes, with the minutes padded to two digits. For example,
		// 7 gives "00:07" and 45 gives "00:45". For 125, 125/60 floored is 2 and 125 % 60 is 5, so
		// it shows "2:05"; hours are never padded.
		if (Party.instance.playTimeMinutes <= 59) {
			if (Party.instance.playTimeMinutes <= 9) {
				UIPartySheetPlaytimeLabel.text = string.Format("[77FF00]Temps de jeu:[FFFFFF] 00:0{0}", Party.instance.playTimeMinutes);
			}
			else {
				UIPartySheetPlaytimeLabel.text = string.Format("[77FF00]Temps de jeu:[FFFFFF] 00:{0}", Party.instance.playTimeMinutes);
			}
		}
		else{
			if (Party.instance.playTimeMinutes % 60 <= 9) {
				UIPartySheetPlaytimeLabel.text = string.Format("[77FF00]Temps de jeu:[FFFFFF] {0}:0{1}", Mathf.FloorToInt(Party.instance.playTimeMinutes / 60), (Party.instance.playTimeMinutes % 60));
			}
			else {
				UIPartySheetPlaytimeLabel.text = string.Format("[77FF00]Temps de jeu:[FFFFFF] {0}:{1}", Mathf.FloorToInt(Party.instance.playTimeMinutes / 60), (Party.instance.playTimeMinutes % 60));
			}
		}
		// The checkboxes only mirror the stored settings; this method doesn't write them back.
		if (Party.instance.reversedTouchControls) {
			UIPartySheetCheckboxReverseSwipes.isChecked = true;
		}
		else {
			UIPartySheetCheckboxReverseSwipes.isChecked = false;
		}
		if (Party.instance.traditionalControls) {
			UIPartySheetCheckboxTraditionalControls.isChecked = true;
		}
		else {
			UIPartySheetCheckboxTraditionalControls.isChecked = false;
		}
	}

	private void OnPress(bool isDown){
		if (isDown && !buttonEngaged) {buttonEngaged = true; Invoke("PerformButtonAction", 0.25f);}
	}
	
	/// <summary>
	/// Movement, touch input and world interaction stay off until DoHide switches them back on, and
	/// the automap camera renders only while the sheet is open.
	/// </summary>
	public void DoShow(){
		Core.instance.movementEnabled = false;
		Core.instance.AutomapCamera.enabled = true;
		NGUITools.SetActive(Core.instance.UIPartySheetCollection, true);
		NGUITools.SetActive(Core.instance.UIPartySheetAutomap, true);
		NGUITools.SetActive(Core.instance.UICharacterSummaryCollection, false);
		NGUITools.SetActive(Core.instance.UIMovementCollection, false);
		TouchControl.instance.touchEnabled = false;
		// The sheet is refreshed on every open, so it shows current values each time it appears.
		UpdatePartySheet();
		Core.instance.worldInteractionEnabled = false;
		isShowing = true;
	}
	
	public void DoHide(){
		Core.instance.movementEnabled = true;
		Core.instance.AutomapCamera.enabled = false;
		NGUITools.SetActive(Core.instance.UIPartySheetCollection, false);
		NGUITools.SetActive(Core.instance.UIPartySheetAutomap, false);
		// Hiding also closes the quit confirmation panel, even though DoShow never opens it.
		NGUITools.SetActive(Core.instance.UIQuitYesNoCollection, false);
		NGUITools.SetActive(Core.instance.UICharacterSummaryCollection, true);
		NGUITools.SetActive(Core.instance.UIMovementCollection, true);
		TouchControl.instance.touchEnabled = true;
		// Reapplies the selected control scheme when play resumes.
		Location.instance.UpdateForSelectedControlScheme();
		Core.instance.worldInteractionEnabled = true;
		isShowing = false;
	}

	private void PerformButtonAction(){
		buttonEngaged = false;
		if (action == Core.ElementAction.Show) {DoShow();} else {DoHide();}
	}
	
}

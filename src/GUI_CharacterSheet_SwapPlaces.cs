/*
 * On each press, passes the viewed index and characterIndex to Swap on the party list, then moves
 * the sheet to characterIndex and redraws the portraits and the sheet.
 */
using UnityEngine;

public class GUI_CharacterSheet_SwapPlaces : MonoBehaviour
{
	public int characterIndex;
	
	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			// There is no debounce flag, so every press acts.
			this.Invoke("PerformButtonAction", 0f);
		}
	}
	
	private void PerformButtonAction()
	{
		Party.instance.Characters.Swap<Character>(Core.instance.characterSheetCharacterIndex, this.characterIndex);
		Core.instance.characterSheetCharacterIndex = this.characterIndex;
		PortraitInitiator.instance.SetPortraits();
		Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
	}
}

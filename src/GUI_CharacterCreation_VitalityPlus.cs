/*
 * Raises one party character's vitality by one per press during character creation. The cost in
 * pool points and an HP modifier are looked up from the rank the character would reach, and the
 * increase happens only if the pool covers the cost and vitality is below 18. After an increase,
 * HP is rebuilt from a profession base plus the modifier, MP is recalculated by Party, and the
 * four labels for that character's slot are refreshed. Start must have cached the label components
 * from Core before the first press.
 */
using UnityEngine;

public class GUI_CharacterCreation_VitalityPlus : MonoBehaviour
{
	/// <summary>
	/// Index into Party.instance.Characters. It also picks which of the four label groups is
	/// refreshed, and only 0 to 3 have labels.
	/// </summary>
	public int characterIndex;

	/// <summary>
	/// Set once in Start from the GameObjects Core holds. The digits 0 to 3 match characterIndex.
	/// </summary>
	private UILabel UICharacterCreation0HPLabel;
	private UILabel UICharacterCreation0MPLabel;
	private UILabel UICharacterCreation0PoolLabel;
	private UILabel UICharacterCreation0VitalityLabel;
	private UILabel UICharacterCreation1HPLabel;
	private UILabel UICharacterCreation1MPLabel;
	private UILabel UICharacterCreation1PoolLabel;
	private UILabel UICharacterCreation1VitalityLabel;
	private UILabel UICharacterCreation2HPLabel;
	private UILabel UICharacterCreation2MPLabel;
	private UILabel UICharacterCreation2PoolLabel;
	private UILabel UICharacterCreation2VitalityLabel;
	private UILabel UICharacterCreation3HPLabel;
	private UILabel UICharacterCreation3MPLabel;
	private UILabel UICharacterCreation3PoolLabel;
	private UILabel UICharacterCreation3VitalityLabel;
	private UILabel UICharacterCreationStatus;

	private void OnPress(bool isDown)
	{
	    // Only the press-down edge acts, and each one schedules a single increase attempt.
	    if (isDown)
	    {
	        Invoke("PerformButtonAction", 0f);
	    }
	}

	private void PerformButtonAction()
	{
		// The vitality description is shown on every press, even when the increase below is
		// refused.
		UICharacterCreationStatus.text = Core.instance.inGameText_vitalityDefinition;
	
		// Both values start at zero, so a rank outside 7 to 18 costs nothing and changes HP by
		// nothing.
		int vitalityCost = 0;
		int vitalityModifier = 0;
		// Rank is the vitality the character would have after this press. For example, vitality 11
		// gives rank 12, which costs 1 point and gives +1 HP.
		var vitalityRank = Party.instance.Characters[characterIndex].vitality+1;
		switch (vitalityRank)
		{
			// Rank 7 is free but lowers HP by 2. Costs then run 2, 1, 1, 1, 1, 1, 2, 2, 3, 3, 4
			// for ranks 8 to 18.
			case 7:
				vitalityModifier = -2;
			break;
			case 8:
				vitalityCost = 2;
				vitalityModifier = -1;
			break;
			case 9:
				vitalityCost = 1;
				vitalityModifier = -1;
			break;
			case 10:
				vitalityCost = 1;
				vitalityModifier = 0;
			break;
			case 11:
				vitalityCost = 1;
				vitalityModifier = 0;
			break;
			case 12:
				vitalityCost = 1;
				vitalityModifier = 1;
			break;
			case 13:
				vitalityCost = 1;
				vitalityModifier = 1;
			break;
			case 14:
				vitalityCost = 2;
				vitalityModifier = 2;
			break;
			case 15:
				vitalityCost = 2;
				vitalityModifier = 2;
			break;
			case 16:
				vitalityCost = 3;
				vitalityModifier = 3;
				break;
			case 17:
				vitalityCost = 3;
				vitalityModifier = 3;
				break;
			case 18:
				vitalityCost = 4;
				vitalityModifier = 4;
				break;
		}
		// The cap of 18 is checked on the current value, so 18 is the highest vitality reached.
		// For example, at vitality 15 the next rank 16 costs 3, so with 2 points left nothing
		// changes and no label updates.
		if(vitalityCost<=Party.instance.Characters[characterIndex].poolPointsRemaining && Party.instance.Characters[characterIndex].vitality<18)
		{
			Party.instance.Characters[characterIndex].vitality += 1;

			Party.instance.Characters[characterIndex].poolPointsRemaining -= vitalityCost;


            // HP total is set from a profession base (10 for Guerrier, 8 for Voleur and Shaman, 6
            // for Mage) plus the modifier, so a Mage reaching rank 14 gets 6 + 2 = 8. A null or
            // other profession keeps the previous total.
            string profession = Party.instance.Characters[characterIndex].profession;
            if (profession != null)
            {
                switch (profession)
                {
                case "Guerrier":
                        Party.instance.Characters[characterIndex].hpTotal = 10 + vitalityModifier;
                    break;
                case "Voleur":
                        Party.instance.Characters[characterIndex].hpTotal = 8 + vitalityModifier;
                    break;
                case "Mage":
                        Party.instance.Characters[characterIndex].hpTotal = 6 + vitalityModifier;
                    break;
                case "Shaman":
                        Party.instance.Characters[characterIndex].hpTotal = 8 + vitalityModifier;
                    break;
                }
            }
            // Remaining HP is reset to the new total on every increase, so any earlier difference
            // is lost.
            Party.instance.Characters[characterIndex].hpRemain = Party.instance.Characters[characterIndex].hpTotal;

			// MP total is recalculated by Party for this character after vitality has changed, and
			// the labels below read mpTotal.
			Party.instance.CalculateCharacterMPTotal(characterIndex, true);



			// Labels are written after all values change, so they show the new figures. The
			// bracketed hex codes are NGUI colour tags, green for the caption and white for the
			// value.
			switch (characterIndex)
			{
			case 0:
				UICharacterCreation0VitalityLabel.text = string.Format ("[77FF00]Vitalité: [FFFFFF]{0}", Party.instance.Characters[characterIndex].vitality);
				UICharacterCreation0PoolLabel.text = string.Format ("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
				UICharacterCreation0HPLabel.text = string.Format ("[77FF00]HP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].hpTotal);
				UICharacterCreation0MPLabel.text = string.Format ("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
				break;
			case 1:
				UICharacterCreation1VitalityLabel.text = string.Format ("[77FF00]Vitalité: [FFFFFF]{0}", Party.instance.Characters[characterIndex].vitality);
				UICharacterCreation1PoolLabel.text = string.Format ("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
				UICharacterCreation1HPLabel.text = string.Format ("[77FF00]HP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].hpTotal);
				UICharacterCreation1MPLabel.text = string.Format ("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
				break;
			case 2:
				UICharacterCreation2VitalityLabel.text = string.Format ("[77FF00]Vitalité: [FFFFFF]{0}", Party.instance.Characters[characterIndex].vitality);
				UICharacterCreation2PoolLabel.text = string.Format ("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
				UICharacterCreation2HPLabel.text = string.Format ("[77FF00]HP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].hpTotal);
				UICharacterCreation2MPLabel.text = string.Format ("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
				break;
			case 3:
				UICharacterCreation3VitalityLabel.text = string.Format ("[77FF00]Vitalité: [FFFFFF]{0}", Party.instance.Characters[characterIndex].vitality);
				UICharacterCreation3PoolLabel.text = string.Format ("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
				UICharacterCreation3HPLabel.text = string.Format ("[77FF00]HP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].hpTotal);
				UICharacterCreation3MPLabel.text = string.Format ("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
				break;
			}
		}

	}

    private void Start ()
    {
		// Each label is fetched as the UILabel component on the matching GameObject held by
		// Core.instance.
		UICharacterCreationStatus = Core.instance.UICharacterCreationStatus.GetComponent<UILabel>();

		UICharacterCreation0VitalityLabel = Core.instance.UICharacterCreation0VitalityLabel.GetComponent<UILabel>(); 
		UICharacterCreation1VitalityLabel = Core.instance.UICharacterCreation1VitalityLabel.GetComponent<UILabel>(); 
		UICharacterCreation2VitalityLabel = Core.instance.UICharacterCreation2VitalityLabel.GetComponent<UILabel>(); 
		UICharacterCreation3VitalityLabel = Core.instance.UICharacterCreation3VitalityLabel.GetComponent<UILabel>(); 

		UICharacterCreation0PoolLabel = Core.instance.UICharacterCreation0PoolLabel.GetComponent<UILabel>(); 
		UICharacterCreation1PoolLabel = Core.instance.UICharacterCreation1PoolLabel.GetComponent<UILabel>(); 
		UICharacterCreation2PoolLabel = Core.instance.UICharacterCreation2PoolLabel.GetComponent<UILabel>(); 
		UICharacterCreation3PoolLabel = Core.instance.UICharacterCreation3PoolLabel.GetComponent<UILabel>(); 

		UICharacterCreation0HPLabel = Core.instance.UICharacterCreation0HPLabel.GetComponent<UILabel>(); 
		UICharacterCreation1HPLabel = Core.instance.UICharacterCreation1HPLabel.GetComponent<UILabel>(); 
		UICharacterCreation2HPLabel = Core.instance.UICharacterCreation2HPLabel.GetComponent<UILabel>(); 
		UICharacterCreation3HPLabel = Core.instance.UICharacterCreation3HPLabel.GetComponent<UILabel>(); 

		UICharacterCreation0MPLabel = Core.instance.UICharacterCreation0MPLabel.GetComponent<UILabel>(); 
		UICharacterCreation1MPLabel = Core.instance.UICharacterCreation1MPLabel.GetComponent<UILabel>(); 
		UICharacterCreation2MPLabel = Core.instance.UICharacterCreation2MPLabel.GetComponent<UILabel>(); 
		UICharacterCreation3MPLabel = Core.instance.UICharacterCreation3MPLabel.GetComponent<UILabel>();
	}

}

/*
 * Lowers one party member's agility by one during character creation, gives back to that member's
 * point pool what the step cost, then redraws that member's agility and pool labels. Start caches
 * the status label and the four per-slot agility and pool labels from objects held by
 * Core.instance. A press queues PerformButtonAction, which reads and writes
 * Party.instance.Characters[characterIndex] and picks the labels to redraw by characterIndex. This
 * button never takes agility below 7.
 */
using UnityEngine;

public class GUI_CharacterCreation_AgilityMinus : MonoBehaviour
{
	private UILabel UICharacterCreation0AgilityLabel;
	private UILabel UICharacterCreation0PoolLabel;
	private UILabel UICharacterCreation1AgilityLabel;
	private UILabel UICharacterCreation1PoolLabel;
	private UILabel UICharacterCreation2AgilityLabel;
	private UILabel UICharacterCreation2PoolLabel;
	private UILabel UICharacterCreation3AgilityLabel;
	private UILabel UICharacterCreation3PoolLabel;
	private UILabel UICharacterCreationStatus;
	/// <summary>
	/// Index into Party.instance.Characters. Only 0 to 3 have label pairs to refresh.
	/// </summary>
	public int characterIndex;
	
	private void OnPress(bool isDown)
	{
		if (isDown) {
			// Invoke finds the method by its name, so this string must match PerformButtonAction
			// exactly.
			Invoke("PerformButtonAction", 0.0f);
		}
	}
	
	private void PerformButtonAction()
	{
		// The agility help text is shown on every press, even when agility is already at the floor
		// and nothing else changes.
		UICharacterCreationStatus.text = Core.instance.inGameText_agilityDefinition;
		
		int poolCost = 0;
		int currentAgility = Party.instance.Characters[characterIndex].agility;
		// The refund is keyed on the value after the step, while the plus button keys its cost on
		// the value it reaches, so each case here sits one below its matching plus case. For
		// example, agility 14 looks up case 13 and refunds 2, the same 2 charged for going from 13
		// to 14. Decremented values outside 7 to 17 leave the refund at 0.
		switch (--currentAgility)
		{
			case 7:
				poolCost = 2;
				break;
			case 8:
				poolCost = 1;
				break;
			case 9:
				poolCost = 1;
				break;
			case 10:
				poolCost = 1;
				break;
			case 11:
				poolCost = 1;
				break;
			case 12:
				poolCost = 1;
				break;
			case 13:
				poolCost = 2;
				break;
			case 14:
				poolCost = 2;
				break;
			case 15:
				poolCost = 3;
				break;
			case 16:
				poolCost = 3;
				break;
			case 17:
				poolCost = 4;
				break;
		}

		// Floor check: at agility 7 or below, neither the stat nor the pool changes.
		if (Party.instance.Characters[characterIndex].agility > 7) {
			Party.instance.Characters[characterIndex].agility--;
			Party.instance.Characters[characterIndex].poolPointsRemaining += poolCost;
			
			// Only this slot's label pair is rewritten. An index outside 0 to 3 still changes the
			// stat and pool but refreshes no label.
			switch(characterIndex) {
				case 0:
					UICharacterCreation0AgilityLabel.text = string.Format("[77FF00]Agilit<: [FFFFFF]{0}", Party.instance.Characters[characterIndex].agility);
					UICharacterCreation0PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
					break;
				case 1:
					UICharacterCreation1AgilityLabel.text = string.Format("[77FF00]Agilit<: [FFFFFF]{0}", Party.instance.Characters[characterIndex].agility);
					UICharacterCreation1PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
					break;
				case 2:
					UICharacterCreation2AgilityLabel.text = string.Format("[77FF00]Agilit<: [FFFFFF]{0}", Party.instance.Characters[characterIndex].agility);
					UICharacterCreation2PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
					break;
				case 3:
					UICharacterCreation3AgilityLabel.text = string.Format("[77FF00]Agilit<: [FFFFFF]{0}", Party.instance.Characters[characterIndex].agility);
					UICharacterCreation3PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
					break;
			}
		}
	}

	private void Start () {
		// PerformButtonAction writes through these cached labels, so the Core.instance objects
		// must exist when Start runs.
		UICharacterCreationStatus = Core.instance.UICharacterCreationStatus.GetComponent<UILabel>();
		UICharacterCreation0AgilityLabel = Core.instance.UICharacterCreation0AgilityLabel.GetComponent<UILabel>();
		UICharacterCreation1AgilityLabel = Core.instance.UICharacterCreation1AgilityLabel.GetComponent<UILabel>();
		UICharacterCreation2AgilityLabel = Core.instance.UICharacterCreation2AgilityLabel.GetComponent<UILabel>();
		UICharacterCreation3AgilityLabel = Core.instance.UICharacterCreation3AgilityLabel.GetComponent<UILabel>();
		UICharacterCreation0PoolLabel = Core.instance.UICharacterCreation0PoolLabel.GetComponent<UILabel>();
		UICharacterCreation1PoolLabel = Core.instance.UICharacterCreation1PoolLabel.GetComponent<UILabel>();
		UICharacterCreation2PoolLabel = Core.instance.UICharacterCreation2PoolLabel.GetComponent<UILabel>();
		UICharacterCreation3PoolLabel = Core.instance.UICharacterCreation3PoolLabel.GetComponent<UILabel>();
	}
}

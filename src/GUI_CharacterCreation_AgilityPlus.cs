/*
 * Raises one party member's agility by one during character creation if the member's point pool
 * can pay for the step, then redraws that member's agility and pool labels. Start caches the
 * status label and the four per-slot agility and pool labels from objects held by Core.instance. A
 * press queues PerformButtonAction, which prices the step, checks the pool and the ceiling of 18,
 * and writes to Party.instance.Characters[characterIndex].
 */
using UnityEngine;

public class GUI_CharacterCreation_AgilityPlus : MonoBehaviour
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
	/// Index into Party.instance.Characters. Only slots 0 to 3 get their labels redrawn.
	/// </summary>
	public int characterIndex;
	
	private void OnPress(bool isDown)
	{
		if (isDown) {
			// Invoke looks up the method by name, so the string has to stay in step with
			// PerformButtonAction.
			Invoke("PerformButtonAction", 0.0f);
		}
	}
	
	private void PerformButtonAction()
	{
		// The help text is set before any check, so it appears even when the raise is refused.
		UICharacterCreationStatus.text = Core.instance.inGameText_agilityDefinition;

		int poolCost = 0;
		int currentAgility = Party.instance.Characters[characterIndex].agility;
		// Cost is keyed on the value agility would reach. From 13, the target 14 costs 2; from 8,
		// the target 9 costs 1. Targets outside 8 to 18 cost 0.
		switch (++currentAgility)
		{
			case 8:
				poolCost = 2;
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
				poolCost = 1;
				break;
			case 14:
				poolCost = 2;
				break;
			case 15:
				poolCost = 2;
				break;
			case 16:
				poolCost = 3;
				break;
			case 17:
				poolCost = 3;
				break;
			case 18:
				poolCost = 4;
				break;
		}

		// Both the pool and the ceiling must allow the step. With 1 point left at agility 13, the
		// cost of 2 exceeds the pool and nothing changes. At 18, the target 19 prices at 0, but
		// the < 18 test still blocks it. A pool that starts at zero or more stays at zero or more.
		if (poolCost <= Party.instance.Characters[characterIndex].poolPointsRemaining && Party.instance.Characters[characterIndex].agility < 18) {
			Party.instance.Characters[characterIndex].agility++;
			Party.instance.Characters[characterIndex].poolPointsRemaining -= poolCost;
			
			// Redraws only the selected slot's stat and pool labels. Any index outside 0 to 3
			// changes the data without a visible update.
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
		// Resolves each UILabel once, so later presses only set text.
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

/*
 * Lowers one party member's brawn by one during character creation and credits that member's pool
 * with the step's cost, then redraws that member's brawn and pool labels. Start caches the status
 * label and the four per-slot brawn and pool labels from objects held by Core.instance. A press
 * queues PerformButtonAction, which acts on Party.instance.Characters[characterIndex] and chooses
 * the labels by characterIndex. Brawn is never taken below 7 here.
 */
using UnityEngine;

public class GUI_CharacterCreation_BrawnMinus : MonoBehaviour
{
	private UILabel UICharacterCreation0BrawnLabel;
	private UILabel UICharacterCreation0PoolLabel;
	private UILabel UICharacterCreation1BrawnLabel;
	private UILabel UICharacterCreation1PoolLabel;
	private UILabel UICharacterCreation2BrawnLabel;
	private UILabel UICharacterCreation2PoolLabel;
	private UILabel UICharacterCreation3BrawnLabel;
	private UILabel UICharacterCreation3PoolLabel;
	private UILabel UICharacterCreationStatus;
	/// <summary>
	/// Index into Party.instance.Characters. Only 0 to 3 map to label pairs.
	/// </summary>
	public int characterIndex;
	
	private void OnPress(bool isDown)
	{
		if (isDown) {
			// The method is found by name, so renaming PerformButtonAction requires changing this
			// string.
			Invoke("PerformButtonAction", 0.0f);
		}
	}
	
	private void PerformButtonAction()
	{
		// The brawn help text is shown on every press, whether or not brawn actually drops.
		UICharacterCreationStatus.text = Core.instance.inGameText_brawnDefinition;
		
		int poolCost = 0;
		int currentBrawn = Party.instance.Characters[characterIndex].brawn;
		// The refund is looked up under the value brawn will have after the step, one below the
		// case the plus button charged under. For example, brawn 16 looks up case 15 and refunds
		// 3, matching the 3 paid to go from 15 to 16. Decremented values outside 7 to 17 refund 0.
		switch (--currentBrawn)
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

		// At brawn 7 or below, the press changes neither brawn nor the pool.
		if (Party.instance.Characters[characterIndex].brawn > 7) {
			Party.instance.Characters[characterIndex].brawn--;
			Party.instance.Characters[characterIndex].poolPointsRemaining += poolCost;
			
			// Redraws only this slot's pair. Indexes outside 0 to 3 change the data but no label.
			switch(characterIndex) {
				case 0:
					UICharacterCreation0BrawnLabel.text = string.Format("[77FF00]Force: [FFFFFF]{0}", Party.instance.Characters[characterIndex].brawn);
					UICharacterCreation0PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
					break;
				case 1:
					UICharacterCreation1BrawnLabel.text = string.Format("[77FF00]Force: [FFFFFF]{0}", Party.instance.Characters[characterIndex].brawn);
					UICharacterCreation1PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
					break;
				case 2:
					UICharacterCreation2BrawnLabel.text = string.Format("[77FF00]Force: [FFFFFF]{0}", Party.instance.Characters[characterIndex].brawn);
					UICharacterCreation2PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
					break;
				case 3:
					UICharacterCreation3BrawnLabel.text = string.Format("[77FF00]Force: [FFFFFF]{0}", Party.instance.Characters[characterIndex].brawn);
					UICharacterCreation3PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
					break;
			}
		}
	}

	private void Start () {
		// PerformButtonAction depends on these cached labels, which need the Core.instance objects
		// to be present at Start.
		UICharacterCreationStatus = Core.instance.UICharacterCreationStatus.GetComponent<UILabel>();
		UICharacterCreation0BrawnLabel = Core.instance.UICharacterCreation0BrawnLabel.GetComponent<UILabel>();
		UICharacterCreation1BrawnLabel = Core.instance.UICharacterCreation1BrawnLabel.GetComponent<UILabel>();
		UICharacterCreation2BrawnLabel = Core.instance.UICharacterCreation2BrawnLabel.GetComponent<UILabel>();
		UICharacterCreation3BrawnLabel = Core.instance.UICharacterCreation3BrawnLabel.GetComponent<UILabel>();
		UICharacterCreation0PoolLabel = Core.instance.UICharacterCreation0PoolLabel.GetComponent<UILabel>();
		UICharacterCreation1PoolLabel = Core.instance.UICharacterCreation1PoolLabel.GetComponent<UILabel>();
		UICharacterCreation2PoolLabel = Core.instance.UICharacterCreation2PoolLabel.GetComponent<UILabel>();
		UICharacterCreation3PoolLabel = Core.instance.UICharacterCreation3PoolLabel.GetComponent<UILabel>();
	}
}

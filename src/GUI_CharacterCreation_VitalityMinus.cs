/*
 * Lowers a character's vitality by one on the character creation screen and recomputes what
 * depends on it. A press leads to PerformButtonAction, which shows the vitality definition in the
 * status label. It reads a pool refund and a hit point modifier for the new value from one table.
 * When vitality is above 7, it applies the drop and sets hpTotal from the profession base plus
 * that modifier. It then refills hpRemain, has Party recompute MP, and rewrites the four labels of
 * the slot given by characterIndex.
 */
using UnityEngine;
 
public class GUI_CharacterCreation_VitalityMinus : MonoBehaviour {
    // index d'identification du personnage concerné 
    public int characterIndex;
	
    // references UI 
    UILabel UICharacterCreation0VitalityLabel;
    UILabel UICharacterCreation1VitalityLabel;
    UILabel UICharacterCreation2VitalityLabel;
    UILabel UICharacterCreation3VitalityLabel;
    UILabel UICharacterCreation0PoolLabel;
    UILabel UICharacterCreation1PoolLabel;
    UILabel UICharacterCreation2PoolLabel;
    UILabel UICharacterCreation3PoolLabel;
    /// <summary>
    /// Each of the four label kinds has one entry per slot from 0 to 3, filled in Start. HP labels
    /// show hpTotal, which every accepted press rewrites.
    /// </summary>
    UILabel UICharacterCreation0HPLabel;
    UILabel UICharacterCreation1HPLabel;
    UILabel UICharacterCreation2HPLabel;
    UILabel UICharacterCreation3HPLabel;
    UILabel UICharacterCreation0MPLabel;
    UILabel UICharacterCreation1MPLabel;
    UILabel UICharacterCreation2MPLabel;
    UILabel UICharacterCreation3MPLabel;
    /// <summary>
    /// The shared status label is written before the guard, so even a refused press shows the
    /// vitality definition.
    /// </summary>
    UILabel UICharacterCreationStatus;
 
    /// <summary>
    /// The action runs on press rather than release and is deferred with a zero-delay Invoke that
    /// finds the method by its name string.
    /// </summary>
    private void OnPress(bool isDown) {
        if (isDown) {
            Invoke("PerformButtonAction", 0);
        }
    }

    private void PerformButtonAction() {
        // affichage description de la vitalité dans label de statut
        UICharacterCreationStatus.text = Core.instance.inGameText_vitalityDefinition;
 
        // calcul gain/perte de point
        int vitalityPointPoolGain = 0;
        // This is not a change to add to the current HP. It is the whole bonus for the new
        // vitality, added once to the profession base below.
        int vitalityModifier = 0;
        
		// The switch is keyed by the vitality value after the decrement. Refunds: a new value of 7
		// gives 2, 8 to 12 give 1, 13 and 14 give 2, 15 and 16 give 3, and 17 gives 4. Modifiers:
		// 7 gives -2, 8 and 9 give -1, 10 and 11 give 0, 12 and 13 give 1, 14 and 15 give 2, and
		// 16 and 17 give 3. At vitality 7 the key is 6, which matches nothing, so both values stay
		// 0.
		switch(Party.instance.Characters[characterIndex].vitality-1) {
            case 7: vitalityPointPoolGain = 2;
                    vitalityModifier = -2;
                break;
            case 8: vitalityPointPoolGain = 1;
                    vitalityModifier = -1;
                break;
            case 9: vitalityPointPoolGain = 1;
                    vitalityModifier = -1;
                break;
            case 10: vitalityPointPoolGain = 1;
                    vitalityModifier = 0;
                break;
            case 11: vitalityPointPoolGain = 1;
                    vitalityModifier = 0;
                break;
            case 12: vitalityPointPoolGain = 1;
                    vitalityModifier = 1;
                break;
            case 13: vitalityPointPoolGain = 2;
                    vitalityModifier = 1;
                break;
            case 14: vitalityPointPoolGain = 2;
                    vitalityModifier = 2;
                break;
            case 15: vitalityPointPoolGain = 3;
                    vitalityModifier = 2;
                break;
            case 16: vitalityPointPoolGain = 3;
                    vitalityModifier = 3;
                break;
            case 17: vitalityPointPoolGain = 4;
                    vitalityModifier = 3;
                break;
        }
        // 7 is the floor. At 7 this guard skips every change below.
        if (Party.instance.Characters[characterIndex].vitality > 7) {
            Party.instance.Characters[characterIndex].vitality -= 1;
            Party.instance.Characters[characterIndex].poolPointsRemaining += vitalityPointPoolGain;
            // hpTotal is overwritten, not adjusted, so it depends only on profession and the new
            // vitality. Example: a Mage at 15 drops to 14, gains 2 pool points and gets 6 + 2 = 8
            // HP. A Guerrier at 18 drops to 17 and gets 10 + 3 = 13. A profession string that
            // matches no case leaves hpTotal as it was.
            switch(Party.instance.Characters[characterIndex].profession) {
                case "Guerrier":
                    Party.instance.Characters[characterIndex].hpTotal = 10+vitalityModifier;
                    break;
                case "Voleur":
                    Party.instance.Characters[characterIndex].hpTotal = 8+vitalityModifier;
                    break;
                case "Mage":
                    Party.instance.Characters[characterIndex].hpTotal = 6+vitalityModifier;
                    break;
                case "Shaman":
                    Party.instance.Characters[characterIndex].hpTotal = 8+vitalityModifier;
                    break;
            }
            // Current HP is reset to the new maximum, so any lower hpRemain is replaced by a full
            // value.
            Party.instance.Characters[characterIndex].hpRemain = Party.instance.Characters[characterIndex].hpTotal;
            // This runs after vitality and HP change and before the labels are written, because
            // the MP label reads mpTotal.
            Party.instance.CalculateCharacterMPTotal(characterIndex, true);
            // Only slots 0 to 3 have labels. Any other index changes the stats but updates no
            // label.
            switch (characterIndex) {
                case 0:
                    UICharacterCreation0VitalityLabel.text = string.Format("[77FF00]Vitalité: [FFFFFF]{0}", Party.instance.Characters[characterIndex].vitality);
                    UICharacterCreation0PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
                    UICharacterCreation0HPLabel.text = string.Format("[77FF00]HP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].hpTotal);
                    UICharacterCreation0MPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
                    break;
                case 1:
                    UICharacterCreation1VitalityLabel.text = string.Format("[77FF00]Vitalité: [FFFFFF]{0}", Party.instance.Characters[characterIndex].vitality);
                    UICharacterCreation1PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
                    UICharacterCreation1HPLabel.text = string.Format("[77FF00]HP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].hpTotal);
                    UICharacterCreation1MPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
                 break;
                case 2:
                    UICharacterCreation2VitalityLabel.text = string.Format("[77FF00]Vitalité: [FFFFFF]{0}", Party.instance.Characters[characterIndex].vitality);
                    UICharacterCreation2PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
                    UICharacterCreation2HPLabel.text = string.Format("[77FF00]HP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].hpTotal);
                    UICharacterCreation2MPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
                 break;
                case 3:
                    UICharacterCreation3VitalityLabel.text = string.Format("[77FF00]Vitalité: [FFFFFF]{0}", Party.instance.Characters[characterIndex].vitality);
                    UICharacterCreation3PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
                    UICharacterCreation3HPLabel.text = string.Format("[77FF00]HP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].hpTotal);
                    UICharacterCreation3MPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
                 break;
            }
        }
    }
 
    // Use this for initialization
    void Start () {
        // Core.instance and each label object it holds must exist when this runs. The components
        // are looked up once here, so every press reuses them.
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

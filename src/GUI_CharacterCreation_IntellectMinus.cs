/*
 * Handles a minus button beside a character's intellect on the character creation screen. A press
 * leads to PerformButtonAction, which first shows the intellect definition in the shared status
 * label. When intellect is above 7, it lowers intellect by one and refunds points to that
 * character's pool from a fixed table. It then asks Party to recompute MP and rewrites the three
 * labels of the slot given by characterIndex. Start must have cached every label from Core before
 * the first press.
 */
using UnityEngine;
 
public class GUI_CharacterCreation_IntellectMinus : MonoBehaviour {
    // index d'identification du personnage concerné 
    public int characterIndex;
	
    // references UI 
    UILabel UICharacterCreation0IntellectLabel;
    UILabel UICharacterCreation1IntellectLabel;
    UILabel UICharacterCreation2IntellectLabel;
    UILabel UICharacterCreation3IntellectLabel;
    /// <summary>
    /// Pool labels show poolPointsRemaining and MP labels show mpTotal. Each kind has one label per
    /// slot from 0 to 3, and all stay null until Start fills them.
    /// </summary>
    UILabel UICharacterCreation0PoolLabel;
    UILabel UICharacterCreation1PoolLabel;
    UILabel UICharacterCreation2PoolLabel;
    UILabel UICharacterCreation3PoolLabel;
    UILabel UICharacterCreation0MPLabel;
    UILabel UICharacterCreation1MPLabel;
    UILabel UICharacterCreation2MPLabel;
    UILabel UICharacterCreation3MPLabel;
    /// <summary>
    /// A single status label shared by every slot.
    /// </summary>
    UILabel UICharacterCreationStatus;
 
    /// <summary>
    /// isDown is true when the press begins and false on release, so the action runs once per
    /// click, on press. Invoke finds PerformButtonAction by its name string, so renaming that
    /// method breaks this call without a compile error.
    /// </summary>
    private void OnPress(bool isDown) {
        if (isDown) {
            Invoke("PerformButtonAction", 0);
        }
    }

    private void PerformButtonAction() {
        // affichage description de l'intelligence dans label de statut
        UICharacterCreationStatus.text = Core.instance.inGameText_intellectDefinition;
 
        // calcul gain de point
        int intellectPointPoolGain = 0;
        // The switch is keyed by the value intellect will have after the decrement. A new value of
        // 7 refunds 2, 8 to 12 refund 1, 13 and 14 refund 2, 15 and 16 refund 3, and 17 refunds 4.
        // Each refund equals what the plus button charges to climb back, so lowering then raising
        // leaves the pool unchanged. Example: intellect 16 gives key 15 and a gain of 3.
        switch(Party.instance.Characters[characterIndex].intellect-1) {
            case 7: intellectPointPoolGain = 2;
                break;
            case 8: intellectPointPoolGain = 1;
                break;
            case 9: intellectPointPoolGain = 1;
                break;
            case 10: intellectPointPoolGain = 1;
                break;
            case 11: intellectPointPoolGain = 1;
                break;
            case 12: intellectPointPoolGain = 1;
                break;
            case 13: intellectPointPoolGain = 2;
                break;
            case 14: intellectPointPoolGain = 2;
                break;
            case 15: intellectPointPoolGain = 3;
                break;
            case 16: intellectPointPoolGain = 3;
                break;
            case 17: intellectPointPoolGain = 4;
                break;
        }
        // 7 is the floor. At 7 the key is 6, no case matches, and this guard skips every change,
        // so only the status text is updated.
        if (Party.instance.Characters[characterIndex].intellect > 7) {
            Party.instance.Characters[characterIndex].intellect -= 1;
            Party.instance.Characters[characterIndex].poolPointsRemaining += intellectPointPoolGain;
            // This must run after intellect changes and before the labels are written, because the
            // MP label reads mpTotal.
            Party.instance.CalculateCharacterMPTotal(characterIndex, true);
            // Only slots 0 to 3 have labels. Any other index still changes the stats but updates
            // no text.
            switch (characterIndex) {
                case 0:
                    UICharacterCreation0IntellectLabel.text = string.Format("[77FF00]Intellect: [FFFFFF]{0}", Party.instance.Characters[characterIndex].intellect);
                    UICharacterCreation0PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
                    UICharacterCreation0MPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
                    break;
                case 1:
                    UICharacterCreation1IntellectLabel.text = string.Format("[77FF00]Intellect: [FFFFFF]{0}", Party.instance.Characters[characterIndex].intellect);
                    UICharacterCreation1PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
                    UICharacterCreation1MPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
                 break;
                case 2:
                    UICharacterCreation2IntellectLabel.text = string.Format("[77FF00]Intellect: [FFFFFF]{0}", Party.instance.Characters[characterIndex].intellect);
                    UICharacterCreation2PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
                    UICharacterCreation2MPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
                 break;
                case 3:
                    UICharacterCreation3IntellectLabel.text = string.Format("[77FF00]Intellect: [FFFFFF]{0}", Party.instance.Characters[characterIndex].intellect);
                    UICharacterCreation3PoolLabel.text = string.Format("[77FF00]Disponible: [FFFFFF]{0}", Party.instance.Characters[characterIndex].poolPointsRemaining);
                    UICharacterCreation3MPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}", Party.instance.Characters[characterIndex].mpTotal);
                 break;
            }
        }
    }
 
    // Use this for initialization
    void Start () {
        // Core.instance and each label object it holds must exist when this runs. The components
        // are looked up once here, so presses reuse them.
        UICharacterCreationStatus = Core.instance.UICharacterCreationStatus.GetComponent<UILabel>();
 
        UICharacterCreation0IntellectLabel = Core.instance.UICharacterCreation0IntellectLabel.GetComponent<UILabel>();
        UICharacterCreation1IntellectLabel = Core.instance.UICharacterCreation1IntellectLabel.GetComponent<UILabel>();
        UICharacterCreation2IntellectLabel = Core.instance.UICharacterCreation2IntellectLabel.GetComponent<UILabel>();
        UICharacterCreation3IntellectLabel = Core.instance.UICharacterCreation3IntellectLabel.GetComponent<UILabel>();
 
        UICharacterCreation0PoolLabel = Core.instance.UICharacterCreation0PoolLabel.GetComponent<UILabel>();
        UICharacterCreation1PoolLabel = Core.instance.UICharacterCreation1PoolLabel.GetComponent<UILabel>();
        UICharacterCreation2PoolLabel = Core.instance.UICharacterCreation2PoolLabel.GetComponent<UILabel>();
        UICharacterCreation3PoolLabel = Core.instance.UICharacterCreation3PoolLabel.GetComponent<UILabel>();
 
        UICharacterCreation0MPLabel = Core.instance.UICharacterCreation0MPLabel.GetComponent<UILabel>();
        UICharacterCreation1MPLabel = Core.instance.UICharacterCreation1MPLabel.GetComponent<UILabel>();
        UICharacterCreation2MPLabel = Core.instance.UICharacterCreation2MPLabel.GetComponent<UILabel>();
        UICharacterCreation3MPLabel = Core.instance.UICharacterCreation3MPLabel.GetComponent<UILabel>();
    }
}

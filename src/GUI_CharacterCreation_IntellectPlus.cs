/*
 * Raises a character's intellect by one on the character creation screen when a plus button is
 * pressed. PerformButtonAction shows the intellect definition in the status label and looks up the
 * pool cost of the next value. It applies the increase only when the character can pay that cost
 * and intellect is below 18. It then has Party recompute MP and refreshes the intellect, pool and
 * MP labels of the slot given by characterIndex. The labels are cached in Start from objects held
 * by Core.
 */
using UnityEngine;
 
public class GUI_CharacterCreation_IntellectPlus : MonoBehaviour {
    // index d'identification du personnage concerné 
    public int characterIndex;
	
    // references UI 
    UILabel UICharacterCreation0IntellectLabel;
    UILabel UICharacterCreation1IntellectLabel;
    UILabel UICharacterCreation2IntellectLabel;
    UILabel UICharacterCreation3IntellectLabel;
    /// <summary>
    /// There are three label kinds, each with one label per slot from 0 to 3. They are null until
    /// Start fills them, so Start has to run before any press.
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
    /// This label is written on every press, whether or not the increase goes through.
    /// </summary>
    UILabel UICharacterCreationStatus;
 
    /// <summary>
    /// The action runs on the press, not the release, and is deferred through a zero-delay Invoke
    /// that looks the method up by name.
    /// </summary>
    private void OnPress(bool isDown) {
        if (isDown) {
            Invoke("PerformButtonAction", 0);
        }
    }

    private void PerformButtonAction() {
        // affichage description de l'intelligence dans label de statut
        UICharacterCreationStatus.text = Core.instance.inGameText_intellectDefinition;
 
        // calcul perte de point
        int intellectPointPoolCost = 0;
        // The switch is keyed by the value intellect would reach. Reaching 8 costs 2, 9 to 13 cost
        // 1, 14 and 15 cost 2, 16 and 17 cost 3, and 18 costs 4. A key with no case, such as 19
        // from an intellect of 18, leaves the cost at 0.
        switch(Party.instance.Characters[characterIndex].intellect+1) {
            case 8: intellectPointPoolCost = 2;
                break;
            case 9: intellectPointPoolCost = 1;
                break;
            case 10: intellectPointPoolCost = 1;
                break;
            case 11: intellectPointPoolCost = 1;
                break;
            case 12: intellectPointPoolCost = 1;
                break;
            case 13: intellectPointPoolCost = 1;
                break;
            case 14: intellectPointPoolCost = 2;
                break;
            case 15: intellectPointPoolCost = 2;
                break;
            case 16: intellectPointPoolCost = 3;
                break;
            case 17: intellectPointPoolCost = 3;
                break;
            case 18: intellectPointPoolCost = 4;
                break;
        }
        // Both conditions must hold: the pool must cover the cost, and 18 is the ceiling. Because
        // of <=, a pool exactly equal to the cost is enough. Example: intellect 13 with 1 point
        // left needs 2 to reach 14, so nothing changes. With 2 points, intellect becomes 14 and
        // the pool drops to 0.
        if (intellectPointPoolCost <= Party.instance.Characters[characterIndex].poolPointsRemaining && Party.instance.Characters[characterIndex].intellect < 18) {
            Party.instance.Characters[characterIndex].intellect += 1;
            Party.instance.Characters[characterIndex].poolPointsRemaining -= intellectPointPoolCost;
            // MP is recomputed after the intellect change, so the MP label below reads the new
            // total.
            Party.instance.CalculateCharacterMPTotal(characterIndex, true);
            // Indices other than 0 to 3 still pay and raise the stat but refresh no label.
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
        // Each label GameObject is read from Core.instance, which must already be set up when this
        // Start runs.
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

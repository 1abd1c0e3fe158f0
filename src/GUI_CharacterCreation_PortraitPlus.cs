/*
 * Steps a character's portrait forward by one when a plus button is pressed, wrapping above 6 back
 * to 1. It then sets the portrait sprite of the slot chosen by characterIndex. Start caches the
 * four sprites from Core, so it must run before the first press.
 */
using UnityEngine;
 
public class GUI_CharacterCreation_PortraitPlus : MonoBehaviour {
    // index d'identification du personnage concerné 
    public int characterIndex;
	
    // references UI 
    UISprite UICharacterCreation0Portrait;
    UISprite UICharacterCreation1Portrait;
    UISprite UICharacterCreation2Portrait;
    UISprite UICharacterCreation3Portrait;
 
    /// <summary>
    /// The action runs on press, not release, through a zero-delay Invoke by method name.
    /// </summary>
    private void OnPress(bool isDown) {
        if (isDown) {
            Invoke("PerformButtonAction", 0);
        }
    }

    private void PerformButtonAction() {
        Party.instance.Characters[characterIndex].portrait += 1;
        // Above 6 wraps to 1, so 5 becomes 6 and 6 becomes 1.
        if (Party.instance.Characters[characterIndex].portrait > 6) {
            Party.instance.Characters[characterIndex].portrait = 1;
        }
        // The sprite name is f for a gender of exactly "-F-", m otherwise, followed by the number.
        // For example, m1 after wrapping for any gender other than "-F-". Other indices change the
        // portrait value but no sprite.
        switch (characterIndex) {
            case 0: UICharacterCreation0Portrait.spriteName = string.Format("{0}{1}", (Party.instance.Characters[characterIndex].gender == "-F-"?"f":"m"), Party.instance.Characters[characterIndex].portrait);
                break;
            case 1: UICharacterCreation1Portrait.spriteName = string.Format("{0}{1}", (Party.instance.Characters[characterIndex].gender == "-F-"?"f":"m"), Party.instance.Characters[characterIndex].portrait);
                break;
            case 2: UICharacterCreation2Portrait.spriteName = string.Format("{0}{1}", (Party.instance.Characters[characterIndex].gender == "-F-"?"f":"m"), Party.instance.Characters[characterIndex].portrait);
                break;
            case 3: UICharacterCreation3Portrait.spriteName = string.Format("{0}{1}", (Party.instance.Characters[characterIndex].gender == "-F-"?"f":"m"), Party.instance.Characters[characterIndex].portrait);
                break;
        }
    }
 
    // Use this for initialization
    void Start () {
        UICharacterCreation0Portrait = Core.instance.UICharacterCreation0Portrait.GetComponent<UISprite>();
        UICharacterCreation1Portrait = Core.instance.UICharacterCreation1Portrait.GetComponent<UISprite>();
        UICharacterCreation2Portrait = Core.instance.UICharacterCreation2Portrait.GetComponent<UISprite>();
        UICharacterCreation3Portrait = Core.instance.UICharacterCreation3Portrait.GetComponent<UISprite>();
    }
}

/*
 * Steps a character's portrait back by one when a minus button is pressed, wrapping below 1 to 6.
 * It then shows the matching sprite in the portrait slot chosen by characterIndex. Start caches
 * the four portrait sprites from Core, so it must run before the first press.
 */
using UnityEngine;
 
public class GUI_CharacterCreation_PortraitMinus : MonoBehaviour {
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
        Party.instance.Characters[characterIndex].portrait -= 1;
        // Portraits run from 1 to 6, and going below 1 wraps to 6. For example, 1 becomes 6 and 6
        // becomes 5.
        if (Party.instance.Characters[characterIndex].portrait < 1) {
            Party.instance.Characters[characterIndex].portrait = 6;
        }
        // The sprite name is a gender letter followed by the portrait number, for example f6. The
        // letter is f only when gender is exactly "-F-"; any other value gives m. Only slots 0 to
        // 3 get a sprite update.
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

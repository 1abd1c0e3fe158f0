/*
 * Unlocks the engaged keyhole with the party member this button stands for, acting at once on
 * press-down. The four character buttons from Core are cached in Start and looked up again if any
 * is null. All four are disabled before Unlock so that no second member can be chosen, then the
 * keyhole panel closes and play resumes.
 */
using UnityEngine;

public class GUI_KeyholeUse_CharacterSelect : MonoBehaviour
{
    public int characterIndex;
    private UIButton UIKeyholeCharacter0Button;
    private UIButton UIKeyholeCharacter1Button;
    private UIButton UIKeyholeCharacter2Button;
    private UIButton UIKeyholeCharacter3Button;

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            this.PerformButtonAction();
        }
    }

    private void PerformButtonAction()
    {
        // These checks re-fetch any reference that is still null, so the action does not depend on
        // Start having filled them.
        if (UIKeyholeCharacter0Button == null)
        {
            UIKeyholeCharacter0Button = Core.instance.UIKeyholeCharacter0Button.GetComponent<UIButton>();
        }
        if (UIKeyholeCharacter1Button == null)
        {
            UIKeyholeCharacter1Button = Core.instance.UIKeyholeCharacter1Button.GetComponent<UIButton>();
        }
        if (UIKeyholeCharacter2Button == null)
        {
            UIKeyholeCharacter2Button = Core.instance.UIKeyholeCharacter2Button.GetComponent<UIButton>();
        }
        if (UIKeyholeCharacter3Button == null)
        {
            UIKeyholeCharacter3Button = Core.instance.UIKeyholeCharacter3Button.GetComponent<UIButton>();
        }

        UIKeyholeCharacter0Button.isEnabled = false;
        UIKeyholeCharacter1Button.isEnabled = false;
        UIKeyholeCharacter2Button.isEnabled = false;
        UIKeyholeCharacter3Button.isEnabled = false;
        // Only the first object with the EngagedKeyhole tag is found; that tag is how this panel
        // knows which keyhole to unlock.
        Keyhole keyhole = GameObject.FindGameObjectWithTag("EngagedKeyhole").GetComponent<Keyhole>();
        keyhole.Unlock(characterIndex);
        NGUITools.SetActive(Core.instance.UIKeyholeCollection, false);
        Core.instance.SetInterfaceMode("playing");
        Core.instance.worldInteractionEnabled = true;
    }

    private void Start()
    {
        UIKeyholeCharacter0Button = Core.instance.UIKeyholeCharacter0Button.GetComponent<UIButton>();
        UIKeyholeCharacter1Button = Core.instance.UIKeyholeCharacter1Button.GetComponent<UIButton>();
        UIKeyholeCharacter2Button = Core.instance.UIKeyholeCharacter2Button.GetComponent<UIButton>();
        UIKeyholeCharacter3Button = Core.instance.UIKeyholeCharacter3Button.GetComponent<UIButton>();
    }
}

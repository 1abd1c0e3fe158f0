using UnityEngine;

/// <summary>
/// Sets the four summary portraits from the party: "f" or "m" by gender, then the portrait number,
/// and the HP and MP bars under them.
/// </summary>
public class PortraitInitiator : MonoBehaviour
{
    private static PortraitInitiator privInstance;

    public static PortraitInitiator instance
    {
        get
        {
            if (privInstance == null)
            {
                privInstance = FindObjectOfType(typeof(PortraitInitiator)) as PortraitInitiator;
            }
            if (privInstance == null)
            {
                GameObject portraitObject = new GameObject("PortraitInitiator");
                privInstance = portraitObject.AddComponent(typeof(PortraitInitiator)) as PortraitInitiator;
            }
            return privInstance;
        }
    }

    public void SetPortraits()
    {
        GameObject[] portraits = { Core.instance.UICharacter0SummaryPortrait, Core.instance.UICharacter1SummaryPortrait, Core.instance.UICharacter2SummaryPortrait, Core.instance.UICharacter3SummaryPortrait };
        for (int index = 0; index < portraits.Length; index++)
        {
            Character character = Party.instance.Characters[index];
            portraits[index].GetComponent<UISprite>().spriteName = (character.gender == "-F-" ? "f" : "m") + character.portrait;
        }
        Party.instance.InitManaBars();
        Party.instance.UpdateCharacterBars();
    }
}

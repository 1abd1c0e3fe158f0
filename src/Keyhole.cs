/*
 * Touched marks the lock with the "EngagedKeyhole" tag, opens its panel and pauses world
 * interaction. Unlock, called with a character's party index, then clears that tag, consumes the
 * character's first matching key, marks the lock open and fires its targets.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A lock: a touch opens its panel, where a character holding a key of its type unlocks it, using
/// the key up, and its targets fire.
/// </summary>
public class Keyhole : MonoBehaviour
{
    public Core.KeyType keyType;
    public bool isUnlocked;
    public List<string> Targets = new List<string>();

    public void Unlock(int characterIndex)
    {
        // The tag is cleared before the key check, so a failed attempt also disengages this
        // keyhole.
        gameObject.tag = "Untagged";
        Character character = Party.instance.Characters[characterIndex];
        if (Party.instance.GetKeyCount(characterIndex, keyType) == 0)
        {
            Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] n'a pas la cl< qu'il faut.", character.caption), false, false);
            return;
        }
        // Find returns only the first matching key, so a character holding two keys of this type
        // keeps one.
        Item key = character.Inventory.Find(item => item.itemType == Core.ItemType.Key && item.keyType == keyType);
        character.Inventory.Remove(key);
        Destroy(key.gameObject);
        isUnlocked = true;
        Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] ouvre la serrure.", character.caption), false, false);
        Core.instance.TriggerTargets(Targets);
    }

    private void Touched()
    {
        // Once unlocked, touches are ignored and the panel never reopens.
        if (isUnlocked)
        {
            return;
        }
        gameObject.tag = "EngagedKeyhole";
        Core.instance.SetInterfaceMode("playingFocused");
        NGUITools.SetActive(Core.instance.UIKeyholeCollection, true);
        GameObject[] buttons = { Core.instance.UIKeyholeCharacter0Button, Core.instance.UIKeyholeCharacter1Button, Core.instance.UIKeyholeCharacter2Button, Core.instance.UIKeyholeCharacter3Button };
        for (int index = 0; index < buttons.Length; index++)
        {
            // Button i stands for party slot i, and only characters with HP above 0 can be chosen.
            buttons[index].GetComponent<UIButton>().isEnabled = Party.instance.Characters[index].hpRemain > 0;
        }
        Core.instance.worldInteractionEnabled = false;
    }
}

/*
 * Attached to each inventory slot of the character sheet, it fills the shared item details panel
 * with the slot's item and sets which of the Drop, Use and Give buttons are available. The slot's
 * characterIndex and slotIndex are assigned from outside, with slotIndex -1 meaning an empty slot.
 * Picking a filled slot also stores its index in Core.instance.characterSheetSlotIndex, which the
 * drop and use handlers read to know which item to act on.
 */
using System;
using UnityEngine;

public class GUI_CharacterSheet_InventorySlotSelect : MonoBehaviour
{
    /// <summary>
    /// Party member whose inventory this slot shows; it is read directly here rather than
    /// Core.instance.characterSheetCharacterIndex.
    /// </summary>
    public int characterIndex
    {
        get;
        set;
    }

    /// <summary>
    /// Position in that inventory, or -1 for an empty slot.
    /// </summary>
    public int slotIndex
    {
        get;
        set;
    }

    private UILabel UICharacterSheetItemCaption;

    private UILabel UICharacterSheetItemDescription;

    private UIButton UICharacterSheetItemDropButton;

    private UIButton UICharacterSheetItemGiveButton;

    private UIButton UICharacterSheetItemUseButton;

    private UILabel UICharacterSheetItemWeight;

    private UILabel UICharacterSheetItemUseableBy;

    public GUI_CharacterSheet_InventorySlotSelect()
    {
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            Invoke("PerformButtonAction", 0f);
        }
    }

    private void PerformButtonAction()
    {
        // An empty slot blanks the panel, disables all three buttons, and leaves
        // Core.instance.characterSheetSlotIndex at its previous value.
        if (this.slotIndex == -1)
        {
            UICharacterSheetItemCaption.text = string.Empty;
            UICharacterSheetItemDescription.text = string.Empty;
            UICharacterSheetItemWeight.text = string.Empty;
            UICharacterSheetItemUseableBy.text = string.Empty;
            UICharacterSheetItemDropButton.isEnabled = false;
            UICharacterSheetItemUseButton.isEnabled = false;
            UICharacterSheetItemGiveButton.isEnabled = false;
        }
        else
        {
            // Two-handed items get " (2M)" after the caption.
            string twoHandedSuffix = ((!Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].isTwoHanded) ? string.Empty : " (2M)");
            UICharacterSheetItemCaption.text = string.Format("[77FF00]{0}{1}", Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].caption, twoHandedSuffix);
            if (Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].itemType == Core.ItemType.Weapon)
            {
                // Weapons show damage: the base dice and bonus are joined as "{dice}+{bonus}" and
                // passed to Core.instance.DiceToEnglish with 1 as its second argument.
                UICharacterSheetItemDescription.text = string.Format("{0}\nDommages: {1}", Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].description, Core.instance.DiceToEnglish(string.Format("{0}+{1}", Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].baseDamageDice, Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].damageBonus), 1));
            }
            else
            {
                // Armor and shields show their acBonus as Protection; any other type shows the
                // description alone.
                if (Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].itemType == Core.ItemType.Armor || Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].itemType == Core.ItemType.Shield)
                {
                    UICharacterSheetItemDescription.text = string.Format("{0}\nProtection: +{1}", Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].description, Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].acBonus);
                }
                else
                {
                    UICharacterSheetItemDescription.text = string.Format("{0}", Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].description);
                }
            }
            UICharacterSheetItemWeight.text = string.Format("[77FF00]Poids: [FFFFFF]{0}", Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].weight);
            // One letter per class found in UseableBy, always in the order G, V, M, S: an item
            // usable by "Mage" and "Guerrier" shows "GM".
            string useableBy = string.Empty;
            if (Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].UseableBy.Contains("Guerrier"))
            {
                useableBy = string.Format("{0}G", useableBy);
            }
            if (Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].UseableBy.Contains("Voleur"))
            {
                useableBy = string.Format("{0}V", useableBy);
            }
            if (Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].UseableBy.Contains("Mage"))
            {
                useableBy = string.Format("{0}M", useableBy);
            }
            if (Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].UseableBy.Contains("Shaman"))
            {
                useableBy = string.Format("{0}S", useableBy);
            }
            UICharacterSheetItemUseableBy.text = string.Format("[77FF00]{0}[FFFFFF]", useableBy);
            // Special items can't be dropped; every other type can.
            if (Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].itemType == Core.ItemType.Special)
            {
                UICharacterSheetItemDropButton.isEnabled = false;
            }
            else
            {
                UICharacterSheetItemDropButton.isEnabled = true;
            }
            // Give is enabled for any filled slot; the give panel itself decides which characters
            // can receive the item.
            UICharacterSheetItemGiveButton.isEnabled = true;
            // The use button follows whether this item can be used.
            UICharacterSheetItemUseButton.isEnabled = Party.instance.Characters[this.characterIndex].Inventory[this.slotIndex].isInventoryUseable;
            // Recorded last, and only for a filled slot, for the drop and use handlers.
            Core.instance.characterSheetSlotIndex = this.slotIndex;
        }
    }

    private void Start()
    {
        // The same shared widgets as the drop and use handlers, plus the Give button and the
        // usable-by label.
        UICharacterSheetItemCaption = Core.instance.UICharacterSheetItemCaption.GetComponent<UILabel>();
        UICharacterSheetItemDescription = Core.instance.UICharacterSheetItemDescription.GetComponent<UILabel>();
        UICharacterSheetItemDropButton = Core.instance.UICharacterSheetItemDropButton.GetComponent<UIButton>();
        UICharacterSheetItemUseButton = Core.instance.UICharacterSheetItemUseButton.GetComponent<UIButton>();
        UICharacterSheetItemGiveButton = Core.instance.UICharacterSheetItemGiveButton.GetComponent<UIButton>();
        UICharacterSheetItemWeight = Core.instance.UICharacterSheetItemWeight.GetComponent<UILabel>();
        UICharacterSheetItemUseableBy = Core.instance.UICharacterSheetItemUseableBy.GetComponent<UILabel>();
    }
}

/*
 * Drops the inventory item the character sheet has selected: the item reappears in the world at
 * one of the player's nine drop points, leaves the character's inventory, and the sheet is
 * recalculated and redrawn. It acts on Core.instance.characterSheetCharacterIndex and
 * Core.instance.characterSheetSlotIndex, the slot index being the one
 * GUI_CharacterSheet_InventorySlotSelect records when a slot is picked.
 * Core.instance.dropPointIndex is shared state that rotates through the drop points, so successive
 * drops land in different places.
 */
using UnityEngine;

public class GUI_CharacterSheet_InventoryDrop : MonoBehaviour
{
    /// <summary>
    /// Item detail widgets, cached in Start from Core.instance's objects; PerformButtonAction needs
    /// Start to have run first.
    /// </summary>
    private UILabel UICharacterSheetItemCaption;

    private UILabel UICharacterSheetItemDescription;

    private UIButton UICharacterSheetItemDropButton;

    private UIButton UICharacterSheetItemUseButton;

    private UILabel UICharacterSheetItemWeight;

    public GUI_CharacterSheet_InventoryDrop()
    {
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Each press down schedules one drop through Invoke with zero delay.
            Invoke("PerformButtonAction", 0f);
        }
    }

    private void PerformButtonAction()
    {
        // The details panel is cleared and Drop and Use are disabled because the selected slot no
        // longer holds this item after the drop.
        UICharacterSheetItemCaption.text = string.Empty;
        UICharacterSheetItemDescription.text = string.Empty;
        UICharacterSheetItemWeight.text = string.Empty;
        UICharacterSheetItemDropButton.isEnabled = false;
        UICharacterSheetItemUseButton.isEnabled = false;
        // The message is built before RemoveAt, while the slot index still points at the dropped
        // item.
        Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] jette [FFCC00]{1}[FFFFFF].", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].caption, Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].caption));
        // Re-enabling the renderer and collider makes the item visible in the world again and
        // gives it back its collider.
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.renderer.enabled = true;
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.collider.enabled = true;
        // Indexes 1 to 9 map to Player.instance.dropPoint1 to dropPoint9; any other value leaves
        // the item's position unchanged.
        if (Core.instance.dropPointIndex == 1)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint1.transform.position;
        }
        if (Core.instance.dropPointIndex == 2)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint2.transform.position;
        }
        if (Core.instance.dropPointIndex == 3)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint3.transform.position;
        }
        if (Core.instance.dropPointIndex == 4)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint4.transform.position;
        }
        if (Core.instance.dropPointIndex == 5)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint5.transform.position;
        }
        if (Core.instance.dropPointIndex == 6)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint6.transform.position;
        }
        if (Core.instance.dropPointIndex == 7)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint7.transform.position;
        }
        if (Core.instance.dropPointIndex == 8)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint8.transform.position;
        }
        if (Core.instance.dropPointIndex == 9)
        {
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].gameObject.transform.position = Player.instance.dropPoint9.transform.position;
        }
        // Advances the rotation: after a drop at point 9 the index becomes 10 and wraps to 1, so
        // drops cycle 1, 2, ..., 9, 1.
        Core.instance.dropPointIndex += 1;
        if (Core.instance.dropPointIndex == 10)
        {
            Core.instance.dropPointIndex = 1;
        }
        // All item calls and the owner reset come before RemoveAt, since afterwards the same slot
        // index refers to the next item or is out of range.
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].CallCreateHUDTextManager();
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].GroundItem();
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].EmitSparkles(true);
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].owner = -1;
        Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory.RemoveAt(Core.instance.characterSheetSlotIndex);
        // Stats are recalculated after removal, so they are computed from the inventory without
        // the item.
        Party.instance.CalculateCharacterStats();
        Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
    }

    private void Start()
    {
        // Resolves the shared detail widgets once; these are the same objects
        // GUI_CharacterSheet_InventorySlotSelect fills in.
        UICharacterSheetItemCaption = Core.instance.UICharacterSheetItemCaption.GetComponent<UILabel>();
        UICharacterSheetItemDescription = Core.instance.UICharacterSheetItemDescription.GetComponent<UILabel>();
        UICharacterSheetItemDropButton = Core.instance.UICharacterSheetItemDropButton.GetComponent<UIButton>();
        UICharacterSheetItemUseButton = Core.instance.UICharacterSheetItemUseButton.GetComponent<UIButton>();
        UICharacterSheetItemWeight = Core.instance.UICharacterSheetItemWeight.GetComponent<UILabel>();
    }
}

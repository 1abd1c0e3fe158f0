/*
 * Uses the item selected on the character sheet, choosing the effect by its type. Food plays the
 * eating sound, restores nourishment and is consumed. A Special item captioned "Artefact" opens
 * the conduit teleport panel with the activated conduits as destinations and stays in the
 * inventory, and other types do nothing. A consumed item is removed from the inventory and the
 * sheet is recalculated and redrawn.
 */
using System;
using UnityEngine;

public class GUI_CharacterSheet_InventoryUse : MonoBehaviour
{
    private UILabel UICharacterSheetItemCaption;

    private UILabel UICharacterSheetItemDescription;

    private UIButton UICharacterSheetItemDropButton;

    private UIButton UICharacterSheetItemUseButton;

    private UILabel UICharacterSheetItemWeight;

    public GUI_CharacterSheet_InventoryUse()
    {
    }

    private void OnPress(bool isDown)
    {
        if (isDown)
        {
            // Each press down schedules the action through Invoke with zero delay.
            Invoke("PerformButtonAction", 0f);
        }
    }

    private void PerformButtonAction()
    {
        bool itemConsumed = false;
        // The item is found through Core.instance.characterSheetCharacterIndex and
        // characterSheetSlotIndex, the slot last picked in GUI_CharacterSheet_InventorySlotSelect.
        switch (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].itemType)
        {
            case Core.ItemType.Food:
                Player.instance.asSfx.PlayOneShot(Player.instance.soundPlayerEating);
                // Food whose caption contains "Thon" restores half of
                // Core.instance.foodRestorationAmount: with an amount of 20 it gives 10.
                if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].caption.Contains("Thon"))
                {
                    Party.instance.AdjustCharacterNourishment(Core.instance.characterSheetCharacterIndex, Core.instance.foodRestorationAmount / 2);
                }
                else
                {
                    Party.instance.AdjustCharacterNourishment(Core.instance.characterSheetCharacterIndex, Core.instance.foodRestorationAmount);
                }
                itemConsumed = true;
                break;
            case Core.ItemType.Special:
                if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].caption == "Artefact")
                {
                    // The character sheet interface is turned off and the conduit panel shown
                    // before its widgets are filled.
                    Core.instance.SetStateInterfaceCharacterSheet(false);
                    NGUITools.SetActive(Core.instance.UIConduitCollection, true);
                    UIButton teleportButton = Core.instance.UIConduitButtonTeleport.GetComponent<UIButton>();
                    UIPopupList destinationList = Core.instance.UIConduitListDestination.GetComponent<UIPopupList>();
                    // Both branches clear the destination list first, so entries from an earlier
                    // use don't pile up; with no activated conduits Teleport stays disabled.
                    if (Core.instance.ActivatedConduits.Count == 0)
                    {
                        destinationList.items.Clear();
                        teleportButton.isEnabled = false;
                    }
                    else
                    {
                        destinationList.items.Clear();
                        foreach (string conduit in Core.instance.ActivatedConduits)
                        {
                            destinationList.items.Add(conduit);
                        }
                        destinationList.selection = Core.instance.ActivatedConduits[0];
                        teleportButton.isEnabled = true;
                    }
                }
                break;
        }
        // Only food reaches this block; the artefact stays in the inventory.
        if (itemConsumed)
        {
            UICharacterSheetItemCaption.text = string.Empty;
            UICharacterSheetItemDescription.text = string.Empty;
            UICharacterSheetItemWeight.text = string.Empty;
            UICharacterSheetItemDropButton.isEnabled = false;
            UICharacterSheetItemUseButton.isEnabled = false;
            // The feedback text is built before RemoveAt, while the slot index still names the
            // eaten item.
            Feedback.instance.ShowFeedback(string.Format("[77FF00]{0}[FFFFFF] consomme [FFCC00]{1}[FFFFFF].", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].caption, Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory[Core.instance.characterSheetSlotIndex].caption));
            // After removal the slot index is stale, which is why the Drop and Use buttons were
            // disabled above.
            Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory.RemoveAt(Core.instance.characterSheetSlotIndex);
            Party.instance.CalculateCharacterStats();
            Core.instance.UICharacterSheetCollection.GetComponentInChildren<GUI_CharacterSheet_ShowHide>().UpdateCharacterSheet(Core.instance.characterSheetCharacterIndex);
        }
    }

    private void Start()
    {
        UICharacterSheetItemCaption = Core.instance.UICharacterSheetItemCaption.GetComponent<UILabel>();
        UICharacterSheetItemDescription = Core.instance.UICharacterSheetItemDescription.GetComponent<UILabel>();
        UICharacterSheetItemDropButton = Core.instance.UICharacterSheetItemDropButton.GetComponent<UIButton>();
        UICharacterSheetItemUseButton = Core.instance.UICharacterSheetItemUseButton.GetComponent<UIButton>();
        UICharacterSheetItemWeight = Core.instance.UICharacterSheetItemWeight.GetComponent<UILabel>();
    }
}

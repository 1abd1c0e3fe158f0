/*
 * Drives the character sheet panel: showing and hiding it, and filling every widget from one party
 * member. A press on an element carrying this component is acted on 0.25 seconds later. Depending
 * on action, it then shows the sheet (unless an interface drag is in progress) or hides it.
 * UpdateCharacterSheet is the shared redraw, also called by the next, previous and swap buttons.
 * It reads widgets from Core.instance and stats from Party.instance, and writes back
 * characterSheetCharacterIndex and any equipment field that no longer matches a listed item. Start
 * must have filled InventorySlots before the first redraw that has items to place.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUI_CharacterSheet_ShowHide : MonoBehaviour
{
	/// <summary>
	/// Show opens the sheet on a press; any other value closes it.
	/// </summary>
	public Core.ElementAction action;
	/// <summary>
	/// Party slot the sheet opens on when action is Show; a hiding element never reads it.
	/// </summary>
	public int characterIndex;

	/// <summary>
	/// The 24 inventory cell objects in display order, filled once in Start; a cell's position here
	/// is the inventory index it displays.
	/// </summary>
	private List<GameObject> InventorySlots = new List<GameObject>();

	/// <summary>
	/// Set on press and cleared when the delayed action runs, so presses during the 0.25 second
	/// wait are ignored.
	/// </summary>
	private bool buttonEngaged = false;

	/// <summary>
	/// These component references are filled at the start of each UpdateCharacterSheet call rather
	/// than in Start, so they hold nothing before the first redraw.
	/// </summary>
	private UILabel UICharacterSheetAbilityAgilityLabel;
	private UILabel UICharacterSheetAbilityBrawnLabel;
	private UILabel UICharacterSheetAbilityIntellectLabel;
	private UILabel UICharacterSheetAbilityVitalityLabel;
	private UILabel UICharacterSheetACLabel;
	private UIPopupList UICharacterSheetEquipAmuletList;
	private UIPopupList UICharacterSheetEquipArmorList;
	private UIPopupList UICharacterSheetEquipRing1List;
	private UIPopupList UICharacterSheetEquipRing2List;
	private UIPopupList UICharacterSheetEquipShieldList;
	private UIPopupList UICharacterSheetEquipWeaponList;
	private UILabel UICharacterSheetHPLabel;
	private UILabel UICharacterSheetItemCaption;
	private UILabel UICharacterSheetItemDescription;
	private UIButton UICharacterSheetItemDropButton;
	private UIButton UICharacterSheetItemGiveButton;
	private UIButton UICharacterSheetItemUseButton;
	private UILabel UICharacterSheetItemWeight;
	private UILabel UICharacterSheetItemUseableBy;
	private UILabel UICharacterSheetLevelClassLabel;
	private UILabel UICharacterSheetLoadLabel;
	private UIButton UICharacterSheetMagic;
	private UILabel UICharacterSheetMPLabel;
	private UILabel UICharacterSheetNameLabel;
	private UISlider UICharacterSheetNourishment;
	private UISprite UICharacterSheetPortrait;
	private UISlider UICharacterSheetXP;
	
	/// <summary>
	/// Redraws the whole sheet for the party member at newCharacterIndex and makes that the current
	/// sheet index, so callers need not set the index first. Labels and sliders come straight from
	/// the Character. The inventory grid is reset and refilled, and each of the six equipment
	/// popups is rebuilt from the inventory.
	/// </summary>
	public void UpdateCharacterSheet(int newCharacterIndex)
	{
		this.UICharacterSheetAbilityAgilityLabel = Core.instance.UICharacterSheetAbilityAgilityLabel.GetComponent<UILabel>();
		this.UICharacterSheetAbilityBrawnLabel = Core.instance.UICharacterSheetAbilityBrawnLabel.GetComponent<UILabel>();
		this.UICharacterSheetAbilityIntellectLabel = Core.instance.UICharacterSheetAbilityIntellectLabel.GetComponent<UILabel>();
		this.UICharacterSheetAbilityVitalityLabel = Core.instance.UICharacterSheetAbilityVitalityLabel.GetComponent<UILabel>();
		this.UICharacterSheetACLabel = Core.instance.UICharacterSheetACLabel.GetComponent<UILabel>();
		this.UICharacterSheetHPLabel = Core.instance.UICharacterSheetHPLabel.GetComponent<UILabel>();
		this.UICharacterSheetMPLabel = Core.instance.UICharacterSheetMPLabel.GetComponent<UILabel>();
		this.UICharacterSheetLoadLabel = Core.instance.UICharacterSheetLoadLabel.GetComponent<UILabel>();
		this.UICharacterSheetLevelClassLabel = Core.instance.UICharacterSheetLevelClassLabel.GetComponent<UILabel>();
		this.UICharacterSheetNameLabel = Core.instance.UICharacterSheetNameLabel.GetComponent<UILabel>();
		this.UICharacterSheetPortrait = Core.instance.UICharacterSheetPortrait.GetComponent<UISprite>();
		this.UICharacterSheetNourishment = Core.instance.UICharacterSheetNourishment.GetComponent<UISlider>();
		this.UICharacterSheetXP = Core.instance.UICharacterSheetXP.GetComponent<UISlider>();
		this.UICharacterSheetItemCaption = Core.instance.UICharacterSheetItemCaption.GetComponent<UILabel>();
		this.UICharacterSheetItemDescription = Core.instance.UICharacterSheetItemDescription.GetComponent<UILabel>();
		this.UICharacterSheetItemDropButton = Core.instance.UICharacterSheetItemDropButton.GetComponent<UIButton>();
		this.UICharacterSheetItemUseButton = Core.instance.UICharacterSheetItemUseButton.GetComponent<UIButton>();
		this.UICharacterSheetItemGiveButton = Core.instance.UICharacterSheetItemGiveButton.GetComponent<UIButton>();
		this.UICharacterSheetItemWeight = Core.instance.UICharacterSheetItemWeight.GetComponent<UILabel>();
		this.UICharacterSheetItemUseableBy = Core.instance.UICharacterSheetItemUseableBy.GetComponent<UILabel>();
		this.UICharacterSheetEquipWeaponList = Core.instance.UICharacterSheetEquipWeaponList.GetComponent<UIPopupList>();
		this.UICharacterSheetEquipShieldList = Core.instance.UICharacterSheetEquipShieldList.GetComponent<UIPopupList>();
		this.UICharacterSheetEquipArmorList = Core.instance.UICharacterSheetEquipArmorList.GetComponent<UIPopupList>();
		this.UICharacterSheetEquipAmuletList = Core.instance.UICharacterSheetEquipAmuletList.GetComponent<UIPopupList>();
		this.UICharacterSheetEquipRing1List = Core.instance.UICharacterSheetEquipRing1List.GetComponent<UIPopupList>();
		this.UICharacterSheetEquipRing2List = Core.instance.UICharacterSheetEquipRing2List.GetComponent<UIPopupList>();
		this.UICharacterSheetMagic = Core.instance.UICharacterSheetMagic.GetComponent<UIButton>();

		// Stored before any read below, since every lookup that follows indexes
		// Party.instance.Characters through this Core field rather than the parameter.
		Core.instance.characterSheetCharacterIndex = newCharacterIndex;
		
		// Only the Mage and Shaman professions get an enabled magic button; every other profession
		// string disables it.
		if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession == "Mage" || Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession == "Shaman")
		{
			this.UICharacterSheetMagic.isEnabled = true;
		}
		else
		{
			this.UICharacterSheetMagic.isEnabled = false;			
		}

		// The sheet shows effective ability values, while the level-up panel works from the base
		// values.
		this.UICharacterSheetAbilityAgilityLabel.text = string.Format("[77FF00]Agilit<: [FFFFFF]{0}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].effectiveAgility);
		this.UICharacterSheetAbilityBrawnLabel.text = string.Format("[77FF00]Force:_ [FFFFFF]{0}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].effectiveBrawn);
		this.UICharacterSheetAbilityIntellectLabel.text = string.Format("[77FF00]Intellect: [FFFFFF]{0}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].effectiveIntellect);
		this.UICharacterSheetAbilityVitalityLabel.text = string.Format("[77FF00]Vitalit<: [FFFFFF]{0}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].effectiveVitality);
		this.UICharacterSheetACLabel.text = string.Format("[77FF00]AC: [FFFFFF]{0}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].ac);
		this.UICharacterSheetHPLabel.text = string.Format("[77FF00]HP: [FFFFFF]{0}/{1}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].hpRemain, Party.instance.Characters[Core.instance.characterSheetCharacterIndex].hpTotal);
		this.UICharacterSheetMPLabel.text = string.Format("[77FF00]MP: [FFFFFF]{0}/{1}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].mpRemain, Party.instance.Characters[Core.instance.characterSheetCharacterIndex].mpTotal);
		// Load is floored for display, so a load of 12.7 shows as 12 against the limit.
		this.UICharacterSheetLoadLabel.text = string.Format("[77FF00]Charge: [FFFFFF]{0}/{1}", Mathf.FloorToInt(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].load), Party.instance.Characters[Core.instance.characterSheetCharacterIndex].loadLimit);
		this.UICharacterSheetLevelClassLabel.text = string.Format("Niveau {0} {1}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level, Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession);
		this.UICharacterSheetNameLabel.text = string.Format("[77FF00]{0}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].caption);
		// The sprite name is a gender letter followed by the portrait value. Gender "-F-" with
		// portrait 3 gives "f3"; any other gender string gives an "m" prefix.
		this.UICharacterSheetPortrait.spriteName = string.Format("{0}{1}", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].gender == "-F-" ? "f" : "m", Party.instance.Characters[Core.instance.characterSheetCharacterIndex].portrait);
		// Nourishment is read on a 0 to 100 scale: 75 becomes a slider value of 0.75.
		this.UICharacterSheetNourishment.sliderValue = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].nourishment / 100f;

		// Level thresholds follow 350 * level * (level + 1), so level 2 starts at 700 xp and level
		// 3 at 2100. For level 1, the explicit 0 and the formula agree.
		int xpPrior = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level == 1 ? 0 : (350 * (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level - 1)) * Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level;
		int xpNext = 350 * Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level * (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].level + 1);
		// The bar shows progress within the current level only. At level 2 with 1400 xp: 2100 -
		// 700 = 1400 needed and 1400 - 700 = 700 earned.
		int xpForLevel = xpNext - xpPrior;
		int xpForCharacter = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].xp - xpPrior;
		// Integer division cuts to a whole percent before scaling. 700 of 1400 gives 50, or 0.5;
		// 699 of 1400 gives 69900 / 1400 = 49, or 0.49.
		this.UICharacterSheetXP.sliderValue = (xpForCharacter * 100 / xpForLevel) / 100f;
		
		// No item is selected after a redraw, so the item detail area is blanked and its Drop, Use
		// and Give buttons stay disabled until a slot is picked.
		this.UICharacterSheetItemCaption.text = string.Empty;
		this.UICharacterSheetItemDescription.text = string.Empty;
		this.UICharacterSheetItemDropButton.isEnabled = false;
		this.UICharacterSheetItemUseButton.isEnabled = false;
		this.UICharacterSheetItemGiveButton.isEnabled = false;
		this.UICharacterSheetItemWeight.text = string.Empty;
		this.UICharacterSheetItemUseableBy.text = string.Empty;
		
		// Every cell is first reset to the empty sprite, with slotIndex -1 and its collider on.
		// Cells beyond the new character's item count therefore keep nothing from the character
		// shown before.
		foreach (GameObject slot in InventorySlots)
		{
			slot.GetComponent<UISprite>().spriteName = "itememptyslot";
			slot.GetComponent<GUI_CharacterSheet_InventorySlotSelect>().slotIndex = -1;
			slot.collider.enabled = true;
		}
		
		int slotIndex = 0;
		// Items fill cells in inventory order, each cell recording its own position and the owning
		// character for GUI_CharacterSheet_InventorySlotSelect. The inventory must not hold more
		// items than InventorySlots has cells.
		foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
		{
			this.InventorySlots[slotIndex].GetComponent<UISprite>().spriteName = item.image;
			this.InventorySlots[slotIndex].GetComponent<GUI_CharacterSheet_InventorySlotSelect>().slotIndex = slotIndex;
			this.InventorySlots[slotIndex].GetComponent<GUI_CharacterSheet_InventorySlotSelect>().characterIndex = Core.instance.characterSheetCharacterIndex;
			slotIndex += 1;
		}
		
		// "---" always comes first as the empty choice. An equipped item is listed only when its
		// caption equals equipWeapon, which keeps items equipped in other places out. An
		// unequipped item is listed when it is a Weapon whose UseableBy contains this character's
		// profession.
		this.UICharacterSheetEquipWeaponList.items.Clear();
		this.UICharacterSheetEquipWeaponList.items.Add("---");
		foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
		{
			if (item.isEquipped)
			{
				if (item.caption == Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipWeapon)
				{
					this.UICharacterSheetEquipWeaponList.items.Add(item.caption);
				}
				continue;
			}
			
			if (item.itemType != Core.ItemType.Weapon)
			{
				continue;
			}
			
			if (item.UseableBy.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession))
			{
				this.UICharacterSheetEquipWeaponList.items.Add(item.caption);
			}
		}
		
		// The stored weapon stays selected when it made it into the list. Otherwise the
		// character's equipWeapon field itself is reset to "---", so a redraw can change character
		// data and not only the display.
		if (this.UICharacterSheetEquipWeaponList.items.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipWeapon))
		{
			this.UICharacterSheetEquipWeaponList.selection = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipWeapon;
		}
		else
		{
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipWeapon = "---";
			this.UICharacterSheetEquipWeaponList.selection = "---";			
		}
		
		// Shield popup, built and validated by the same rules as the weapon popup, using
		// equipShield and ItemType.Shield.
		this.UICharacterSheetEquipShieldList.items.Clear();
		this.UICharacterSheetEquipShieldList.items.Add("---");
		foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
		{
			if (item.isEquipped)
			{
				if (item.caption == Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipShield)
				{
					this.UICharacterSheetEquipShieldList.items.Add(item.caption);
				}
				continue;
			}
			
			if (item.itemType != Core.ItemType.Shield)
			{
				continue;
			}
			
			if (item.UseableBy.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession))
			{
				this.UICharacterSheetEquipShieldList.items.Add(item.caption);
			}
		}
		
		// A stored shield whose caption did not make it into the list clears equipShield to "---".
		if (this.UICharacterSheetEquipShieldList.items.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipShield))
		{
			this.UICharacterSheetEquipShieldList.selection = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipShield;
		}
		else
		{
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipShield = "---";
			this.UICharacterSheetEquipShieldList.selection = "---";			
		}
		
		// Armor popup, same rules again, keyed on equipArmor and ItemType.Armor.
		this.UICharacterSheetEquipArmorList.items.Clear();
		this.UICharacterSheetEquipArmorList.items.Add("---");
		foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
		{
			if (item.isEquipped)
			{
				if (item.caption == Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipArmor)
				{
					this.UICharacterSheetEquipArmorList.items.Add(item.caption);
				}
				continue;
			}
			
			if (item.itemType != Core.ItemType.Armor)
			{
				continue;
			}
			
			if (item.UseableBy.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession))
			{
				this.UICharacterSheetEquipArmorList.items.Add(item.caption);
			}
		}
		
		// An armor caption missing from the list resets equipArmor to "---".
		if (this.UICharacterSheetEquipArmorList.items.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipArmor))
		{
			this.UICharacterSheetEquipArmorList.selection = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipArmor;
		}
		else
		{
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipArmor = "---";
			this.UICharacterSheetEquipArmorList.selection = "---";			
		}

		// Amulet popup, same rules, keyed on equipAmulet and ItemType.Amulet.
		this.UICharacterSheetEquipAmuletList.items.Clear();
		this.UICharacterSheetEquipAmuletList.items.Add("---");
		foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
		{
			if (item.isEquipped)
			{
				if (item.caption == Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipAmulet)
				{
					this.UICharacterSheetEquipAmuletList.items.Add(item.caption);
				}
				continue;
			}
			
			if (item.itemType != Core.ItemType.Amulet)
			{
				continue;
			}
			
			if (item.UseableBy.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession))
			{
				this.UICharacterSheetEquipAmuletList.items.Add(item.caption);
			}
		}
		
		if (this.UICharacterSheetEquipAmuletList.items.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipAmulet))
		{
			this.UICharacterSheetEquipAmuletList.selection = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipAmulet;
		}
		else
		{
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipAmulet = "---";
			this.UICharacterSheetEquipAmuletList.selection = "---";			
		}

		// Both ring popups draw from ItemType.Ring. An equipped ring appears only in the popup
		// whose field holds its caption, while every unequipped usable ring is offered in both.
		this.UICharacterSheetEquipRing1List.items.Clear();
		this.UICharacterSheetEquipRing1List.items.Add("---");
		foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
		{
			if (item.isEquipped)
			{
				if (item.caption == Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing1)
				{
					this.UICharacterSheetEquipRing1List.items.Add(item.caption);
				}
				continue;
			}
			
			if (item.itemType != Core.ItemType.Ring)
			{
				continue;
			}
			
			if (item.UseableBy.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession))
			{
				this.UICharacterSheetEquipRing1List.items.Add(item.caption);
			}
		}
		
		// A ring1 caption not in this list resets equipRing1 to "---".
		if (this.UICharacterSheetEquipRing1List.items.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing1))
		{
			this.UICharacterSheetEquipRing1List.selection = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing1;
		}
		else
		{
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing1 = "---";
			this.UICharacterSheetEquipRing1List.selection = "---";			
		}
		
		// The second ring popup uses equipRing2 against the same ring pool.
		this.UICharacterSheetEquipRing2List.items.Clear();
		this.UICharacterSheetEquipRing2List.items.Add("---");
		foreach (Item item in Party.instance.Characters[Core.instance.characterSheetCharacterIndex].Inventory)
		{
			if (item.isEquipped)
			{
				if (item.caption == Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing2)
				{
					this.UICharacterSheetEquipRing2List.items.Add(item.caption);
				}
				continue;
			}
			
			if (item.itemType != Core.ItemType.Ring)
			{
				continue;
			}
			
			if (item.UseableBy.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].profession))
			{
				this.UICharacterSheetEquipRing2List.items.Add(item.caption);
			}
		}
		
		// A ring2 caption not in this list resets equipRing2 to "---".
		if (this.UICharacterSheetEquipRing2List.items.Contains(Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing2))
		{
			this.UICharacterSheetEquipRing2List.selection = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing2;
		}
		else
		{
			Party.instance.Characters[Core.instance.characterSheetCharacterIndex].equipRing2 = "---";
			this.UICharacterSheetEquipRing2List.selection = "---";			
		}
	}
	
	/// <summary>
	/// Reverses ShowCharacterSheet. Movement, touch and world interaction are re-enabled, the
	/// summary and movement panels return, the control scheme is reapplied through Location, and
	/// the portraits are redrawn through PortraitInitiator.
	/// </summary>
	private void HideCharacterSheet()
	{
		Core.instance.movementEnabled = true;
		Core.instance.viewingCharacterSheet = false;
		NGUITools.SetActive(Core.instance.UICharacterSummaryCollection, true);
		NGUITools.SetActive(Core.instance.UIMovementCollection, true);
		NGUITools.SetActive(Core.instance.UICharacterSheetCollection, false);		
		TouchControl.instance.touchEnabled = true;
		Location.instance.UpdateForSelectedControlScheme();
		Core.instance.worldInteractionEnabled = true;
		PortraitInitiator.instance.SetPortraits();
	}
	
	/// <summary>
	/// Only the press-down edge schedules work; the release is ignored.
	/// </summary>
	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			if (!this.buttonEngaged)
			{
				this.buttonEngaged = true;
				this.Invoke("PerformButtonAction", 0.25f);
			}
		}
	}
	
	private void PerformButtonAction()
	{
		this.buttonEngaged = false;
		// Show presses are dropped while Core.instance.interfaceDragging is set. buttonEngaged is
		// already cleared, so a later press still works.
		if (this.action == Core.ElementAction.Show)
		{
			if (!Core.instance.interfaceDragging)
			{
				this.ShowCharacterSheet();
			}
		}
		else
		{
			this.HideCharacterSheet();
		}
	}
	
	/// <summary>
	/// Locks movement, touch and world interaction and swaps the summary and movement panels for
	/// the sheet. The index is set both here and inside UpdateCharacterSheet, with the same value.
	/// </summary>
	private void ShowCharacterSheet()
	{
		Core.instance.movementEnabled = false;
		Core.instance.characterSheetCharacterIndex = this.characterIndex;
		Core.instance.viewingCharacterSheet = true;
		NGUITools.SetActive(Core.instance.UICharacterSummaryCollection, false);
		NGUITools.SetActive(Core.instance.UIMovementCollection, false);
		NGUITools.SetActive(Core.instance.UICharacterSheetCollection, true);
		TouchControl.instance.touchEnabled = false;
		this.UpdateCharacterSheet(this.characterIndex);
		Core.instance.worldInteractionEnabled = false;
		// The shield popup component is switched on each time the sheet opens.
		UIPopupList popupList = Core.instance.UICharacterSheetEquipShieldList.GetComponent<UIPopupList>();
		popupList.enabled = true;
		
		// Opening on a character with unspent pool points also opens the level-up panel, seeded
		// from the base stats in the same way the next and previous buttons do.
		if (Party.instance.Characters[Core.instance.characterSheetCharacterIndex].poolPointsRemaining > 0)
		{
			NGUITools.SetActive(Core.instance.UICharacterLevelUpCollection, true);
			Core.instance.SetStateInterfaceCharacterSheet(false);
			Core.instance.levelUpAgility = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].agility;
			Core.instance.levelUpBrawn = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].brawn;
			Core.instance.levelUpIntellect = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].intellect;
			Core.instance.levelUpVitality = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].vitality;
			Core.instance.levelUpLevelPoints = Party.instance.Characters[Core.instance.characterSheetCharacterIndex].poolPointsRemaining;
			Core.instance.UICharacterLevelUpAgilityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Agilit<:[FFFFFF] {0}", Core.instance.levelUpAgility);
			Core.instance.UICharacterLevelUpBrawnLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Force:[FFFFFF] {0}", Core.instance.levelUpBrawn);
			Core.instance.UICharacterLevelUpIntellectLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Intellect:[FFFFFF] {0}", Core.instance.levelUpIntellect);
			Core.instance.UICharacterLevelUpVitalityLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Vitalit<:[FFFFFF] {0}", Core.instance.levelUpVitality);
			Core.instance.UICharacterLevelUpLevelPointsLabel.GetComponent<UILabel>().text = string.Format("[77FF00]Bonus:[FFFFFF] {0}", Core.instance.levelUpLevelPoints);
		}
	}

	/// <summary>
	/// Registers the 24 cell objects from Core.instance in order 0 to 23; the Clear makes sure the
	/// list holds exactly these. The list is used by UpdateCharacterSheet, so a redraw that places
	/// items must come after this.
	/// </summary>
	private void Start()
	{
		this.InventorySlots.Clear();
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot0);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot1);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot2);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot3);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot4);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot5);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot6);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot7);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot8);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot9);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot10);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot11);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot12);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot13);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot14);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot15);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot16);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot17);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot18);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot19);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot20);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot21);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot22);
		this.InventorySlots.Add(Core.instance.UICharacterSheetInventorySlot23);
	}
}

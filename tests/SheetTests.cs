/*
 * Drives the dungeon scene the way a player would, through Play.Do command strings. Touch picks an
 * object in the world, press hits a named widget, select picks a popup entry, and wait lets the
 * scene run before the next command. Each test starts from Play.InDungeon, gets items with the
 * PickUp helper and opens a member's sheet with Sheet. It then reads labels, sprites and party
 * fields to check that the sheet, pickup, give, level-up, keyhole and journal panels change the
 * party and the world. Commands.Execute is used instead of Play.Do where a refused command is
 * expected, since it returns a reply that starts with erreur.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The character sheet, items, keyhole and journal.</summary>
public class SheetTests
{
    /// <summary>
    /// Finds the first object with this name and returns its popup list, whose items are the
    /// entries the sheet offers.
    /// </summary>
    private static UIPopupList List(string name)
    {
        return Engine.Objects.First(name).GetComponent<UIPopupList>();
    }

    /// <summary>
    /// Touching opens the pickup panel for the item, and the select button for the given member
    /// index hands it over.
    /// </summary>
    private static void PickUp(string item, int character)
    {
        Play.Do("touch " + item, "press GUI_ItemPickup_CharacterSelect" + character, "wait 0.6");
    }

    private static void Sheet(int character)
    {
        // Pressing a member's summary portrait opens the sheet on that member.
        Play.Do("press UICharacter" + character + "SummaryPortrait", "wait 0.3");
    }

    [Fact]
    public void SheetShowsTheCharacterAndPagesThroughTheParty()
    {
        Play.InDungeon();
        PickUp("Itm_Ration_ration1", 0);
        Sheet(0);
        Assert.True(Play.Active("UICharacterSheetCollection"));
        Assert.False(Play.Active("UICharacterSummaryCollection"));
        Assert.False(Core.instance.movementEnabled);
        // Labels carry colour tags, so the expected strings include them.
        Assert.Equal("[77FF00]" + Play.Member(0).caption, Play.Text("UICharacterSheetNameLabel"));
        Assert.Equal("Niveau 1 Guerrier", Play.Text("UICharacterSheetLevelClassLabel"));
        Assert.Equal("[77FF00]AC: [FFFFFF]12", Play.Text("UICharacterSheetACLabel"));
        // Load and limit are shown as a fraction. The ration alone weighs 1.
        Assert.Equal("[77FF00]Charge: [FFFFFF]1/111", Play.Text("UICharacterSheetLoadLabel"));
        Assert.Equal("itm_ration", Engine.Objects.First("UICharacterSheetInventorySlot0").GetComponent<UISprite>().spriteName);
        Assert.Equal("itememptyslot", Engine.Objects.First("UICharacterSheetInventorySlot1").GetComponent<UISprite>().spriteName);
        // The magic button stays disabled for the Guerrier and is enabled once the sheet reaches
        // the Mage.
        Assert.False(Play.Enabled("UICharacterSheetMagic"));
        // Two presses page from member 0 to member 2.
        Play.Do("press GUI_CharacterSheet_NextCharacter", "wait 0.6", "press GUI_CharacterSheet_NextCharacter", "wait 0.6");
        Assert.Equal("Niveau 1 Mage", Play.Text("UICharacterSheetLevelClassLabel"));
        Assert.True(Play.Enabled("UICharacterSheetMagic"));
        // Three presses back from member 2 pass 1 and 0 and wrap to the last member, 3.
        Play.Do("press GUI_CharacterSheet_PreviousCharacter", "wait 0.6", "press GUI_CharacterSheet_PreviousCharacter", "wait 0.6", "press GUI_CharacterSheet_PreviousCharacter", "wait 0.6");
        Assert.Equal(3, Core.instance.characterSheetCharacterIndex);
        string shaman = Play.Member(3).caption;
        // Halving hp before the swap lets the summary bars show that each portrait follows its
        // member.
        Play.Member(3).hpRemain = Play.Member(3).hpTotal / 2;
        // The swap exchanges the member shown on the sheet with slot 0, and the sheet keeps
        // showing the same member in the new slot.
        Play.Do("press GUI_CharacterSheet_SwapPlaces0", "wait 0.1");
        Assert.Equal(shaman, Play.Member(0).caption);
        Assert.Equal("Guerrier", Play.Member(3).profession);
        Assert.Equal("[77FF00]" + shaman, Play.Text("UICharacterSheetNameLabel"));
        Play.Do("press GUI_CharacterSheet_Hide", "wait 0.3");
        Assert.False(Play.Active("UICharacterSheetCollection"));
        Assert.True(Core.instance.movementEnabled);
        // The bars under each portrait are that member's.
        Assert.InRange(Engine.Objects.First("UICharacter0SummaryHP").GetComponent<UISlider>().sliderValue, 0.4f, 0.6f);
        Assert.Equal(1f, Engine.Objects.First("UICharacter3SummaryHP").GetComponent<UISlider>().sliderValue);
        // The shaman has mana and the Guerrier none, so only slot 0 shows the full MP background.
        Assert.Equal("bar_full_vertical", Engine.Objects.First("UICharacter0SummaryMP").transform.FindChild("Background").GetComponent<UISprite>().spriteName);
        Assert.Equal("bar_empty_vertical", Engine.Objects.First("UICharacter3SummaryMP").transform.FindChild("Background").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void SelectingASlotTellsTheItemAndUsingFoodFeeds()
    {
        Play.InDungeon();
        // Pickup order puts the sword in slot 0 and the ration in slot 1.
        PickUp("Itm_LongSword_sword1", 1);
        PickUp("Itm_Ration_ration1", 1);
        Play.Member(1).nourishment = 30f;
        Sheet(1);
        // The use button follows the item chosen last, food first.
        Play.Do("press UICharacterSheetInventorySlot1", "wait 0.1", "press UICharacterSheetInventorySlot0", "wait 0.1");
        Assert.Equal("[77FF00]Épée longue", Play.Text("UICharacterSheetItemCaption"));
        // The damage line is the dice range in words, 1d8 giving 1 à 8.
        Assert.Equal("Une lame droite et bien équilibrée.\nDommages: 1 à 8", Play.Text("UICharacterSheetItemDescription"));
        Assert.Equal("[77FF00]Poids: [FFFFFF]4", Play.Text("UICharacterSheetItemWeight"));
        Assert.Equal("[77FF00]GV[FFFFFF]", Play.Text("UICharacterSheetItemUseableBy"));
        // A weapon has no use, so the button is disabled while the sword is chosen.
        Assert.False(Play.Enabled("UICharacterSheetItemUseButton"));
        Play.Do("press UICharacterSheetInventorySlot1", "wait 0.1", "press UICharacterSheetItemUseButton", "wait 0.1");
        // Eating raises nourishment from 30 to 70 and takes the ration out of the pack.
        Assert.Equal(70f, Play.Member(1).nourishment);
        Assert.Single(Play.Member(1).Inventory);
        Assert.Equal("soundPlayerEating", Player.instance.asSfx.played.Last().name);
    }

    [Fact]
    public void UsingTheArtefactOpensTheConduitPanel()
    {
        Play.InDungeon();
        PickUp("Itm_Artefact_artefact1", 0);
        Sheet(0);
        Play.Do("press UICharacterSheetInventorySlot0", "wait 0.1", "press UICharacterSheetItemUseButton", "wait 0.1");
        Assert.True(Play.Active("UIConduitCollection"));
        // The teleport button starts disabled, and the sheet's hide button is off while the
        // conduit panel is open.
        Assert.False(Play.Enabled("UIConduitButtonTeleport"));
        Assert.False(Play.Enabled("GUI_CharacterSheet_Hide"));
        Play.Do("press GUI_ConduitRod_Close", "wait 0.6");
        Assert.False(Play.Active("UIConduitCollection"));
        Assert.True(Play.Enabled("GUI_CharacterSheet_Hide"));
    }

    [Fact]
    public void DroppingLaysTheItemBackInTheWorld()
    {
        Play.InDungeon();
        PickUp("Itm_LongSword_sword1", 0);
        Item sword = Play.Member(0).Inventory[0];
        Sheet(0);
        // The sword is equipped first, so the drop is tested on an item in use.
        Play.Do("select UICharacterSheetEquipWeaponList Épée longue");
        Play.Do("press UICharacterSheetInventorySlot0", "wait 0.1", "press UICharacterSheetItemDropButton", "wait 0.1");
        Assert.Empty(Play.Member(0).Inventory);
        // Dropping clears the owner to -1, unparents the item and puts it at the player's first
        // drop point. It also turns its collider and particle emission back on so it can be seen
        // and touched again.
        Assert.Equal(-1, sword.owner);
        Assert.Null(sword.transform.parent);
        Assert.Equal(Player.instance.dropPoint1.transform.position, sword.transform.position);
        Assert.True(sword.collider.enabled);
        Assert.True(sword.GetComponent<ParticleSystem>().enableEmission);
        Play.Do("press GUI_CharacterSheet_Hide", "wait 0.3");
        PickUp(sword.name, 2);
        // The same Item object comes back, not a copy.
        Assert.Same(sword, Play.Member(2).Inventory[0]);
        // Whoever picks it up carries it unequipped.
        Assert.False(sword.isEquipped);
    }

    [Fact]
    public void GivingMovesTheItemButNotToItsOwnerOrAFullPack()
    {
        Play.InDungeon();
        PickUp("Itm_Ring_ring1", 0);
        // The one ring is added to member 3's pack twenty-four times so that member counts as
        // full.
        for (int i = 0; i < 24; i++)
        {
            Play.Member(3).Inventory.Add(Play.Member(0).Inventory[0]);
        }
        Sheet(0);
        Play.Do("press UICharacterSheetInventorySlot0", "wait 0.1", "press UICharacterSheetItemGiveButton", "wait 0.6");
        Assert.True(Play.Active("UIItemGiveCollection"));
        // The giver's own button and the full member's button are both disabled.
        Assert.False(Play.Enabled("UIItemGiveCharacter0Button"));
        Assert.False(Play.Enabled("UIItemGiveCharacter3Button"));
        // Member 1 carries nothing, so the label reads 0 over the load limit.
        Assert.Equal("0/" + Play.Member(1).loadLimit, Play.Text("UIItemGiveCharacter1Label"));
        Play.Do("press UIItemGiveCharacter2Button", "wait 0.1");
        Assert.Empty(Play.Member(0).Inventory);
        Assert.Equal("Anneau de sagesse", Play.Member(2).Inventory[0].caption);
        Assert.False(Play.Active("UIItemGiveCollection"));
        Play.Do("press UICharacterSheetInventorySlot0", "wait 0.1");
        // After the give, slot 0 of the giver is empty, so the give button stays disabled.
        Assert.False(Play.Enabled("UICharacterSheetItemGiveButton"));
    }

    [Fact]
    public void EquipListsOfferUsableUnequippedItemsAndStatsFollow()
    {
        Play.InDungeon();
        foreach (string item in new[] { "Itm_LongSword_sword1", "Itm_GreatAxe_axe1", "Itm_Shield_shield1", "Itm_LeatherArmor_armor1", "Itm_Amulet_amulet1", "Itm_Ring_ring1" })
        {
            PickUp(item, 0);
        }
        Sheet(0);
        // The weapon list offers a blank entry and the two weapons carried. The ring list offers
        // only the blank entry, though a ring is carried.
        Assert.Equal(new[] { "---", "Épée longue", "Grande hache" }, List("UICharacterSheetEquipWeaponList").items);
        Assert.Equal(new[] { "---" }, List("UICharacterSheetEquipRing1List").items);
        Play.Do("select UICharacterSheetEquipWeaponList Épée longue", "select UICharacterSheetEquipShieldList Bouclier rond", "select UICharacterSheetEquipArmorList Armure de cuir", "select UICharacterSheetEquipAmuletList Amulette de vigueur");
        // The weapon list still offers the sword after it is equipped.
        Assert.Equal(new[] { "---", "Épée longue", "Grande hache" }, List("UICharacterSheetEquipWeaponList").items);
        // 10 + shield 2 + armour 2 + agility 14 (+2, under the armour's cap of 4).
        Assert.Equal(16, Play.Member(0).ac);
        // Brawn 18 gives modifier 4, added to the sword's 1d8.
        Assert.Equal("1d8+4", Play.Member(0).damageDice);
        Assert.Equal(17, Play.Member(0).effectiveVitality);
        Assert.Equal("[77FF00]AC: [FFFFFF]16", Play.Text("UICharacterSheetACLabel"));
        Play.Do("select UICharacterSheetEquipArmorList ---");
        Assert.False(Play.Member(0).Inventory.Single(item => item.caption == "Armure de cuir").isEquipped);
        // Choosing the blank entry unequips the armour and takes its 2 off ac.
        Assert.Equal(14, Play.Member(0).ac);
    }

    [Fact]
    public void ATwoHandedWeaponAndAShieldPutEachOtherAway()
    {
        Play.InDungeon();
        PickUp("Itm_GreatAxe_axe1", 0);
        PickUp("Itm_Shield_shield1", 0);
        Sheet(0);
        Play.Do("select UICharacterSheetEquipShieldList Bouclier rond", "select UICharacterSheetEquipWeaponList Grande hache");
        // Equipping the two-handed axe unequips the shield already worn, which sits at index 1.
        Assert.False(Play.Member(0).Inventory[1].isEquipped);
        Assert.Equal("---", Play.Member(0).equipShield);
        // While the axe is held the shield cannot be selected, so the command is refused.
        Assert.StartsWith("erreur", Commands.Execute("select UICharacterSheetEquipShieldList Bouclier rond"));
        Assert.Equal("1d12+4", Play.Member(0).damageDice);
        Play.Do("press GUI_CharacterSheet_Hide", "wait 0.3");
        Sheet(0);
        Play.Do("select UICharacterSheetEquipShieldList Bouclier rond");
        // Wearing the shield in turn unequips the axe at index 0.
        Assert.False(Play.Member(0).Inventory[0].isEquipped);
        Assert.Equal("---", Play.Member(0).equipWeapon);
        // With no weapon the damage is just the brawn modifier, and ac is 10 + shield 2 + agility
        // 2.
        Assert.Equal("+4", Play.Member(0).damageDice);
        Assert.Equal(14, Play.Member(0).ac);
    }

    [Fact]
    public void PoolPointsOpenTheLevelUpPanelWhoseCloseAppliesTheScores()
    {
        Play.InDungeon();
        Play.Member(2).poolPointsRemaining = 2;
        Sheet(2);
        // Unspent pool points make the sheet open the level-up panel, which holds the hide button
        // disabled until it closes.
        Assert.True(Play.Active("UICharacterLevelUpCollection"));
        Assert.False(Play.Enabled("GUI_CharacterSheet_Hide"));
        Play.Do("press GUI_CharacterLevelUp_IntellectPlus", "wait 0.1", "press GUI_CharacterLevelUp_IntellectPlus", "wait 0.1", "press GUI_CharacterLevelUp_VitalityPlus", "wait 0.1");
        // Two intellect presses spend both points, so the following vitality press leaves vitality
        // at 14.
        Assert.Equal(20, Core.instance.levelUpIntellect);
        Assert.Equal(0, Core.instance.levelUpLevelPoints);
        Assert.Equal(14, Core.instance.levelUpVitality);
        Play.Do("press GUI_CharacterLevelUp_IntellectMinus", "wait 0.3", "press GUI_CharacterLevelUp_VitalityPlus", "wait 0.1", "press GUI_CharacterLevelUp_AgilityMinus", "wait 0.3");
        // An intellect minus refunds a point, which the next vitality press spends. Agility reads
        // 15 after its minus press.
        Assert.Equal(15, Core.instance.levelUpVitality);
        Assert.Equal(15, Core.instance.levelUpAgility);
        Play.Do("press GUI_CharacterLevelUp_Close", "wait 0.6");
        // Only closing the panel writes the working scores back to the member and zeroes the pool.
        Assert.Equal(new[] { 19, 15, 0 }, new[] { Play.Member(2).intellect, Play.Member(2).vitality, Play.Member(2).poolPointsRemaining });
        // The expected totals are kept as sums and were recomputed from the new scores.
        Assert.Equal(6 + 3 + 2, Play.Member(2).hpTotal);
        Assert.Equal(1 + 10, Play.Member(2).mpTotal);
        Assert.False(Play.Active("UICharacterLevelUpCollection"));
        Assert.True(Play.Enabled("GUI_CharacterSheet_Hide"));
        // The drop button is disabled, as no item is chosen.
        Assert.False(Play.Enabled("UICharacterSheetItemDropButton"));
    }

    [Fact]
    public void TouchingAnItemOffersItAndClosingLeavesIt()
    {
        Play.InDungeon();
        Play.Do("touch Itm_Amulet_amulet1");
        Assert.True(Play.Active("UIItemPickupCollection"));
        // While offered, the item is tagged EngagedItem and movement is off. Closing the panel
        // restores the Untagged tag and movement.
        Assert.Equal("EngagedItem", GameObject.Find("Itm_Amulet_amulet1").tag);
        Assert.False(Core.instance.movementEnabled);
        Play.Do("press GUI_ItemPickup_Close", "wait 0.6");
        Assert.False(Play.Active("UIItemPickupCollection"));
        Assert.Equal("Untagged", GameObject.Find("Itm_Amulet_amulet1").tag);
        Assert.True(Core.instance.movementEnabled);
        PickUp("Itm_Amulet_amulet1", 3);
        Assert.Equal("Amulette de vigueur", Play.Member(3).Inventory[0].caption);
        // Once carried, the item's collider is off, and the amulet adds 0.5 to load.
        Assert.False(Play.Member(3).Inventory[0].collider.enabled);
        Assert.Equal(0.5f, Play.Member(3).load);
        // With the sheet open over the panel, the sheet's chosen item goes to that member
        // unequipped, and the sheet follows.
        PickUp("Itm_Shield_shield1", 0);
        Sheet(0);
        Play.Do("select UICharacterSheetEquipShieldList Bouclier rond", "press GUI_CharacterSheet_Hide", "wait 0.3", "touch Itm_Ration_ration1");
        Sheet(0);
        Play.Do("press UICharacterSheetInventorySlot0", "wait 0.1", "press GUI_ItemPickup_CharacterSelect1");
        Assert.False(Play.Member(1).Inventory[0].isEquipped);
        // 12 is the AC the sheet showed at the start of the first sheet test, now that the shield
        // has gone.
        Assert.Equal("[77FF00]AC: [FFFFFF]12", Play.Text("UICharacterSheetACLabel"));
    }

    [Fact]
    public void AKeyUnlocksTheKeyholeAndNoKeyIsRefused()
    {
        Play.InDungeon();
        PickUp("Itm_BronzeKey_key1", 1);
        Play.Do("touch Keyhole");
        Assert.True(Play.Active("UIKeyholeCollection"));
        Play.Do("press GUI_KeyholeUse_Close", "wait 0.6");
        Assert.False(Play.Active("UIKeyholeCollection"));
        // Closing the panel clears the keyhole's tag just as closing the pickup panel does for
        // items.
        Assert.Equal("Untagged", GameObject.Find("Keyhole").tag);
        Play.Do("touch Keyhole", "press UIKeyholeCharacter0Button", "wait 0.1");
        Keyhole keyhole = GameObject.Find("Keyhole").GetComponent<Keyhole>();
        Assert.False(keyhole.isUnlocked);
        // Member 0 has no key, so the lock stays shut and a refusal is written to the feedback
        // messages.
        Assert.Contains("n'a pas la cl<", Feedback.instance.Messages.Last());
        Play.Do("touch Keyhole", "press UIKeyholeCharacter1Button", "wait 1.2");
        Assert.True(keyhole.isUnlocked);
        // Unlocking uses up the key, which leaves member 1's pack empty.
        Assert.Empty(Play.Member(1).Inventory);
        Assert.False(Play.Active("UIKeyholeCollection"));
        // The gate's conversation is the keyhole's target.
        Assert.True(Play.Active("UIDialogCollection"));
        Assert.Equal("La serrure a cédé. Quelque chose bouge derrière la grille.", Play.Text("UIDialogLabel"));
        // Two advances end the gate's conversation.
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3", "press GUI_Dialog_AdvanceConversation", "wait 0.3");
        Assert.False(Play.Active("UIDialogCollection"));
    }

    [Fact]
    public void TheJournalOpensAndItsCloseFiresItsTargets()
    {
        Play.InDungeon();
        Play.Do("press GUI_Movement_Forward", "wait 1", "press GUI_Movement_Backward", "wait 1");
        // The brazier is emitting before the journal is read, so its close can be seen to turn it
        // off.
        Assert.True(GameObject.Find("Brazier").GetComponent<ParticleSystem>().enableEmission);
        Play.Do("touch Journal");
        Assert.True(Play.Active("UIJournalCollection"));
        Assert.StartsWith("Jour 12.", Play.Text("UIJournalLabel"));
        Play.Do("press GUI_Journal_Close", "wait 0.6");
        Assert.False(Play.Active("UIJournalCollection"));
        Assert.False(GameObject.Find("Brazier").GetComponent<ParticleSystem>().enableEmission);
        // The journal, like the keyhole and the items, ends Untagged once its panel is closed.
        Assert.Equal("Untagged", GameObject.Find("Journal").tag);
    }
}

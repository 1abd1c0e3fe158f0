/*
 * Builds in code the object trees for two scenes and registers the builders with Engine, so that
 * Engine.LoadLevel("MainMenu") and Engine.LoadLevel("Loader") run them. Small helpers create
 * objects, add components and record each object by name in the named dictionary, which each
 * builder clears first. BuildMainMenu builds the persistent Core, player and in-game UI only when
 * no Core exists yet, then the title screen, and after that BindCore copies same-named objects
 * into Core's GameObject fields. BuildLoader reads Core.instance.destinationLocation to vary ids,
 * stairs and monsters per location.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds, in code, the two scenes Unity would load: "MainMenu" (the title screen, and once, the
/// objects kept across loads with the whole in-game UI) and "Loader" (a few squares of dungeon with
/// the world objects the jobs need). Core's UI fields are set to the widgets of the same name, as a
/// scene load sets inspector references.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Side of one dungeon square in world units; Square scales grid coordinates by it, so square
    /// (2,1) is centred at (20, y, 10).
    /// </summary>
    public const float Grid = 10f;
    /// <summary>
    /// The options of every class popup on the character creation screen, in this order.
    /// </summary>
    private static readonly string[] Classes = { "Guerrier", "Voleur", "Mage", "Shaman" };
    /// <summary>
    /// Captions for the seven cast buttons of the caster panel; BuildMagicPanels reads indices 0 to
    /// 6.
    /// </summary>
    private static readonly string[] Spells = { "Sparks", "Armor", "Stun", "Empower", "Breach", "Immunity", "Dismiss" };
    /// <summary>
    /// Captions for the seven cast buttons of the shaman panel, read the same way as Spells.
    /// </summary>
    private static readonly string[] Chants = { "Heal", "Expose", "Poison", "Restore", "Regenerate", "Sanctuary", "Resurrect" };
    /// <summary>
    /// Name-to-object map for the build in progress. A later object with the same name replaces the
    /// earlier one. Kept objects are recorded only on the first title load, because later loads
    /// clear the map and skip BuildKept.
    /// </summary>
    private static Dictionary<string, GameObject> named;

    /// <summary>
    /// Must run before the first Engine.LoadLevel, which Program does.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["MainMenu"] = BuildMainMenu;
        Engine.Scenes["Loader"] = BuildLoader;
    }

    /// <summary>
    /// With a null parent the object is a scene root; components are added in the order given.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.parent = parent.transform;
        }
        foreach (Type type in components)
        {
            gameObject.AddComponent(type);
        }
        // Registering by name lets BindCore and the helpers find the object later; a duplicate
        // name overwrites the earlier entry.
        named[name] = gameObject;
        return gameObject;
    }

    /// <summary>
    /// Panels start inactive unless told otherwise, so everything built inside them stays hidden
    /// until shown.
    /// </summary>
    private static GameObject Panel(string name, GameObject parent, bool active = false)
    {
        GameObject panel = Make(name, parent);
        panel.SetActive(active);
        return panel;
    }

    private static GameObject Label(string name, GameObject parent, string text = "")
    {
        GameObject label = Make(name, parent, typeof(UILabel));
        label.GetComponent<UILabel>().text = text;
        return label;
    }

    private static GameObject Sprite(string name, GameObject parent, string spriteName = "")
    {
        GameObject sprite = Make(name, parent, typeof(UISprite));
        sprite.GetComponent<UISprite>().spriteName = spriteName;
        return sprite;
    }

    /// <summary>A button: a collider to take touches, a UIButton and its script.</summary>
    private static T Button<T>(string name, GameObject parent) where T : Component
    {
        // The collider lets touches and Commands.Target find the button, and Target reads the
        // UIButton's isEnabled; the script of type T is added last and returned so callers can set
        // its fields.
        GameObject button = Make(name, parent, typeof(BoxCollider), typeof(UIButton), typeof(T));
        return button.GetComponent<T>();
    }

    private static GameObject Slider(string name, GameObject parent)
    {
        GameObject slider = Make(name, parent, typeof(UISlider));
        Sprite("Background", slider, "bar_full_vertical");
        // Each slider adds a child named "Background". Dropping it from the map keeps these
        // children from overwriting each other's entries and from being bound by BindCore.
        named.Remove("Background");
        return slider;
    }

    private static GameObject Popup(string name, GameObject parent, params string[] items)
    {
        GameObject popup = Make(name, parent, typeof(UIPopupList));
        // Items are appended to the popup's list, in the order given.
        popup.GetComponent<UIPopupList>().items.AddRange(items);
        return popup;
    }

    private static AudioClip Clip(string name, float length)
    {
        // Only a name and a length are set; scripts that check a clip's length get this value.
        return new AudioClip { name = name, length = length };
    }

    private static void Set(object target, string member, string value)
    {
        Engine.SetMember(target, member, value);
    }

    /// <summary>Sets each of Core's GameObject fields to the widget of the same name built here.</summary>
    private static void BindCore(Core core)
    {
        // GetFields() returns public fields only, so private Core fields are never bound.
        foreach (FieldInfo field in typeof(Core).GetFields())
        {
            // Fields of other types, and GameObject fields with no same-named object in the map,
            // keep their current value.
            if (field.FieldType == typeof(GameObject) && named.TryGetValue(field.Name, out GameObject widget))
            {
                field.SetValue(core, widget);
            }
        }
    }

    private static void BuildMainMenu()
    {
        named = new Dictionary<string, GameObject>();
        // A Core already present means an earlier title load built the kept objects, so they are
        // not built a second time.
        Core core = UnityEngine.Object.FindObjectOfType(typeof(Core)) as Core;
        if (core == null)
        {
            core = BuildKept();
        }

        // A new title root is built on every load of this scene.
        GameObject root = Make("UI Root (Menu)", null);
        GameObject menu = Panel("UIMainMenuCollection", root, true);
        Sprite("UITitleScreenBackground", menu, "title_screen_43");
        Button<GUI_MainMenu_NewGame>("GUI_MainMenu_NewGame", menu);
        Button<GUI_MainMenu_LoadGame>("UIMainMenuButtonLoadGame", menu);
        Button<GUI_MainMenu_Credits>("GUI_MainMenu_Credits", menu);
        Button<GUI_MainMenu_QuitGame>("GUI_MainMenu_QuitGame", menu);

        GameObject credits = Panel("UICreditsCollection", root);
        Label("UICreditsLabel", credits, "Un jeu de rôle en donjon. Programmation, dessins et sons: l'équipe du projet.");
        Button<GUI_Credits_Back>("GUI_Credits_Back", credits);

        GameObject intro = Panel("UIIntroCollection", root);
        Label("UIIntroLabel", intro, "Quatre aventuriers descendent dans le donjon...");
        Button<GUI_Intro_Back>("GUI_Intro_Back", intro);
        Button<GUI_Intro_Forward>("GUI_Intro_Forward", intro);

        GameObject slots = Panel("UIGameSlotSelectorCollection", root);
        // Slot indices run 1 to 3, and each slot gets four portrait sprites such as
        // "UIGameSlotSelector2Portrait0".
        for (int slot = 1; slot <= 3; slot++)
        {
            Button<GUI_GameSlotSelector_SlotSelected>("UIGameSlotSelector" + slot + "Button", slots).gameSlotIndex = slot;
            for (int i = 0; i < 4; i++)
            {
                Sprite("UIGameSlotSelector" + slot + "Portrait" + i, slots, "noportrait");
            }
        }
        Button<GUI_GameSlotSelector_Back>("GUI_GameSlotSelector_Back", slots);

        GameObject creation = Panel("UICharacterCreationCollection", root);
        Label("UICharacterCreationStatus", creation);
        Button<GUI_CharacterCreation_Back>("GUI_CharacterCreation_Back", creation);
        Button<GUI_CharacterCreation_Forward>("GUI_CharacterCreation_Forward", creation);
        // The same widget set is built for each of the four characters, indices 0 to 3, with the
        // index put into the name and into each script's characterIndex.
        for (int i = 0; i < 4; i++)
        {
            Sprite("UICharacterCreation" + i + "Portrait", creation);
            GUI_CharacterCreation_Class classPicker = Popup("UICharacterCreation" + i + "Class", creation, Classes).AddComponent<GUI_CharacterCreation_Class>();
            classPicker.characterIndex = i;
            classPicker.warriorDescriptionMale = "Le guerrier frappe fort et encaisse les coups. Sa force fait sa valeur.";
            classPicker.warriorDescriptionFemale = "La guerrière frappe fort et encaisse les coups. Sa force fait sa valeur.";
            classPicker.rogueDescriptionMale = "Le voleur est vif et adroit. Son agilité fait sa valeur.";
            classPicker.rogueDescriptionFemale = "La voleuse est vive et adroite. Son agilité fait sa valeur.";
            classPicker.casterDescriptionMale = "Le mage lance des sorts. Son intellect fait sa valeur.";
            classPicker.casterDescriptionFemale = "La magicienne lance des sorts. Son intellect fait sa valeur.";
            classPicker.shamanDescriptionMale = "Le shaman chante pour soigner le groupe. Sa vitalité fait sa valeur.";
            classPicker.shamanDescriptionFemale = "La shamane chante pour soigner le groupe. Sa vitalité fait sa valeur.";
            Popup("UICharacterCreation" + i + "Gender", creation, "-H-", "-F-").AddComponent<GUI_CharacterCreation_Gender>().characterIndex = i;
            // The name input carries a UIInput, so the "type" command can fill it and send
            // OnSubmit to GUI_CharacterCreation_Name.
            Make("UICharacterCreation" + i + "NameInput", creation, typeof(UIInput), typeof(GUI_CharacterCreation_Name)).GetComponent<GUI_CharacterCreation_Name>().characterIndex = i;
            Label("UICharacterCreation" + i + "ClassDescription", creation);
            Label("UICharacterCreation" + i + "HPLabel", creation);
            Label("UICharacterCreation" + i + "MPLabel", creation);
            Label("UICharacterCreation" + i + "PoolLabel", creation, "[77FF00]Disponible: [FFFFFF]25");
            Label("UICharacterCreation" + i + "AgilityLabel", creation, "[77FF00]Agilit<: [FFFFFF]10");
            Label("UICharacterCreation" + i + "BrawnLabel", creation, "[77FF00]Force: [FFFFFF]10");
            Label("UICharacterCreation" + i + "IntellectLabel", creation, "[77FF00]Intellect: [FFFFFF]10");
            Label("UICharacterCreation" + i + "VitalityLabel", creation, "[77FF00]Vitalité: [FFFFFF]10");
            Button<GUI_CharacterCreation_AgilityPlus>("GUI_CharacterCreation_AgilityPlus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_AgilityMinus>("GUI_CharacterCreation_AgilityMinus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_BrawnPlus>("GUI_CharacterCreation_BrawnPlus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_BrawnMinus>("GUI_CharacterCreation_BrawnMinus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_IntellectPlus>("GUI_CharacterCreation_IntellectPlus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_IntellectMinus>("GUI_CharacterCreation_IntellectMinus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_VitalityPlus>("GUI_CharacterCreation_VitalityPlus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_VitalityMinus>("GUI_CharacterCreation_VitalityMinus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_PortraitPlus>("GUI_CharacterCreation_PortraitPlus" + i, creation).characterIndex = i;
            Button<GUI_CharacterCreation_PortraitMinus>("GUI_CharacterCreation_PortraitMinus" + i, creation).characterIndex = i;
        }

        // Built last, once all title widgets and their names exist.
        Make("GUI__Logic_MainMenu", null, typeof(GUI__Logic_MainMenu), typeof(CursorSettings));
        // On the first load this binds the title widgets and the whole in-game UI from BuildKept;
        // on later loads it binds only the title widgets.
        BindCore(core);
        // The in-game panels are hidden on the title screen.
        foreach (string panel in new[] { "UICharacterSummaryCollection", "UIMovementCollection", "UICharacterSheetCollection", "UIPartySheetCollection", "UIPartySheetAutomap", "UIGameOverCollection", "UIDialogCollection", "UIQuitYesNoCollection" })
        {
            // The in-game panels belong to the kept UI, so they are hidden again on each return to
            // the title; every name in the list must be a public field of Core.
            NGUITools.SetActive((GameObject)typeof(Core).GetField(panel).GetValue(core), false);
        }
    }

    /// <summary>What outlives scene loads: Core with the in-game UI, the party, the player and its camera.</summary>
    private static Core BuildKept()
    {
        // "_Core" is the root name Commands.Show checks before adding a world position.
        Core core = Make("_Core", null, typeof(Core), typeof(Feedback), typeof(PortraitInitiator)).GetComponent<Core>();
        Make("_GlobalManagers", core.gameObject);
        Make("Party", null, typeof(Party));

        GameObject playerObject = Make("_Player", null, typeof(Player), typeof(BoxCollider));
        // Tagged and layered "Player" so scripts that look the player up by tag or layer can find
        // it.
        playerObject.tag = "Player";
        playerObject.layer = LayerMask.NameToLayer("Player");
        Player player = playerObject.GetComponent<Player>();
        // Four separate AudioSources on the player object, so effects, theme, narration and
        // ambient sound can play at once.
        player.asSfx = playerObject.AddComponent<AudioSource>();
        player.asTheme = playerObject.AddComponent<AudioSource>();
        player.asTheme.clip = Clip("theme", 120f);
        player.asTheme.loop = true;
        player.asNarration = playerObject.AddComponent<AudioSource>();
        player.asNarration.clip = Clip("narration", 30f);
        player.asAmbient = playerObject.AddComponent<AudioSource>();
        player.asAmbient.clip = Clip("ambient", 60f);
        // Every public AudioClip field of Player gets a one-second clip named after the field; the
        // AudioSources above are of another type and are left alone.
        foreach (FieldInfo field in typeof(Player).GetFields())
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(player, Clip(field.Name, 1f));
            }
        }
        // Nine drop points in a 3 by 3 grid in front of the player, by integer division: i=1 gives
        // (-1,0,2), i=5 gives (0,0,3), i=9 gives (1,0,4).
        for (int i = 1; i <= 9; i++)
        {
            GameObject dropPoint = Make("DropPoint" + i, playerObject);
            dropPoint.transform.localPosition = new Vector3((i - 1) % 3 - 1, 0f, 2f + (i - 1) / 3);
            // Player must have public fields dropPoint1 to dropPoint9, or GetField returns null
            // here.
            typeof(Player).GetField("dropPoint" + i).SetValue(player, dropPoint);
        }
        // Child of the player, at height 1, so it moves and turns with it.
        GameObject mainCamera = Make("MainCamera", playerObject, typeof(Camera), typeof(CameraFadeControl));
        mainCamera.tag = "MainCamera";
        mainCamera.transform.localPosition = new Vector3(0f, 1f, 0f);
        mainCamera.GetComponent<Camera>().fieldOfView = 85f;

        // Built under _Core, so every widget's transform root is "_Core" rather than a "UI Root"
        // name.
        BuildGameUI(Make("UI Root (Jeu)", core.gameObject));
        return core;
    }

    private static void BuildGameUI(GameObject root)
    {
        Label("UIFeedbackLabel", root);
        // Kept in a local so its slider can be set to full at the end of the method.
        GameObject monsterHealth = Make("UIMonsterHealth", root, typeof(UISlider), typeof(GUI_Monster_Health));

        GameObject summary = Panel("UICharacterSummaryCollection", root);
        for (int i = 0; i < 4; i++)
        {
            // Summary portraits are made directly rather than through Button, so they carry a
            // sprite and collider but no UIButton; touching one shows that character's sheet.
            GUI_CharacterSheet_ShowHide show = Make("UICharacter" + i + "SummaryPortrait", summary, typeof(UISprite), typeof(BoxCollider), typeof(GUI_CharacterSheet_ShowHide)).GetComponent<GUI_CharacterSheet_ShowHide>();
            show.action = Core.ElementAction.Show;
            show.characterIndex = i;
            Slider("UICharacter" + i + "SummaryHP", summary);
            Slider("UICharacter" + i + "SummaryMP", summary);
            Button<GUI_Action_Magic>("GUI_Action_Magic" + i, summary).characterIndex = i;
        }
        // The game status sprite gets a party sheet script set to Show, but no collider or
        // UIButton.
        Sprite("UIButtonGameStatus", summary, "arrow_game_n").AddComponent<GUI_PartySheet_ShowHide>().action = Core.ElementAction.Show;

        GameObject movement = Panel("UIMovementCollection", root);
        Button<GUI_Movement_Forward>("GUI_Movement_Forward", movement);
        Button<GUI_Movement_Backward>("GUI_Movement_Backward", movement);
        Button<GUI_Movement_TurnLeft>("GUI_Movement_TurnLeft", movement);
        Button<GUI_Movement_TurnRight>("GUI_Movement_TurnRight", movement);
        Button<GUI_Movement_StrafeLeft>("GUI_Movement_StrafeLeft", movement);
        Button<GUI_Movement_StrafeRight>("GUI_Movement_StrafeRight", movement);
        Button<GUI_Movement_Look>("GUI_Movement_Look", movement);
        Button<GUI_Movement_Run>("GUI_Movement_Run", movement);

        GameObject sheet = Panel("UICharacterSheetCollection", root);
        // The sheet's close button uses the same script as the portraits, with the Hide action.
        Button<GUI_CharacterSheet_ShowHide>("GUI_CharacterSheet_Hide", sheet).action = Core.ElementAction.Hide;
        foreach (string label in new[] { "ACLabel", "AbilityAgilityLabel", "AbilityBrawnLabel", "AbilityIntellectLabel", "AbilityVitalityLabel", "HPLabel", "MPLabel", "ItemCaption", "ItemDescription", "ItemUseableBy", "ItemWeight", "LevelClassLabel", "LoadLabel", "NameLabel" })
        {
            Label("UICharacterSheet" + label, sheet);
        }
        Sprite("UICharacterSheetPortrait", sheet);
        Slider("UICharacterSheetNourishment", sheet);
        Slider("UICharacterSheetXP", sheet);
        // Twenty-four inventory slots, each a sprite that also takes touches like a button.
        for (int i = 0; i < 24; i++)
        {
            Make("UICharacterSheetInventorySlot" + i, sheet, typeof(UISprite), typeof(BoxCollider), typeof(UIButton), typeof(GUI_CharacterSheet_InventorySlotSelect));
        }
        Button<GUI_CharacterSheet_InventoryDrop>("UICharacterSheetItemDropButton", sheet);
        Button<GUI_CharacterSheet_InventoryUse>("UICharacterSheetItemUseButton", sheet);
        Button<GUI_CharacterSheet_InventoryGive>("UICharacterSheetItemGiveButton", sheet);
        Button<GUI_CharacterSheet_Magic>("UICharacterSheetMagic", sheet);
        Popup("UICharacterSheetEquipWeaponList", sheet).AddComponent<GUI_CharacterSheet_EquipItemWeapon>();
        Popup("UICharacterSheetEquipShieldList", sheet).AddComponent<GUI_CharacterSheet_EquipItemShield>();
        Popup("UICharacterSheetEquipArmorList", sheet).AddComponent<GUI_CharacterSheet_EquipItemArmor>();
        Popup("UICharacterSheetEquipAmuletList", sheet).AddComponent<GUI_CharacterSheet_EquipItemAmulet>();
        Popup("UICharacterSheetEquipRing1List", sheet).AddComponent<GUI_CharacterSheet_EquipItemRing1>();
        Popup("UICharacterSheetEquipRing2List", sheet).AddComponent<GUI_CharacterSheet_EquipItemRing2>();
        Button<GUI_CharacterSheet_NextCharacter>("GUI_CharacterSheet_NextCharacter", sheet);
        Button<GUI_CharacterSheet_PreviousCharacter>("GUI_CharacterSheet_PreviousCharacter", sheet);
        for (int i = 0; i < 4; i++)
        {
            Button<GUI_CharacterSheet_SwapPlaces>("GUI_CharacterSheet_SwapPlaces" + i, sheet).characterIndex = i;
        }
        // The destination strip of the sheet: one button for each location a conduit leads to.
        GameObject destinations = Panel("UIConduitDestinationCollection", sheet);
        // Destination values "1" and "2" are location names of the kind BuildLoader reads from
        // destinationLocation.
        foreach (string location in new[] { "1", "2" })
        {
            Button<GUI_ConduitDestination_Select>("GUI_ConduitDestination_Select" + location, destinations).Destination = location;
        }
        Button<GUI_ConduitDestination_Close>("GUI_ConduitDestination_Close", destinations);

        GameObject levelUp = Panel("UICharacterLevelUpCollection", root);
        foreach (string ability in new[] { "Agility", "Brawn", "Intellect", "Vitality" })
        {
            Label("UICharacterLevelUp" + ability + "Label", levelUp);
            // The plus and minus scripts are looked up by name in the assembly named "Game", one
            // pair for each ability.
            Make("GUI_CharacterLevelUp_" + ability + "Plus", levelUp, typeof(BoxCollider), typeof(UIButton), Type.GetType("GUI_CharacterLevelUp_" + ability + "Plus, Game"));
            Make("GUI_CharacterLevelUp_" + ability + "Minus", levelUp, typeof(BoxCollider), typeof(UIButton), Type.GetType("GUI_CharacterLevelUp_" + ability + "Minus, Game"));
        }
        Label("UICharacterLevelUpLevelPointsLabel", levelUp);
        Button<GUI_CharacterLevelUp_Close>("GUI_CharacterLevelUp_Close", levelUp);

        // Caster spells and shaman chants get the same pair of panels, told apart by prefix.
        BuildMagicPanels(root, "Caster", "UICasterPanel", Spells);
        BuildMagicPanels(root, "Shaman", "UIShamanPanel", Chants);

        GameObject dialog = Panel("UIDialogCollection", root);
        Make("UIDialogWindow", dialog);
        Sprite("UIDialogPortrait", dialog);
        Label("UIDialogLabel", dialog);
        Button<GUI_Dialog_AdvanceConversation>("GUI_Dialog_AdvanceConversation", dialog);

        GameObject partySheet = Panel("UIPartySheetCollection", root);
        Button<GUI_PartySheet_ShowHide>("GUI_PartySheet_Hide", partySheet).action = Core.ElementAction.Hide;
        foreach (string label in new[] { "ArrowsLabel", "CoinsLabel", "FishingRankLabel", "LocationLabel", "PlaytimeLabel" })
        {
            Label("UIPartySheet" + label, partySheet);
        }
        // Checkboxes have a collider but no UIButton, so Commands.Target checks only their
        // collider.
        Make("UIPartySheetCheckboxReverseSwipes", partySheet, typeof(BoxCollider), typeof(UICheckbox), typeof(GUI_OptionReverseSwipes));
        Make("UIPartySheetCheckboxTraditionalControls", partySheet, typeof(BoxCollider), typeof(UICheckbox), typeof(GUI_OptionTraditionalControls));
        Button<GUI_PartySheet_MainMenu>("UIPartySheetMainMenuButton", partySheet);
        Button<GUI_PartySheet_Save>("UIPartySheetSaveGameButton", partySheet);
        Panel("UIPartySheetAutomap", root);
        GameObject quit = Panel("UIQuitYesNoCollection", root);
        Button<GUI_PartySheet_MainMenu_Yes>("GUI_PartySheet_MainMenu_Yes", quit);
        Button<GUI_PartySheet_MainMenu_No>("GUI_PartySheet_MainMenu_No", quit);

        GameObject conduit = Panel("UIConduitCollection", root);
        Popup("UIConduitListDestination", conduit);
        Button<GUI_ConduitRod_Teleport>("UIConduitButtonTeleport", conduit);
        Button<GUI_ConduitRod_Close>("GUI_ConduitRod_Close", conduit);

        // The give, pickup and keyhole panels each get one character button per party slot, 0 to
        // 3, in the loop below.
        GameObject give = Panel("UIItemGiveCollection", root);
        GameObject pickup = Panel("UIItemPickupCollection", root);
        GameObject keyhole = Panel("UIKeyholeCollection", root);
        for (int i = 0; i < 4; i++)
        {
            Button<GUI_ItemGive_CharacterSelect>("UIItemGiveCharacter" + i + "Button", give).characterIndex = i;
            Label("UIItemGiveCharacter" + i + "Label", give);
            Button<GUI_ItemPickup_CharacterSelect>("GUI_ItemPickup_CharacterSelect" + i, pickup).characterIndex = i;
            Button<GUI_KeyholeUse_CharacterSelect>("UIKeyholeCharacter" + i + "Button", keyhole).characterIndex = i;
        }
        Button<GUI_ItemGive_Close>("GUI_ItemGive_Close", give);
        Button<GUI_ItemPickup_Close>("GUI_ItemPickup_Close", pickup);
        Button<GUI_KeyholeUse_Close>("GUI_KeyholeUse_Close", keyhole);

        GameObject journal = Panel("UIJournalCollection", root);
        Label("UIJournalLabel", journal);
        Button<GUI_Journal_Close>("GUI_Journal_Close", journal);

        string[] tutorials = { "Touchez les flèches pour avancer, reculer et tourner.", "Touchez un portrait pour ouvrir la fiche du personnage.", "Touchez la boussole pour voir le groupe et la carte.", "Touchez un objet pour le ramasser.", "Les mages et les shamans lancent la magie par leur bouton d'action.", "Parlez aux marchands en les touchant." };
        // Tutorials are numbered 1 to 6 in names, while the text array is 0-based, hence
        // tutorials[n - 1].
        for (int n = 1; n <= 6; n++)
        {
            GameObject tutorial = Panel("UITutorial" + n + "Collection", root);
            Label("UITutorial" + n + "Label", tutorial, tutorials[n - 1]);
            Button<GUI_Tutorial_Close>("GUI_Tutorial_Close" + n, tutorial);
        }

        GameObject gameOver = Panel("UIGameOverCollection", root);
        Label("UIGameOverLabel", gameOver);

        GameObject vendor = Panel("UIVendorStoreCollection", root);
        // Each row holds the item name, its price as text, and the button's object name.
        string[,] wares = { { "Fl\u00e8che", "10", "GUI_Vendor_PurchaseArrows" }, { "Canne à Pêche", "50", "GUI_Vendor_PurchaseFishingTackle" }, { "Ration", "5", "GUI_Vendor_PurchaseRation" } };
        for (int i = 0; i < 3; i++)
        {
            GUI_Vendor_Purchase purchase = Button<GUI_Vendor_Purchase>(wares[i, 2], vendor);
            purchase.itemName = wares[i, 0];
            // Parsed with int.Parse, so each price string must be a plain integer.
            purchase.cost = int.Parse(wares[i, 1]);
            purchase.soundPurchase = Clip("purchase", 1f);
        }
        GameObject innkeeper = Panel("UIInnkeeperStoreCollection", root);
        GUI_Innkeeper_Purchase rent = Button<GUI_Innkeeper_Purchase>("GUI_Innkeeper_Purchase", innkeeper);
        rent.cost = 25;
        rent.soundPurchase = Clip("purchase", 1f);
        // The monster health bar starts full.
        monsterHealth.GetComponent<UISlider>().sliderValue = 1f;
    }

    /// <summary>
    /// Builds a cast panel and a descriptor panel, both hidden. Cast buttons are named prefix 1 to
    /// 7 with captions[0] to captions[6], so captions needs at least seven entries. Descriptor
    /// buttons are named prefix plus "Descriptor" 1 to 7, with 0-based magicIndex values 0 to 6.
    /// </summary>
    private static void BuildMagicPanels(GameObject root, string prefix, string collection, string[] captions)
    {
        GameObject panel = Panel(collection + "Collection", root);
        GameObject descriptors = Panel(collection + "DescriptorCollection", root);
        Label(collection + "DescriptorLabel", descriptors);
        for (int i = 0; i < 7; i++)
        {
            Button<GUI_Action_Cast>(prefix + (i + 1), panel).magicCaption = captions[i];
            Button<GUI_CharacterSheet_Magic_ShowDescriptor>(prefix + "Descriptor" + (i + 1), descriptors).magicIndex = i;
        }
        // The prefix is appended so the two magic panels' close buttons have distinct names in the
        // map.
        Button<GUI_MagicPanel_Close>("GUI_MagicPanel_Close" + prefix, panel);
        Button<GUI_MagicPanelDescriptor_Close>("GUI_MagicPanelDescriptor_Close" + prefix, descriptors);
    }

    /// <summary>A square's centre on the grid.</summary>
    private static Vector3 Square(float x, float z, float y = 0f)
    {
        // Only x and z are scaled; y is a height in world units, e.g. Square(0, 4, 1f) is (0, 1,
        // 40).
        return new Vector3(x * Grid, y, z * Grid);
    }

    private static BoxCollider Box(GameObject gameObject, Vector3 size, bool isTrigger = false)
    {
        // Reuses a BoxCollider added earlier by Make, such as an NPC's or a conversation zone's,
        // instead of stacking a second one.
        BoxCollider box = gameObject.GetComponent<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }

    /// <summary>A wall on one side ("N", "E", "S", "W") of a square, on the Obstacle layer.</summary>
    private static void Wall(float x, float z, string side)
    {
        // Any side other than "N", "S" or "E" is treated as west; the offset is half a square, so
        // the wall stands on the square's edge.
        Vector3 offset = side == "N" ? new Vector3(0f, 0f, Grid / 2f) : side == "S" ? new Vector3(0f, 0f, -Grid / 2f) : side == "E" ? new Vector3(Grid / 2f, 0f, 0f) : new Vector3(-Grid / 2f, 0f, 0f);
        GameObject wall = Make("Wall_" + x + "_" + z + "_" + side, null);
        wall.layer = LayerMask.NameToLayer("Obstacle");
        wall.transform.position = Square(x, z, 1f) + offset;
        // Walls are 0.5 thick, 4 high and one square long, e.g. Wall(0, 0, "E") is centred at (5,
        // 1, 0) with size (0.5, 4, 10).
        Box(wall, side == "N" || side == "S" ? new Vector3(Grid, 4f, 0.5f) : new Vector3(0.5f, 4f, Grid));
    }

    private static AutomapTile Roof(float x, float z)
    {
        GameObject roof = Make("Roof_" + x + "_" + z, null, typeof(AutomapTile));
        // Roofs sit at height 5 above their square, and tileID is the grid coordinates, e.g.
        // "0_3".
        roof.transform.position = Square(x, z, 5f);
        Box(roof, new Vector3(Grid, 0.2f, Grid));
        AutomapTile tile = roof.GetComponent<AutomapTile>();
        tile.tileID = x + "_" + z;
        return tile;
    }

    private static GameObject Marker(string name, float x, float z)
    {
        GameObject marker = Make(name, null);
        marker.transform.position = Square(x, z);
        return marker;
    }

    /// <summary>An NPC with its store: its portrait is "npc_" and its name in lower case.</summary>
    private static NPCDialogue Npc(string name, Type store, Vector3 position, string conversation, string quips)
    {
        GameObject npc = Make(name, null, typeof(RecordableObject), typeof(BoxCollider), typeof(Animation), typeof(NPCDialogue), store);
        npc.transform.position = position;
        // The global id and the portrait share one string, e.g. "npc_vendor" for "Vendor".
        npc.GetComponent<RecordableObject>().SetGlobalId("npc_" + name.ToLower());
        NPCDialogue talk = npc.GetComponent<NPCDialogue>();
        talk.image = "npc_" + name.ToLower();
        talk.conversationText = conversation;
        talk.quipsText = quips;
        return talk;
    }

    private static GameObject Item(string prefab, string globalId, Vector3 position)
    {
        // The prefab is loaded from Resources and instantiated with no rotation.
        GameObject item = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefab, typeof(GameObject)), position, Quaternion.identity);
        // The object name combines prefab and id, e.g. "Itm_Ring_ring1", so items of the same
        // prefab in different locations get different names.
        item.name = prefab + "_" + globalId;
        item.GetComponent<global::Item>().SetGlobalId(globalId);
        named[item.name] = item;
        return item;
    }

    /// <summary>
    /// The dungeon, the same few squares for every location: start at (0,0) facing north, a
    /// pressure plate north of it with a passage east to the stairs, a conversation zone, a conduit
    /// square, and at the end a monster in location 1, a monster spawner in the others. Traders, a
    /// keyhole and a journal stand out of the way.
    /// </summary>
    private static void BuildLoader()
    {
        // Only this scene's objects go into the fresh map; the kept UI is reached through
        // Core.instance, and BindCore is not called here.
        named = new Dictionary<string, GameObject>();
        // Location names change the stairs' destination, the monster setup and the global ids
        // below.
        string here = Core.instance.destinationLocation;
        Location location = Make("Location", null, typeof(Location)).GetComponent<Location>();
        location.AutomapLegendConduit = (GameObject)Resources.Load("Automap_Conduit", typeof(GameObject));
        location.AutomapLegendUp = (GameObject)Resources.Load("Automap_Up", typeof(GameObject));
        location.AutomapLegendDown = (GameObject)Resources.Load("Automap_Down", typeof(GameObject));
        location.AutomapLegendNorth = (GameObject)Resources.Load("Automap_North", typeof(GameObject));
        location.AutomapLegendSouth = (GameObject)Resources.Load("Automap_South", typeof(GameObject));
        location.AutomapLegendEast = (GameObject)Resources.Load("Automap_East", typeof(GameObject));
        location.AutomapLegendWest = (GameObject)Resources.Load("Automap_West", typeof(GameObject));
        // The strafe buttons are looked up under the kept movement panel by child name and listed
        // as traditional controls.
        location.TraditionalControls.Add(Core.instance.UIMovementCollection.transform.FindChild("GUI_Movement_StrafeLeft").gameObject);
        location.TraditionalControls.Add(Core.instance.UIMovementCollection.transform.FindChild("GUI_Movement_StrafeRight").gameObject);

        // Built anew with each dungeon, so a party sheet left open by a return to the title leaves
        // neither touch off nor the automap camera on.
        Make("TouchControl", null, typeof(TouchControl));
        // The new automap camera replaces Core's reference and starts disabled.
        Core.instance.AutomapCamera = Make("AutomapCamera", null, typeof(Camera)).GetComponent<Camera>();
        Core.instance.AutomapCamera.enabled = false;

        Movement movement = Make("Movement", null, typeof(Movement)).GetComponent<Movement>();
        movement.soundFootstep1 = Clip("footstep1", 0.3f);
        movement.soundFootstep2 = Clip("footstep2", 0.3f);
        movement.soundFootstep3 = Clip("footstep3", 0.3f);
        movement.soundFootstep4 = Clip("footstep4", 0.3f);

        // Four markers, in two pairs one square apart along z: at (0,0) and (0,1), then at (0,3)
        // and (0,4).
        Marker("SP1", 0, 0);
        Marker("SPF1", 0, 1);
        Marker("SP100", 0, 3);
        Marker("SPF100", 0, 4);

        // The start square is closed on every side but north. Square (0,1) is open to the east,
        // where (1,1) has north and south walls forming the passage to the stairs at (2,1). The
        // corridor from z=2 to z=4 is walled on both sides and closed at the north end.
        foreach (string side in new[] { "W", "E", "S" })
        {
            Wall(0, 0, side);
        }
        Wall(0, 1, "W");
        Wall(1, 1, "N");
        Wall(1, 1, "S");
        for (int z = 2; z <= 4; z++)
        {
            Wall(0, z, "W");
            Wall(0, z, "E");
        }
        Wall(0, 4, "N");
        Roof(0, 0);
        // The roof flags mark automap tiles: the stairs passage, the up square, and the conduit
        // square at (0,3).
        Roof(0, 1).isSouthPointUp = true;
        Roof(1, 1).isUp = true;
        Roof(0, 2);
        Roof(0, 3).isConduit = true;
        Roof(0, 4);

        GameObject plate = Make("PressurePlate", null, typeof(RecordableObject), typeof(PressurePlate));
        plate.transform.position = Square(0, 1);
        // The trigger is 8 by 8, inside the 10-unit square, on the first square north of the
        // start.
        Box(plate, new Vector3(8f, 2f, 8f), true);
        plate.GetComponent<RecordableObject>().SetGlobalId("plate1");
        // The target names the Brazier object built next.
        plate.GetComponent<PressurePlate>().Targets.Add("Brazier:EnableParticles");

        GameObject brazier = Make("Brazier", null, typeof(ParticleSystem), typeof(ParticleController));
        // The brazier hangs 4 units west of the corridor's end, 3 units up.
        brazier.transform.position = Square(0, 4, 3f) + new Vector3(-4f, 0f, 0f);

        GameObject stairs = Make("Stairs", null, typeof(Stairs));
        stairs.tag = "Stairs";
        stairs.layer = LayerMask.NameToLayer("Obstacle");
        stairs.transform.position = Square(2, 1, 1f);
        Box(stairs, new Vector3(Grid, 4f, Grid));
        Stairs stairsTo = stairs.GetComponent<Stairs>();
        // Location "2" leads to "1", and every other location, "1" included, leads to "2"; arrival
        // is always at spawn 1.
        stairsTo.destinationLocation = here == "2" ? "1" : "2";
        stairsTo.destinationSpawn = 1;

        GameObject zone = Make("ConversationZone", null, typeof(RecordableObject), typeof(BoxCollider), typeof(Conversation));
        zone.transform.position = Square(0, 2);
        Box(zone, new Vector3(8f, 2f, 8f), true);
        // The location is put into the id, e.g. "conversation1_zone", so each location's
        // conversation gets its own recorded state.
        zone.GetComponent<RecordableObject>().SetGlobalId("conversation" + here + "_zone");
        zone.GetComponent<Conversation>().conversationText = "1|W|Ce couloir sent le renfermé. Restez sur vos gardes.\n2|C|Je sens une magie ancienne plus loin, près du conduit.\n1|W|Alors avançons, mais lentement.";

        GameObject gate = Make("ConversationGate", null, typeof(RecordableObject), typeof(BoxCollider), typeof(Conversation));
        // Placed 20 units below the corridor so the party never walks into it; it starts only when
        // triggered from outside, and the Keyhole below targets it by name.
        gate.transform.position = Square(0, 2) + new Vector3(0f, -20f, 0f);
        Box(gate, new Vector3(1f, 1f, 1f), true);
        gate.GetComponent<RecordableObject>().SetGlobalId("conversation" + here + "_gate");
        Conversation gateTalk = gate.GetComponent<Conversation>();
        gateTalk.isExternallyTriggered = true;
        gateTalk.conversationText = "1|R|La serrure a cédé. Quelque chose bouge derrière la grille.\n2|S|Que nos chants nous protègent.";

        GameObject conduit = Make("Conduit", null, typeof(Conduit));
        conduit.transform.position = Square(0, 3);
        Box(conduit, new Vector3(8f, 2f, 8f), true);

        if (here == "1")
        {
            // Only location "1" gets a placed monster, turned 180 degrees to face south toward the
            // start; other locations get a spawner with the same prefab at the same spot.
            GameObject monster = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Mon_Rat", typeof(GameObject)), Square(0, 4, 1f), Quaternion.Euler(0f, 180f, 0f));
            monster.name = "Monster";
            monster.GetComponent<RecordableObject>().SetGlobalId("monster" + here);
            named[monster.name] = monster;
        }
        else
        {
            MonsterSpawner spawner = Make("MonsterSpawner", null, typeof(Renderer), typeof(MonsterSpawner)).GetComponent<MonsterSpawner>();
            spawner.transform.position = Square(0, 4, 1f);
            spawner.MonsterPrefab = (GameObject)Resources.Load("Mon_Rat", typeof(GameObject));
        }

        // Talking to the vendor targets the brazier as well, to turn its particles off.
        Npc("Vendor", typeof(NPCVendor), Square(3, 0, 1f), "1|N|Bienvenue, voyageurs. J'ai des flèches, des cannes et des rations.\n2|A|Montrez-nous ce que vous avez.", "Revenez quand vous voulez, la boutique est ouverte.\nDes flèches, toujours des flèches!\nUne ration pour la route?").Targets.Add("Brazier:DisableParticles");
        for (int i = 1; i <= 3; i++)
        {
            // Three vendor spawn points, one unit apart, at (9,0,12), (10,0,12) and (11,0,12).
            Make("_VendorSpawn" + i, null).transform.position = Square(1, 1) + new Vector3(i - 2, 0f, 2f);
        }
        Npc("Innkeeper", typeof(NPCInnkeeper), Square(3, 1, 1f), "1|N|Une chambre et des rations pour le groupe, vingt-cinq pièces.", "Le lit est chaud et la soupe aussi.\nReposez-vous bien.\nLa chambre vous attend.");

        GameObject lockObject = Make("Keyhole", null, typeof(Keyhole));
        lockObject.transform.position = Square(0, 4) + new Vector3(-5f, 1f, 0f);
        lockObject.GetComponent<Keyhole>().keyType = Core.KeyType.Bronze;
        // A matching bronze key used here triggers the gate conversation by its object name.
        lockObject.GetComponent<Keyhole>().Targets.Add("ConversationGate");

        GameObject journal = Make("Journal", null, typeof(Journal));
        journal.transform.position = Square(0, 0) + new Vector3(-4f, 1f, 0f);
        Journal book = journal.GetComponent<Journal>();
        book.journalText = "Jour 12. Le conduit du couloir nord s'est rallumé. La clé de bronze ouvre la grille.";
        book.Targets.Add("Brazier:DisableParticles");

        // Item ids end with the location name, e.g. "sword1" and "sword2", so the same item in two
        // locations is recorded separately.
        Item("Itm_LongSword", "sword" + here, Square(0, 0) + new Vector3(1f, 0f, 2f));
        Item("Itm_GreatAxe", "axe" + here, Square(0, 0) + new Vector3(-1f, 0f, 2f));
        Item("Itm_Shield", "shield" + here, Square(0, 1) + new Vector3(1f, 0f, 2f));
        Item("Itm_LeatherArmor", "armor" + here, Square(0, 1) + new Vector3(-1f, 0f, 2f));
        Item("Itm_Amulet", "amulet" + here, Square(0, 2) + new Vector3(1f, 0f, 2f));
        Item("Itm_Ring", "ring" + here, Square(0, 2) + new Vector3(-1f, 0f, 2f));
        Item("Itm_Ration", "ration" + here, Square(0, 0) + new Vector3(0f, 0f, 3f));
        Item("Itm_BronzeKey", "key" + here, Square(0, 3) + new Vector3(1f, 0f, 2f));
        Item("Itm_Artefact", "artefact" + here, Square(0, 3) + new Vector3(-1f, 0f, 2f));
    }
}

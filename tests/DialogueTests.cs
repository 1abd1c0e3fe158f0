/*
 * Tests the dialogue, NPC, vendor, innkeeper and particle behaviour by driving the game through
 * Play. Play.InDungeon sets up each test, and Play.Do runs a string script of "press BUTTON",
 * "wait SECONDS" and "touch OBJECT" steps. Each test then checks UI visibility, the Core and Party
 * singletons, and Feedback messages. The waits give timed effects room to finish before the
 * asserts run. Speakers are told apart only by the sprite name on the dialog portrait.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Conversations, NPCs, the vendor, the innkeeper, particles.</summary>
public class DialogueTests
{
    /// <summary>
    /// Reads the sprite shown on the dialog portrait, which the tests use as the identity of
    /// whoever is speaking.
    /// </summary>
    private static string Portrait()
    {
        return Engine.Objects.First("UIDialogPortrait").GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void WalkingIntoTheZoneTellsItsLinesOnce()
    {
        Play.InDungeon();
        // Two forward steps reach the conversation zone.
        Play.Do("press GUI_Movement_Forward", "wait 1", "press GUI_Movement_Forward", "wait 1");
        Assert.True(Play.Active("UIDialogCollection"));
        Assert.False(Core.instance.movementEnabled);
        Assert.Equal("Ce couloir sent le renfermé. Restez sur vos gardes.", Play.Text("UIDialogLabel"));
        string warrior = Portrait();
        Assert.Equal("m" + Party.instance.Characters[0].portrait, warrior);
        // Each advance moves to the next line. The portraits show character 0, then character 2,
        // then the first speaker again.
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        Assert.Equal("m" + Party.instance.Characters[2].portrait, Portrait());
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        Assert.Equal(warrior, Portrait());
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        Assert.False(Play.Active("UIDialogCollection"));
        Assert.True(Core.instance.movementEnabled);
        Assert.True(GameObject.Find("ConversationZone").GetComponent<Conversation>().isComplete);
        // Stepping back and forward again must not reopen the finished conversation. The position
        // check proves the moves still ran while the dialog stayed shut.
        Play.Do("press GUI_Movement_Backward", "wait 1", "press GUI_Movement_Forward", "wait 1");
        Assert.False(Play.Active("UIDialogCollection"));
        Assert.Equal(new Vector3(0f, 0f, 20f), Player.instance.MyTransform.position);
    }

    [Fact]
    public void SpeakersAreKeptApartByIndex()
    {
        Play.InDungeon();
        Conversation talk = GameObject.Find("ConversationGate").GetComponent<Conversation>();
        // Lines follow the "index|letter|text" form. The first two share the letter F but have
        // different indices, so they must still get different portraits, both starting with "f".
        talk.conversationText = "1|F|Un.\n2|F|Deux.\n3|A|Trois.";
        // The gate is fired directly, and the 1.1 s wait lets the dialog open before the first
        // portrait is read.
        Core.instance.TriggerTargets(new System.Collections.Generic.List<string> { "ConversationGate" });
        Play.Do("wait 1.1");
        string first = Portrait();
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        string second = Portrait();
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        Assert.StartsWith("f", first);
        Assert.StartsWith("f", second);
        Assert.Equal(3, new[] { first, second, Portrait() }.Distinct().Count());
    }

    /// <summary>Runs the step on its own thread, so that a step that never ends fails the test.</summary>
    private static void Ends(System.Action step)
    {
        Assert.True(System.Threading.Tasks.Task.Run(step).Wait(5000), "the step never ended");
    }

    [Fact]
    public void BlankLinesAndMoreThanFourSpeakersStillPlay()
    {
        Play.InDungeon();
        // The text has a blank third line, five speakers and a trailing newline.
        GameObject.Find("ConversationGate").GetComponent<Conversation>().conversationText = "1|A|Un.\n2|A|Deux.\n\n3|A|Trois.\n4|A|Quatre.\n5|A|Cinq.\n";
        Ends(() => Core.instance.TriggerTargets(new System.Collections.Generic.List<string> { "ConversationGate" }));
        Play.Do("wait 1.1");
        for (int line = 1; line < 5; line++)
        {
            Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        }
        Assert.Equal("Cinq.", Play.Text("UIDialogLabel"));
    }

    [Fact]
    public void BlankLinesMoreThanFourSpeakersAndASingleQuipStillPlay()
    {
        Play.InDungeon();
        // Setting isFirstVisit to false before the NPC is built keeps the first-visit state from
        // colouring the result.
        Location.instance.isFirstVisit = false;
        // The hermit is assembled at runtime with a collider so that "touch" can reach it. The
        // short wait lets the new components start.
        GameObject hermit = new GameObject("Hermit");
        hermit.AddComponent<RecordableObject>();
        hermit.AddComponent<BoxCollider>();
        hermit.AddComponent<Animation>();
        NPCDialogue talk = hermit.AddComponent<NPCDialogue>();
        talk.conversationText = "1|N|Bonjour.\n\n2|A|Un.\n3|A|Deux.\n4|A|Trois.\n5|A|Quatre.\n6|A|Cinq.\n";
        talk.quipsText = "Un seul mot.";
        Play.Do("wait 0.1");
        Ends(() => Play.Do("touch Hermit"));
        // The conversation has six non-blank lines. The touch shows the first, five advances reach
        // the last and the sixth advance closes it.
        for (int line = 1; line < 7; line++)
        {
            Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        }
        Assert.True(talk.isComplete);
        Play.Do("touch Hermit");
        // With a single quip, every later touch must give that one line.
        Assert.Equal("Un seul mot.", Play.Text("UIDialogLabel"));
    }

    /// <summary>
    /// The vendor's first conversation has two lines. Two advances end it, so the next touch opens
    /// the store instead.
    /// </summary>
    private static void TalkToVendor()
    {
        Play.Do("touch Vendor");
        for (int line = 0; line < 2; line++)
        {
            Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        }
    }

    [Fact]
    public void AnNpcTalksOnceThenQuipsAndOpensItsStore()
    {
        Play.InDungeon();
        Play.Do("press GUI_Movement_Forward", "wait 1");
        Play.Do("touch Vendor", "wait 0.6");
        // With a precision of 1, the field of view is compared rounded to one decimal place. It
        // narrows to 30 while talking and is back at 85 after the conversation.
        Assert.Equal(30f, Camera.main.fieldOfView, 1);
        Assert.Equal("npc_vendor", Portrait());
        Assert.Equal("Bienvenue, voyageurs. J'ai des flèches, des cannes et des rations.", Play.Text("UIDialogLabel"));
        Assert.Equal("hello", GameObject.Find("Vendor").animation.queued.Last());
        // The store stays closed during the first conversation and opens only on a later touch.
        Assert.False(Play.Active("UIVendorStoreCollection"));
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.3");
        Assert.Equal("Montrez-nous ce que vous avez.", Play.Text("UIDialogLabel"));
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 1");
        Assert.False(Play.Active("UIDialogCollection"));
        Assert.False(GameObject.Find("Brazier").GetComponent<ParticleSystem>().enableEmission);
        Assert.Equal(85f, Camera.main.fieldOfView, 1);
        Play.Do("touch Vendor");
        Assert.Equal("Revenez quand vous voulez, la boutique est ouverte.", Play.Text("UIDialogLabel"));
        Assert.True(Play.Active("UIVendorStoreCollection"));
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 1");
        Assert.False(Play.Active("UIVendorStoreCollection"));
        Assert.False(Play.Active("UIDialogCollection"));
        Assert.Equal(90f, Camera.main.fieldOfView, 1);
    }

    [Fact]
    public void TheVendorSellsForGoldAndLaysTheWaresInTurn()
    {
        Play.InDungeon();
        // Prices follow from the coin counts. Arrows take 60 to 50, so they cost 10. The ration
        // takes 50 to 45, so it costs 5. The tackle then fails at 45 and takes 100 to 50, so it
        // costs 50.
        Party.instance.coins = 60;
        TalkToVendor();
        Play.Do("touch Vendor", "press GUI_Vendor_PurchaseArrows", "wait 0.6");
        Assert.Equal(50, Party.instance.coins);
        GameObject arrows = GameObject.Find("Itm_Arrows(Clone)");
        // Successive purchases land on _VendorSpawn1, then 2, then 3. The refused tackle purchase
        // in between does not use a spawn point.
        Assert.Equal(GameObject.Find("_VendorSpawn1").transform.position, arrows.transform.position);
        Play.Do("press GUI_Vendor_PurchaseRation", "wait 1.1");
        Item ration = GameObject.Find("Itm_Ration(Clone)").GetComponent<Item>();
        Assert.Equal(GameObject.Find("_VendorSpawn2").transform.position, ration.transform.position);
        Assert.True(ration.collider.enabled);
        Assert.True(ration.isTaken);
        Play.Do("press GUI_Vendor_PurchaseFishingTackle", "wait 1.1");
        Assert.Equal(45, Party.instance.coins);
        Assert.Contains("pas assez d'or", Feedback.instance.Messages.Last());
        Party.instance.coins = 100;
        Play.Do("press GUI_Vendor_PurchaseFishingTackle", "wait 1.1");
        Assert.Equal(50, Party.instance.coins);
        Assert.Equal(GameObject.Find("_VendorSpawn3").transform.position, GameObject.Find("Itm_FishingTackle(Clone)").transform.position);
        Play.Do("press GUI_Dialog_AdvanceConversation", "wait 0.6", "touch Itm_Arrows(Clone)", "wait 0.1");
        Assert.Equal(10, Party.instance.arrows);
        // Giving the tackle to the first character makes a second tackle purchase fail with "déjà
        // une", with the coins unchanged.
        Play.Do("touch Itm_FishingTackle(Clone)", "press GUI_ItemPickup_CharacterSelect0", "wait 0.6");
        Play.Do("touch Vendor", "press GUI_Vendor_PurchaseFishingTackle", "wait 1.1");
        Assert.Equal(50, Party.instance.coins);
        Assert.Contains("déjà une", Feedback.instance.Messages.Last());
        // The spawn index read after the refused purchase must be 1.
        Assert.Equal(1, Core.instance.vendorSpawnIndex);
    }

    [Fact]
    public void TheInnkeeperTakesTheRentOnce()
    {
        Play.InDungeon();
        // Thirty coins falling to 5 puts the rent at 25.
        Party.instance.coins = 30;
        Play.Do("touch Innkeeper", "press GUI_Dialog_AdvanceConversation", "wait 0.6", "touch Innkeeper");
        Assert.True(Play.Active("UIInnkeeperStoreCollection"));
        Play.Do("press GUI_Innkeeper_Purchase", "wait 0.6");
        Assert.Equal(5, Party.instance.coins);
        Assert.True(Core.instance.playerPaidRent);
        // A second payment is refused while playerPaidRent is set, and no coins are taken.
        Play.Do("press GUI_Innkeeper_Purchase", "wait 0.6");
        Assert.Equal(5, Party.instance.coins);
        Assert.Contains("déjà des", Feedback.instance.Messages.Last());
        // Clearing the flag by hand makes the price check run, and it fails because 5 is less than
        // 25.
        Core.instance.playerPaidRent = false;
        Play.Do("press GUI_Innkeeper_Purchase", "wait 0.6");
        Assert.Equal(5, Party.instance.coins);
        Assert.Contains("pas assez d'or", Feedback.instance.Messages.Last());
    }

    [Fact]
    public void ParticlesSwitchOnAndOffByMessage()
    {
        Play.InDungeon();
        GameObject brazier = GameObject.Find("Brazier");
        // "Name:Message" entries are delivered during TriggerTargets itself, so the asserts need
        // no wait.
        Core.instance.TriggerTargets(new System.Collections.Generic.List<string> { "Brazier:EnableParticles" });
        Assert.True(brazier.GetComponent<ParticleSystem>().enableEmission);
        Core.instance.TriggerTargets(new System.Collections.Generic.List<string> { "Brazier:DisableParticles" });
        Assert.False(brazier.GetComponent<ParticleSystem>().enableEmission);
    }
}

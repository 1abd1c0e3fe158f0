using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with PlayerPrefs in a file of the test's own, and plays
/// commands the way the example reads them.
/// </summary>
public static class Play
{
    public static string PrefsFile = Path.Combine(Path.GetTempPath(), "dungeon-tests.playerprefs");

    /// <summary>A fresh engine and, unless kept, fresh PlayerPrefs; then the title screen.</summary>
    public static void Start(bool keepSaves = false, int seed = 1)
    {
        if (!keepSaves && File.Exists(PrefsFile))
        {
            File.Delete(PrefsFile);
        }
        Engine.Reset(PrefsFile);
        Random.seed = seed;
        Scenes.Register();
        Engine.LoadLevel("MainMenu");
        Engine.Step();
    }

    /// <summary>Runs each command and fails on any error it prints.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            string output = Commands.Execute(command);
            Assert.False(output.StartsWith("erreur"), command + ": " + output);
        }
    }

    public static Character Member(int index)
    {
        return global::Party.instance.Characters[index];
    }

    public static bool Active(string name)
    {
        return Engine.Objects.First(name).activeInHierarchy;
    }

    public static bool Enabled(string name)
    {
        return Engine.Objects.First(name).GetComponent<UIButton>().isEnabled;
    }

    public static string Text(string name)
    {
        return Engine.Objects.First(name).GetComponent<UILabel>().text;
    }

    public static GameObject First(this System.Collections.Generic.IEnumerable<GameObject> objects, string name)
    {
        foreach (GameObject gameObject in objects)
        {
            if (gameObject.name == name)
            {
                return gameObject;
            }
        }
        return null;
    }

    /// <summary>From the title screen to the dungeon with a new party in the slot.</summary>
    public static void NewGame(int slot = 1)
    {
        Do("press GUI_MainMenu_NewGame", "wait 0.3", "press GUI_Intro_Forward", "wait 0.3", "press UIGameSlotSelector" + slot + "Button", "wait 0.3", "press GUI_CharacterCreation_Forward", "wait 2");
    }

    /// <summary>A new game, past the tutorial, ready to move.</summary>
    public static void InDungeon()
    {
        Start();
        NewGame();
        Do("press GUI_Tutorial_Close1", "wait 0.6");
    }

    /// <summary>A party of four on its own, for the rules that need no scene.</summary>
    public static Party Party()
    {
        Engine.Reset(PrefsFile);
        Party party = new GameObject("Party").AddComponent<Party>();
        party.InitParty();
        return party;
    }
}

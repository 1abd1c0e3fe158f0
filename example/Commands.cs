/*
 * Reads one line of player input as a verb, a target object name and an optional remainder, then
 * acts on the scene the way a touch or form entry would. Execute picks the helper by verb. Most
 * helpers go through Target to find an active object that takes input, then send it messages, set
 * a widget's value, or advance the engine with Engine.Step or Engine.Run. Each returns an empty
 * string on success and a French error text on failure, while Show returns a one-line state
 * summary.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the engine's part of a player's input: one command a line, as the README lists them.
/// Each returns what it prints: nothing when it went well, the widget's state for show, and a short
/// error otherwise.
/// </summary>
public static class Commands
{
    public static string Execute(string line)
    {
        // The count of 3 keeps everything after the second word in one piece, so "type NameInput
        // Jean Dupont" yields the words "type", "NameInput" and "Jean Dupont".
        string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            // A blank or all-space line returns empty, so Program prints nothing for it.
            return string.Empty;
        }
        // Holds the empty string for two-word commands, so "type X" sets the input's text to
        // empty.
        string rest = words.Length > 2 ? words[2] : string.Empty;
        switch (words[0])
        {
            // The when guards send a verb with too few words to the default error instead of
            // reading past the end of the array.
            case "press" when words.Length >= 2:
                return Press(words[1]);
            case "click" when words.Length >= 2:
                return Send(words[1], "OnClick");
            case "touch" when words.Length >= 2:
                return Touch(words[1]);
            // Select needs exactly three words, and the chosen value may contain spaces.
            case "select" when words.Length == 3:
                return Select(words[1], rest);
            case "type" when words.Length >= 2:
                return Type(words[1], rest);
            // Only a non-negative number in invariant format is accepted ("0.5", not "0,5"); a
            // negative or unparsable value falls through to the default error.
            case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0f:
                Engine.Run(seconds);
                return string.Empty;
            case "show" when words.Length >= 2:
                return Show(words[1]);
            case "quit":
                // Program's read loop checks this flag before it reads the next line, so no
                // further input is read after quit.
                Engine.quitRequested = true;
                return string.Empty;
            default:
                return "erreur: commande inconnue ou incomplète: " + line.Trim();
        }
    }

    /// <summary>An active object that takes input: its collider and its button, if any, enabled.</summary>
    private static GameObject Target(string name, out string error)
    {
        // GameObject.Find only returns active objects, so a button inside a hidden panel is
        // reported as not found.
        GameObject target = GameObject.Find(name);
        error = target == null ? "erreur: pas d'objet actif nommé " + name : null;
        // The object is refused if it has a disabled collider, or a UIButton whose isEnabled is
        // false; an object with neither component passes.
        if (target != null && ((target.collider != null && !target.collider.enabled) || (target.GetComponent<UIButton>() != null && !target.GetComponent<UIButton>().isEnabled)))
        {
            error = "erreur: " + name + " est désactivé";
        }
        // Returns null exactly when error is set, so callers test the object and pass the error
        // on.
        return error == null ? target : null;
    }

    /// <summary>A touch on the button lasting one frame: OnPress(true), a frame, OnPress(false).</summary>
    private static string Press(string name)
    {
        GameObject target = Target(name, out string error);
        if (target == null)
        {
            return error;
        }
        // DontRequireReceiver keeps an object without an OnPress handler from raising an error.
        target.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        // One engine frame passes between press and release, so scripts updating during that frame
        // see the button held down.
        Engine.Step();
        target.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        return string.Empty;
    }

    private static string Send(string name, string message)
    {
        GameObject target = Target(name, out string error);
        if (target == null)
        {
            return error;
        }
        target.SendMessage(message, null, SendMessageOptions.DontRequireReceiver);
        return string.Empty;
    }

    private static string Touch(string name)
    {
        // Skips Target, so disabled colliders and buttons do not block a touch; the object goes to
        // the TouchControl singleton, which BuildLoader creates.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            return "erreur: pas d'objet actif nommé " + name;
        }
        TouchControl.instance.Touch(target);
        return string.Empty;
    }

    private static string Select(string name, string value)
    {
        GameObject target = Target(name, out string error);
        // When Target failed, target is null, popup becomes null and the Target error is returned;
        // only a found object without a UIPopupList gets the "not a list" text.
        UIPopupList popup = target?.GetComponent<UIPopupList>();
        if (popup == null)
        {
            return error ?? "erreur: " + name + " n'est pas une liste";
        }
        // Target checks only the collider and the UIButton, so the popup component's own enabled
        // flag is tested here.
        if (!popup.enabled)
        {
            return "erreur: " + name + " est désactivée";
        }
        // The value must match an item exactly, e.g. "erreur: UICharacterCreation0Class n'offre
        // pas Paladin (Guerrier, Voleur, Mage, Shaman)".
        if (!popup.items.Contains(value))
        {
            return string.Format("erreur: {0} n'offre pas {1} ({2})", name, value, string.Join(", ", popup.items));
        }
        popup.selection = value;
        return string.Empty;
    }

    private static string Type(string name, string text)
    {
        GameObject target = Target(name, out string error);
        UIInput input = target?.GetComponent<UIInput>();
        if (input == null)
        {
            return error ?? "erreur: " + name + " n'est pas une saisie";
        }
        input.text = text;
        // Sent after the text is set, so submit handlers on the same object read the new value.
        target.SendMessage("OnSubmit", null, SendMessageOptions.DontRequireReceiver);
        return string.Empty;
    }

    /// <summary>The widget's state: active, then what its components hold.</summary>
    public static string Show(string name)
    {
        // Walks Engine.Objects because Find skips inactive objects; an active object of that name
        // is preferred, otherwise any object of that name, so hidden widgets can still be
        // inspected.
        GameObject target = Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy) ?? Engine.Objects.FirstOrDefault(o => o.name == name);
        if (target == null)
        {
            return "erreur: pas d'objet nommé " + name;
        }
        StringBuilder state = new StringBuilder(name + ": active=" + (target.activeInHierarchy ? "oui" : "non"));
        UIButton button = target.GetComponent<UIButton>();
        if (button != null)
        {
            state.Append(" enabled=" + (button.isEnabled ? "oui" : "non"));
        }
        UILabel label = target.GetComponent<UILabel>();
        if (label != null)
        {
            // Newlines are escaped so the whole state stays on one output line.
            state.Append(" text=\"" + label.text.Replace("\n", "\\n") + "\"");
        }
        UISprite sprite = target.GetComponent<UISprite>();
        if (sprite != null)
        {
            state.Append(" sprite=" + sprite.spriteName);
        }
        UISlider slider = target.GetComponent<UISlider>();
        if (slider != null)
        {
            // Two decimals in invariant format, e.g. 0.5 prints "0.50".
            state.Append(" slider=" + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
        }
        UIPopupList popup = target.GetComponent<UIPopupList>();
        if (popup != null)
        {
            state.Append(string.Format(" selection=\"{0}\" items=[{1}] enabled={2}", popup.selection, string.Join(", ", popup.items), popup.enabled ? "oui" : "non"));
        }
        UICheckbox checkbox = target.GetComponent<UICheckbox>();
        if (checkbox != null)
        {
            state.Append(" checked=" + (checkbox.isChecked ? "oui" : "non"));
        }
        UIInput input = target.GetComponent<UIInput>();
        if (input != null)
        {
            state.Append(" text=\"" + input.text + "\"");
        }
        ParticleSystem particles = target.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            state.Append(" particles=" + (particles.enableEmission ? "oui" : "non"));
        }
        Monster monster = target.GetComponent<Monster>();
        if (monster != null)
        {
            state.Append(string.Format(" hp={0}/{1} ac={2}", monster.hpRemain, monster.hpTotal, monster.ac));
        }
        string root = target.transform.root.gameObject.name;
        // A position is added only for world objects whose root is neither "_Core" nor a "UI Root"
        // and that carry none of the widget components above, e.g. "Stairs: active=oui
        // position=(20.0, 1.0, 10.0)".
        if (root != "_Core" && !root.StartsWith("UI Root") && button == null && label == null && sprite == null && slider == null && popup == null && checkbox == null && input == null)
        {
            state.Append(" position=" + target.transform.position);
        }
        return state.ToString();
    }
}

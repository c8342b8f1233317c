/*
 * Drives the game from text commands. The constructor registers the scenes, wraps each scene
 * builder so that a scene change is announced, and starts at scene 0. Run then turns each command
 * into contacts, typed text or held keys, and advances Engine one step at a time. After every step
 * the host prints the GUI texts only when they changed. Keys and contacts live in Engine's static
 * lists, so Host sets them before a step and clears the keys after it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Plays the part of the Unity player: starts the game at the menu and runs one command a line,
/// printing what the game shows. See README.md for the commands.
/// </summary>
public class Host
{
    static readonly Dictionary<string, KeyCode> keyNames = new Dictionary<string, KeyCode>
    {
        ["left"] = KeyCode.LeftArrow, ["right"] = KeyCode.RightArrow, ["up"] = KeyCode.UpArrow, ["down"] = KeyCode.DownArrow,
        ["w"] = KeyCode.W, ["a"] = KeyCode.A, ["s"] = KeyCode.S, ["d"] = KeyCode.D,
        ["space"] = KeyCode.Space, ["return"] = KeyCode.Return, ["escape"] = KeyCode.Escape,
    };

    string screen = "";

    public Host()
    {
        Scenes.Register();
        for (int i = 0; i < Engine.Scenes.Count; i++)
        {
            // Each lambda needs its own copy because a for loop shares one i; capturing i directly
            // would make every wrapper print, and build with, i equal to the scene count.
            int index = i;
            Action build = Engine.Scenes[i];
            Engine.Scenes[i] = () =>
            {
                // Scenes load at the end of Engine.Step, after OnGUI, so this prints the old
                // scene's last screen before the scene line; the ShowScreen in Step that follows
                // then finds no change.
                ShowScreen();
                Console.WriteLine("scene " + index);
                build();
            };
        }
        Engine.Start(0);
    }

    /// <summary>Runs one command; false once the game has quit.</summary>
    public bool Run(string line)
    {
        // Splits into at most two parts: "right+up 5" gives the keys "right+up" and the count "5",
        // and a blank line gives the word "".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "":
                break;
            case "type":
                // No key is held while typing, and Typed lasts exactly one step, so the text is
                // offered once and not again on later steps.
                Engine.Keys.Clear();
                Engine.Typed = argument;
                Step();
                Engine.Typed = "";
                break;
            case "stand":
                // Stand puts both the bird and its Feet in contact with the target, while lie uses
                // the bird alone.
                Collide(argument, "Bird", "Feet");
                break;
            case "lie":
                Collide(argument, "Bird");
                break;
            case "touch":
            case "hit":
                // Touch adds a trigger contact; hit adds a one-time collision, which Engine marks
                // as ending after its first physics pass, so the scripts get Enter on one step and
                // Exit on the next.
                if (Find(argument) is GameObject target) Engine.Touch(GameObject.Find("Bird"), target, words[0] == "touch", words[0] == "hit");
                break;
            case "off":
                // The contacts are only marked here; their Exit messages go out, and they are
                // removed, during the next step's physics.
                Engine.Contacts.ForEach(c => c.Ending = true);
                break;
            case "show":
                Show(argument);
                break;
            default:
                // Any other word is read as keys joined by '+', followed by an optional step
                // count.
                Hold(words[0], argument);
                break;
        }
        return !Engine.Quitting;
    }

    void Hold(string keys, string count)
    {
        Engine.Keys.Clear();
        // A "-" adds no key, so "- 10" lets ten steps pass with nothing held.
        foreach (string key in keys.Split('+').Where(k => k != "-"))
        {
            if (!keyNames.TryGetValue(key, out KeyCode code))
            {
                Console.WriteLine("unknown key or command: " + key);
                // An unknown name stops the command before any step is taken.
                return;
            }
            Engine.Keys.Add(code);
        }
        // No count means one step, and the loop stops early if the game quits partway; for
        // example, "space 3" steps three times with Space held.
        for (int i = count == "" ? 1 : int.Parse(count); i > 0 && !Engine.Quitting; i--) Step();
        // The keys are released after the command, so the next command starts with none held.
        Engine.Keys.Clear();
    }

    void Step()
    {
        Engine.Step();
        ShowScreen();
        if (Engine.Quitting) Console.WriteLine("quit");
    }

    /// <summary>Prints the texts that the GUI drew in the last step where they differ from the step before.</summary>
    void ShowScreen()
    {
        // Blank texts are dropped and repeats are kept once, in draw order: ["Score", "", "Score",
        // "12"] gives "Score | 12".
        string drawn = string.Join(" | ", Engine.Drawn.Where(t => t != "").Distinct());
        // TrimEnd turns an emptied screen into the bare line "screen:".
        if (drawn != screen) Console.WriteLine(("screen: " + drawn).TrimEnd());
        screen = drawn;
    }

    static GameObject Find(string name)
    {
        GameObject found = GameObject.Find(name);
        if (!found) Console.WriteLine("nothing named " + name);
        return found;
    }

    /// <summary>The bird touches the target with these parts of it alone; its other collisions end.</summary>
    static void Collide(string name, params string[] parts)
    {
        GameObject target = Find(name);
        if (!target) return;
        // Trigger contacts are kept; among the collisions, only those from the listed parts to the
        // target survive.
        foreach (Contact c in Engine.Contacts.Where(c => !c.Trigger && !(c.B == target && parts.Contains(c.A.name))))
            c.Ending = true;
        // Touch adds nothing when the same contact already exists and isn't ending, so repeating
        // stand keeps the existing contacts.
        foreach (string part in parts) Engine.Touch(GameObject.Find(part), target, false);
    }

    static void Show(string name)
    {
        GameObject shown = Find(name);
        if (!shown) return;
        Console.WriteLine(name + " at " + shown.transform.position);
        Transform t = shown.transform;
        // Lists the object and its direct children only; grandchildren are not listed.
        foreach (Transform part in new[] { t }.Concat(Enumerable.Range(0, t.childCount).Select(t.GetChild)))
        {
            if (part.GetComponent<Renderer>() is Renderer r) Console.WriteLine("  colour of " + part.gameObject.name + ": " + r.material.color);
            if (part.GetComponent<TextMesh>() is TextMesh m) Console.WriteLine("  colour of " + part.gameObject.name + ": " + m.color);
        }
        foreach (MonoBehaviour script in shown.GetComponents<MonoBehaviour>())
        {
            // Only the public instance fields declared by the script's own class are listed, not
            // inherited ones.
            IEnumerable<string> fields = script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)
                .Select(f => f.Name + "=" + Format(f.GetValue(script)));
            Console.WriteLine("  " + script.GetType().Name + ": " + string.Join(" ", fields));
        }
    }

    /// <summary>
    /// Unity objects print by name, and floats print with at most two decimals (2.5 gives "2.5",
    /// 1/3 gives "0.33"); the string case must come before IEnumerable, or a string would print as
    /// a list of characters.
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "none",
        UnityEngine.Object o => o.name,
        string s => s,
        float f => f.ToString("0.##"),
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
        _ => value.ToString(),
    };
}

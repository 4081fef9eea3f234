/*
 * Runs the game as a text loop. It registers the scene builders, loads MainMenu and prints that
 * scene, then reads one command per line from standard input until input ends or a quit is asked
 * for. Execute turns each command into engine calls: frames with keys held, button clicks,
 * dropdown values or scene loads. After a command that can be read, Describe prints the active
 * object tree with the state of the components it knows. After one that can't, the loop prints the
 * list of commands instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: starts in MainMenu, plays frames from the commands typed on standard input
/// and prints the loaded scene after each one.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Builders must be registered before the first Load, since Load looks the scene name up in
        // Engine.Scenes.
        Scenes.Register();
        Engine.Load("MainMenu");
        Console.Write(Describe());
        string line;
        // QuitAsked is tested before each read, so a command that calls Application.Quit ends the
        // loop without waiting for another line.
        while (!Engine.QuitAsked && (line = Console.ReadLine()) != null)
        {
            Console.Write(Execute(line)
                ? Describe()
                : $"Can't read '{line}'. Commands: hold N [KEY ...], click NAME, pick NAME VALUE, load SCENE\n");
        }
    }

    /// <summary>
    /// Carries out one command; false, with nothing changed, when it can't be read.
    /// </summary>
    public static bool Execute(string line)
    {
        // RemoveEmptyEntries keeps repeated spaces from making empty words; an empty line gives no
        // words, so FirstOrDefault is null and the default case returns false.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Everything after the command word, rejoined with single spaces, so a name with doubled
        // spaces is matched with one space between its words.
        string rest = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            case "hold":
                // A frame count that is missing, not a number, or zero or below is refused, e.g.
                // "hold 0" or "hold x".
                if (words.Length < 2 || !int.TryParse(words[1], out int frames) || frames < 1)
                {
                    return false;
                }
                List<KeyCode> keys = new List<KeyCode>();
                foreach (string word in words.Skip(2))
                {
                    // TryParse ignores case, so "space" reads as Space; it also accepts plain
                    // numbers, and IsDefined refuses a number that KeyCode has no member for.
                    if (!Enum.TryParse(word, true, out KeyCode key) || !Enum.IsDefined(key))
                    {
                        return false;
                    }
                    keys.Add(key);
                }
                // All keys are checked before any frame runs, so one bad key changes nothing. Only
                // the first frame counts as the press: "hold 3 Space" gives GetKeyDown on one
                // frame and GetKey on all three.
                for (int i = 0; i < frames; i++)
                {
                    Engine.Frame(i == 0, keys.ToArray());
                }
                return true;
            case "click":
                // Find returns only active objects. A Button component is tried first; otherwise
                // the name is looked for among the labels that the last frame's OnGUI drew.
                Button button = GameObject.Find(rest)?.GetComponent<Button>();
                if (button != null)
                {
                    button.Click();
                    return true;
                }
                // GuiText holds what the last frame's OnGUI drew, with each GUI button label in
                // brackets, so only a button drawn in that frame can be clicked.
                if (!Engine.GuiText.Contains($"[{rest}]"))
                {
                    return false;
                }
                // A GUI button answers in the next frame's OnGUI.
                Engine.ClickGui(rest);
                // No keys are held during this frame.
                Engine.Frame(false);
                return true;
            case "pick":
                // Exactly three words are needed; when there aren't, dropdown is null and words[2]
                // below is never read.
                TMP_Dropdown dropdown = words.Length == 3 ? GameObject.Find(words[1])?.GetComponent<TMP_Dropdown>() : null;
                if (dropdown == null || !int.TryParse(words[2], out int value))
                {
                    return false;
                }
                // The number is passed on unchecked against the dropdown's options.
                dropdown.value = value;
                return true;
            case "load":
                // The name is checked first so that an unknown scene returns false without Load
                // printing its own message.
                return Engine.Scenes.ContainsKey(rest) && Engine.Load(rest);
            default:
                return false;
        }
    }

    /// <summary>
    /// Prints a header with the scene name and clock, then each root object's tree, then the GUI
    /// text and the cursor state.
    /// </summary>
    public static string Describe()
    {
        StringBuilder text = new StringBuilder($"== {Engine.Scene} at {Time.time:F2} s\n");
        foreach (GameObject root in Engine.Roots)
        {
            Describe(root, 0, text);
        }
        text.AppendLine("GUI: " + string.Join(" | ", Engine.GuiText));
        text.AppendLine($"Cursor: {(Cursor.texture == null ? "default" : Cursor.texture.name)} at {Cursor.hotspot}, "
            + $"{(Cursor.visible ? "visible" : "hidden")}, lock {Cursor.lockState}");
        return text.ToString();
    }

    /// <summary>
    /// Skips an inactive object together with all of its children. Children are indented two spaces
    /// per level, and a position is shown only for objects that have a Rigidbody2D.
    /// </summary>
    private static void Describe(GameObject go, int depth, StringBuilder text)
    {
        if (!go.activeSelf)
        {
            return;
        }
        List<string> shown = new List<string>();
        TMP_Text label = go.GetComponent<TMP_Text>();
        if (label != null)
        {
            // Line breaks are escaped so that each object stays on one printed line.
            shown.Add($"text \"{label.text.Replace("\n", "\\n")}\"");
        }
        Image image = go.GetComponent<Image>();
        if (image != null)
        {
            shown.Add($"image {(image.sprite == null ? "no sprite" : image.sprite.name)} {image.color} fill {image.fillAmount:F2}"
                + (image.enabled ? "" : " disabled"));
        }
        if (go.GetComponent<Button>() != null)
        {
            shown.Add("button");
        }
        TMP_Dropdown dropdown = go.GetComponent<TMP_Dropdown>();
        if (dropdown != null)
        {
            shown.Add($"dropdown {dropdown.value}");
        }
        PlayerStats s = go.GetComponent<PlayerStats>();
        if (s != null)
        {
            shown.Add($"HP {s.CurrentHP:0.##}/{s.MaxHP:0.##}, attack {s.Attack:0.##}, defence {s.Defence:0.##}, attack speed {s.AttackSpeed:0.0}, "
                + $"EXP {s.CurrentEXP:0.##}/{s.ExpToNextLevel:0.##}, points {s.UnspentPoints}, {s.currentClassMask} class, {s.currentMask} mask, "
                + $"levels melee {s.MeleeLevel} ranged {s.RangedLevel} fire {s.FireLevel} water {s.WaterLevel} death {s.DeathLevel}, "
                + $"unlocked fire {s.fireUnlocked} water {s.waterUnlocked} death {s.deathUnlocked}");
        }
        EnemyStats enemy = go.GetComponent<EnemyStats>();
        if (enemy != null)
        {
            shown.Add($"HP {enemy.CurrentHP:0.##}/{enemy.MaxHP:0.##}, attack {enemy.Attack:0.##}, defence {enemy.Defence:0.##}");
        }
        Animator animator = go.GetComponent<Animator>();
        if (animator != null)
        {
            // Float parameters are shown with four decimals and the other parameters as they are,
            // in the Parameters dictionary's sorted key order.
            shown.Add($"animator speed {animator.speed}, "
                + string.Join(", ", animator.Parameters.Select(p => $"{p.Key} {(p.Value is float f ? f.ToString("F4") : p.Value)}")));
        }
        text.Append(' ', depth * 2).Append(go.name);
        if (go.GetComponent<Rigidbody2D>() != null)
        {
            text.Append(' ').Append((Vector2)go.transform.position);
        }
        text.AppendLine(shown.Count > 0 ? ": " + string.Join("; ", shown) : "");
        foreach (Transform child in go.transform)
        {
            Describe(child.gameObject, depth + 1, text);
        }
    }
}

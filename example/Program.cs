/*
 * Registers the scenes, loads the one named by the first argument or else build index 0, then
 * turns each input line into engine frames until input ends or the quitting event fires. The
 * commands are click, wait N, press <object>, a key name, and inspect <object>. Inspect prints
 * values through Show and runs no frame.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// the host: loads the game's scenes and runs frames of 0.02 s from the player's commands on standard input
public static class Program
{
    public static void Main(string[] args)
    {
        bool quit = false;
        // The flag also cuts a running wait short, so a Quit called inside a frame stops the
        // frames that would follow.
        Application.quitting += () => quit = true;
        Scenes.Register();
        if (args.Length > 0) Engine.Load(args[0]);
        else Engine.Load(0);

        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            // A split count of 2 keeps everything after the first space as the argument, so names
            // with spaces such as "Enemy 1" still match.
            string[] words = line.Trim().Split(' ', 2);
            string argument = words.Length > 1 ? words[1].Trim() : "";
            // The checks run in order. Enum.TryParse also accepts numbers, so "3" parses to F6,
            // but the name comparison then rejects it because "F6" differs from "3".
            if (words[0] == "") continue;
            else if (words[0] == "click") Engine.Frame(clicked: true);
            else if (words[0] == "wait" && int.TryParse(argument, out int frames))
                for (int i = 0; i < frames && !quit; i++) Engine.Frame();
            else if (words[0] == "press" && GameObject.Find(argument)?.GetComponent<Button>() is Button button)
            {
                // The frame after the listeners lets a scene load that they request happen at that
                // frame's end.
                button.onClick.Invoke();
                Engine.Frame();
            }
            else if (words[0] == "inspect" && GameObject.Find(argument) is GameObject found) Inspect(found);
            else if (Enum.TryParse(words[0], out KeyCode key) && key != KeyCode.None && words[0] == key.ToString()) Engine.Frame(key);
            else Console.WriteLine("unknown command or name: " + line.Trim());
        }
    }

    // as unity's inspector shows it
    static void Inspect(GameObject found)
    {
        Console.WriteLine(found.name + " at " + found.transform.position);
        foreach (Component component in found.GetComponents<Component>())
        {
            Console.WriteLine("  " + component.GetType().Name);
            foreach (MemberInfo member in component.GetType().GetMembers(BindingFlags.Instance | BindingFlags.Public))
            {
                // Members declared by Object, Component and MonoBehaviour are skipped, while
                // Behaviour's enabled still shows.
                if (member.DeclaringType == typeof(UnityEngine.Object) || member.DeclaringType == typeof(Component)
                    || member.DeclaringType == typeof(MonoBehaviour)) continue;
                if (member is FieldInfo field) Console.WriteLine("    " + field.Name + " = " + Show(field.GetValue(component)));
                if (member is PropertyInfo property && property.GetIndexParameters().Length == 0)
                    Console.WriteLine("    " + property.Name + " = " + Show(property.GetValue(component)));
            }
        }
    }

    static string Show(object value)
    {
        // A destroyed object equals null through the overloaded ==, so it prints as null rather
        // than by name.
        if (value is UnityEngine.Object o) return o == null ? "null" : o.name;
        if (value is IList list) return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
        if (value is Stat stat) return stat.GetValue().ToString();
        return value?.ToString() ?? "null";
    }
}

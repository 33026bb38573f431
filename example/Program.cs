// The start: Unity can't run here, so this program does the engine's part and no more, on the
// stand-in in stubs/. It builds the scene (Scene.cs), runs one frame so that every Start runs,
// then runs one frame per typed command and prints what the game logs and what `show` asks for.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;

public static class Program
{
    /// <summary>
    /// Scene.Build already activates the scene and runs the first frame, so every Start has run
    /// before the first command is read. Input ends when ReadLine returns null at the end of the
    /// stream.
    /// </summary>
    public static void Main()
    {
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Runs one typed command: one frame, or none for show and what is not understood.</summary>
    public static void Run(string line)
    {
        // Runs of spaces collapse, so "hover  Horloge" gives two words. A blank line gives none
        // and runs no frame.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        // For these four commands the second word names an object, found with Engine.Find as the
        // first object of that name. Without a second word, target stays null: hover then moves
        // the mouse off everything, show lists the whole scene, and button or select end as
        // unknown commands.
        bool named = w[0] == "hover" || w[0] == "button" || w[0] == "select" || w[0] == "show";
        GameObject target = named && w.Length > 1 ? Engine.Find(w[1]) : null;
        if (named && w.Length > 1 && target == null)
        {
            Console.WriteLine("Objet inconnu : " + w[1]);
            return;
        }
        KeyCode key = KeyCode.None;
        // The key must be spelled as in KeyCode, case included (Escape, LeftArrow). This check
        // runs before the switch, so press and hold there use key as parsed.
        if ((w[0] == "press" || w[0] == "hold") && (w.Length < 2 || !Enum.TryParse(w[1], out key)))
        {
            Console.WriteLine("Touche inconnue : " + line);
            return;
        }
        switch (w[0])
        {
            case "hover":
                Engine.MouseTarget = target;
                Engine.Frame();
                return;
            case "click":
                Engine.Frame(click: true);
                return;
            case "press":
                Engine.Frame(keyDown: key, keyHeld: key);
                return;
            case "hold" when w.Length == 3 && int.TryParse(w[2], out int frames):
                // For hold D 3, frame 0 has D down and held, and frames 1 and 2 have it only held,
                // so GetKeyDown is true once and GetKey three times. A count of 0 or less runs no
                // frame and prints nothing.
                for (int i = 0; i < frames; i++)
                    Engine.Frame(keyDown: i == 0 ? key : KeyCode.None, keyHeld: key);
                return;
            // When Press finds no Button or no matching method, it returns false, no frame runs
            // and the command is reported unknown.
            case "button" when target != null && Press(target, w.Skip(2).ToArray()):
                Engine.Frame();
                return;
            // The value is set before the frame, so behaviours read it in that frame's Update; for
            // example, select Liste 2 gives value 2.
            case "select" when target?.GetComponent<TMP_Dropdown>() != null && w.Length == 3 && int.TryParse(w[2], out int value):
                target.GetComponent<TMP_Dropdown>().value = value;
                Engine.Frame();
                return;
            case "dialogue" when w.Length == 2 && w[1] == "stop":
                UnityEngine.Object.FindFirstObjectByType<DialogueRunner>()?.Stop();
                Engine.Frame();
                return;
            case "show":
                // Show runs no frame, so it reports the state left by the last one.
                Show(target);
                return;
        }
        Console.WriteLine("Commande inconnue : " + line);
    }

    /// <summary>
    /// A UI button: without a method, the Button on the object is pressed; with one, that public
    /// method of a behaviour on the object is called, as a button's OnClick set in the scene does.
    /// </summary>
    static bool Press(GameObject target, string[] call)
    {
        if (call.Length == 0)
        {
            Button button = target.GetComponent<Button>();
            button?.onClick.Invoke();
            return button != null;
        }
        foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
        {
            // Only public methods are seen, inherited ones included, matched by name and by one
            // parameter per extra word: button Obj Set 1 looks for a method Set with one
            // parameter.
            MethodInfo method = behaviour.GetType().GetMethods().FirstOrDefault(m => m.Name == call[0] && m.GetParameters().Length == call.Length - 1);
            if (method == null)
                continue;
            try
            {
                // The word is converted with the invariant culture, so 0.5 gives the float 0.5
                // under any locale. A failed conversion throws directly, while an exception inside
                // the method comes wrapped by Invoke, hence InnerException ?? e; either way it is
                // printed and Press still returns true.
                method.Invoke(behaviour, method.GetParameters().Select(p => Convert.ChangeType(call[1], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            }
            catch (Exception e)
            {
                Console.WriteLine($"Erreur : {(e.InnerException ?? e).Message}");
            }
            return true;
        }
        return false;
    }

    static void Show(GameObject only)
    {
        // Without a name, every root is shown with its subtree, inactive roots included. The
        // cursor, time scale and scene lines follow in both cases.
        foreach (GameObject g in only != null ? new[] { only } : Engine.Roots)
            Show(g, 0);
        Console.WriteLine($"Curseur : {Engine.CursorTexture?.name ?? "par défaut"}, {Cursor.lockState}, visible {Cursor.visible}");
        Console.WriteLine($"Échelle de temps : {Time.timeScale}");
        Console.WriteLine($"Scène demandée : {Engine.LoadedScene ?? "aucune"}; quitter demandé : {(Engine.QuitAsked ? "oui" : "non")}");
    }

    static void Show(GameObject g, int depth)
    {
        List<string> seen = new List<string>();
        if (!g.activeSelf)
            seen.Add("inactif");
        if (Engine.KeptOnLoad(g))
            seen.Add("gardé au chargement");
        Transform t = g.transform;
        // Values are compared through ToString, which rounds to two decimals, so an offset such as
        // 0.001 prints like zero and is left out.
        if (t.localPosition.ToString() != Vector3.zero.ToString())
            seen.Add("position " + t.localPosition);
        if (t.localRotation.ToString() != Quaternion.identity.ToString())
            seen.Add("rotation " + t.localRotation);
        if (t.localScale.ToString() != Vector3.one.ToString())
            seen.Add("échelle " + t.localScale);
        foreach (Component c in g.GetComponents<Component>())
        {
            switch (c)
            {
                case Camera camera:
                    seen.Add(camera.enabled ? "caméra active" : "caméra éteinte");
                    break;
                case Image image:
                    seen.Add($"image {image.sprite?.name ?? "vide"} {image.color}");
                    break;
                case TextMeshProUGUI text:
                    seen.Add($"texte \"{text.text?.Replace("\n", "\\n")}\"");
                    break;
                case TMP_Dropdown dropdown:
                    seen.Add("choix " + dropdown.value);
                    break;
                case Renderer renderer:
                    // Each material gives one entry; "faces arrière seules" means _Cull is set to
                    // CullMode.Front, which culls the front faces.
                    seen.AddRange(renderer.materials.Select(m => "couleur " + m.color
                        + (m.HasProperty("_EmissionColor") ? " émission " + m.GetColor("_EmissionColor") : "")
                        + (m.GetInt("_Cull") == (int)UnityEngine.Rendering.CullMode.Front ? " faces arrière seules" : "")));
                    break;
                case Collider collider when !collider.enabled:
                    seen.Add("collider éteint");
                    break;
            }
        }
        // The indent is two spaces per depth level, so a grandchild of a root starts with four
        // spaces.
        Console.WriteLine(new string(' ', 2 * depth) + g.name + (seen.Count > 0 ? " : " + string.Join(", ", seen) : ""));
        foreach (Transform child in t)
            Show(child.gameObject, depth + 1);
    }
}

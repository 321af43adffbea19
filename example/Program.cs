// The start: does the engine's part on the stand-in in stubs/, as README.md says. The engine never stops, so
// a frame runs after each line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        // The builders run through SceneManager.LoadScene, both here and when a script loads a
        // scene by name, as StartLevel does with water.
        Engine.Scenes["UI"] = BuildMenu;
        Engine.Scenes["water"] = BuildWater;
        bool quit = false;
        // The input loop checks this flag before it reads each line, so a line that sends ExitGame
        // ends the program after its printout.
        Application.quitting += () => quit = true;
        SceneManager.LoadScene("UI");
        // One frame runs before the first printout, so every Start has run and the printout shows
        // the scene as it first appears.
        Engine.Run(Engine.FrameLength);
        Print();
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A leading number runs that many seconds; Engine.Run rounds it to 0.02 s frames, so
            // 1.5 runs 75 frames and 0.005 runs none, though the scene is still printed.
            if (float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                Engine.Run(seconds);
            else if (Do(words))
                Engine.Run(Engine.FrameLength);
            else
            {
                // The continue skips both the frame and the printout for a line that did nothing.
                Console.WriteLine("No such object, or nothing to do with it: " + line);
                continue;
            }
            Print();
        }
    }

    /// <summary>
    /// Every object this makes sits at height 0, on the x-z plane.
    /// </summary>
    static T Add<T>(string name, float x = 0, float z = 0) where T : Component, new()
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, 0, z);
        return obj.AddComponent<T>();
    }

    static void BuildMenu()
    {
        // The menu's fields are filled in directly, and each canvas and button has its own
        // GameObject.
        menuScript menu = Add<menuScript>("Menu");
        menu.quitMenu = Add<Canvas>("QuitMenu");
        menu.creditsMenu = Add<Canvas>("CreditsMenu");
        menu.playText = Add<Button>("Play");
        menu.exitText = Add<Button>("Exit");
    }

    static void BuildWater()
    {
        GameObject ocean = Add<WorleyNoise>("Ocean").gameObject;
        ocean.AddComponent<oceanMesh>();
        ocean.AddComponent<MeshFilter>();
        Float platform = Add<Float>("Platform", 5, 5);
        platform.weightSensitivity = 2;
        for (int i = 0; i < 4; i++)
        {
            // x = 3 + i and z = 4 + (i % 2) × 2, which puts the players at (3, 4), (4, 6), (5, 4)
            // and (6, 6).
            EightPlayersExample_Player2 player = Add<EightPlayersExample_Player2>("Player" + (i + 1) + "Body", 3 + i, 4 + i % 2 * 2);
            player.gameObject.tag = "Player";
            player.gameObject.AddComponent<Collider>();
            // The collider sits on the body, not on the PlayerN parent; ColliderOf resolves a
            // parent's name to it.
            player.transform.parent = new GameObject("Player" + (i + 1)).transform;
            platform.players.Add(player.transform);
        }
        Add<Float1>("Crate", 2.3f, 7.6f);
        waveController wave = Add<waveController>("Wave", 9, 1);
        wave.height = 2;
        wave.time = 1.5f;
        // Both power-ups get the same renderer and collider that the power-up tests give them.
        foreach (PowerUp powerUp in new PowerUp[] { Add<WeightPowerUp>("WeightPowerUp", 4, 4), Add<StrengthPowerUp>("StrengthPowerUp", 6, 6) })
        {
            powerUp.gameObject.AddComponent<MeshRenderer>();
            powerUp.gameObject.AddComponent<Collider>();
        }
        Add<DestroyAfterTimeLimit>("Splash", 7, 2);
    }

    /// <summary>
    /// With duplicate names the first object in creation order wins.
    /// </summary>
    static GameObject Find(string name) => Engine.Objects.Find(obj => obj.name == name);

    // The Collider of the object or, for a player's parent, of its child.
    static Collider ColliderOf(GameObject obj) => obj.GetComponent<Collider>() ??
        Engine.Objects.Where(child => child.transform.parent == obj.transform).Select(child => child.GetComponent<Collider>()).FirstOrDefault();

    static bool Do(string[] words)
    {
        // A line reads "target method [other]" or "target field=value"; other defaults to the
        // target, and a third word naming no object makes the line fail.
        GameObject target = Find(words[0]), other = words.Length > 2 ? Find(words[2]) : target;
        // A single word that names an object still returns false, because there is nothing to do
        // with it.
        if (target == null || other == null || words.Length < 2) return false;
        string[] assignment = words[1].Split('=');
        // For example, "WeightPowerUp OnTriggerEnter Player1" sends OnTriggerEnter with
        // Player1Body's collider, and "Platform weightSensitivity=3" sets a field.
        if (assignment.Length < 2)
            target.SendMessage(words[1], words.Length > 2 ? ColliderOf(other) : null);
        else
            foreach (Component component in target.GetComponents<Component>())
            {
                // Only public fields are found; a component without the field is skipped, and
                // every component that has the field gets the value.
                FieldInfo field = component.GetType().GetField(assignment[0]);
                field?.SetValue(component, Convert.ChangeType(assignment[1], field.FieldType, CultureInfo.InvariantCulture));
            }
        // This returns true even when no method or field matched, so such a line still runs a
        // frame and prints.
        return true;
    }

    // An object a line: name, position, rotation, and its components' public fields, as the Inspector shows.
    static void Print()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name);
        // The objects are listed in creation order, which is the order of Engine.Objects.
        foreach (GameObject obj in Engine.Objects)
            Console.WriteLine($"  {obj.name} {obj.transform.position} {obj.transform.rotation}" + string.Concat(
                obj.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => $" {c.GetType().Name}(" +
                    string.Join(", ", c.GetType().GetFields().Select(f => f.Name + "=" + Show(f.GetValue(c)))) + ")")));
    }

    /// <summary>
    /// Lists such as a platform's players print as their items joined by slashes.
    /// </summary>
    static object Show(object value) => value is IList list ? string.Join("/", list.Cast<object>()) : value;
}

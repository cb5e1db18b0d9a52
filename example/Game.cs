// The host's part, as Unity's player would do it: builds the scene with the wiring that Unity's
// Inspector would set, runs a frame of 0.02 s for each line of standard input and prints one line
// of what the player sees. It holds no game logic.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
    /// <summary>
    /// Set by Build, which makes new objects on each call; Frame and the tests read them after it.
    /// </summary>
    public static GameObject player, camera, health, enemy, generator;

    public static void Main()
    {
        Build();
        string line;
        // Each line of input is one frame, numbered from 1; the loop ends when ReadLine gives null
        // at the end of input.
        for (int frame = 1; (line = Console.ReadLine()) != null; frame++)
            Console.WriteLine(frame + " " + Frame(line));
    }

    public static void Build()
    {
        // Clearing first lets Build run again, as each test's setup does, without the last scene's
        // objects or a locked cursor.
        Scene.Clear();
        GameObject map = GameObject.CreatePrimitive(PrimitiveType.Cube);
        map.name = "Map";
        map.layer = LayerMask.NameToLayer("Ground");
        // A centre at -.5 and a height of 1 put the top face at y 0, where a body at y 1 with its
        // 2-high controller stands and its Feet child at local -1 sits.
        map.transform.position = new Vector3(0, -.5f, 0);
        map.transform.localScale = new Vector3(100, 1, 100);

        player = Body("Player", new Vector3(0, 1, 0), typeof(PlayerMovement), typeof(PlayerShooter));
        camera = Child(player, "Camera", new Vector3(0, .8f, 0));
        camera.AddComponent<Camera>();
        camera.AddComponent<MouseLook>().player = player.transform;
        // The gun hangs from the camera, so it pitches with it; at rest it is at (0, 1.5, .8) in
        // the world.
        player.GetComponent<PlayerShooter>().gun = Child(camera, "Gun", new Vector3(0, -.3f, .8f)).transform;
        health = Child(player, "Health", Vector3.zero);
        health.AddComponent<Text>();
        health.AddComponent<HealthDisplay>();

        enemy = Body("Enemy", new Vector3(0, 1, 30), typeof(EnemyMovement), typeof(EnemyShooter));
        EnemyShooter shooter = enemy.GetComponent<EnemyShooter>();
        shooter.gun = Child(enemy, "Gun", new Vector3(0, 0, .8f)).transform;
        shooter.target = player.transform;
        // Taken out of the scene with its children, the enemy runs no Start or Update and no ray
        // meets it; it stays whole as the template handed to the generator below.
        Scene.Remove(enemy);

        generator = new GameObject("Map Generator");
        MapGenerator mapGenerator = generator.AddComponent<MapGenerator>();
        mapGenerator.map = map;
        mapGenerator.enemy = enemy;
    }

    static GameObject Body(string tag, Vector3 position, Type movement, Type shooter)
    {
        var body = new GameObject(tag) { tag = tag };
        body.transform.position = position;
        CharacterController controller = body.AddComponent<CharacterController>();
        TextMesh score = Child(body, "Score", Vector3.zero).AddComponent<TextMesh>();
        score.text = "0";
        body.AddComponent<Player>().scoreGUI = score.transform;
        // The enemy's movement is cast to PlayerMovement too, so any movement type passed must be
        // PlayerMovement or derive from it, or the cast throws.
        var walker = (PlayerMovement)body.AddComponent(movement);
        walker.controller = controller;
        walker.feet = Child(body, "Feet", new Vector3(0, -1, 0)).transform;
        // One bit at the Ground layer's index, which CheckSphere tests against each collider's
        // layer.
        walker.groundMask = 1 << LayerMask.NameToLayer("Ground");
        body.AddComponent(shooter);
        return body;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    // Sets the input that the line's words name, runs the frame and returns what the player sees.
    public static string Frame(string line)
    {
        // Input lasts one frame: anything the line does not name reads as 0 or not pressed.
        Input.Clear();
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = word.Split('=', ',');
            // Words are split at spaces, so MouseX and MouseY stand for the axis names Mouse X and
            // Mouse Y.
            string axis = parts[0] == "MouseX" ? "Mouse X" : parts[0] == "MouseY" ? "Mouse Y" : parts[0];
            // A third touch, a bad number or any other word reaches the last branch and is only
            // printed, ahead of the frame's own line; a touch's fingerId is its place in the list,
            // 0 or 1.
            if (word == "Jump" || word == "Fire1")
                Input.buttonsDown.Add(word);
            else if (word == "Mouse1Down" || word == "Mouse1Up")
                (word == "Mouse1Down" ? Input.mouseButtonsDown : Input.mouseButtonsUp).Add(1);
            else if (parts.Length == 2 && new[] { "Horizontal", "Vertical", "Mouse X", "Mouse Y" }.Contains(axis) && Number(parts[1], out float value))
                Input.axes[axis] = value;
            else if (parts.Length == 4 && parts[0] == "Touch" && Input.touchCount < 2 && Enum.TryParse(parts[1], out TouchPhase phase)
                     && Number(parts[2], out float x) && Number(parts[3], out float y))
                Input.touches.Add(new Touch { phase = phase, position = new Vector2(x, y), fingerId = Input.touchCount });
            else
                Console.WriteLine("unknown input, skipped: " + word);
        }
        Scene.RunFrame(.02f);

        // Yaw is 0 facing +z and 90 facing +x; a positive Euler x tilts forward downward, so the
        // pitch is negated to give that x angle, negative when looking up.
        Vector3 position = player.transform.position, facing = player.transform.forward;
        Vector3 look = camera.transform.localRotation * Vector3.forward;
        return string.Format(CultureInfo.InvariantCulture,
            "position ({0:F2}, {1:F2}, {2:F2}) yaw {3:F1} pitch {4:F1} fov {5:F1} cursor {6} health {7} score {8} bullets {9} enemies {10} terrain {11}",
            position.x, position.y, position.z, MathF.Atan2(facing.x, facing.z) * 180 / MathF.PI, 0 - MathF.Asin(look.y) * 180 / MathF.PI,
            camera.GetComponent<Camera>().fieldOfView, Cursor.lockState, health.GetComponent<Text>().text,
            player.GetComponent<Player>().scoreGUI.GetComponent<TextMesh>().text, Count("Sphere"), Count("Enemy"), Count("Terrain"));
    }

    /// <summary>
    /// Invariant culture, so 0.5 reads the same whatever the machine's locale; signs and exponents
    /// are accepted.
    /// </summary>
    static bool Number(string text, out float value) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>
    /// Counts every object in the scene with that name, live or not.
    /// </summary>
    public static int Count(string name) => Scene.objects.Count(o => o.name == name);
}

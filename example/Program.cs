// The host's part of the game: builds the scene that a Unity scene file would hold, feeds the
// player's keys and mouse from standard input and prints what the camera would show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Game {

    /// <summary>
    /// Each call empties the scene first. Frame walks the scene in the order of the Engine.Add
    /// calls below, so the player's scripts start and update before the camera's, and those before
    /// the controller's.
    /// </summary>
    public static (GameObject player, GameObject camera, GameObject controller) BuildScene() {
        Engine.NewScene();

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Rigidbody>();
        // At the default localScale of 1 the radius is 0.5, so Step has the player touch any
        // collider whose centre is nearer than 1.
        player.AddComponent<SphereCollider>();
        player.AddComponent<AudioSource>();
        PlayerController playerController = player.AddComponent<PlayerController>();
        playerController.speed = 5;
        playerController.rotationSpeed = 3;
        playerController.limits = 20;

        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<CameraController>().player = player;

        // The prefabs: never added to the scene, only copied into it.
        GameObject tree = new GameObject("Tree") { tag = "Obstacle" };
        // Step skips pairs where neither object has a Rigidbody, so tree copies touch the player
        // and tears but never each other.
        tree.AddComponent<SphereCollider>();
        GameObject tear = new GameObject("Tear") { tag = "Enemy" };
        tear.AddComponent<Rigidbody>();
        tear.AddComponent<SphereCollider>();
        tear.AddComponent<AudioSource>();
        TearController tearController = tear.AddComponent<TearController>();
        tearController.speed = 5;
        tearController.rotationSpeed = 5;
        tearController.limits = 20;
        tearController.delta = 0.5f;

        GameObject controller = new GameObject("GameController");
        // Engine.Add plays this first source at once, printing "GameController: sound 0 plays";
        // the second, index 1, is not played on being added.
        controller.AddComponent<AudioSource>().playOnAwake = true;
        controller.AddComponent<AudioSource>();
        GameController gameController = controller.AddComponent<GameController>();
        gameController.trees = new Trees { tree = tree, n = 20, range = 18 };
        gameController.tears = new Tears { tear = tear, n = 10, range = 18 };

        Engine.Add(player);
        Engine.Add(camera);
        Engine.Add(controller);
        return (player, camera, controller);
    }

    // Each line is `N keys… [x=DX] [y=DY]`: those keys held, with that mouse movement, for N frames.
    static void Main() {
        var (player, camera, _) = BuildScene();
        int frame = 0;
        bool quit = false;
        string line;
        // Stops at end of input, or after the frame in which Application.Quit is called, even
        // partway through a line's frames.
        while (!quit && (line = Console.ReadLine()) != null) {
            List<string> words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
            int frames;
            // A leading number is the frame count, else one frame: "30 w left_shift x=2" gives 30
            // frames.
            if (words.Count > 0 && int.TryParse(words[0], out frames)) words.RemoveAt(0);
            else frames = 1;
            float x = 0, y = 0;
            // A later x= or y= word overrides an earlier one.
            foreach (string word in words.Where(w => w.StartsWith("x=") || w.StartsWith("y=")))
                if (word[0] == 'x') x = float.Parse(word.Substring(2));
                else y = float.Parse(word.Substring(2));
            // Words with '=' are left out; underscores become spaces, so left_shift gives "left
            // shift".
            string[] keys = words.Where(w => !w.Contains('=')).Select(w => w.Replace('_', ' ')).ToArray();

            for (int i = 0; i < frames && !quit; i++) {
                quit = Engine.Frame(keys, x, y);
                // Printed once, after the first frame, in which every script's Start runs.
                if (++frame == 1)
                    Console.WriteLine("trees: " + string.Join(" ", GameObject.FindGameObjectsWithTag("Obstacle").Select(t => Show(t.transform.position))));
            }

            // Printed once per input line, after its last frame.
            Transform p = player.transform, c = camera.transform;
            GameObject[] tears = GameObject.FindGameObjectsWithTag("Enemy");
            Console.WriteLine($"frame {frame}: player {Show(p.position)} heading {p.eulerAngles.y:0.0} scale {p.localScale.x:0.00}");
            Console.WriteLine($"  camera {Show(c.position)} pitch {c.eulerAngles.x:0.0} yaw {c.eulerAngles.y:0.0}");
            Console.WriteLine("  tears: " + string.Join(" ", tears.Select(t => Show(t.transform.position))));
            Console.WriteLine($"  tears left: {tears.Length}");
        }
    }

    static string Show(Vector3 v) => $"({v.x:0.00}, {v.y:0.00}, {v.z:0.00})";

}

// A stand-in for the Unity engine, not the engine: the loop that runs the scripts frame by frame,
// its input and the application. No rendering, no real sound, simple physics: no gravity, and
// objects pass through each other.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public static class Engine {

    internal static readonly List<GameObject> scene = new List<GameObject>();
    internal static readonly List<GameObject> destroyed = new List<GameObject>();
    static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();
    internal static bool quit;

    public static void NewScene() {
        scene.Clear();
        destroyed.Clear();
        touching.Clear();
        quit = false;
    }

    // The object enters the scene; its AudioSources with playOnAwake play.
    public static GameObject Add(GameObject obj) {
        scene.Add(obj);
        foreach (AudioSource source in obj.components.OfType<AudioSource>())
            if (source.playOnAwake) source.Play();
        return obj;
    }

    // Runs one frame with these keys held and this mouse movement; tells whether Application.Quit
    // was called.
    public static bool Frame(IEnumerable<string> keys, float mouseX, float mouseY) {
        Input.keys = new HashSet<string>(keys);
        Input.mouseX = mouseX;
        Input.mouseY = mouseY;

        for (int i = 0; i < scene.Count; i++)
            foreach (MonoBehaviour b in Behaviours(scene[i]))
                if (!b.started) {
                    b.started = true;
                    Send(b, "Start");
                }

        Step(0.02f);

        foreach (GameObject obj in scene.ToArray())
            foreach (MonoBehaviour b in Behaviours(obj)) Send(b, "Update");

        scene.RemoveAll(destroyed.Contains);
        destroyed.Clear();
        return quit;
    }

    static void Step(float seconds) {
        foreach (GameObject obj in scene)
            foreach (Rigidbody rb in obj.components.OfType<Rigidbody>())
                obj.transform.position += rb.velocity * seconds;

        GameObject[] bodies = scene.Where(o => o.components.OfType<SphereCollider>().Any()).ToArray();
        var now = new HashSet<(GameObject, GameObject)>();
        for (int i = 0; i < bodies.Length; i++)
            for (int j = i + 1; j < bodies.Length; j++) {
                GameObject a = bodies[i], b = bodies[j];
                if (!a.components.Concat(b.components).OfType<Rigidbody>().Any()) continue;
                float radii = 0.5f * (a.transform.localScale.x + b.transform.localScale.x);
                if (Vector3.Distance(a.transform.position, b.transform.position) >= radii) continue;
                now.Add((a, b));
                string message = touching.Contains((a, b)) ? "OnCollisionStay" : "OnCollisionEnter";
                foreach (MonoBehaviour m in Behaviours(a)) Send(m, message, new Collision(b));
                foreach (MonoBehaviour m in Behaviours(b)) Send(m, message, new Collision(a));
            }
        touching = now;
    }

    static MonoBehaviour[] Behaviours(GameObject obj) => obj.components.OfType<MonoBehaviour>().ToArray();

    // Reaches the script's method by name, private ones too, as Unity's messages do.
    static void Send(MonoBehaviour b, string name, params object[] args) {
        MethodInfo method = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        method?.Invoke(b, method.GetParameters().Length == 0 ? null : args);
    }

}

public static class Input {

    internal static HashSet<string> keys = new HashSet<string>();
    internal static float mouseX, mouseY;

    // Unity's key names: "w", "left shift", "escape".
    public static bool GetKey(string name) => keys.Contains(name);

    // This frame's mouse movement.
    public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : axisName == "Mouse Y" ? mouseY : 0;

}

public static class Cursor {

    public static bool visible { get; set; } = true;

}

public static class Application {

    // Ends the game after the current frame.
    public static void Quit() => Engine.quit = true;

}

}

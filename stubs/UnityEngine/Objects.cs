// A stand-in for the Unity engine, not the engine: its objects and components, with Unity's
// meaning, holding only the members the game's scripts and its host call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

public class Object {

    // Puts a copy of the original into the scene at that place, each component copied with its
    // field values, as a prefab's are.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation) {
        GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
        foreach (Component c in original.components.Skip(1)) copy.components.Add(c.CopyTo(copy));
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.transform.localScale = original.transform.localScale;
        return Engine.Add(copy);
    }

    // Takes the object out of the scene at the end of the frame.
    public static void Destroy(Object obj) => Engine.destroyed.Add((GameObject)obj);

}

public class GameObject : Object {

    public string name;
    public string tag = "Untagged";
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name) {
        this.name = name;
        AddComponent<Transform>();
    }

    public Transform transform => (Transform)components[0];

    public T AddComponent<T>() where T : Component, new() {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(o => o.tag == tag).ToArray();

    public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

}

public class Component : Object {

    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();

    // In the order the components were added.
    public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();

    internal Component CopyTo(GameObject owner) {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }

}

public class Transform : Component {

    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Vector3 eulerAngles => rotation.eulerAngles;

}

public class MonoBehaviour : Component {

    internal bool started;

}

public class Rigidbody : Component {

    // Units a second.
    public Vector3 velocity;

    public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

}

// Makes its object touch others; its radius is 0.5 times localScale.x.
public class SphereCollider : Component {
}

// Plays no real sound: each call prints a line that names the object and the source's index on it.
public class AudioSource : Component {

    // Plays when its object enters the scene.
    public bool playOnAwake;

    public void Play() => Say("plays");

    public void Stop() => Say("stops");

    void Say(string what) =>
        System.Console.WriteLine($"{gameObject.name}: sound {System.Array.IndexOf(GetComponents<AudioSource>(), this)} {what}");

}

public class Collision {

    public GameObject gameObject { get; }
    public Transform transform => gameObject.transform;

    internal Collision(GameObject other) { gameObject = other; }

}

}

using System;
using System.Reflection;
using UnityEngine;

// Scene building for the VR maze game's tests: a component whose engine-typed fields (objects,
// transforms, renderers, texts...) are filled as the scene's Inspector would fill them, colliders
// for the pointer ray, and a head camera at the origin (kept across scene loads) that the ray
// starts from.
public abstract class MazeTest : EngineTest
{
    protected readonly Transform head;

    protected MazeTest()
    {
        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        UnityEngine.Object.DontDestroyOnLoad(camera);
        head = camera.transform;
    }

    // A component on an object named `name`, with its empty fields filled before it wakes; `setUp`
    // runs first (for the fields and children that a test sets itself).
    protected static T Build<T>(string name, Action<T> setUp = null) where T : MonoBehaviour
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T component = go.AddComponent<T>();
        if (setUp != null)
            setUp(component);
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
            if (type.Assembly != typeof(GameObject).Assembly || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)))
                continue;
            if (f.FieldType.IsArray)
            {
                var items = (Array)f.GetValue(component);
                for (int i = 0; i < items.Length; i++)
                    items.SetValue(Make(f.Name + "_" + i, type), i);
            }
            else if ((UnityEngine.Object)f.GetValue(component) == null)
                f.SetValue(component, Make(f.Name, type));
        }
        go.SetActive(true);
        return component;
    }

    static object Make(string name, Type type)
    {
        var go = new GameObject(name);
        if (type == typeof(GameObject))
            return go;
        return typeof(Transform).IsAssignableFrom(type) ? go.transform : (object)go.AddComponent(type);
    }

    // Gives the object a collider that the pointer ray can hit, at `x` in front of the head.
    protected static GameObject Collide(GameObject go, string tag, float x)
    {
        go.tag = tag;
        go.transform.position = new Vector3(x, 0f, 5f);
        go.AddComponent<BoxCollider>();
        return go;
    }

    // Points the pointer ray at the object for two frames (enough to select it), then clicks.
    protected static void Choose(GameObject go)
    {
        HandleManager.Instance.rayTrans.LookAt(go.transform.position);
        Engine.Step();
        Engine.PressKey(KeyCode.Mouse0);
    }
}

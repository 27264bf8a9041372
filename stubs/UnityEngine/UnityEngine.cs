// A plain stand-in for Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Component { }

public class MonoBehaviour : Component { }

public class GameObject
{
    public static List<GameObject> all = new List<GameObject>(); // the scene
    public string name;
    public List<Component> components = new List<Component>();
    public Transform transform = new Transform();
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        all.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() where T : Component
    {
        return (T)components.Find(c => c is T);
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    public static GameObject Find(string name)
    {
        return all.FindLast(o => o.activeSelf && o.name == name);
    }
}

public class Transform
{
    public Quaternion localRotation;
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }
}

public struct Quaternion
{
    /// <summary>
    /// Stores the angles exactly as given, so -45 reads back as -45; Unity returns euler angles
    /// normalized to 0 to 360, giving 315.
    /// </summary>
    public Vector3 eulerAngles;

    public static Quaternion Euler(float x, float y, float z)
    {
        return new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }
}

public static class Screen
{
    public static int width = 800, height = 600;
}

public class Camera : Component
{
    public Vector3 ScreenToViewportPoint(Vector3 p)
    {
        return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
    }
}

public enum KeyCode { C, F2 }

public static class Input
{
    public static string held = string.Empty; // the key held this frame, set by the host
    public static Vector3 mousePosition;

    public static bool GetKey(KeyCode key)
    {
        return held == key.ToString().ToLower();
    }

    public static bool GetKeyDown(string name)
    {
        return held == name;
    }
}

public struct Rect
{
    /// <summary>
    /// Drops all four arguments; Unity's Rect keeps position and size.
    /// </summary>
    public Rect(float x, float y, float width, float height) { }
}

public enum TextAnchor { UpperLeft }

public class GUIStyle
{
    public TextAnchor alignment;
}

public static class GUI
{
    // the stand-in's screen: the console
    public static void Box(Rect position, string text, GUIStyle style)
    {
        Console.WriteLine(text);
    }
}

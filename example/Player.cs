// Does the Unity player's part: builds and joins the scene and runs its frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Holds every component that has been sent Start, so each gets Start only once, on the first
    /// frame its object is active; LoadScene does not clear it.
    /// </summary>
    static HashSet<Component> started = new HashSet<Component>();

    public static void LoadScene()
    {
        // Emptying the list drops the previous scene; the objects below are then created in a
        // fixed order that Main relies on, portField first and addressField second.
        GameObject.all.Clear();
        new GameObject("portField").AddComponent<InputField>();
        new GameObject("addressField").AddComponent<InputField>();
        new GameObject("camKoord");
        GameObject udpEnable = new GameObject("udpEnable");
        udpEnable.AddComponent<UDPServer>();
        // Inactive objects get no messages from Send and are not returned by Find.
        udpEnable.SetActive(false);
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<rotation>().cam = camera.AddComponent<Camera>();
        new GameObject("startScreen").AddComponent<startUdp>().udpEnable = udpEnable;
    }

    public static void Frame()
    {
        Send("Start");
        Send("Update");
        Send("OnGUI");
    }

    // calls the method on the active objects' components, Start once each
    public static void Send(string method)
    {
        foreach (Component c in GameObject.all.FindAll(o => o.activeSelf).SelectMany(o => o.components))
        {
            // For any other method the Add is not evaluated; for Start, Add returns false once the
            // component is already in the set.
            if (method != "Start" || started.Add(c))
            {
                // Only non-public instance methods match, and a component without one is skipped
                // by the null check.
                c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(c, null);
            }
        }
    }

    public static void Main(string[] args)
    {
        LoadScene();
        for (int i = 0; i < args.Length; i++)
        {
            GameObject.all[i].GetComponent<InputField>().text = args[i]; // portField, addressField
        }
        GameObject.Find("startScreen").GetComponent<startUdp>().udp();
        UDPServer server = GameObject.Find("udpEnable").GetComponent<UDPServer>();
        string line;
        // Each input line drives one frame: "200 450" sets the mouse to (200, 450, 0) and also
        // becomes Input.held, while "f2" leaves the mouse as it was.
        while ((line = Console.ReadLine()) != null)
        {
            string[] mouse = line.Split(' ');
            if (mouse.Length == 2)
            {
                Input.mousePosition = new Vector3(float.Parse(mouse[0]), float.Parse(mouse[1]), 0);
            }
            Input.held = line;
            Frame();
            Vector3 angles = GameObject.Find("camKoord").transform.localRotation.eulerAngles;
            Console.WriteLine("camKoord " + angles.x + " " + angles.y + " " + angles.z);
            for (uint n = 0; n < 16; n++)
            {
                Console.Write(server.getSignal(n) + " ");
            }
            Console.WriteLine();
        }
        // Sent once standard input ends.
        Send("OnApplicationQuit");
    }
}

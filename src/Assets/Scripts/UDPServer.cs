/*
 * Receives UDP datagrams on a background thread and decodes the first 64 bytes of each into 16
 * floats, which other scripts read through getSignal. Start launches the thread, and the thread
 * binds to receiveIP and port, so both must be set before the component starts. The receive thread
 * and the main thread share recvFloats, isRunning and the status strings. OnGUI draws those
 * strings at the bottom of the screen.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

public class UDPServer : MonoBehaviour
{
    Thread UdpThread;
    public string receiveIP = "127.0.0.1";
    public int port = 25300;
    public bool showInput = true; // show GUI elements

    /// <summary>
    /// Holds the latest decoded values. The receive thread writes it and getSignal reads it.
    /// </summary>
    private float[] recvFloats = new float[NUMFLOATS];
    /// <summary>
    /// Cleared by OnApplicationQuit or closeConnection to end the receive loop.
    /// </summary>
    private bool isRunning = true;
    private bool showDebug = true;
    private string udpStatus = string.Empty;
    private string udpPackage = string.Empty;
    
    //port can be modified in Inspector

    const int NUMFLOATS = 16; //number of floats to be sent

    void Start()
    {
        //starts Udp Receiver thread
        try
        {
            UdpThread = new Thread(new ThreadStart(StartReceive));
            isRunning = true;
            // A background thread does not keep the process alive when the application quits.
            UdpThread.IsBackground = true;
            udpStatus = "Started UDP Receiver Thread!";
            UdpThread.Start();
        }
        catch (Exception e)
        {
            udpStatus = "An UDP Exception has occurred: " + e.ToString();
        }
    }

    void OnApplicationQuit()
    {
        isRunning = false;
        udpStatus = "UDP Stopped.";
    }

    //receiving using UDP
    private void StartReceive()
    {
        int recv = 2048; //receive buffer size (=max package size, should be enough)
        Byte[] data = new Byte[recv];
        //setup UDP socket
        Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);

        try
        {
            //setup input port
            IPEndPoint ipLocal = new IPEndPoint(IPAddress.Parse(receiveIP), port);
            socket.Bind(ipLocal);
            udpStatus = "Waiting for a client...";

            //wait for UDP packet
            EndPoint tempRemoteEP = new IPEndPoint(IPAddress.Any, 0);

            try
            {
                // The first datagram only moves the status to "Message received"; its contents are
                // not decoded.
                socket.ReceiveFrom(data, ref tempRemoteEP);
                udpStatus = "Message received";

                while (isRunning)
                {
                    // A fresh zeroed buffer on each pass means a short datagram leaves the missing
                    // floats at zero. For example, a 40-byte packet fills recvFloats[0..9] and
                    // sets [10..15] to zero.
                    data = new byte[1024];
                    //receiving a UDP package

                    try
                    {
                        // ReceiveFrom blocks, so a cleared isRunning is only seen after the next
                        // datagram arrives.
                        socket.ReceiveFrom(data, ref tempRemoteEP);

                        //extract floats
                        for (int i = 0; i < NUMFLOATS; i++)
                        {
                            //isolate float from received package
                            recvFloats[i] = BitConverter.ToSingle(data, i * 4);
                        }
                        // Space-separated text of the current values, used only for the debug
                        // display.
                        udpPackage = string.Join(" ", recvFloats);
                    }
                    catch (Exception e)
                    {
                        udpStatus = "An UDP Exception has occurred. Problem Receiving:  " + e.ToString();
                    }
                }

                socket.Close();
            }
            catch (Exception e)
            {
                udpStatus = "An UDP Exception has occurred. Problem Receiving First:  " + e.ToString();
            }
        }
        catch (Exception e)
        {
            udpStatus = "An UDP Exception has occurred. Problem Connecting: " + e.ToString();
        }
    }

    public double getSignal(uint n_angle)
    {
        // Valid indices are 0 to NUMFLOATS-1; a larger n_angle throws IndexOutOfRangeException.
        // The float is widened to double.
        return (recvFloats[n_angle]);
    }

    public void closeConnection()
    {
        isRunning = false;
    }

    /// <summary>
    /// Shows debug info (showDebug=true) and monitors key input to enable/disable debug info
    /// </summary>
    void OnGUI()
    {
        int sizeX = Screen.width;
        int sizeY = Screen.height;

        if (showDebug)
        {
            // Two full-width rows with 20 px side margins, placed 60 px and 30 px above the bottom
            // edge.
            Rect rectObj1 = new Rect(20, sizeY - 60, sizeX - 40, 22);
            Rect rectObj2 = new Rect(20, sizeY - 30, sizeX - 40, 22);

            GUIStyle style = new GUIStyle();
            style.alignment = TextAnchor.UpperLeft;
            GUI.Box(rectObj1, "UDP Status: " + udpStatus, style);
            GUI.Box(rectObj2, "UDP Package:" + udpPackage, style);
        }
        // GetKey is true while the key is held, so F2 shows the debug text and C hides it.
        if (Input.GetKey(KeyCode.F2))
        {
            showDebug = true;
        }
        if (Input.GetKey(KeyCode.C))
        {
            showDebug = false;
        }
    }
}

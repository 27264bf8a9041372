/*
 * Drives the scene headlessly through Player.Frame and treats everything written to the console
 * during a frame as what that frame drew, checking the UDP receiver, the status overlay and the F2
 * mouse mode. The constructor redirects Console output into a StringWriter and reloads the scene,
 * and xUnit builds a new instance for each test. Start types a port into the field and calls
 * startUdp.udp, Connect then waits for the waiting and received statuses, and Send packs 16 floats
 * into one 64-byte datagram from a client connected to loopback.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, as the scene is static.
public class ScriptsTest
{
    StringWriter screen = new StringWriter();
    UdpClient client = new UdpClient();
    UDPServer server;

    public ScriptsTest()
    {
        Console.SetOut(screen);
        Player.LoadScene();
    }

    // returns what one frame with the key held drew
    string Frame(string key = "")
    {
        Input.held = key;
        screen.GetStringBuilder().Clear();
        Player.Frame();
        return screen.ToString();
    }

    // runs frames until done, 5 s at most
    void Until(Func<string, bool> done)
    {
        // The final check runs one more frame, so a timeout fails the assertion instead of passing
        // silently.
        for (int i = 0; i < 100 && !done(Frame()); i++)
        {
            Thread.Sleep(50);
        }
        Assert.True(done(Frame()));
    }

    void Start(int port)
    {
        GameObject.Find("portField").GetComponent<InputField>().text = port.ToString();
        GameObject.Find("startScreen").GetComponent<startUdp>().udp();
        // Fetched only after udp(), because Find skips inactive objects.
        server = GameObject.Find("udpEnable").GetComponent<UDPServer>();
        client.Connect("127.0.0.1", port);
    }

    // starts the receiver and sends the first datagram
    void Connect(int port)
    {
        Start(port);
        Until(s => s.Contains("Waiting"));
        Send(1);
        Until(s => s.Contains("Message received"));
    }

    // sends 16 floats counting up from first
    void Send(float first)
    {
        byte[] data = new byte[64];
        for (int i = 0; i < 16; i++)
        {
            // Float i goes to bytes i*4 to i*4+3, so Send(17) puts 17 in the first four bytes and
            // 32 in the last four.
            BitConverter.GetBytes(first + i).CopyTo(data, i * 4);
        }
        client.Send(data, 64);
    }

    [Fact]
    public void ReceiveSkipsTheFirstDatagramAndStoresTheNext()
    {
        Connect(25312);
        // The first datagram, 1 to 16, was not stored, so slot 15 still reads 0.
        Assert.Equal(0, server.getSignal(15));
        Send(17);
        // 17 + 15 = 32 in the last slot.
        Until(s => server.getSignal(15) == 32);
        Assert.Equal(17, server.getSignal(0));
    }

    [Fact]
    public void CloseConnectionEndsTheLoopAfterTheNextDatagram()
    {
        Connect(25313);
        Thread.Sleep(200); // the loop waits for the next datagram
        server.closeConnection();
        Send(17);
        Until(s => server.getSignal(0) == 17);
        Send(33);
        // 33 arrives after the loop has ended, so slot 0 keeps 17.
        Thread.Sleep(200);
        Assert.Equal(17, server.getSignal(0));
    }

    [Fact]
    public void OverlayShowsTheLastValuesUntilCHidesIt()
    {
        Connect(25316);
        Send(17);
        Until(s => s.Contains("UDP Status: Message received\nUDP Package:17 18 19 20 21 22 23 24 25 26 27 28 29 30 31 32"));
        Frame("c");
        Assert.Equal("", Frame("f2"));
        Assert.Contains("UDP Package:17", Frame());
    }

    [Fact]
    public void F2TurnsTheRigWithTheMouseUntilF2Again()
    {
        Transform rig = GameObject.Find("camKoord").transform;
        Input.mousePosition = new Vector3(200, 450, 0);
        Frame("f2");
        // With the stub's 800 by 600 screen, the mouse maps to viewport (0.25, 0.75, 0).
        Assert.Equal(new Vector3(-45, 0, 45), rig.localRotation.eulerAngles);
        Input.mousePosition = new Vector3(400, 300, 0);
        Frame("f2");
        // With the mouse now at the centre, x stays -45 through the second f2 frame and the one
        // after.
        Frame();
        Assert.Equal(-45, rig.localRotation.eulerAngles.x);
    }

    [Fact]
    public void StartOnAPortInUseOrABadAddressShowsProblemConnecting()
    {
        // Holding the port makes the receiver's bind fail; the port is released when this block
        // ends.
        using (new UdpClient(new IPEndPoint(IPAddress.Loopback, 25315)))
        {
            Start(25315);
            Until(s => s.Contains("Problem Connecting"));
        }
        // Rebuilds the scene so the second attempt starts from fresh objects, this time failing on
        // the address "abc".
        Player.LoadScene();
        GameObject.Find("addressField").GetComponent<InputField>().text = "abc";
        Start(25315);
        Until(s => s.Contains("Problem Connecting"));
    }
}

/*
 * Unity immediate-mode test screen for a P2P network manager. When disconnected, it offers buttons
 * to connect as client or start a server. A client shows its addresses and ports, drains received
 * messages and logs whether each matches a fixed test pattern. A server shows its connection count
 * and queued messages, and can broadcast that pattern to all clients.
 */
using UnityEngine;

using Steamworks;

public class NetworkTestScreenListner : RakNetManagerP2P
{
    public string IP = "203.0.113.90";
    public int port = 25001;

    void OnGUI()
    {
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            if (GUI.Button(new Rect(100, 100, 100, 25), "Start Client"))
            {
                ConnectToServer(IP, port);
            }

            if (GUI.Button(new Rect(100, 125, 100, 25), "Start Server"))
            {
                CreateServer(port);
            }
        }
        else if (Network.peerType == NetworkPeerType.Client)
        {
            GUI.Label(new Rect(100, 100, 100, 25), "Client");

            NetworkPlayer p = Network.player;
            GUI.Label(new Rect(100, 150, 400, 25), "External IP: " + p.externalIP + " Internal IP: " + p.ipAddress);
            GUI.Label(new Rect(100, 175, 400, 25), "External port: " + p.externalPort.ToString() + " Internal port: " + p.port );

            byte[] rawMsg;
            CombinedID senderInfo;
            // Reads until the queue is empty, so every pending message is checked on each OnGUI
            // call.
            while(ReadMessage(out rawMsg, out senderInfo))
            {
                if(ValidMessage(rawMsg))
                {
                    Debug.Log("Got a valid message");
                }
                else
                {
                    Debug.Log("Got an invalid message");
                }
            }

            if (GUI.Button(new Rect(100, 225, 100, 25), "Logout"))
            {
                Network.Disconnect();
            }
        }
        else if (Network.peerType == NetworkPeerType.Server)
        {
            GUI.Label(new Rect(100, 100, 100, 25), "Server");
            GUI.Label(new Rect(100, 125, 100, 25), "Connections: " + Network.connections.Length);

            NetworkPlayer p = Network.player;
            GUI.Label(new Rect(100, 150, 400, 25), "External IP: " + p.externalIP + " Internal IP: " + p.ipAddress);
            GUI.Label(new Rect(100, 175, 400, 25), "External port: " + p.externalPort.ToString() + " Internal port: " + p.port );

            DisplayMessages(100.0f, 200.0f);

            if (GUI.Button(new Rect(100, 225, 200, 25), "SendMessage To Clients"))
            {
                // The byte counter wraps, so the buffer is 0 to 255 repeated 256 times, the same
                // pattern ValidMessage expects.
                byte[] data = new byte[65536];
                byte cur = 0;
                for(int i = 0; i < 65536; i++, cur++)
                {
                    data[i] = cur;
                }

                // Sent as a reliable Steam P2P message.
                BroadcastMessageToClients(data, false, EP2PSend.k_EP2PSendReliable);

            }

            if (GUI.Button(new Rect(100, 250, 100, 25), "Logout"))
            {
                Network.Disconnect();
            }
        }
    }

    private void DisplayMessages(float left, float top)
    {
        // Lists the base class's queued messages, each one 25 pixels below the previous.
        foreach(byte[] msg in mMessageQueue)
        {
            GUI.Label(new Rect(left, top, 500, 25), "Message: " + msg[0] + "... of length: " + msg.Length);
            top += 25.0f;
        }
    }

    private bool ValidMessage(byte[] msg)
    {
        bool test = true;

        // Valid only if the message is exactly 65536 bytes and each byte equals its index mod 256.
        // The first mismatch ends the scan.
        if(msg.Length == 65536)
        {
            byte cur = 0;
            for(int i = 0; i < msg.Length; i++, cur++)
            {
                if(msg[i] != cur)
                {
                    test = false;
                    break;
                }
            }
        }
        else
        {
            test = false;
        }

        return test;
    }
}

/*
 * Draws a lobby menu with Unity's immediate-mode GUI for hosting or joining a game over the legacy
 * Network API, and then loads the next scene on every peer. Start lays out the rectangles once
 * from the screen size. OnGUI redraws every frame and picks one of four screens from
 * Network.isServer, Network.isClient and the isWaitForServerClient flag. The network callbacks
 * reset that flag and the heading text, so the screen shown follows the connection state. The
 * host's Start game button sends the StartGame RPC, which loads nextSceneID.
 */
using UnityEngine;

public class Loader : MonoBehaviour 
{
    /// <summary>
    /// Scene index that StartGame loads on each peer that receives the RPC.
    /// </summary>
    public int nextSceneID;

    public GUIStyle textStyle;
    public GUIStyle smallTextStyle;

    private Rect createServerRect;
    private Rect joinToServerRect;
    private Rect descriptionTopRect;
    private Rect ipAdressRect;
    private Rect connectButtonRect;
    private Rect playersInfoRect;
    private Rect statusDescriptionRect;
    private Rect statusRect;
    private Rect backButtonRect;
    private Rect StartButtonRect;

    /// <summary>
    /// Heading text. Each time it changes, its rect is rebuilt from the new text so the label stays
    /// centred.
    /// </summary>
    private string descriptionTop;
    private string ipAdress;

    /// <summary>
    /// True while this peer shows the join screen. The main menu branch draws only when this is
    /// false and the peer is neither server nor client.
    /// </summary>
    private bool isWaitForServerClient;

	protected virtual void Start() 
    {
        descriptionTop = string.Empty;
        // Pre-filled value for the join text field. The user can edit it before connecting.
        ipAdress = "192.168.9.175";

        // Base box size is a fraction of the screen. On a 1920x1080 screen this gives 576x216, and
        // GetRect centres a box of that size on the given fractions.
        float width = Screen.width * 0.3f;
        float height = Screen.height * 0.2f;

        createServerRect = GetRect(0.5f, 0.3f, width, height);
        joinToServerRect = GetRect(0.5f, 0.55f, width, height);

        descriptionTopRect = GetRect(0.5f, 0.4f, width, height);
        // Half-height box for the address. Creating a server replaces it with one sized to the
        // host's address text.
        ipAdressRect = GetRect(0.5f, 0.35f, width, height / 2);
        connectButtonRect = GetRect(0.5f, 0.5f, width, height / 2);

        // The label is anchored at 5% from the left and sized to its text. The status value sits
        // just below it.
        statusDescriptionRect = GetLeftRect(0.05f, 0.7f, "Connection status", smallTextStyle);
        statusRect = GetLeftRect(0.05f, 0.75f, width, height / 2);

        playersInfoRect = GetRect(0.5f, 0.6f, Screen.width * 0.5f, Screen.height * 0.3f);

        backButtonRect = GetRect(0.9f, 0.1f, width / 2, height / 2);
        StartButtonRect = GetRect(0.5f, 0.7f, width, height / 2);
	}

    protected virtual void OnGUI()
        
    {
        // Font sizes are set on the shared GUI.skin each frame, so they apply to every button and
        // text field drawn after this.
        GUI.skin.button.fontSize = 30;
        GUI.skin.textField.fontSize = 30;

        if (!Network.isServer && !isWaitForServerClient && !Network.isClient)
        {
            // Create server button
            if (GUI.Button(createServerRect, "Create server"))
            {
                CreateServer();

                descriptionTop = "Provide IP adress to your friends";
                // Both rects are rebuilt to fit their text because the host screen draws labels in
                // them.
                descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);

                ipAdressRect = GetRect(0.5f, 0.3f, Network.player.ipAddress, textStyle);
            }

            // Join to server button
            if (GUI.Button(joinToServerRect, "Join to server"))
            {
                descriptionTop = "Put server IP adress here";
                descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);

                // Opens the join screen on the next frame through the isWaitForServerClient
                // branch.
                isWaitForServerClient = true;
            }

            // Back
            if (GUI.Button(backButtonRect, "Back"))
            {
                Application.LoadLevel(0);
            }
        }
        else if (Network.isServer)
        {
            GUI.Label(descriptionTopRect, descriptionTop, textStyle);
            GUI.Label(ipAdressRect, Network.player.ipAddress, textStyle);

            // Connection status
            DisplayConnectionStatus();

            // Connected players info
            DisplayConnectedPlayersTable();

            // Start game
            if (GUI.Button(StartButtonRect, "Start game"))
            {
                // RPCMode.All also runs StartGame on the host, so the server loads the scene too.
                // This uses the NetworkView on this GameObject.
                networkView.RPC("StartGame", RPCMode.All);
            }

            // Back
            if (GUI.Button(backButtonRect, "Back"))
            {
                // Shuts the server down. OnDisconnectedFromServer then decides which screen
                // follows.
                DisconnectFromServer();
            }
        }
        else if (Network.isClient)
        {
            GUI.Label(descriptionTopRect, descriptionTop, textStyle);

            if (GUI.Button(connectButtonRect, "Disconnect from server"))
            {
                DisconnectFromServer();
            }

            // Connection status
            DisplayConnectionStatus();

            // Back
            if (GUI.Button(backButtonRect, "Back"))
            {
                DisconnectFromServer();
                // Back also clears the join flag. The Disconnect button leaves that flag to
                // OnDisconnectedFromServer.
                isWaitForServerClient = false;
            }
        }
        else if (isWaitForServerClient)
        {
            GUI.Label(descriptionTopRect, descriptionTop, textStyle);

            // TextField returns the edited text each frame. Assigning it back keeps the user's
            // typing.
            ipAdress = GUI.TextField(ipAdressRect, ipAdress);

            // Connect to server
            if (GUI.Button(connectButtonRect, "Connect to server"))
            {
                // Only starts the connection. The flag stays true until OnConnectedToServer clears
                // it.
                JoinToServer();
            }

            // Connection status
            DisplayConnectionStatus();

            // Back
            if (GUI.Button(backButtonRect, "Back"))
            {
                isWaitForServerClient = false;
            }
        }
    }

    /// <summary>
    /// Unity calls this on the client once the connection succeeds. Clearing the flag lets the
    /// Network.isClient branch take over.
    /// </summary>
    protected virtual void OnConnectedToServer()
    {
        descriptionTop = "Wait while server starting the game";
        descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);

        isWaitForServerClient = false;
    }

    protected virtual void OnDisconnectedFromServer()
    {
        // On the host, clearing the flag returns to the main menu. On a client, setting it shows
        // the join screen with the address field again.
        if (Network.isServer)
        {
            isWaitForServerClient = false;
        }
        else
        {
            isWaitForServerClient = true;

            descriptionTop = "Put server IP adress here";
            descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
        }
    }

    protected virtual void CreateServer()
    {
        // Allows up to 10 connections on port 25000, with NAT punchthrough off. JoinToServer
        // connects to the same port.
        Network.InitializeServer(10, 25000, false);
    }

    protected virtual void JoinToServer()
    {
        Network.Connect(ipAdress, 25000);
    }

    [RPC]
    protected virtual void StartGame()
    {
        Application.LoadLevel(nextSceneID);
    }

    protected virtual void DisconnectFromServer()
    {
        Network.Disconnect();
    }

    /// <summary>
    /// Builds a table with a header row, a row for the host itself, and then one row per entry in
    /// Network.connections. With no clients, only the first two rows appear.
    /// </summary>
    private void DisplayConnectedPlayersTable()
    {
        NetworkPlayer[] players = Network.connections;

        GUILayout.BeginArea(playersInfoRect, smallTextStyle);

        GUILayout.BeginHorizontal();
        GUILayout.Label("Player ID", smallTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.Label("Player IP adress", smallTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.Label("Ping", smallTextStyle);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label(Network.player.ToString(), smallTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.Label(Network.player.ipAddress, smallTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.Label(Network.GetLastPing(Network.player).ToString(), smallTextStyle);
        GUILayout.EndHorizontal();

        GUILayout.BeginVertical();
        for (int i = 0; i < players.Length; i++)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(players[i].ToString(), smallTextStyle);
            GUILayout.FlexibleSpace();
            GUILayout.Label(players[i].ipAddress, smallTextStyle);
            GUILayout.FlexibleSpace();
            GUILayout.Label(Network.GetLastPing(players[i]).ToString(), smallTextStyle);
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    private void DisplayConnectionStatus()
    {
        GUI.Label(statusDescriptionRect, "Connection status", smallTextStyle);
        // peerType shows the current state, such as Disconnected, Connecting, Server or Client.
        GUI.Label(statusRect, Network.peerType.ToString(), smallTextStyle);
    }

    #region Rect methods

    /// <summary>
    /// left and top are screen fractions for the box centre. For example, left 0.5 with width 576
    /// on a 1920-wide screen gives x = 960 - 288 = 672.
    /// </summary>
    protected Rect GetRect(float left, float top, float width, float height)
    {
        return new Rect(Screen.width * left - width / 2, Screen.height * top - height / 2, width, height);
    }

    /// <summary>
    /// Same centring, but the size comes from style.CalcSize on the text, so the box fits that
    /// string exactly.
    /// </summary>
    protected Rect GetRect(float left, float top, string contentString, GUIStyle style)
    {
        Vector2 size = style.CalcSize(new GUIContent(contentString));

        return new Rect(Screen.width * left - size.x / 2, Screen.height * top - size.y / 2, size.x, size.y);
    }
    protected Rect GetRect(float left, float top, GUIContent content, GUIStyle style)
    {
        Vector2 size = style.CalcSize(content);

        return new Rect(Screen.width * left - size.x / 2, Screen.height * top - size.y / 2, size.x, size.y);
    }

    /// <summary>
    /// left marks the left edge rather than the centre. Only the vertical position is centred on
    /// top.
    /// </summary>
    protected Rect GetLeftRect(float left, float top, float width, float height)
    {
        return new Rect(Screen.width * left, Screen.height * top - height / 2, width, height);
    }

    /// <summary>
    /// Left-anchored like the overload above, with the size measured from the text in the given
    /// style.
    /// </summary>
    protected Rect GetLeftRect(float left, float top, string contentString, GUIStyle style)
    {
        Vector2 size = style.CalcSize(new GUIContent(contentString));

        return new Rect(Screen.width * left, Screen.height * top - size.y / 2, size.x, size.y);
    }

    #endregion
}

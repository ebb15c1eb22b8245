/*
 * Lobby variant that draws a full-screen background texture under the Loader menu. Every other
 * override just calls the base method.
 */
using UnityEngine;

public class NetworkLoader : Loader 
{
    public Texture2D backgoundTexture;
    private Rect backgroundRect;

	protected override void Start()
    {
        // Covers the whole screen at its size when Start runs, before base.Start lays out the
        // menu.
        backgroundRect = new Rect(0, 0, Screen.width, Screen.height);

        base.Start();
    }

    protected override void OnGUI()
	{
        // Drawn first each frame so the lobby controls from base.OnGUI appear on top of it.
        GUI.DrawTexture(backgroundRect, backgoundTexture);
        base.OnGUI();
	}

    protected override void CreateServer()
    {
        base .CreateServer();
    }

    protected override void JoinToServer()
    {
        base.JoinToServer();
    }

    protected override void DisconnectFromServer()
    {
        base .DisconnectFromServer();
    }

    protected override void OnConnectedToServer()
    {
        base.OnConnectedToServer();
    }

    protected override void OnDisconnectedFromServer()
    {
        base.OnDisconnectedFromServer();
    }

    [RPC]
    protected override void StartGame()
    {
        base.StartGame();
    }
}

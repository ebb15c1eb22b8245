/*
 * Drives the level's immediate-mode GUI. Start sizes every rect from the shorter screen side, and
 * each OnGUI pass shows the win, game-over or pause menu or else the flight controls, saving level
 * progress on a win. Touches become ControlScript speed and steering input, and SetCamera switches
 * between the follow camera and the cockpit view, swapping A1 and A2 and tracking the choice in
 * InCab.
 */
using System;
using UnityEngine;

[RequireComponent (typeof (MusicPlayer))]
[RequireComponent (typeof (SoundPlayer))]
[RequireComponent (typeof (AudioSource))]
public class UserInterface : MonoBehaviour
{
	public bool LeftUpInfo, CenterInfo, BannerShow;
	public string LeftUpText, CenterText;
	public string LevelName;
	public string NextLevelName;
	/// <summary>
	/// Set in Start; Rotate1 and Rotate2 read button sizes through it in their own Start.
	/// </summary>
	public static UserInterface instance;
	
	public bool isGameMenuActive;
	public bool isEndGameMenuActive;
	
	public float defaultButtonSizeX;
	public float defaultButtonSizeY;
	public float bannerSizeX;
	public float bannerSizeY;

	public Texture2D playButton;
	public Texture2D nextLevelButton;
	public Texture2D closeButton;
	public Texture2D pauseButton;
	public Texture2D menuButton;
	public Texture2D restartButton;
	public Texture2D banner;
	public Texture2D speedUp;
	public Texture2D speedDown;
	public Texture2D compasBack;
	public Texture2D compas;
	public Texture2D LeftButton;
	public Texture2D RightButton;
	public Texture2D CameraButton;

	private Rect centerButton;
	private Rect centerLeftButton;
	private Rect centerRightButton;
	private Rect centerDownButton;
	private Rect leftTopButton;
	private Rect rightTopButton;
	private Rect bannerRect;
	private Rect fullScreen;
	private Rect leftButton;
	private Rect rightButton;
	private Rect nleftButton;
	private Rect nrightButton;
	private Rect cameraRect;
	private Rect speedUpRect;
	private Rect speedDownRect;
	private Rect compasRect;
	private Rect leftup_position, centerup_position;

	public bool win = false, game_over=false;
	public string debug_text;

	private GUIText gamePause;
	public GUIText gamePauseRu,gamePauseEn;
	private UnityEngine.Object pauseTitle;
	private GUIText gameOver;
	public GUIText gameOverRu,gameOverEn;
	private UnityEngine.Object gameOverTitle;
	private GUIText youWin;
	public GUIText youWinRu,youWinEn;
	private UnityEngine.Object youWinTitle;

	private GUIStyle text_style;
	public int old_scores = 0;
	
	public bool startPlayed = false;
	
	public bool InCab = false;
	public GameObject A1,A2;

	// It is called once before the first execution of Update after the MonoBehaviour is created
	void Start()
	{	
		// The view starts free, so A2 stays off until SetCamera enters the cockpit.
		A2.SetActive(false);
		
		// Selector.Select runs only outside a network session.
		if((!Network.isServer && !Network.isClient) ||Network.peerType == NetworkPeerType.Disconnected)
		{
			GetComponent<Selector>().Select();
		}
	
		// -1 is Unity's never-sleep value, so the screen stays on during play.
		Screen.sleepTimeout = -1;
		// Time.timeScale survives level loads, so this undoes the 0 or 0.75 a menu left behind
		// before a restart.
		Time.timeScale = 1.0f;
		instance = this; 
		text_style=new GUIStyle();
		text_style.fontStyle=FontStyle.Bold;
		text_style.fontSize=28;
		text_style.normal.textColor=Color.white;
		
		// Sizes come from the shorter side so buttons stay square; for example 1280x720 gives
		// 90-pixel buttons, a 1280x112.5 banner on the bottom edge and centerButton at (595, 315).
		int minScreenSize = Mathf.Min(Screen.width, Screen.height);
		defaultButtonSizeX = minScreenSize/8f;
		defaultButtonSizeY = minScreenSize/8f;
		bannerSizeX = Screen.width;
		bannerSizeY = minScreenSize*50f/320f;
		bannerRect = new Rect(0, Screen.height - bannerSizeY, bannerSizeX, bannerSizeY);
		fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		centerButton = new Rect(Screen.width/2-defaultButtonSizeX/2 , Screen.height/2-defaultButtonSizeY/2 , defaultButtonSizeX, defaultButtonSizeY);
		// The side buttons leave half a button of gap from the center one; with 90-pixel buttons,
		// centerLeftButton starts at 460 and centerRightButton at 730.
		centerLeftButton = new Rect(centerButton.x - defaultButtonSizeX - defaultButtonSizeX/2, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		centerRightButton = new Rect(centerButton.x + centerButton.width + defaultButtonSizeX/2, centerButton.y, defaultButtonSizeX, defaultButtonSizeY);
		leftTopButton = new Rect(10, 10, defaultButtonSizeX, defaultButtonSizeY);
		rightTopButton = new Rect(Screen.width - defaultButtonSizeX, 10, defaultButtonSizeX, defaultButtonSizeY);
		leftup_position=new Rect(defaultButtonSizeX/8, defaultButtonSizeY/8, defaultButtonSizeX,defaultButtonSizeY);
		centerup_position=new Rect(Screen.width/2-defaultButtonSizeX/8, defaultButtonSizeY/8, defaultButtonSizeX,defaultButtonSizeY);
		speedUpRect = new Rect(Screen.width - defaultButtonSizeX*1.5f, Screen.height - defaultButtonSizeY*3f, defaultButtonSizeX*1.5f, defaultButtonSizeY*1.5f);
		speedDownRect = new Rect(defaultButtonSizeX/2, Screen.height - defaultButtonSizeY*3f, defaultButtonSizeX*1.5f, defaultButtonSizeY*1.5f);
		compasRect = new Rect(Screen.width / 2 - defaultButtonSizeX * 2, defaultButtonSizeY / 4f, defaultButtonSizeX * 4f, defaultButtonSizeY / 2f); 
		nleftButton = new Rect(defaultButtonSizeX,Screen.height/2-defaultButtonSizeY/2,defaultButtonSizeX,defaultButtonSizeY);
		nrightButton = new Rect(Screen.width - defaultButtonSizeX*2,Screen.height/2-defaultButtonSizeY/2,defaultButtonSizeX,defaultButtonSizeY);
		// These are invisible steering zones on either side of a middle strip four buttons wide;
		// at 1280x720 each is 460 by 360 from y 135, and the right one starts at x 820.
		leftButton = new Rect(0,defaultButtonSizeY*1.5f,Screen.width/2-defaultButtonSizeX*2,Screen.height/2);
		rightButton = new Rect(Screen.width/2+defaultButtonSizeX*2,defaultButtonSizeY*1.5f,Screen.width/2-defaultButtonSizeX*2,Screen.height/2);
		cameraRect = new Rect (Screen.width - defaultButtonSizeX*2.25f,10, defaultButtonSizeX, defaultButtonSizeY);
		
		
		if (Application.systemLanguage.Equals(SystemLanguage.Russian))
		{
			gamePause=gamePauseRu;
			gameOver=gameOverRu;
			youWin=youWinRu;
		}
		else
		{
			gamePause=gamePauseEn;			
			gameOver=gameOverEn;
			youWin=youWinEn;
		}
	}

	void OnGUI()
	{		
		// A gameover value of 1 from MoveAirplaneScript opens the end menu as a win; the
		// isEndGameMenuActive check keeps this from firing again.
		if (MoveAirplaneScript.Instance != null && MoveAirplaneScript.Instance.gameover == 1 && !isEndGameMenuActive)
		{
			isEndGameMenuActive = true;
			win = true;
		}
		
		// OnGUI runs several times per frame, so this flag plays the start sound only once.
		if(!startPlayed)
		{			
			startPlayed = true;		
			SoundPlayer.PlaySound("planestart");
		}
		
		if(isEndGameMenuActive)
		{
			// Runs on every pass while the end menu shows, forcing the free camera.
			GoToFree();
			if(win)
			{
				// Progress is stored as the highest finished level under the completed key and is
				// only ever raised; finishing level2 with 3 already saved leaves 3.
				if (LevelName=="level1" && PlayerPrefs.GetInt("completed")<1)
				{
					PlayerPrefs.SetInt("completed",1);
					PlayerPrefs.Save();	
				}
				if (LevelName=="level2" && PlayerPrefs.GetInt("completed")<2)
				{
					PlayerPrefs.SetInt("completed",2);
					PlayerPrefs.Save();
				}
				if (LevelName=="level3" && PlayerPrefs.GetInt("completed")<3)
				{
					PlayerPrefs.SetInt("completed",3);
					PlayerPrefs.Save();
				}
				if (youWinTitle == null)
					youWinTitle = Instantiate (youWin);				
				
				// An empty GUIStyle draws only the texture, with no button frame.
				if (GUI.Button(centerLeftButton, menuButton, new GUIStyle()))
					{						
						Application.LoadLevel ("menu");
					}
				if (GUI.Button(centerButton, restartButton, new GUIStyle()))
					{
						Application.LoadLevel(LevelName);
					}
				
				if (NextLevelName != String.Empty)
				{
					if(GUI.Button(centerRightButton, nextLevelButton, new GUIStyle()))
					{
						Application.LoadLevel(NextLevelName);
					}					
				}				
			}
			
			else if (game_over)
			{	
				// Slows the game rather than stopping it, and unparents CameraLink so it stops
				// moving with its old parent.
				Time.timeScale = 0.75f;				
				GameObject.Find("CameraLink").transform.parent=null;
				if (gameOverTitle == null)
					gameOverTitle = Instantiate (gameOver);				
				if(GUI.Button(centerLeftButton, menuButton, new GUIStyle()))
					{						
						Application.LoadLevel ("menu");
					}
				if (GUI.Button(centerButton, restartButton, new GUIStyle()))
					{											
						Application.LoadLevel(LevelName);
					}
			}
		}			
		
		// Pausing freezes time; only the play button restores timeScale 1, while menu and restart
		// rely on Start to reset it.
		if(isGameMenuActive)
			{
				Time.timeScale = 0.0f;
				if (GUI.Button(centerLeftButton, menuButton, new GUIStyle()))
				{					
					Application.LoadLevel ("menu");
				}
				if (GUI.Button(centerButton, restartButton, new GUIStyle()))
				{					
					Application.LoadLevel(LevelName);
				}
				if (GUI.Button(centerRightButton, playButton, new GUIStyle()))
				{					
					Time.timeScale = 1.0f;
					isGameMenuActive=false;
				}
			}
		
		if (!isEndGameMenuActive && !isGameMenuActive)
		{
			if (GUI.Button(rightTopButton, pauseButton, new GUIStyle()))
				{						
					isGameMenuActive=true;
				}
			
			// Because of the &&, the camera button is not even drawn in a network session;
			// offline, the toggle is refused while an object named by that prefix plus
			// Selector.SelectedPlane exists.
			if(Network.peerType == NetworkPeerType.Disconnected && GUI.Button(cameraRect, CameraButton, new GUIStyle()))
			{
				if(GameObject.Find("viezdnoi trapfbx" + Selector.SelectedPlane) == null)
				{
					SetCamera();
				}
			}
		
			TouchHandler();
		}
		
		if (BannerShow)
			GUI.DrawTexture(bannerRect, banner);
		
		if (LeftUpInfo)
			{
				GUI.Label (leftup_position,LeftUpText,text_style);
			}
		if (CenterInfo)
			{
				GUI.Label (centerup_position,CenterText,text_style);
			}
	}
	
	void SetCamera()
	{
		// Online, only the cockpit-to-free direction works and InCab is forced false; offline,
		// each call toggles between the two views.
		if(Network.peerType != NetworkPeerType.Disconnected)
		{
			if(InCab)
			{
				SoundPlayer.PlaySound("knopka on");
				A1.SetActive(true);
				A2.SetActive(false);
				GoToFree();					
			}
			InCab = false;
		}
		else
		{
			if(InCab)
			{	
				SoundPlayer.PlaySound("knopka on");
				A1.SetActive(true);
				A2.SetActive(false);
				GoToFree();				
			}		
			else
			{
				SoundPlayer.PlaySound("knopka off");
				A1.SetActive(false);
				A2.SetActive(true);
				GoToCab();
			}
			InCab = !InCab;
		}
	}
	
	/// <summary>
	/// Hides the renderers of all plane-tagged objects, shows only the kabina object, then enables
	/// CabView and attaches it; GoToFree undoes these steps in reverse order.
	/// </summary>
	void GoToCab()
	{		
		GetComponent<SmoothFollow>().enabled = false;
		
		var planes = GameObject.FindGameObjectsWithTag("plane");
		foreach(var plane in planes)
		{
			plane.renderer.enabled = false;				
		}
		var kab = GameObject.Find("kabina");
		kab.renderer.enabled = true;
		GetComponent<CabView>().enabled = true;
		GetComponent<CabView>().Attach();
		
	}
		
	void GoToFree()
	{		
		GetComponent<CabView>().enabled = false;
		GetComponent<CabView>().Detach();
		var kab = GameObject.Find("kabina");
		kab.renderer.enabled = false;	
		
		var planes = GameObject.FindGameObjectsWithTag("plane");
		foreach(var plane in planes)
		{
			plane.renderer.enabled = true;				
		}
		GetComponent<SmoothFollow>().enabled = true;
	}
	
	void TouchHandler() {
		
		// The arrows are only drawn; the button results are ignored, because input is read from
		// raw touches below.
		GUI.DrawTexture(nleftButton,LeftButton);
		GUI.DrawTexture(nrightButton,RightButton);
		GUI.Button(leftButton,new Texture(),new GUIStyle());
		GUI.Button(rightButton,new Texture(),new GUIStyle());
		GUI.RepeatButton(speedUpRect, speedUp, new GUIStyle());
		
		// Outside the editor both flags drop on each pass, and only a touch inside speedUpRect
		// sets SpeedUp again, so it lasts while a finger stays there.
		if(!Application.isEditor)
		{
			ControlScript.SpeedUp = false;
			ControlScript.SpeedDown = false;
		}
		
		
		foreach (Touch touch in Input.touches) {
			
			// GUI rects measure y from the top but Touch.position measures it from the bottom, so
			// the vertical test is flipped; at 1280x720, speedUpRect spans GUI y 450 to 585, which
			// is touch y 135 to 270.
			if (touch.position.x >= speedUpRect.x && touch.position.x <= (speedUpRect.x + speedUpRect.width) &&
				touch.position.y >= (Screen.height - speedUpRect.y - speedUpRect.height) && touch.position.y <= (Screen.height - speedUpRect.y))
			{
				ControlScript.SpeedUp = true;
			}
			
			// голова рулевая налево по оси
			if (touch.position.x >= leftButton.x && touch.position.x <= (leftButton.x + leftButton.width) &&
			    touch.position.y >= (Screen.height - leftButton.y - leftButton.height) && touch.position.y <= (Screen.height - leftButton.y))
			{
				// Added once per touch a frame, in the repaint pass of OnGUI, so two fingers steer
				// twice as hard.
				if (Event.current.type == EventType.Repaint)
					ControlScript.HandledHorizontal -= ControlScript.Instance.HorizontalSens;
			}
			// Mirrors the left zone; with one finger in each zone, the subtraction and addition
			// cancel within a repaint pass.
			if (touch.position.x >= rightButton.x && touch.position.x <= (rightButton.x + rightButton.width) &&
				touch.position.y >= (Screen.height - rightButton.y - rightButton.height) && (touch.position.y <= Screen.height - rightButton.y))
			{
				if (Event.current.type == EventType.Repaint)
					ControlScript.HandledHorizontal += ControlScript.Instance.HorizontalSens;
			}
		}
	}
}

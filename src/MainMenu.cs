/*
 * An immediate-mode menu that reads saved sound and progress settings in Start and precomputes
 * every rectangle from screen size and the Interface button sizes. Each OnGUI pass draws the
 * background plus one screen picked by flags in priority order: loading text, network choice,
 * options, level grid, then start menu. While PlaneChange is true, only the banner is drawn.
 * Buttons only set flags or fields that later passes act on. A level click stores SelectedLevel
 * and sets PlaneChange, and once Selector.Selected turns true the stored index is loaded. Sound
 * toggles write the static MusicPlayer and SoundPlayer flags and persist them.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(MusicPlayer))]
[RequireComponent(typeof(AudioSource))]
public class MainMenu : MonoBehaviour {

	
	/// <summary>
	/// Copied into the static Interface.BannerShow in Start; drawing reads the static, not this
	/// field.
	/// </summary>
	public bool BannerShow;
	public bool LevelChange;
	public bool LockedLevels;
	public bool Multiplayer;
	public bool BTMultiplayer;
	public bool WFMultiplayer;
	
	public bool IsMultiplayerWindowActive;
	public bool IsOptionsWidowActive;
	public bool IsLevelChooseWindowActive;
	/// <summary>
	/// Starting true makes OnGUI draw only the banner. This class only ever assigns true to it.
	/// </summary>
	public bool PlaneChange = true;
	
	public float LevelButtonSizeCoeff = 1f;
	
	/// <summary>
	/// Column count sets the grid pitch. Rows only shift the grid vertically, so levels beyond
	/// Columns*Rows spill into further rows below.
	/// </summary>
	public int LevelChooseColumns = 3;
	public int LevelChooseRows = 1;
	
	public string BTMutliplayerScene = "BTNetworkLoader";
	public string WFMultiplayerScene = "WFNetworkLoader";
	
	public Color ShadowColor;
	
	public Texture2D MainMenuBackground;
	public Texture2D MainMenuTitle;
	/// <summary>
	/// Array order is level order: entry i loads scene build index i+1.
	/// </summary>
	public Texture2D[] Levels;
	
	public Texture2D LockedButton;
	public Texture2D CloseButton;
	public Texture2D Banner;
	
	public Texture2D MusicButtonOn;
	public Texture2D SoundButtonOn;
	public Texture2D MusicButtonOff;
	public Texture2D SoundButtonOff;
	public Texture2D BackButton;
	public Texture2D OptionsButton;
	public Texture2D LeftPlayPart;
	public Texture2D RightOnePart;
	public Texture2D RightTwoPart;
	public Texture2D CenterPart;
	public Texture2D WFButton, BTButton;
	
	private float levelButtonSizeX;
	private float levelButtonSizeY;
	
	public Rect bannerRect;
	private Rect fullScreen;
	private Rect titleScreen;
	
	private Rect centerButton;
	private Rect centerLeftButton;
	private Rect centerRightButton;
	private Rect leftTopButton;
	private Rect rightTopButton;
	
	private Rect[] levelsRects;
	private Rect loadingRect;
	
	private Rect onePlayerRect;
	private Rect twoPlayerRect;
	
	public float ShadowShift = 3f;
	public GUIStyle text_style;
	public GUIStyle shadow_text_style;
	/// <summary>
	/// Localized once in InitElements and reused every OnGUI pass.
	/// </summary>
	private string loading;
	
	// Use this for initialization
	void Start () {
		// "completed" is seeded only when levels are locked. DrawLevelChoose reads it either way,
		// and GetInt returns 0 for a missing key.
		if(LockedLevels)
		{
			InitProgress();
		}
		
		InitTextStyle();
		
		InitElements();
		
		LoadSoundSettings();
		
		// Selector.Selected is static and outlives scene loads. Resetting it keeps a stale
		// selection from triggering a load on the first OnGUI pass.
		Interface.BannerShow = BannerShow;
		Selector.Selected = false;
	}
	void LoadSoundSettings() {
		// A missing key defaults to 1, so music and sound start enabled on first run.
		if(PlayerPrefs.GetInt("MusicPlayer", 1) == 0) {
			MusicPlayer.Enabled = false;
		} else {
			MusicPlayer.Enabled = true;
		}
		if(PlayerPrefs.GetInt("SoundPlayer", 1) == 0) {
			SoundPlayer.Enabled = false;
		} else {
			SoundPlayer.Enabled = true;
		}
	}
	void SaveSoundSettings() {
		if(MusicPlayer.Enabled) {
		PlayerPrefs.SetInt("MusicPlayer", 1);
		} else {
			PlayerPrefs.SetInt("MusicPlayer", 0);
		}
		if(SoundPlayer.Enabled) {
			PlayerPrefs.SetInt("SoundPlayer", 1);
		} else {
			PlayerPrefs.SetInt("SoundPlayer", 0);
		}
	}
	private void InitProgress()
	{
		// Existing progress is kept. A fresh value of 0 unlocks only the level at index 0.
		if(!PlayerPrefs.HasKey("completed"))
		{
			PlayerPrefs.SetInt("completed", 0);
			PlayerPrefs.Save();
		}
	}
	
	private void InitTextStyle()
	{
		// Font size is one twelfth of the shorter side, e.g. 480x320 gives 26.
		float size = Mathf.Min(Screen.width, Screen.height);
		
		text_style.fontStyle = FontStyle.Bold;
		text_style.alignment = TextAnchor.MiddleCenter;
		text_style.fontSize = (int)(size/12f);
		
		shadow_text_style.fontStyle = FontStyle.Bold;
		shadow_text_style.alignment = TextAnchor.MiddleCenter;
		shadow_text_style.fontSize = (int)(size/12f);
		
		// The shadow style differs only in colour; it is drawn ShadowShift pixels down-right,
		// behind the main text.
		shadow_text_style.normal.textColor = ShadowColor;
	}
	
	private void InitElements()
	{
		// Interface sizes come from the shorter screen side: on 480x320 the banner is 480x50 at y
		// 270.
		bannerRect = new Rect(0, Screen.height - Interface.bannerSizeY, Interface.bannerSizeX, Interface.bannerSizeY);
		fullScreen = new Rect(0, 0, Screen.width, Screen.height);
		titleScreen = new Rect(Interface.defaultButtonSizeX/2, 0, Screen.width - Interface.defaultButtonSizeX/2, Screen.height - Interface.defaultButtonSizeY*2);
		// On 480x320 the button size is 40, so centerButton is (220,140,40,40). The left one sits
		// at x 220-40-20 = 160 and the right one at 220+40+20 = 280.
		centerButton = new Rect(Screen.width/2 - Interface.defaultButtonSizeX/2, Screen.height/2 - Interface.defaultButtonSizeY/2, Interface.defaultButtonSizeX, Interface.defaultButtonSizeY);
		centerLeftButton = new Rect(centerButton.x - Interface.defaultButtonSizeX - Interface.defaultButtonSizeX/2, centerButton.y, Interface.defaultButtonSizeX, Interface.defaultButtonSizeY);
		centerRightButton = new Rect(centerButton.x + centerButton.width + Interface.defaultButtonSizeX/2, centerButton.y, Interface.defaultButtonSizeX, Interface.defaultButtonSizeY);
		leftTopButton = new Rect(10, 10, Interface.defaultButtonSizeX, Interface.defaultButtonSizeY);
		rightTopButton = new Rect(Screen.width - Interface.defaultButtonSizeX -10, 10, Interface.defaultButtonSizeX, Interface.defaultButtonSizeY);

		if(!Multiplayer)
		{
			onePlayerRect = new Rect(Screen.width/2 - Interface.defaultButtonSizeX*2, Screen.height/2 - Interface.defaultButtonSizeY, Interface.defaultButtonSizeX*4, Interface.defaultButtonSizeY*1.5f);
		}
		else
		{
			// With multiplayer, the single-player bar moves up a quarter button. twoPlayerRect
			// sits a quarter button below it, starts 0.4 buttons further left and is 3.75 buttons
			// wide. twoPlayerRect is assigned only here, so it stays zero-sized when Multiplayer
			// is off.
			onePlayerRect = new Rect(Screen.width/2 - Interface.defaultButtonSizeX*2, Screen.height/2 - Interface.defaultButtonSizeY*1.25f, Interface.defaultButtonSizeX*4, Interface.defaultButtonSizeY*1.5f);
			twoPlayerRect = new Rect(Screen.width/2 - Interface.defaultButtonSizeX*2 - Interface.defaultButtonSizeX*0.4f, onePlayerRect.y + onePlayerRect.height + Interface.defaultButtonSizeY*0.25f, Interface.defaultButtonSizeX*3.75f, Interface.defaultButtonSizeY*1.5f);	
		}
		
		float size = Mathf.Min(Screen.width, Screen.height);
		float width = size/2f;
		float height = size/8f;
		// On 480x320 the label is 160x40 at x 160 and y 480*0+320*55/60-60-20, about 213.
		loadingRect = new Rect(Screen.width/2 - width/2, Screen.height*55f/60f - height*1.5f - Interface.defaultButtonSizeY/2, width, height);
		loading = Interface.GetString("Loading...");
		
		InitLevelButtons();
	}
	
	/// <summary>
	/// Whether exactly one multiplayer mode is enabled
	/// </summary>
	/// <returns> In no mode or two mode return false. BT or WF mode return true </returns>
	bool IsOneMultiplayerMode() {
		// True only when exactly one of the two flags is set.
		return (BTMultiplayer && !WFMultiplayer || !BTMultiplayer && WFMultiplayer);
	}
	private void InitLevelButtons()
	{
		// An empty Levels array leaves levelsRects null; DrawLevelChoose's loop then never indexes
		// it.
		if(Levels.Length > 0)
		{
			levelsRects = new Rect[Levels.Length];
			
			levelButtonSizeX = Interface.defaultButtonSizeX*LevelButtonSizeCoeff;
			levelButtonSizeY = Interface.defaultButtonSizeY*LevelButtonSizeCoeff;
			
			// Each cell is one level button plus half a default button of gap. On 480 wide with
			// coeff 1 and 3 columns, the pitch is 60 and x starts at 240-90 = 150.
			float x = Screen.width/2 - LevelChooseColumns*(levelButtonSizeX + Interface.defaultButtonSizeX/2f)/2f;
			float y = Screen.height/2 - LevelChooseRows*(levelButtonSizeY + Interface.defaultButtonSizeY/2f)/2f;
			
			for(int i = 0; i < Levels.Length; i++)
			{
				// Index to grid slot: with 3 columns, i = 4 gives row 1, column 1.
				int row = i/LevelChooseColumns;
				int column = i%LevelChooseColumns;
				
				float posX = x + (levelButtonSizeX + Interface.defaultButtonSizeX/2f)*column;
				float posY = y + (levelButtonSizeY + Interface.defaultButtonSizeY/2f)*row;
				
				levelsRects[i] = new Rect(posX, posY, levelButtonSizeX, levelButtonSizeY);
			}
		}
	}
	
	private void DrawLoad()
	{
		// The shadow is drawn first so the main text paints over it.
		Rect label = new Rect(loadingRect.x + ShadowShift, loadingRect.y + ShadowShift, loadingRect.width, loadingRect.height);
		GUI.Label(label, loading, shadow_text_style);
		GUI.Label(loadingRect, loading, text_style);
	}
	
	private void DrawBackground()
	{
		GUI.DrawTexture(fullScreen, MainMenuBackground);
		GUI.DrawTexture(titleScreen, MainMenuTitle);
		if(Interface.BannerShow)
		{
			GUI.DrawTexture(bannerRect, Banner, ScaleMode.ScaleToFit);
		}
	}
	
	private void DrawStartMenu()
	{

		if(DrawButton("P"))
		{
			// Play drops any running network session before moving to level choice or plane
			// selection.
			if(Network.isServer || Network.isClient) Network.Disconnect();
			if(LevelChange)
			{
				IsLevelChooseWindowActive = true;
			}
			else
			{
				PlaneChange = true;
			}
		}
		
		// Short-circuit keeps DrawButton("MP") from drawing at all when Multiplayer is off.
		if(Multiplayer && DrawButton("MP"))
		{
			// With exactly one mode, its loader scene loads directly. Otherwise the choice window
			// opens; with neither mode it shows only Back.
			if(IsOneMultiplayerMode()) {
				if(BTMultiplayer) Application.LoadLevel(BTMutliplayerScene);
				if(WFMultiplayer) Application.LoadLevel(WFMultiplayerScene);
			} else {
				SoundPlayer.PlaySound("click");
				IsMultiplayerWindowActive = true;
			}
		}
		
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor)
		{
			if(GUI.Button(rightTopButton, CloseButton, new GUIStyle()))
			{
				Application.Quit();
			}
		}

		if(GUI.Button(leftTopButton, OptionsButton, new GUIStyle()))
		{
			SoundPlayer.PlaySound("click");
			IsOptionsWidowActive = true;
		}
	}
	
	/// <summary>
	/// Draws a three-piece bar (left cap, right cap, centre) with a shadowed label. An invisible
	/// GUI.Button over the centre rect reports the click. Any type other than "P" or "MP" draws
	/// nothing and returns false.
	/// </summary>
	private bool DrawButton(string type)
	{
		switch(type)
		{
		case "P":
			GUI.DrawTexture( new Rect(onePlayerRect.x - Interface.defaultButtonSizeX*1.5f, onePlayerRect.y, Interface.defaultButtonSizeX*1.5f, onePlayerRect.height), LeftPlayPart);
			
			GUI.DrawTexture( new Rect(onePlayerRect.x + onePlayerRect.width, onePlayerRect.y, Interface.defaultButtonSizeX*1.5f, onePlayerRect.height), RightOnePart);
			
			GUI.DrawTexture( onePlayerRect, CenterPart);
			
			GUI.Label(new Rect(onePlayerRect.x + ShadowShift, onePlayerRect.y + ShadowShift, onePlayerRect.width, onePlayerRect.height*0.9f), !Multiplayer?Interface.GetString("Play"):Interface.GetString("Single player"), shadow_text_style);
			GUI.Label(new Rect(onePlayerRect.x, onePlayerRect.y, onePlayerRect.width, onePlayerRect.height*0.9f), !Multiplayer?Interface.GetString("Play"):Interface.GetString("Single player"), text_style);
			
			return GUI.Button(onePlayerRect, "", new GUIStyle());
		
		case "MP":
			GUI.DrawTexture( new Rect(twoPlayerRect.x - Interface.defaultButtonSizeX*1.5f, twoPlayerRect.y, Interface.defaultButtonSizeX*1.5f, twoPlayerRect.height), LeftPlayPart);
			
			// The right piece for the multiplayer bar is 2.5 buttons wide, against 1.5 for the
			// play bar.
			GUI.DrawTexture( new Rect(twoPlayerRect.x + twoPlayerRect.width, twoPlayerRect.y, Interface.defaultButtonSizeX*2.5f, twoPlayerRect.height - 1), RightTwoPart);
			
			GUI.DrawTexture( twoPlayerRect, CenterPart);
			
			GUI.Label(new Rect(twoPlayerRect.x + ShadowShift, twoPlayerRect.y + ShadowShift, twoPlayerRect.width, twoPlayerRect.height*0.9f), Interface.GetString("Multiplayer"), shadow_text_style);
			GUI.Label(new Rect(twoPlayerRect.x, twoPlayerRect.y, twoPlayerRect.width, twoPlayerRect.height*0.9f), Interface.GetString("Multiplayer"), text_style);
			
			return GUI.Button(twoPlayerRect, "", new GUIStyle());
		}
		
		return false;
	}
	
	private void DrawLevelChoose()
	{
		// Level i is open when i <= completedMax, so a stored 2 unlocks indices 0 to 2.
		int completedMax = PlayerPrefs.GetInt("completed");
		
		for(int i = 0; i < Levels.Length; i++)
		{
			if(LockedLevels)
			{
				if(i <= completedMax)
				{
					if(GUI.Button(levelsRects[i], Levels[i], new GUIStyle()))
					{
						IsLevelChooseWindowActive = false;
						// Stores i+1 because Application.LoadLevel takes a scene build index and
						// entry i maps to scene i+1.
						SelectedLevel=i+1;
						PlaneChange = true;
					}
				}
				else
				{
					// A locked level still draws as a button, but its click result is discarded.
					GUI.Button(levelsRects[i], LockedButton, new GUIStyle());
				}
			}
			else
			{
				if(GUI.Button(levelsRects[i], Levels[i], new GUIStyle()))
				{
					IsLevelChooseWindowActive = false;
					SelectedLevel=i+1;
					PlaneChange = true;
				}
			}
		}
		
		if(GUI.Button(rightTopButton, BackButton, new GUIStyle()))
		{
			SoundPlayer.PlaySound("click");
			IsLevelChooseWindowActive = false;
		}
	}
	
	private int SelectedLevel;
	private void DrawNetworkSelect() {
		if(BTMultiplayer && GUI.Button(new Rect(Screen.width / 2 - Interface.defaultButtonSizeX * 2.25f, Screen.height / 2 - Interface.defaultButtonSizeY, Interface.defaultButtonSizeX * 2, Interface.defaultButtonSizeY * 2), BTButton, new GUIStyle())) {
			Application.LoadLevel(BTMutliplayerScene);
		}
		if(WFMultiplayer && GUI.Button(new Rect(Screen.width / 2 + Interface.defaultButtonSizeX * 0.25f, Screen.height / 2 - Interface.defaultButtonSizeY, Interface.defaultButtonSizeX * 2, Interface.defaultButtonSizeY * 2), WFButton, new GUIStyle())) {
			Application.LoadLevel(WFMultiplayerScene);
		}
		if(GUI.Button(rightTopButton, BackButton, new GUIStyle()))
		{
			SoundPlayer.PlaySound("click");
			IsMultiplayerWindowActive = false;
		}
	}
	
	private void DrawOptions()
	{
		if(GetMusicButton())
		{
			SoundPlayer.PlaySound("click");
			if(MusicPlayer.Enabled)
			{
				MusicPlayer.Enabled = false;
				// The main camera's AudioSource is switched with the flag, so any music already
				// playing stops or resumes at once.
				Camera.mainCamera.audio.enabled = false;
			}
			else
			{
				MusicPlayer.Enabled = true;
				Camera.mainCamera.audio.enabled = true;
			}
			SaveSoundSettings();
		}
		if(GetSoundButton())
		{
			SoundPlayer.PlaySound("click");
			if(SoundPlayer.Enabled)
			{
				SoundPlayer.Enabled = false;
			}
			else
			{
				SoundPlayer.Enabled = true;
			}
			SaveSoundSettings();
		}
		
		if(GUI.Button(rightTopButton, BackButton, new GUIStyle()))
		{
			SoundPlayer.PlaySound("click");
			IsOptionsWidowActive = false;
		}
	}
	
	void OnGUI()
	{
		// Runs before any drawing. If no level was picked, SelectedLevel is still 0 and scene 0 is
		// loaded.
		if(Selector.Selected)
		{
			Application.LoadLevel(SelectedLevel);
		}
		
		if(!PlaneChange)
		{
			DrawBackground();
		}
		else
		{
			if(Interface.BannerShow)
				{
					GUI.DrawTexture(bannerRect, Banner, ScaleMode.ScaleToFit);
            	}
			return;
		}
		
		// During a level load, only the loading text is shown and every window is skipped.
		if(Application.isLoadingLevel)
		{
			DrawLoad();
		}
		else
		{
			// Window flags are checked in fixed priority: multiplayer, options, level choice. If
			// several are set, only the first is drawn.
			if(IsMultiplayerWindowActive)
			{
				DrawNetworkSelect();
			}
			else
			{
				if(IsOptionsWidowActive)
				{
					DrawOptions();
				}
				else
				{
					if(IsLevelChooseWindowActive)
					{
						DrawLevelChoose();
					}
					else
					{
						DrawStartMenu();
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Chooses the on or off texture from the current flag, so the icon shows the state before this
	/// click.
	/// </summary>
	private bool GetMusicButton()
	{
		if(MusicPlayer.Enabled)
		{
			return GUI.Button(centerLeftButton, MusicButtonOn, new GUIStyle());
		}
		else
		{
			return GUI.Button(centerLeftButton, MusicButtonOff, new GUIStyle());
		}
	}
	
	private bool GetSoundButton()
	{
		if(SoundPlayer.Enabled)
		{
			return GUI.Button(centerRightButton, SoundButtonOn, new GUIStyle());
		}
		else
		{
			return GUI.Button(centerRightButton, SoundButtonOff, new GUIStyle());
		}
	}
}

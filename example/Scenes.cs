// The start: it plays the engine's part. Each level's objects are built here in code (there are no scene files);
// textures are blank placeholders named after their field.
using System;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// A level's position in this array is its build index: LoadLevel(0) opens the menu, and index
	/// 6 is NetworkGame, which the lobby loads next.
	/// </summary>
	public static readonly string[] Levels = { "menu", "level1", "level2", "level3", "WFNetworkLoader", "BTNetworkLoader", "NetworkGame" };

	/// <summary>Where the plane waits on airdrome1, heading along z.</summary>
	public static readonly Vector3 PlaneStart = new Vector3(0, 0.8f, -15);
	/// <summary>The rings' centres on the way to airdrome2, the last one last.</summary>
	public static readonly Vector3[] Rings = { new Vector3(0, 16, 20), new Vector3(0, 13, 45), new Vector3(0, 10, 70) };
	/// <summary>
	/// The centre of the landing strip; built 40 long, it spans z 85 to 125, past the last ring at
	/// z 70.
	/// </summary>
	public static readonly Vector3 Airdrome2 = new Vector3(0, -0.5f, 105);

	/// <summary>Starts at the menu, as the phone (tilt and touch) or as the editor (keyboard), with empty settings or
	/// those last saved.</summary>
	public static void Start(bool android, bool savedSettings = false)
	{
		// Host is reset before it gets the level list and the builder; LoadLevel(0) only queues an
		// index checked against Host.Levels, so the list must be set first, and the two frames run
		// after the load is queued.
		Host.Reset(savedSettings);
		Host.Levels = Levels;
		Host.SceneBuilder = Build;
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.WindowsEditor;
		Application.isEditor = !android;
		Application.LoadLevel(0);
		Host.Frames(2);
	}

	static void Build(string level)
	{
		// Chooses by name: level1 gets level2 as its next level (the digit at index 5 plus one),
		// level3 has no next level, both lobby names build the same lobby, and NetworkGame is a
		// networked level without a next one.
		if (level == "menu") Menu();
		else if (level.EndsWith("NetworkLoader")) Lobby();
		else if (level == "NetworkGame") Level(level, "", true);
		else Level(level, level == "level3" ? "" : "level" + (level[5] - '0' + 1), false);
	}

	static void Menu()
	{
		MainMenu menu = MainCamera().AddComponent<MainMenu>();
		menu.LevelChange = menu.LockedLevels = menu.Multiplayer = menu.BTMultiplayer = menu.WFMultiplayer = menu.BannerShow = true;
		menu.PlaneChange = false;
		menu.Levels = new[] { Texture("Level1"), Texture("Level2"), Texture("Level3") };
		// Textures fills only null fields, so the three level textures set just above keep their
		// names.
		Textures(menu);
		for (int i = 0; i < 3; i++)
		{
			Selector model = new GameObject("Model" + i).AddComponent<Selector>();
			// Models 0, 1 and 2 stand at x -4, 0 and 4, at z 10.
			model.transform.position = new Vector3(4 * i - 4, 0, 10);
			model.Number = i;
			model.SelectionMode = true;
		}
	}

	static void Lobby()
	{
		GameObject lobby = new GameObject("Loader");
		lobby.AddComponent<NetworkView>();
		NetworkLoader loader = lobby.AddComponent<NetworkLoader>();
		// 6 is NetworkGame's index in Levels.
		loader.nextSceneID = 6;
		loader.textStyle.fontSize = 40;
		loader.smallTextStyle.fontSize = 24;
		Textures(loader);
	}

	static void Level(string name, string next, bool network)
	{
		// The follow camera, the cab view and the direction pointer all hang on this one
		// transform, placed at the plane's start.
		GameObject link = new GameObject("CameraLink");
		link.transform.position = PlaneStart;
		GameObject explosion = Host.Prefab("Explosion");
		GameObject[] planes = new GameObject[3];
		// All three planes share one Explosion object.
		for (int i = 0; i < 3; i++) planes[i] = Plane(i, explosion, network);

		GameObject camera = MainCamera();
		// Only single-player levels let Selector choose among the planes; in the network game the
		// planes go to NetworkGameController as airs instead.
		if (!network) camera.AddComponent<Selector>().objs = planes;
		camera.AddComponent<SmoothFollow>().target = link.transform;
		camera.AddComponent<CabView>().CameraLink = link.transform;
		UserInterface ui = camera.AddComponent<UserInterface>();
		ui.LevelName = name;
		ui.NextLevelName = next;
		ui.A1 = new GameObject("A1");
		ui.A2 = new GameObject("A2");
		ui.gamePauseEn = Text("Pause");
		ui.gamePauseRu = Text("Пауза");
		ui.gameOverEn = Text("Game over");
		ui.gameOverRu = Text("Игра окончена");
		ui.youWinEn = Text("You win!");
		ui.youWinRu = Text("Вы победили!");
		Textures(ui);
		if (network)
		{
			NetworkGameController controller = new GameObject("NetworkGameController").AddComponent<NetworkGameController>();
			controller.airs = planes;
			controller.InstancePosition = PlaneStart;
			controller.sf = camera.GetComponent<SmoothFollow>();
		}

		Rotate1 gauge = new GameObject("Speedometer").AddComponent<Rotate1>();
		gauge.minAngle = -90;
		gauge.maxAngle = 90;
		Textures(gauge);
		GameObject pointer = new GameObject("Pointer");
		pointer.AddComponent<DirScript>();
		pointer.transform.parent = link.transform;
		new GameObject("kabina").AddComponent<Renderer>().enabled = false;

		Box("airdrome1", new Vector3(0, -0.5f, 0), new Vector3(6, 1, 40), false);
		Box("airdrome2", Airdrome2, new Vector3(6, 1, 40), false);
		// Box tops: the airdromes, centred at y -0.5 and 1 high, end at y 0, and the ground ends
		// lower, at -0.2.
		Box("Ground", new Vector3(0, -0.7f, 0), new Vector3(1000, 1, 1000), false);
		for (int i = 0; i < Rings.Length; i++)
			Box("Circle", Rings[i], new Vector3(8, 8, 0.5f), true).AddComponent<Circle>().LastCircle = i == Rings.Length - 1;
	}

	/// <summary>Plane number i: inactive in the level until Selector picks it; in the network game a prefab.</summary>
	static GameObject Plane(int i, GameObject explosion, bool prefab)
	{
		GameObject plane = prefab ? Host.Prefab("Plane") : new GameObject("Plane");
		// Networked planes carry the tag that keeps them from crashing into each other.
		plane.tag = prefab ? "networkPlane" : "plane";
		plane.transform.position = PlaneStart;
		plane.SetActive(prefab);
		plane.AddComponent<Renderer>();
		plane.AddComponent<Rigidbody>().useGravity = false;
		plane.AddComponent<BoxCollider>().size = new Vector3(2, 1, 3);
		if (prefab) plane.AddComponent<NetworkView>();
		plane.AddComponent<MoveAirplaneScript>().Explosion = explosion;
		plane.AddComponent<ControlScript>();

		// With the plane at y 0.8, this trigger sits at y 0.1 and spans -0.1 to 0.3, reaching into
		// an airdrome's top at 0.
		Part<GroundTriggerScript>(plane, "GroundTrigger", new Vector3(0, -0.7f, 0), new Vector3(1, 0.4f, 1));
		Part<SensorFrontScript>(plane, "SensorFront", new Vector3(0, -0.75f, 1.2f), new Vector3(0.2f, 0.2f, 0.2f));
		Part<SensorRearScript>(plane, "SensorRear", new Vector3(0, -0.75f, -1.2f), new Vector3(0.2f, 0.2f, 0.2f));
		Part<SensorFrontUpScript>(plane, "SensorFrontUp", new Vector3(0, 0.6f, 1.5f), new Vector3(0.2f, 0.2f, 0.2f));
		Child(plane, "Propeller", Vector3.zero).AddComponent<Rotator1>().Center = plane.transform;

		GameObject walker = Host.Prefab("Walker");
		walker.AddComponent<Animation>();
		walker.AddComponent<Walker>().Speed = 1;
		// The name carries the plane's number, so each plane's vehicle is distinct; the vehicle
		// stands 10 units along +x from the plane, and its biznessPoint is 4 back toward the
		// plane, at 6.
		GameObject vehicle = Child(plane, "viezdnoi trapfbx" + i, new Vector3(10, 0, 0));
		vehicle.AddComponent<Animation>();
		Trap trap = vehicle.AddComponent<Trap>();
		trap.Speed = -4;
		trap.Walker = walker;
		trap.biznessPoint = Child(vehicle, "biznessPoint", new Vector3(-4, 0, 0)).transform;
		return plane;
	}

	static GameObject MainCamera()
	{
		// The MainCamera tag is how Camera.mainCamera finds this camera.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<MusicPlayer>();
		camera.AddComponent<SoundPlayer>();
		return camera;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = localPosition;
		return child;
	}

	static void Part<T>(GameObject plane, string name, Vector3 localPosition, Vector3 size) where T : MonoBehaviour
	{
		GameObject part = Child(plane, name, localPosition);
		BoxCollider box = part.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = true;
		part.AddComponent<T>();
		// Copies the networkPlane tag onto the sensor, which depends on Plane setting the tag
		// before it adds the parts.
		if (plane.CompareTag("networkPlane")) part.tag = plane.tag;
	}

	public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
	{
		GameObject box = new GameObject(name);
		box.transform.position = position;
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.size = size;
		collider.isTrigger = trigger;
		return box;
	}

	static GUIText Text(string words)
	{
		GUIText text = Host.Prefab(words).AddComponent<GUIText>();
		text.text = words;
		return text;
	}

	static Texture2D Texture(string name)
	{
		// The size is never used; only the name matters, since the GUI records a drawn texture by
		// its name.
		return new Texture2D(1, 1) { name = name };
	}

	/// <summary>Gives every empty texture field of the script a blank texture named after the field.</summary>
	static void Textures(MonoBehaviour script)
	{
		// GetFields sees only public fields; a null field named Background, for example, gets a
		// blank texture named Background, while fields already set are kept.
		foreach (FieldInfo field in script.GetType().GetFields())
			if (typeof(Texture).IsAssignableFrom(field.FieldType) && field.GetValue(script) == null)
				field.SetValue(script, Texture(field.Name));
	}
}

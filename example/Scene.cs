// The scene that the engine would load: the live objects the scripts find by name and the prefabs
// they instantiate, wired to the fields the scripts read. Art is blank: textures are names only.
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Engine.Load runs this, and Engine runs it again whenever Application.LoadLevel flags a
	/// reload, so each restart gets a fresh set of objects built here.
	/// </summary>
	public static void Build()
	{
		// This one skin is shared by GameOver and Score.
		GUISkin skin = new GUISkin();

		GameObject joint = Prefab("Joint");
		joint.AddComponent<MeshRenderer>();
		joint.AddComponent<MeshFilter>();
		// FieldScript instantiates this prefab for each spawned cube. Clone remaps only references
		// to a copied object's own components, so every clone keeps pointing at these same
		// explosion and joint prefabs.
		PlayCube cube = Prefab("Cube").AddComponent<PlayCube>();
		cube.gameObject.AddComponent<MeshRenderer>();
		cube.explosion = Prefab("Explosion").AddComponent<ParticleAnimator>().transform;
		cube.joint = joint.transform;
		cube.colorTexture = Textures("Color");
		cube.colorTextureBright = Textures("ColorBright");

		StoneCube stone = Prefab("StoneCube").AddComponent<StoneCube>();
		stone.gameObject.AddComponent<MeshRenderer>();
		// The stone shares the cube's explosion prefab.
		stone.explosion = cube.explosion;
		stone.smoke = Prefab("Smoke").transform;

		// For GUIText the x and y are screen fractions, so (0.5, 0.6) is the horizontal middle at
		// six tenths of the height. GameOver and Score both get this one prefab.
		Transform textEvent = Text("TextEvent", 0.5f, 0.6f);
		textEvent.gameObject.AddComponent<TextEvent>();
		// GameOver and the LevelUp text share this backdrop prefab.
		Transform backTexture = Prefab("BackTexture").AddComponent<DestroyUnpaused>().transform;
		GameOver gameOver = Text("GameOver", 0.5f, 0.75f).gameObject.AddComponent<GameOver>();
		gameOver.TextEventPrefab = textEvent;
		gameOver.backTexture = backTexture;
		gameOver.skinGui = skin;

		// The field, player, camera and GUI are not prefabs: they stay live, so their Start runs
		// in the host's first Engine.Frame. FieldScript.Update looks up "ThePlayer" by name, so
		// that name has to stay as written.
		FieldScript field = new GameObject("TheField").AddComponent<FieldScript>();
		field.Cube = cube;
		field.StoneCubePrefab = stone.transform;
		field.GameOverPrefab = gameOver.transform;

		GameObject player = new GameObject("ThePlayer");
		SnakeHead head = player.AddComponent<SnakeHead>();
		head.Eyes = Prefab("Eyes").transform;
		head.addCubeAudio = player.AddComponent<AudioSource>();
		head.addCubeAudio.clip = new AudioClip { name = "AddCube" };
		AudioSource wrongWay = Prefab("WrongWay").AddComponent<AudioSource>();
		wrongWay.clip = new AudioClip { name = "WrongWay" };
		head.wrongWayAudioPrefab = wrongWay.transform;
		head.TheField = field.transform;

		GameObject theCamera = new GameObject("TheCamera");
		// Euler(90, 0, 0) turns the forward axis (0, 0, 1) into (0, -1, 0), so the camera looks
		// straight down on the field from 10 above the origin, as PrintScreen draws it.
		theCamera.transform.position = new Vector3(0, 10, 0);
		theCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		head.FPCamera = theCamera.AddComponent<Camera>();
		CameraEvents cameraEvents = theCamera.AddComponent<CameraEvents>();
		cameraEvents.testObjectFixedPrefab = Prefab("InterfaceCube").AddComponent<MeshRenderer>().transform;
		cameraEvents.foregroundProgressbarPrefab = Prefab("ProgressBar").AddComponent<MeshRenderer>().transform;
		cameraEvents.colorTexture = cube.colorTexture;
		// Engine.Frame starts and updates only enabled behaviours, so SmoothFollow does nothing
		// while this stays false.
		theCamera.AddComponent<SmoothFollow>().enabled = false;

		Score score = new GameObject("GUI").AddComponent<Score>();
		score.skinGui = skin;
		score.fontSkin = new Material();
		score.helpFrame = new Texture { name = "HelpFrame" };
		score.soundIcon = new Texture { name = "SoundIcon" };
		score.ScoreTextPrefab = Text("ScoreText", 0, 0);
		score.ScoreTextPrefab.gameObject.AddComponent<ScoreFloatingText>();
		score.TextEventPrefab = textEvent;
		score.LevelUpPrefab = Text("LevelUp", 0.5f, 0.7f);
		score.LevelUpPrefab.gameObject.AddComponent<LevelUpFloatingText>().backTexture = backTexture;
		score.hSliderValue = 1;

		GameObject helpText = new GameObject("HelpText");
		helpText.AddComponent<GUIText>();
		helpText.AddComponent<HelpText>().ThePlayer = player.transform;

		GameObject fps = new GameObject("TextFPS");
		fps.AddComponent<GUIText>();
		fps.AddComponent<FPS>();
		fps.AddComponent<KongregateJSTest>();
	}

	/// <summary>
	/// A new GameObject joins the live list. MakePrefab takes it out, so it gets no Start or Update
	/// and GameObject.Find misses it. Instantiate builds its clone through the same constructor, so
	/// the copies are live.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		Engine.MakePrefab(prefab);
		return prefab;
	}

	static Transform Text(string name, float x, float y)
	{
		GameObject text = Prefab(name);
		text.AddComponent<GUIText>();
		text.transform.position = new Vector3(x, y, 0);
		return text.transform;
	}

	/// <summary>
	/// Gives six blank textures, one per index 0 to 5: Textures("Color") yields Color0 through
	/// Color5.
	/// </summary>
	static Texture[] Textures(string name)
	{
		Texture[] textures = new Texture[6];
		for (int i = 0; i < 6; i++)
			textures[i] = new Texture { name = name + i };
		return textures;
	}
}

/*
 * Builds in code every object the example's scripts reference and wires the fields and button
 * actions between them. Make creates each object inactive and records it in made. Template also
 * marks an object as hidden, and the pause panel, pause mask and tutorial are added to hidden
 * directly. Only at the end of Build are all objects outside hidden set active together, after
 * every field has been filled. Marked, Picture, Label, Group and Clicks add one component each
 * with placeholder sprites named for what they show. Chart text is read from files while the
 * constructor runs, so a missing chart file fails the whole build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene the scripts expect, built in code and wired as the scene's inspector would. Art is
/// blank placeholders made by name; the charts come from the Charts folder beside the build.
/// </summary>
public partial class Game
{
	/// <summary>
	/// Every object Build creates, in creation order, including the children made under other
	/// objects.
	/// </summary>
	readonly List<GameObject> made = new List<GameObject>();
	/// <summary>
	/// Objects left inactive when Build ends. Children of a hidden object are not in this set, so
	/// they are set active themselves and only the parent is held back.
	/// </summary>
	readonly HashSet<GameObject> hidden = new HashSet<GameObject>();

	/// <summary>
	/// Row per song, columns easy, normal and hard; for example, Levels[1, 2] is "9", the hard
	/// level of the second song.
	/// </summary>
	static readonly string[,] Levels = { { "2", "5", "8" }, { "3", "6", "9" }, { "4", "7", "11" } };

	void Build()
	{
		GameObject camera = Make("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.localPosition = new Vector3(0, 0, -10);
		Camera mainCamera = camera.AddComponent<Camera>();
		camera.AddComponent<Animation>().AddClip("StartToMenu_Camera", 1);

		GameObject spriteManager = Make("SpriteManager");
		spriteManager.tag = "SpriteManager";
		Sprites sprites = spriteManager.AddComponent<Sprites>();
		sprites.CourseSprite = new[] { new Sprite("EASY"), new Sprite("NORMAL"), new Sprite("HARD") };
		// Twelve sprites, Level1 to Level12, at indices 0 to 11.
		sprites.LevelSprite = Enumerable.Range(1, 12).Select(i => new Sprite("Level" + i)).ToArray();

		GameObject converter = Make("Converter");
		converter.AddComponent<Convert>();
		// The same two judge sounds are handed to both NoteSpawn and MapManage below.
		AudioClip perfectSE = new AudioClip("PerfectSE", 0.3f), badSE = new AudioClip("BadSE", 0.3f);
		AudioClip clickIn = new AudioClip("ClickIn", 0.2f), clickOut = new AudioClip("ClickOut", 0.2f);

		GameObject spawner = Make("NoteSpawner");
		spawner.AddComponent<AudioSource>();
		NoteSpawn noteSpawn = spawner.AddComponent<NoteSpawn>();
		noteSpawn.Note1 = Note("Note1");
		noteSpawn.Note2 = Note("Note2");
		noteSpawn.Note3 = Note("Note3");
		noteSpawn.Note4 = Note("Note4");
		// Only Note4 has a PortalPointer, and only Note5, below, has a LongNote and a Trail child.
		noteSpawn.Note4.AddComponent<PortalPointer>();
		noteSpawn.Note5 = Marked("Note5", Template("Note5"));
		noteSpawn.Note5.AddComponent<LongNote>();
		Make("Trail", noteSpawn.Note5).AddComponent<TrailRenderer>();
		noteSpawn.PortalEnd = Marked("PortalEnd", Template("PortalEnd"));
		Marked("PortalEndMark", Make("PortalEndMark", noteSpawn.PortalEnd));
		noteSpawn.Converter = converter;
		noteSpawn.PerfectSE = perfectSE;
		noteSpawn.BadSE = badSE;
		noteSpawn.PERFECT = Marked("PERFECT", Template("PERFECT"));
		noteSpawn.GREAT = Marked("GREAT", Template("GREAT"));
		noteSpawn.BAD = Marked("BAD", Template("BAD"));
		noteSpawn.MISS = Marked("MISS", Template("MISS"));
		// The particle components sit on hidden templates, so they are inactive until their
		// template is.
		noteSpawn.GoodJudgeParticle = Template("GoodJudgeParticle").AddComponent<ParticleSystem>();
		noteSpawn.BadJudgeParticle = Template("BadJudgeParticle").AddComponent<ParticleSystem>();

		GameObject ring = Make("Ring");
		ring.AddComponent<SpriteRenderer>().sprite = new Sprite("Ring");
		ring.AddComponent<AudioSource>();
		Animation ringAnimation = ring.AddComponent<Animation>();
		ringAnimation.AddClip("StartToMenu", 1);
		ringAnimation.AddClip("MenuToSongs", 1);
		ringAnimation.AddClip("SongsToGameScene", 1);
		CreateMenu createMenu = ring.AddComponent<CreateMenu>();
		createMenu.MusicButton = MenuButton("MusicButton");
		createMenu.SettingButton = MenuButton("SettingButton");
		createMenu.CreditsButton = MenuButton("CreditsButton");
		CreateSongs createSongs = ring.AddComponent<CreateSongs>();
		// The song list script is wired here but starts disabled, unlike the menu script beside it
		// on the ring.
		createSongs.enabled = false;
		createSongs.Songs = new[] { SongCard(0), SongCard(1), SongCard(2) };
		createSongs.SongName = new[] { new Sprite("SongName1"), new Sprite("SongName2"), new Sprite("SongName3") };
		createSongs.GameBG = new[] { new Sprite("GameBG1"), new Sprite("GameBG2"), new Sprite("GameBG3") };
		createSongs.BG = Picture("BG", null, null);
		// No sprite and fully transparent white, so the background starts invisible.
		createSongs.BG.color = new Color(1, 1, 1, 0);
		string charts = Path.Combine(AppContext.BaseDirectory, "Charts");
		// Nine charts in the order song1_easy, song1_normal, song1_hard, song2_easy and so on.
		// Index i is song i/3+1 and course i%3, so index 5 is song2_hard. Each is read from
		// Charts/<name>.txt beside the build, and the asset's name is set to that same name.
		createSongs.PlayFile = Enumerable.Range(0, 9)
			.Select(i => "song" + (i / 3 + 1) + "_" + new[] { "easy", "normal", "hard" }[i % 3])
			.Select(n => new TextAsset(File.ReadAllText(Path.Combine(charts, n + ".txt"))) { name = n }).ToArray();
		ring.AddComponent<RingRotate>();

		GameObject fadeInPlane = Make("FadeInPlane");
		fadeInPlane.AddComponent<Animator>();

		GameObject sceneManager = Make("SceneManager");
		SceneManage scene = sceneManager.AddComponent<SceneManage>();
		sceneManager.AddComponent<AudioSource>();
		GameObject gameManager = Make("GameManager");
		MapManage map = gameManager.AddComponent<MapManage>();
		ScoreManage score = gameManager.AddComponent<ScoreManage>();
		gameManager.AddComponent<AudioSource>();

		scene.FadeInPlane = fadeInPlane;
		scene.Ring = ring;
		scene.MainCamera = mainCamera;
		scene.StartImage = Picture("StartImage", null, "StartImage");
		// The start image is a button that runs StartToMenu.
		Clicks(scene.StartImage.gameObject, scene.StartToMenu);
		scene.LOGO = Picture("LOGO", null, "LOGO");
		scene.RightBack = new Sprite("RightBack");
		scene.RightBack0 = new Sprite("RightBack0");
		scene.DownBack = new Sprite("DownBack");
		scene.DownBack0 = new Sprite("DownBack0");
		// The back control starts with the RightBack sprite; the other three back sprites are set
		// on the scene manager to be swapped in.
		scene.BackScene = Picture("BackScene", null, "RightBack").gameObject;
		Clicks(scene.BackScene, scene.SceneToBack);
		scene.BGMask = Picture("BGMask", null, "BGMask");
		scene.PlayButton = Clicks(Make("PlayButton"), scene.SongsToGameScene);
		scene.HighScoreText = Label("HighScoreText", null);
		scene.HighestState = Picture("HighestState", null, null);
		// One array instance, ordered from SSS to C, is shared by the scene manager and the score
		// manager.
		scene.GradeSprite = score.GradeSprite = new[] { "GradeSSS", "GradeSS", "GradeS", "GradeA", "GradeB", "GradeC" }.Select(n => new Sprite(n)).ToArray();

		scene.Settings = Make("Settings");
		scene.Settings.AddComponent<Animation>().AddClip("SettingFade", 0.5f);
		// Each pair of buttons calls the same control with +1 or -1; the close buttons below call
		// MenuClose with 1 for settings and 2 for credits.
		Clicks(Make("VolumeUp", scene.Settings), () => scene.ControlVolume(1));
		Clicks(Make("VolumeDown", scene.Settings), () => scene.ControlVolume(-1));
		Clicks(Make("SEUp", scene.Settings), () => scene.ControlSE(1));
		Clicks(Make("SEDown", scene.Settings), () => scene.ControlSE(-1));
		Clicks(Make("MaskUp", scene.Settings), () => scene.ControlMask(1));
		Clicks(Make("MaskDown", scene.Settings), () => scene.ControlMask(-1));
		Clicks(Make("OffsetUp", scene.Settings), () => scene.ControlOffset(1));
		Clicks(Make("OffsetDown", scene.Settings), () => scene.ControlOffset(-1));
		Clicks(Make("SettingsClose", scene.Settings), () => scene.MenuClose(1));
		scene.VoiceBGM = Label("VoiceBGM", scene.Settings);
		scene.VoiceSE = Label("VoiceSE", scene.Settings);
		scene.MaskText = Label("MaskText", scene.Settings);
		scene.OffsetText = Label("OffsetText", scene.Settings);

		scene.CreditsSprites = Enumerable.Range(1, 4).Select(i => new Sprite("Credits" + i)).ToArray();
		scene.Credits = Picture("Credits", null, "Credits1").gameObject;
		scene.Credits.AddComponent<Animation>().AddClip("SettingFade", 0.5f);
		Clicks(Make("CreditsNext", scene.Credits), () => scene.ChangeCreditsPage(1));
		Clicks(Make("CreditsPrev", scene.Credits), () => scene.ChangeCreditsPage(-1));
		Clicks(Make("CreditsClose", scene.Credits), () => scene.MenuClose(2));
		scene.PageText = Label("PageText", scene.Credits);

		// Group sets alpha 0, so the game UI and result UI are active but fully transparent until
		// a script raises their alpha.
		scene.GameUI = Group("GameUI");
		scene.SongName = Picture("SongName", scene.GameUI.gameObject, null);
		scene.GameBG = Picture("GameBG", scene.GameUI.gameObject, null);
		scene.CourseText = Label("CourseText", scene.GameUI.gameObject);
		score.ScoreText = Label("ScoreText", scene.GameUI.gameObject);
		score.ComboText = Label("ComboText", scene.GameUI.gameObject);
		score.GradeD = new Sprite("GradeD");
		score.GradeC = new Sprite("GradeC");
		score.GradeA = new Sprite("GradeA");
		score.GradeMaster = new Sprite("GradeMaster");
		// Only the bar's Transform is handed over; it starts with the GradeD sprite.
		score.HealthBar = Picture("HealthBar", scene.GameUI.gameObject, "GradeD").transform;
		Clicks(Make("PauseButton", scene.GameUI.gameObject), scene.Pause);

		scene.ResultUI = Group("ResultUI");
		GameObject result = scene.ResultUI.gameObject;
		score.PerfectResult = Label("PerfectResult", result);
		score.GreatResult = Label("GreatResult", result);
		score.BadResult = Label("BadResult", result);
		score.MissResult = Label("MissResult", result);
		score.ComboResult = Label("ComboResult", result);
		score.ScoreResult = Label("ScoreResult", result);
		score.TheHighScore = Label("TheHighScore", result);
		score.State = Picture("State", result, null);
		score.Grade = Picture("Grade", result, null);
		score.StateSprite = new[] { new Sprite("AllPerfect"), new Sprite("FullCombo"), new Sprite("Clear") };
		scene.ResultBackButton = Clicks(Make("ResultBackButton", result), scene.ResultToSongs);

		scene.PauseUI = Group("PauseUI");
		// The pause panel is fully opaque but stays inactive, because it is added to hidden.
		scene.PauseUI.alpha = 1;
		hidden.Add(scene.PauseUI.gameObject);
		// Resume, Retry and Quit call UnPause with 2, 1 and 0.
		Clicks(Make("Resume", scene.PauseUI.gameObject), () => scene.UnPause(2));
		Clicks(Make("Retry", scene.PauseUI.gameObject), () => scene.UnPause(1));
		Clicks(Make("Quit", scene.PauseUI.gameObject), () => scene.UnPause(0));
		scene.PauseMask = Picture("PauseMask", null, "PauseMask");
		hidden.Add(scene.PauseMask.gameObject);

		scene.TutorialUI = Group("TutorialUI");
		hidden.Add(scene.TutorialUI.gameObject);
		Tutorial tutorial = scene.TutorialUI.gameObject.AddComponent<Tutorial>();
		tutorial.TutorialSprite = Enumerable.Range(1, 3).Select(i => new Sprite("Tutorial" + i)).ToArray();
		tutorial.ClickIn = clickIn;
		tutorial.ClickOut = clickOut;
		// Shows the first tutorial page. The whole tutorial panel is a button, so each click calls
		// ChangePage.
		scene.TutorialUI.gameObject.AddComponent<Image>().sprite = tutorial.TutorialSprite[0];
		scene.TutorialUI.gameObject.AddComponent<AudioSource>();
		Clicks(scene.TutorialUI.gameObject, tutorial.ChangePage);

		ChallengeClick challenge = Picture("ChallengeToggle", null, "ChallengeOff").gameObject.AddComponent<ChallengeClick>();
		// The Off sprite is the one the toggle starts with, ChallengeOff.
		challenge.Off = challenge.GetComponent<Image>().sprite;
		challenge.On = new Sprite("ChallengeOn");
		Clicks(challenge.gameObject, challenge.Switch);

		// The chained assignment gives the same converter object to all three managers.
		scene.Converter = map.Converter = score.Converter = converter;
		scene.GameManager = gameManager;
		scene.NoteSpawner = map.NoteSpawner = spawner;
		scene.MainBGM = new AudioClip("MainBGM", 30);
		scene.ClickIn = clickIn;
		scene.ClickOut = clickOut;
		scene.ToGame = new AudioClip("ToGame", 1.5f);
		scene.ResultBGM = new AudioClip("ResultBGM", 20);
		map.SceneManager = sceneManager;
		map.Runner = Marked("Runner", Template("Runner"));
		map.Runner.AddComponent<RunnerBehaviour>();
		map.PerfectSE = perfectSE;
		map.BadSE = badSE;
		map.RingParticle = Template("RingParticle").AddComponent<ParticleSystem>();
		score.ComboParticle = Template("ComboParticle");
		score.ComboParticle.AddComponent<ParticleSystem>();

		GameObject trail = Template("TouchTrail");
		trail.AddComponent<TrailRenderer>();
		// The trail template is hidden and is handed to TouchEffect as TE.
		Make("TouchEffect").AddComponent<TouchEffect>().TE = trail;
		TouchTest touchTest = Make("TouchTest").AddComponent<TouchTest>();
		touchTest.t = touchTest.gameObject.AddComponent<Text>();
		GameObject circle = Make("Circle");
		// Circle is placed at (1,2,0) before its script is added.
		circle.transform.localPosition = new Vector3(1, 2, 0);
		circle.AddComponent<ExampleClass>();
		GameObject spriteTest = Make("SpriteTest");
		spriteTest.AddComponent<SpriteRenderer>().sprite = new Sprite("SpriteTest", 2, 1);
		spriteTest.AddComponent<SpriteTest>();
		Make("Portal").AddComponent<Portal>().EndPortal = noteSpawn.PortalEnd;
		Make("HitSEHandle").AddComponent<HitSEHandle>();
		Make("UIRotate").AddComponent<UIRotate>();
		Make("StartClick").AddComponent<StartClick>();
		Make("SongImport").AddComponent<SongImport>();

		GameObject pointer = Make("pointer");
		// The pointer's collider is the one the enter command passes to a zone.
		pointer.transform.localPosition = new Vector3(0, -4, 0);
		pointer.AddComponent<Collider>();
		WayToPoint way = pointer.AddComponent<WayToPoint>();
		for (int i = 0; i < 5; i++)
		{
			way.Target[i] = Make("Point" + (i + 1)).transform;
			// Five points on a circle of radius 4 about the origin, 1.2 radians apart: Point1 at
			// (4,0,0) and Point2 at about (1.45,3.73,0).
			way.Target[i].localPosition = new Vector3(4 * (float)Math.Cos(i * 1.2), 4 * (float)Math.Sin(i * 1.2), 0);
		}
		for (int i = 1; i <= 3; i++)
		{
			Guide guide = Make("Zone" + i).AddComponent<Guide>();
			// N is 20.5, 24.5 and 28.5 for Zone1 to Zone3. Each zone gets a label and a collider,
			// so Show lists it and the enter command can reach it.
			guide.N = 16 + 4 * i + 0.5f;
			guide.gameObject.AddComponent<Text>().text = "Zone " + i;
			guide.gameObject.AddComponent<Collider>();
		}

		// All wiring is done before this loop, so no object becomes active while any field is
		// still unset.
		foreach (GameObject g in made.Where(g => !hidden.Contains(g)))
		{
			g.SetActive(true);
		}
	}

	/// <summary>
	/// Made inactive, so nothing wakes before the scene is wired.
	/// </summary>
	GameObject Make(string name, GameObject parent = null)
	{
		GameObject g = new GameObject(name);
		// Deactivated before parenting and before any component is added.
		g.SetActive(false);
		// Local values are kept as set, and a null parent leaves the object at the root.
		g.transform.SetParent(parent?.transform, false);
		made.Add(g);
		return g;
	}

	/// <summary>
	/// An inactive template that stands for a prefab asset.
	/// </summary>
	GameObject Template(string name)
	{
		GameObject g = Make(name);
		hidden.Add(g);
		return g;
	}

	/// <summary>
	/// The sprite's name can differ from the object's name; the first song card is object "Song1"
	/// with sprite "Song1Card".
	/// </summary>
	static GameObject Marked(string sprite, GameObject g)
	{
		g.AddComponent<SpriteRenderer>().sprite = new Sprite(sprite);
		return g;
	}

	/// <summary>
	/// A hidden note template with its own sprite, a Prompt child and a PromptCountDown.
	/// </summary>
	GameObject Note(string name)
	{
		GameObject note = Marked(name, Template(name));
		Marked("Prompt", Make("Prompt", note));
		note.AddComponent<PromptCountDown>();
		return note;
	}

	/// <summary>
	/// Menu buttons are hidden templates with a collider and no Button component, so clicking one
	/// sends the mouse messages. The pressed sprite is the name plus "Pressed".
	/// </summary>
	GameObject MenuButton(string name)
	{
		GameObject button = Marked(name, Template(name));
		button.AddComponent<Collider>();
		ButtonEffect effect = button.AddComponent<ButtonEffect>();
		effect.Default = button.GetComponent<SpriteRenderer>().sprite;
		effect.Pressing = new Sprite(name + "Pressed");
		return button;
	}

	/// <summary>
	/// The song argument is zero-based: song 0 gives template "Song1", sprite "Song1Card",
	/// background "Song1BG", a 20-second "Preview1" clip starting at 2, and levels 2, 5 and 8.
	/// </summary>
	GameObject SongCard(int song)
	{
		GameObject card = Marked("Song" + (song + 1) + "Card", Template("Song" + (song + 1)));
		card.AddComponent<Collider>();
		foreach (string child in new[] { "Clear", "FC", "AP", "Level", "Course" })
		{
			// Each marker child gets a sprite named for it: Clear, FC, AP, Level and Course.
			Marked(child, Make(child, card));
		}
		SongSettings settings = card.AddComponent<SongSettings>();
		settings.SongBG = new Sprite("Song" + (song + 1) + "BG");
		settings.Music = new AudioClip("Preview" + (song + 1), 20);
		settings.StartTime = 2;
		settings.Easy = Levels[song, 0];
		settings.Normal = Levels[song, 1];
		settings.Hard = Levels[song, 2];
		return card;
	}

	Image Picture(string name, GameObject parent, string sprite)
	{
		Image image = Make(name, parent).AddComponent<Image>();
		// A null sprite name leaves the image empty, which Show prints as "none".
		image.sprite = sprite == null ? null : new Sprite(sprite);
		return image;
	}

	Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

	CanvasGroup Group(string name)
	{
		CanvasGroup group = Make(name).AddComponent<CanvasGroup>();
		group.alpha = 0;
		return group;
	}

	/// <summary>
	/// Replaces any action wired before, since onClick is assigned rather than added to. Returns
	/// the object so a call can sit inside an assignment.
	/// </summary>
	static GameObject Clicks(GameObject g, Action onClick)
	{
		g.AddComponent<Button>().onClick = onClick;
		return g;
	}
}

/*
 * Drives the menus as a state machine on the static CurrentScene: 1 start image, 2 menu, 3 song
 * list, 4 gameplay, 5 result. Button handlers such as StartToMenu, MenuToSongs, SongsToGameScene
 * and their reverses play Ring and camera animations, call the menu, song, chart and score
 * components, and set the next scene number. Update then runs the fades for each scene, the
 * pre-game countdown and the looping main BGM. The static volume, mask and offset values and the
 * ChallengeMode, GamePlaying and IsTeached flags are public statics that other scripts such as
 * ChallengeClick and ScoreManage read or set. Pause stops time through Time.timeScale, and every
 * deltaTime-driven fade waits until UnPause restores it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneManage : MonoBehaviour 
{
	public GameObject FadeInPlane, Ring;
	public Camera MainCamera;
	//Start, Pause Settings
	public Image StartImage, LOGO;
	public Sprite RightBack, RightBack0, DownBack, DownBack0;

	public Renderer CubeRenderer1, CubeRenderer2;

	public GameObject Settings, Credits, BackScene, PlayButton, ResultBackButton;
	public CanvasGroup GameUI, ResultUI, PauseUI, TutorialUI;
	/// <summary>
	/// Alpha of the start image and logo. A fade runs only while it lies strictly between 0 and 1,
	/// so at exactly 1 or at 0 and below nothing happens until StartToMenu or MenuToStart nudges it
	/// into that range.
	/// </summary>
	float LogoAlpha = 1f;
	//Song Scene Settings
	public Image SongName, GameBG, BGMask, PauseMask, HighestState;
	public Text HighScoreText, CourseText, PageText, VoiceBGM, VoiceSE, MaskText, OffsetText;
	public Sprite[] CreditsSprites = new Sprite[4];
	public Sprite[] GradeSprite = new Sprite[6];
	public GameObject Converter;
	public GameObject GameManager, NoteSpawner;
	public AudioClip MainBGM, ClickIn, ClickOut, ToGame, ResultBGM;
	/// <summary>
	/// Settings shared across scenes: BGM, SE and mask run from 0 to 1 in steps of 0.1, and
	/// ValueOffset is in seconds, in steps of 0.01, clamped to ±10.
	/// </summary>
	public static float ValueBGM = 0.5f, ValueSE = 0.5f, ValueMask = 0.6f, ValueOffset =0;
	/// <summary>
	/// Scene state read by Update and SceneToBack; it starts at 1, the start screen.
	/// </summary>
	public static int CurrentScene = 1;
	public static bool ChallengeMode;
	public static bool MenuisOpen, GamePlaying, IsTeached;

	CreateMenu _CreateMenu;
	CreateSongs _CreateSongs;
	AudioSource MainVoice;

	public float[,] SongScore = new float[3, 3];
	/// <summary>
	/// Seconds left before a chart starts once the tutorial is done; it is set back to 5 on
	/// entering play and on retry.
	/// </summary>
	float WaitTime = 5f;
	/// <summary>
	/// SpriteState reused for the back button; only its pressedSprite is set before each
	/// assignment.
	/// </summary>
	UnityEngine.UI.SpriteState st;

	/// <summary>
	/// Zero-based credits page, kept within 0..3 by ChangeCreditsPage.
	/// </summary>
	int CreditsPage = 0;
	
	/// <summary>
	/// Applies the static settings to the audio, mask and labels, then loads all nine song/course
	/// slots and the tutorial flag. Labels show each value times ten, so 0.5 reads 5. The offset
	/// label shows milliseconds with a plus sign when the value is not negative, so 0.05 reads
	/// +50ms.
	/// </summary>
	void Start () {
		Ring.audio.loop = true;
		audio.volume = ValueBGM;
		Ring.audio.volume = ValueBGM;
		BGMask.color = new Color(1,1,1,ValueMask);
		BackScene.SetActive(false);
		_CreateMenu = Ring.GetComponent<CreateMenu>();
		_CreateSongs = Ring.GetComponent<CreateSongs>();
		VoiceBGM.text = Mathf.Round(ValueBGM * 10f).ToString();
		VoiceSE.text = Mathf.Round(ValueSE * 10f).ToString();
		MaskText.text = Mathf.Round(ValueMask * 10f).ToString();
		OffsetText.text = (ValueOffset >= 0 ? "+" : string.Empty) + Mathf.Round(ValueOffset * 1000f).ToString() + "<size=8>ms</size>";
		PageText.text = (CreditsPage + 1).ToString();
		for(int i = 0; i < 3; i++){
			for(int k = 0; k < 3; k++){
				SaveFileManager.LoadData(i,k);
			}
		}
		SaveFileManager.LoadTutorialData();
	}

	// Update is called once per frame
	void Update () {
		//Start >> Main
		if(CurrentScene == 1){
			// Fades out at 4 per second once StartToMenu has pushed the alpha below 1. At 0 or
			// below the start graphics hide and scene 2 takes over.
			if (LogoAlpha > 0 && LogoAlpha < 1f) {
				LogoAlpha -= 4f * Time.deltaTime;
				LOGO.color = StartImage.color = new Color(1, 1, 1, LogoAlpha);
			} else if (LogoAlpha <= 0) {
				StartImage.gameObject.SetActive(false);//Image를 숨김 & 메인화면으로 전환
				LOGO.gameObject.SetActive(false);
				CurrentScene = 2;
				BackScene.SetActive(true);
				// Rounded to two decimals. It stays at or below 0, so no scene-2 fade starts until
				// MenuToStart adds to it.
				LogoAlpha = (float)System.Math.Round(LogoAlpha , 2);
			}
		}
		if(CurrentScene == 2){
			// Reverse fade at 4 per second, started by MenuToStart. Reaching 1 shows the start
			// graphics again and returns to scene 1.
			if (LogoAlpha > 0 && LogoAlpha < 1f) {
				LogoAlpha += 4f * Time.deltaTime;
				LOGO.color = StartImage.color = new Color(1, 1, 1, LogoAlpha);
			} else if (LogoAlpha >= 1) {
				StartImage.gameObject.SetActive(true);//Image를 다시 표시함
				LOGO.gameObject.SetActive(true);
				CurrentScene = 1;
				LogoAlpha = (float)System.Math.Round(LogoAlpha , 2);
			}
		}
		// In the song list, the play button is shown together with the stored high score and best
		// grade for the selected song and course. The score text fades in over one second.
		if(CurrentScene == 3){
			PlayButton.SetActive(true);
			HighScoreText.gameObject.SetActive(true);
			HighestState.gameObject.SetActive(true);
			if(HighScoreText.color.a < 1)HighScoreText.color = new Color(0,0,0,HighScoreText.color.a + Time.deltaTime);
			HighScoreText.text = "HIGHSCORE" + ScoreManage.HighScore[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)].ToString("000000");
			// A SongGrade of 1..6 maps to GradeSprite[6 − grade], so 6 (100000 points) uses
			// GradeSprite[0]; 0 or any other value hides the icon.
			switch(ScoreManage.SongGrade[CreateSongs.CurrentSong,(SongSettings.CurrentCourse - 1)]){
				case 1:
					HighestState.sprite = GradeSprite[5];
				break;
				case 2:
					HighestState.sprite = GradeSprite[4];
				break;
				case 3:
					HighestState.sprite = GradeSprite[3];
				break;
				case 4:
					HighestState.sprite = GradeSprite[2];
				break;
				case 5:
					HighestState.sprite = GradeSprite[1];
				break;
				case 6:
					HighestState.sprite = GradeSprite[0];
				break;
				default:
					HighestState.gameObject.SetActive(false);
				break;
			}
		}else{
			PlayButton.SetActive(false);
			HighScoreText.color = new Color(0,0,0,0);
			HighScoreText.gameObject.SetActive(false);
			HighestState.gameObject.SetActive(false);
		}
		if(CurrentScene == 4){
			if(GameUI.alpha < 1){
				GameUI.alpha += Time.deltaTime;
			}
			// The tutorial panel stays up until IsTeached becomes true, and only then does the
			// 5-second countdown run.
			if(IsTeached == false ){
				TutorialUI.gameObject.SetActive(true);
				if(TutorialUI.alpha < 1){
					TutorialUI.alpha += Time.deltaTime;
				}
			}
			if(IsTeached == true){
				if(TutorialUI.alpha > 0){
					TutorialUI.alpha -= Time.deltaTime;
				}else{
					TutorialUI.gameObject.SetActive(false);
				}
				if(WaitTime >= 0){
					WaitTime -= Time.deltaTime;
				}else if(WaitTime < 0 && !GamePlaying){
					GamePlaying = true;
					GameManager.GetComponent<MapManage>().GamePlaySettings();
				}
			}
		}else{
			if(GameUI.alpha >= 0){
				GameUI.alpha -= Time.deltaTime;
			}
		}
		if(CurrentScene == 5){
			ResultBackButton.SetActive(true);
			if(ResultUI.alpha < 1){
				ResultUI.alpha += Time.deltaTime;
			}
		}else{
			// The result panel fades out three times faster than it fades in, and its back button
			// hides as soon as scene 5 is left.
			if(ResultUI.alpha >= 0){
				ResultUI.alpha -= 3 * Time.deltaTime;
				ResultBackButton.SetActive(false);
			}
		}
		// Ring's audio loops, as set in Start. If it is not playing in scene 1 or 2, for example
		// after SongsToMenu stops it, the main BGM restarts from the beginning after a one-second
		// delay.
		if(CurrentScene == 1 || CurrentScene == 2){
			if(!Ring.audio.isPlaying){
				Ring.audio.clip = MainBGM;
				Ring.audio.time = 0;
				Ring.audio.PlayDelayed(1);
			}
		}
	}
	
	/// <summary>
	/// Lowers LogoAlpha below 1 so Update's scene-1 fade begins, and plays the Ring and camera
	/// animations forward. It also points the back button's normal and pressed sprites at the
	/// right-facing pair before the menu is shown.
	/// </summary>
	public void StartToMenu () {
		LogoAlpha -= 10f * Time.deltaTime;
		Ring.animation["StartToMenu"].speed = 1;
		Ring.animation.CrossFade("StartToMenu");
		
		MainCamera.animation["StartToMenu_Camera"].speed = 1;
		MainCamera.gameObject.animation.CrossFade("StartToMenu_Camera");

		BackScene.GetComponent<Image>().sprite = RightBack;
		st.pressedSprite = RightBack0;
		BackScene.GetComponent<Button>().spriteState = st;
		_CreateMenu.FadeIn();
		
		_CreateMenu.DisplayMenu();
	}
	/// <summary>
	/// Plays both animations backward from their end, the Ring one at double speed. It also raises
	/// LogoAlpha so Update's scene-2 branch can fade the start graphics back in.
	/// </summary>
	public void MenuToStart () {
		Ring.animation["StartToMenu"].time = Ring.animation["StartToMenu"].length;
		Ring.animation["StartToMenu"].speed = -2;
		Ring.animation.CrossFade("StartToMenu");
		
		MainCamera.animation["StartToMenu_Camera"].time = MainCamera.animation["StartToMenu_Camera"].length;
		MainCamera.animation["StartToMenu_Camera"].speed = -1;
		MainCamera.gameObject.animation.CrossFade("StartToMenu_Camera");
		
		_CreateMenu.DistroyMenu();
		BackScene.SetActive(false);
		StartImage.gameObject.SetActive(true); //Image를 다시 표시함
		LOGO.gameObject.SetActive(true);
		LogoAlpha += 10f * Time.deltaTime;
	}
	/// <summary>
	/// Enables the song component before DisplaySongs, removes the menu, gives the back button its
	/// down-facing sprites and enters scene 3.
	/// </summary>
	public void MenuToSongs(){
		audio.PlayOneShot(ClickIn);
		
		Ring.animation["MenuToSongs"].speed = 1;
		Ring.animation.CrossFade("MenuToSongs");
		
		_CreateSongs.enabled = true;
		_CreateSongs.DisplaySongs();
		
		_CreateMenu.DistroyMenu();

		BackScene.GetComponent<Image>().sprite = DownBack;
		st.pressedSprite = DownBack0;
		BackScene.GetComponent<Button>().spriteState = st;
		CurrentScene = 3;
	}
	/// <summary>
	/// Reverses MenuToSongs. Stopping Ring's audio lets Update restart the main BGM once the scene
	/// is 2.
	/// </summary>
	public void SongsToMenu(){
		Ring.animation["MenuToSongs"].time = Ring.animation["MenuToSongs"].length;
		Ring.animation["MenuToSongs"].speed = -2;
		Ring.animation.CrossFade("MenuToSongs");
		
		_CreateSongs.DestroySongs();
		_CreateMenu.FadeIn();
		_CreateMenu.DisplayMenu();

		BackScene.GetComponent<Image>().sprite = RightBack;
		st.pressedSprite = RightBack0;
		BackScene.GetComponent<Button>().spriteState = st;
		
		Ring.audio.Stop();
		
		CurrentScene = 2;
	}
	public void SongsToGameScene(){
		////Ring Animation
		audio.loop = false;
		audio.PlayOneShot(ToGame);
		// Rotation is switched off and zeroed so the SongsToGameScene animation starts from a
		// fixed orientation.
		Ring.GetComponent<RingRotate>().enabled = false;
		Ring.transform.rotation = Quaternion.Euler(Vector3.zero);
		Ring.animation["SongsToGameScene"].speed = 1;
		Ring.animation.CrossFade("SongsToGameScene");
		//Ring end
		_CreateSongs.DestroySongs();
		// PlayFile holds three charts per song in course order, so index = song × 3 + course − 1;
		// song 1 on course 2 loads PlayFile[4]. ScoreSettings reads Convert's GameNote list, so it
		// runs after this conversion.
		Converter.GetComponent<Convert>().ToConvert (_CreateSongs.PlayFile[(CreateSongs.CurrentSong * 3) + SongSettings.CurrentCourse - 1]);
		NoteSpawner.GetComponent<NoteSpawn>().SetBPM();
		GameManager.GetComponent<ScoreManage>().ScoreSettings();
		SongName.sprite = _CreateSongs.SongName[CreateSongs.CurrentSong];
		GameBG.sprite = _CreateSongs.GameBG[CreateSongs.CurrentSong];
		CourseTextChange();
		BackScene.SetActive(false);
		Ring.audio.Stop();
		// Restarts the countdown so Update's scene-4 branch waits five seconds before
		// GamePlaySettings.
		WaitTime = 5;

		CurrentScene = 4;
	}
	/// <summary>
	/// Clears GamePlaying first, reverses the ring animation and resets MapManage. PasteOnResult
	/// then writes the result texts and best records, and the result BGM loops after half a second.
	/// </summary>
	public void GameSceneToResult(){
		GamePlaying = false;
		//Ring Animation
		Ring.GetComponent<RingRotate>().enabled = true;
		Ring.animation["SongsToGameScene"].time = Ring.animation["SongsToGameScene"].length;
		Ring.animation["SongsToGameScene"].speed = -1;
		Ring.animation.CrossFade("SongsToGameScene");
		//Ring end
		
		GameManager.GetComponent<MapManage>().Reset(false);
		GameManager.GetComponent<ScoreManage>().PasteOnResult();
		audio.loop = true;
		audio.clip = ResultBGM;
		audio.PlayDelayed (0.5f);
		CurrentScene = 5;
	}
	
	/// <summary>
	/// Leaves play for the song list without showing results. UnPause state 0 uses this and then
	/// resets the score.
	/// </summary>
	public void GameSceneToSongs(){
		GamePlaying = false;
		//Ring Animation
		Ring.GetComponent<RingRotate>().enabled = true;
		Ring.animation["SongsToGameScene"].time = Ring.animation["SongsToGameScene"].length;
		Ring.animation["SongsToGameScene"].speed = -1;
		Ring.animation.CrossFade("SongsToGameScene");
		//Ring end
		
		GameManager.GetComponent<MapManage>().Reset(false);
		_CreateSongs.InvokeDisplay();
		BackScene.SetActive(true);
		CurrentScene = 3;
	}
	
	/// <summary>
	/// Stops the result BGM and clears ScoreManage's counters, MaxCombo included, so the next
	/// ScoreSettings counts a new chart from zero.
	/// </summary>
	public void ResultToSongs(){
		audio.Stop();
		GameManager.GetComponent<ScoreManage>().Reset();
		_CreateSongs.DisplaySongs();
		BackScene.SetActive(true);
		CurrentScene = 3;
	}

	/// <summary>
	/// Each unit of v moves the BGM volume by 0.1 within 0..1; from 0.5, v = −1 gives 0.4 and the
	/// label 4. Both the UI and Ring audio sources follow it.
	/// </summary>
	public void ControlVolume(int v){
		ValueBGM += 0.1f * v;
		if(ValueBGM < 0){
			ValueBGM = 0;
		}else if(ValueBGM > 1){
			ValueBGM = 1;
		}
		VoiceBGM.text = Mathf.Round(ValueBGM * 10f).ToString();
		audio.volume = ValueBGM;
		Ring.audio.volume = ValueBGM;
	}
	public void ControlSE(int v){
		ValueSE += 0.1f * v;
		if(ValueSE < 0){
			ValueSE = 0;
		}else if(ValueSE > 1){
			ValueSE = 1;
		}
		VoiceSE.text = Mathf.Round(ValueSE * 10f).ToString();

		// Plays MapManage's PerfectSE clip at the new volume as a preview.
		AudioSource.PlayClipAtPoint(GameManager.GetComponent<MapManage>().PerfectSE,Vector3.zero,ValueSE);
	}
	public void ControlMask(int m){
		ValueMask += 0.1f * m;
		if(ValueMask < 0){
			ValueMask = 0;
		}else if(ValueMask > 1){
			ValueMask = 1;
		}
		MaskText.text = Mathf.Round(ValueMask * 10f).ToString();
		BGMask.color = new Color(1,1,1,ValueMask);
	}
	/// <summary>
	/// Each unit of o moves the offset by 10 ms. Rounding to three decimals keeps float drift out
	/// of the label, so three presses from 0 show +30ms.
	/// </summary>
	public void ControlOffset(int o){
		ValueOffset += 0.01f * o;
		ValueOffset = (float)System.Math.Round(ValueOffset, 3);
		if(ValueOffset < -10){
			ValueOffset = -10;
		}else if(ValueOffset > 10){
			ValueOffset = 10;
		}
		OffsetText.text = (ValueOffset >= 0 ? "+" : string.Empty) + Mathf.Round(ValueOffset * 1000f).ToString() + "<size=8>ms</size>";
		Debug.Log(ValueOffset);
	}
	/// <summary>
	/// Selection 1 opens Settings and 2 opens Credits. Both SettingFade states are rewound and set
	/// to play forward first, and the back button hides while a panel is open.
	/// </summary>
	public void MenuOpen(int selection){
		audio.PlayOneShot(ClickIn);
		MenuisOpen = true;
		Settings.GetComponent<Animation>()["SettingFade"].time = 0;
		Credits.GetComponent<Animation>()["SettingFade"].time = 0;
		Settings.GetComponent<Animation>()["SettingFade"].speed = 1;
		Credits.GetComponent<Animation>()["SettingFade"].speed = 1;
		switch (selection){
		case 1:
			Settings.GetComponent<Animation>().Play("SettingFade");
			break;
		case 2:
			Credits.GetComponent<Animation>().Play("SettingFade");
			break;
		default:
			break;
		}
		BackScene.gameObject.SetActive(false);
	}
	/// <summary>
	/// Plays SettingFade backward from its end. Closing Credits also returns it to the first page
	/// by passing −CreditsPage; from page 2 this adds −2.
	/// </summary>
	public void MenuClose(int selection){
		audio.PlayOneShot(ClickOut);
		MenuisOpen = false;
		Settings.GetComponent<Animation>()["SettingFade"].time = Settings.GetComponent<Animation>()["SettingFade"].length;
		Credits.GetComponent<Animation>()["SettingFade"].time = Credits.GetComponent<Animation>()["SettingFade"].length;
		Settings.GetComponent<Animation>()["SettingFade"].speed = -1;
		Credits.GetComponent<Animation>()["SettingFade"].speed = -1;
		switch (selection){
		case 1:
			Settings.GetComponent<Animation>().Play("SettingFade");
			break;
		case 2:
			Credits.GetComponent<Animation>().Play("SettingFade");
			ChangeCreditsPage(-CreditsPage);
			break;
		default:
			break;
		}
		BackScene.gameObject.SetActive(true);
	}
	/// <summary>
	/// Only the menu (scene 2) and the song list (scene 3) have a back step; other scenes just play
	/// the click.
	/// </summary>
	public void SceneToBack(){
		audio.PlayOneShot(ClickOut);
		switch (CurrentScene) {
		case 2:
			MenuToStart ();
			break;
		case 3:
			SongsToMenu ();
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Acts only while a chart is playing. A timeScale of 0 freezes every deltaTime-driven fade and
	/// countdown until UnPause, and the ring is dimmed to half brightness.
	/// </summary>
	public void Pause(){
		if(GamePlaying){
			PauseMask.gameObject.SetActive(true);
			audio.PlayOneShot(ClickIn);
			GameManager.GetComponent<MapManage>().Pause();
			Time.timeScale = 0;
			PauseUI.gameObject.SetActive(true);
			Ring.gameObject.GetComponent<SpriteRenderer>().color = new Color(0.5f, 0.5f, 0.5f, 1);
		}
	}
	/// <summary>
	/// State 0 quits to the song list and resets the score. State 1 retries: it restarts the
	/// five-second countdown and replays the scene fade-in from its start. Any other value resumes
	/// play. timeScale is restored to 1 first so the fades and countdown that follow can move.
	/// </summary>
	public void UnPause(int State){
		PauseMask.gameObject.SetActive(false);
		audio.PlayOneShot(ClickOut);
		Time.timeScale = 1;
		switch (State) {
		case 0:
			GameSceneToSongs();
			GameManager.GetComponent<ScoreManage>().Reset();
			break;
		case 1:
			WaitTime = 5;
			GamePlaying = false;
			GameManager.GetComponent<MapManage>().Reset(true);
			FadeInPlane.GetComponent<Animator>().Play("SceneFadeIn",-1,0);
			break;
		default:
			GameManager.GetComponent<MapManage>().UnPause();
			break;
		}
		PauseUI.gameObject.SetActive(false);
		Ring.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
	}
	/// <summary>
	/// Courses 1–3 set coloured EASY, NORMAL or HARD text; any other value leaves the label as it
	/// is.
	/// </summary>
	public void CourseTextChange(){
		switch (SongSettings.CurrentCourse) {
		case 1:
			CourseText.text = "<color=green>EASY</color>";
			break;
		case 2:
			CourseText.text = "<color=blue>NORMAL</color>";
			break;
		case 3:
			CourseText.text = "<color=red>HARD</color>";
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// Adds p and clamps the page to 0..3, one page for each of the four CreditsSprites; the page
	/// label counts from 1.
	/// </summary>
	public void ChangeCreditsPage(int p){
		CreditsPage += p;
		if(CreditsPage > 3){
			CreditsPage = 3;
		}else if(CreditsPage < 0){
			CreditsPage = 0;
		}
		Credits.GetComponent<Image>().sprite = CreditsSprites[CreditsPage];
		PageText.text = (CreditsPage + 1).ToString();
	}
}

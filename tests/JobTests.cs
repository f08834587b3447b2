/*
 * Each test plays the game through the text commands of game.Do (click, key, wait, down/move/up,
 * enter) and checks the screen text from Show or components found by name. Helpers turn scene
 * state into strings to compare: At builds a position prefix on a ring, Positions lists live
 * objects in creation order, and Sprites lists the distinct sprites. Timing-sensitive presses go
 * through WaitSong first, so the key's frame lands on the song time. Every test relies on the base
 * class to give it a fresh scene and statics, while saved data survives NewRun.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test a job, driven through the example's scene and commands as a player would.
/// </summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Gives the start of a Vector3 string for a point at distance r and an angle in radians, with
	/// x from the sine and y from the cosine. It stops before z, so StartsWith matches any z.
	/// At(Math.PI / 2, 10) gives "(10.00, 0.00".
	/// </summary>
	static string At(double angle, double r) => $"({r * Math.Sin(angle):F2}, {r * Math.Cos(angle):F2}";

	/// <summary>
	/// Host.Objects keeps creation order, so in the expected arrays the older object comes first.
	/// </summary>
	static string[] Positions(string name) => Host.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.transform.position.ToString()).ToArray();

	/// <summary>
	/// Distinct folds together the sprites of all matching objects, so a one-element result means
	/// every one of them shows that sprite.
	/// </summary>
	static string[] Sprites(string name) => Host.Objects.Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<SpriteRenderer>().sprite.name).Distinct().ToArray();

	/// <summary>
	/// Song 1 on EASY, every note hit on time, to the result screen.
	/// </summary>
	void PlayEasyPerfectly()
	{
		// NewRun sets course 1 and no card is clicked, so this plays EASY; elsewhere a single
		// click is what gives NORMAL. The presses at 0, 2, 4, 6 and 7 s are the five the result
		// test counts as PERFECT. The last six-second wait lets the result scene load.
		ToSongs();
		Play();
		WaitSong(0);
		Run("key A");
		WaitSong(2);
		Run("key F");
		WaitSong(4);
		Run("key J");
		WaitSong(6);
		Run("key A");
		WaitSong(7);
		Run("key A", "wait 6");
	}

	[Fact]
	public void TitleOpensTheMenuAndBackSceneReturnsToIt()
	{
		// After the title is clicked, the Music, Setting and Credits buttons are expected on a
		// ring of radius 10 at three fixed angles.
		Run("click StartImage", "wait 5");
		string screen = Show();
		Assert.Contains("scene 2", screen);
		Assert.DoesNotContain("image StartImage", screen);
		Assert.DoesNotContain("image LOGO", screen);
		Assert.Contains("image BackScene: RightBack", screen);
		Assert.Contains("audio Ring: MainBGM", screen);
		Assert.True(Find<AudioSource>("Ring").loop);
		Assert.StartsWith("MusicButton(Clone): active, position " + At(4.537856, 10), Show("MusicButton(Clone)"));
		Assert.StartsWith("SettingButton(Clone): active, position " + At(4.2062435, 10), Show("SettingButton(Clone)"));
		Assert.StartsWith("CreditsButton(Clone): active, position " + At(3.8397243, 10), Show("CreditsButton(Clone)"));

		// Going back to scene 1 removes the menu's clones. A second title click brings scene 2
		// back.
		Run("click BackScene", "wait 1");
		Assert.Contains("scene 1", Show());
		Assert.Contains("image StartImage", Show());
		Assert.Equal("no object MusicButton(Clone)", Show("MusicButton(Clone)"));
		Run("click StartImage", "wait 1");
		Assert.Contains("scene 2", Show());
	}

	[Fact]
	public void MenuButtonsOpenSongSelectOrAPanelThatHoldsThemBack()
	{
		// While the settings panel fades in, BackScene is inactive and the other menu buttons do
		// nothing: the scene stays 2 and the credits animation never plays.
		Run("click StartImage", "wait 2", "click SettingButton(Clone)");
		Assert.Contains("SettingFade 0.02 speed 1 playing", Show("Settings"));
		Assert.StartsWith("BackScene: not active", Show("BackScene"));
		Run("click MusicButton(Clone)", "click CreditsButton(Clone)");
		Assert.Contains("scene 2", Show());
		Assert.DoesNotContain("playing", Show("Credits"));

		// Closing plays the same fade at speed -1 and frees the menu again. Credits then open, and
		// after they close the music button reaches scene 3.
		Run("click SettingsClose");
		Assert.Contains("speed -1 playing", Show("Settings"));
		Assert.StartsWith("BackScene: active", Show("BackScene"));
		Run("click CreditsButton(Clone)");
		Assert.Contains("speed 1 playing", Show("Credits"));
		Run("click CreditsClose", "click MusicButton(Clone)");
		Assert.Contains("scene 3", Show());
	}

	[Fact]
	public void SettingsStepEachValue()
	{
		// NewRun starts BGM and SE at 0.5, the mask at 0.6 and the offset at 0. A volume click
		// steps a tenth, shown times ten, so one VolumeUp shows 6 and sets both Ring and
		// SceneManager to 0.60.
		Run("click VolumeUp");
		Assert.Contains("text VoiceBGM: 6", Show());
		Assert.Contains("audio Ring: MainBGM 0.00s volume 0.60", Show());
		Assert.Equal(0.6f, Find<AudioSource>("SceneManager").volume, 4);
		Run("click VolumeDown", "click VolumeDown");
		Assert.Contains("text VoiceBGM: 4", Show());

		// An SE step plays PerfectSE once at the new volume. A mask step moves BGMask's alpha from
		// 0.6 to 0.5, and each offset step is 10 ms.
		Run("click SEUp");
		Assert.Contains("text VoiceSE: 6", Show());
		Assert.Contains("audio One shot audio: PerfectSE 0.02s volume 0.60", Show());
		Run("click MaskDown");
		Assert.Contains("text MaskText: 5", Show());
		Assert.Contains("RGBA(1.00, 1.00, 1.00, 0.50)", Show("BGMask"));
		Run("click OffsetUp");
		Assert.Contains("text OffsetText: +10<size=8>ms</size>", Show());
		Run("click OffsetDown", "click OffsetDown");
		Assert.Contains("text OffsetText: -10<size=8>ms</size>", Show());
	}

	[Fact]
	public void CreditsTurnPagesAndStopAtBothEnds()
	{
		// Four Next clicks from page 1 stop on page 4. Four Prev clicks then one Next land on page
		// 2, so Prev stops at page 1.
		Run("click CreditsNext", "click CreditsNext", "click CreditsNext", "click CreditsNext");
		Assert.Contains("image Credits: Credits4", Show());
		Assert.Contains("text PageText: 4", Show());
		Run("click CreditsPrev", "click CreditsPrev", "click CreditsPrev", "click CreditsPrev", "click CreditsNext");
		Assert.Contains("image Credits: Credits2", Show());
		Run("click CreditsPrev", "click CreditsPrev");
		Assert.Contains("image Credits: Credits1", Show());
		Assert.Contains("text PageText: 1", Show());
		// Closing sets the credits back to page 1 even when they were left on page 2.
		Run("click CreditsNext", "click CreditsClose");
		Assert.Contains("image Credits: Credits1", Show());
		Assert.Contains("text PageText: 1", Show());
	}

	[Fact]
	public void SongSelectStepsOneSongAKeyOrSwipe()
	{
		Run("click StartImage", "wait 2", "click MusicButton(Clone)", "wait 1");
		string screen = Show();
		Assert.Contains("scene 3", screen);
		Assert.Contains("image BG: Song1BG", screen);
		Assert.Contains("audio Ring: Preview1 2.00s", screen);
		Run("wait 2");
		Assert.Contains("audio Ring: Preview1 3.0", Show());
		// Only the selected card is opaque; the others have alpha 0.
		Assert.Contains("RGBA(1.00, 1.00, 1.00, 1.00)", Show("Song1(Clone)"));
		Assert.Contains("RGBA(1.00, 1.00, 1.00, 0.00)", Show("Song2(Clone)"));

		// Key S and a 400-pixel upward swipe each move one song on. After the 200-pixel swipe and
		// another S, Song3 is still shown.
		Run("key S", "wait 2");
		Assert.Contains("image BG: Song2BG", Show());
		Assert.Contains("audio Ring: Preview2 2.", Show());
		Run("down 1 640 500", "move 1 640 300", "move 1 640 100", "up 1", "wait 0.1");
		Assert.Contains("image BG: Song3BG", Show());
		Run("down 1 640 500", "move 1 640 300", "up 1", "key S", "wait 0.1");
		Assert.Contains("image BG: Song3BG", Show());
		// Two W presses around a downward swipe end on Song1 and restart its preview.
		Run("key W", "down 1 640 300", "move 1 640 500", "up 1", "key W", "wait 2");
		Assert.Contains("image BG: Song1BG", Show());
		Assert.Contains("audio Ring: Preview1 2.", Show());
		// Remove is called on CreateSongs directly. Four seconds later Song2's card is expected on
		// a ring of radius 10.5.
		Find<CreateSongs>("Ring").Remove();
		Run("wait 4");
		Assert.StartsWith("Song2(Clone): active, position " + At(4.9218287 + Math.PI / 2, 10.5), Show("Song2(Clone)"));

		Run("click BackScene", "wait 1.5");
		Assert.Contains("scene 2", Show());
		Assert.Contains("audio Ring: MainBGM", Show());
	}

	[Fact]
	public void ClickingACardCyclesTheCourseOnEveryCard()
	{
		// Saved data for song 1 on NORMAL (the _01 suffix): score 93000, grade code 4 and state
		// code 1. NewRun reads it back.
		PlayerPrefs.SetFloat("SongScore_01", 93000);
		PlayerPrefs.SetInt("SongGrade_01", 4);
		PlayerPrefs.SetInt("SongState_01", 1);
		NewRun();
		ToSongs();
		// Course starts at 1 (EASY) and one click shows NORMAL. The saved data then shows as
		// HIGHSCORE093000, GradeS, Clear lit and FC greyed.
		Run("click Song1(Clone)", "wait 0.5");
		Assert.Contains("text HighScoreText: HIGHSCORE093000", Show());
		Assert.Contains("image HighestState: GradeS", Show());
		Assert.Equal(new[] { "NORMAL" }, Sprites("Course"));
		Assert.Equal(new[] { "Level5", "Level6", "Level7" }, Sprites("Level"));
		Assert.Contains("RGBA(1.00, 1.00, 1.00, 1.00)", Show("Clear"));
		Assert.Contains("RGBA(0.50, 0.50, 0.50, 0.50)", Show("FC"));

		// Later clicks go to HARD and wrap to EASY. EASY has nothing saved, so the score reads
		// zero and no HighestState image shows.
		Run("click Song1(Clone)");
		Assert.Equal(new[] { "HARD" }, Sprites("Course"));
		Assert.Equal(new[] { "Level8", "Level9", "Level11" }, Sprites("Level"));
		Run("click Song1(Clone)");
		Assert.Equal(new[] { "EASY" }, Sprites("Course"));
		Assert.Contains("text HighScoreText: HIGHSCORE000000", Show());
		Assert.DoesNotContain("HighestState", Show());
	}

	[Fact]
	public void PlayButtonStartsTheChosenChart()
	{
		// With IsTeached set the tutorial is skipped, and two card clicks select HARD.
		ToSongs();
		SceneManage.IsTeached = true;
		Run("click Song1(Clone)", "click Song1(Clone)", "click PlayButton", "wait 1");
		string screen = Show();
		Assert.Contains("scene 4", screen);
		Assert.Contains("text CourseText: <color=red>HARD</color>", screen);
		Assert.Contains("image SongName: SongName1", screen);
		Assert.Contains("image GameBG: GameBG1", screen);
		Assert.Contains("group GameUI: 1.00", screen);
		Assert.Equal("no object Runner(Clone)", Show("Runner(Clone)"));

		// The Runner appears between 1 and 5.1 s after Play. The song reads 0.00s at 8.9 s (1 +
		// 4.1 + 3.8) and has moved on half a second later.
		Run("wait 4.1");
		Assert.Contains("active", Show("Runner(Clone)"));
		Run("wait 3.8");
		Assert.Contains("audio GameManager: song1 0.00s", Show());
		Run("wait 0.5");
		Assert.Contains("audio GameManager: song1 0.", Show());
		Assert.DoesNotContain("song1 0.00s", Show());
	}

	[Fact]
	public void TutorialShowsOnTheFirstPlayOnly()
	{
		ToSongs();
		Run("click PlayButton", "wait 1");
		Assert.Contains("group TutorialUI: 1.00", Show());
		Assert.Contains("image TutorialUI: Tutorial1", Show());
		// Two clicks reach page 3. While the tutorial is open, play does not start even after 6 s.
		Run("click TutorialUI", "click TutorialUI");
		Assert.Contains("image TutorialUI: Tutorial3", Show());
		Run("wait 6");
		Assert.Equal("no object Runner(Clone)", Show("Runner(Clone)"));

		// The third click closes it and play starts. On the next run NewRun clears IsTeached, yet
		// the tutorial stays hidden, so the flag came back from saved data.
		Run("click TutorialUI", "wait 6");
		Assert.DoesNotContain("TutorialUI", Show());
		Assert.Contains("active", Show("Runner(Clone)"));
		NewRun();
		ToSongs();
		Run("click PlayButton", "wait 1");
		Assert.DoesNotContain("TutorialUI", Show());
	}

	[Fact]
	public void PlayJudgesEachNoteTypeAndEndsOnTheResult()
	{
		ToSongs();
		// One click selects NORMAL. The first note appears between 1.8 and 2.1 s after Play, 3.3
		// units above the centre.
		Run("click Song1(Clone)");
		Play();
		Run("wait 1.8");
		Assert.Equal("no object Note1(Clone)", Show("Note1(Clone)"));
		Run("wait 0.3");
		Assert.StartsWith("Note1(Clone): active, position (0.00, 3.30", Show("Note1(Clone)"));
		Assert.StartsWith("Prompt: active", Show("Prompt"));

		// Five scored hits make 100000 on this chart, so each PERFECT adds 20000. The hold on the
		// right half at 2 s, kept for 1.1 s, scores once but brings the combo to 3.
		WaitSong(0);
		Run("key A");
		Assert.StartsWith("PERFECT(Clone): active", Show("PERFECT(Clone)"));
		Assert.Contains("text ScoreText: SCORE : 020000", Show());
		WaitSong(2);
		Run("down 1 900 300", "wait 1.1", "up 1");
		Assert.Contains("text ScoreText: SCORE : 040000", Show());
		Assert.Contains("text ComboText: COMBO\\n3", Show());
		WaitSong(4);
		// Key A at 4 s turns the Runner 45 degrees beyond its steady 90 degrees a second. The fall
		// in z is wrapped into 0 to 360, so a move from 10 to 325 counts as 45.
		float before = Find<AudioSource>("GameManager").time;
		float turn = Runner();
		Run("key A");
		Assert.Equal(45 + 90 * (Find<AudioSource>("GameManager").time - before), (turn - Runner() + 360) % 360, 0);
		Assert.Contains("image HealthBar: GradeD", Show());
		WaitSong(6);
		Run("key A");
		WaitSong(7);
		Run("key A");
		Assert.Contains("text ScoreText: SCORE : 100000", Show());
		Assert.Contains("image HealthBar: GradeMaster", Show());

		// The result scene comes between 5.3 and 5.6 s after the last press.
		Run("wait 5.3");
		Assert.Contains("scene 4", Show());
		Run("wait 0.3");
		Assert.Contains("scene 5", Show());
	}

	/// <summary>
	/// Reads the stub's eulerAngles, so the value is always within 0 to 360.
	/// </summary>
	float Runner() => GameObject.Find("Runner(Clone)").transform.eulerAngles.z;

	[Fact]
	public void PauseFreezesPlayAndResumeRetryOrQuitCarryOn()
	{
		ToSongs();
		Play();
		WaitSong(0);
		Run("key A");
		// Pausing half a second in shows the pause UI and drops the song from the playing audio.
		// It also dims notes to alpha 0.5 and keeps the Runner still for the next 2 s.
		WaitSong(0.5f);
		Run("click PauseButton");
		string screen = Show();
		Assert.Contains("group PauseUI: 1.00", screen);
		Assert.Contains("image PauseMask", screen);
		Assert.DoesNotContain("audio GameManager", screen);
		Assert.Contains("RGBA(1.00, 1.00, 1.00, 0.50)", Show("Note2(Clone)"));
		float turn = Runner();
		Run("wait 2");
		Assert.Equal(turn, Runner());

		// Resume goes on from 0.5 s, so the song reads 1.0 half a second later and the score is
		// kept. Retry clears the score and the Runner, and the song restarts from 0 after 5.1 s.
		Run("click Resume", "wait 0.5");
		Assert.Contains("audio GameManager: song1 1.0", Show());
		Assert.Contains("RGBA(1.00, 1.00, 1.00, 1.00)", Show("Note2(Clone)"));
		Assert.Contains("text ScoreText: SCORE : 020000", Show());
		Run("click PauseButton", "click Retry", "wait 0.1");
		Assert.Contains("text ScoreText: SCORE : 000000", Show());
		Assert.Equal("no object Runner(Clone)", Show("Runner(Clone)"));
		Run("wait 5.1");
		Assert.Contains("audio GameManager: song1 0.00s", Show());

		// Quit returns to scene 3, whose cards appear within 1.1 s. The pause button does nothing
		// there.
		Run("click PauseButton", "click Quit");
		Assert.Contains("scene 3", Show());
		Assert.Equal("no object Song1(Clone)", Show("Song1(Clone)"));
		Run("wait 1.1");
		Assert.StartsWith("Song1(Clone): active", Show("Song1(Clone)"));
		Run("click PauseButton");
		Assert.DoesNotContain("PauseUI", Show());
	}

	[Fact]
	public void ResultShowsTheCountsAndStoresTheHighScore()
	{
		PlayEasyPerfectly();
		string screen = Show();
		Assert.Contains("scene 5", screen);
		foreach (string line in new[] { "PerfectResult: 5", "GreatResult: 0", "BadResult: 0", "MissResult: 0", "ComboResult: 5", "ScoreResult: 100000", "TheHighScore: 100000" })
		{
			Assert.Contains("text " + line, screen);
		}
		Assert.Contains("image State: AllPerfect", screen);
		Assert.Contains("image Grade: GradeSSS", screen);
		// SongScore_00 is song 1 on EASY. The 27 saved lines starting with Song are three keys for
		// each of the nine song and course cells of the score tables.
		Assert.Equal(100000, PlayerPrefs.GetFloat("SongScore_00"));
		Assert.Equal(3, PlayerPrefs.GetInt("SongState_00"));
		Assert.Equal(6, PlayerPrefs.GetInt("SongGrade_00"));
		Assert.Equal(27, File.ReadAllLines(Path.Combine(PlayerPrefs.Folder, "prefs.txt")).Count(l => l.StartsWith("Song")));

		// The new high score and grade show on the card after going back.
		Run("click ResultBackButton", "wait 2");
		Assert.Contains("scene 3", Show());
		Assert.Contains("text HighScoreText: HIGHSCORE100000", Show());
		Assert.Contains("image HighestState: GradeSSS", Show());
	}

	[Fact]
	public void SavedDataComesBackOnTheNextRun()
	{
		PlayEasyPerfectly();
		// NewRun resets the static tables but keeps the prefs folder. The high score, SSS grade
		// and AP mark therefore come from saved data, and the tutorial stays skipped.
		NewRun();
		ToSongs();
		Assert.Contains("text HighScoreText: HIGHSCORE100000", Show());
		Assert.Contains("image HighestState: GradeSSS", Show());
		Assert.Contains("RGBA(1.00, 1.00, 1.00, 1.00)", Show("AP"));
		Run("click PlayButton", "wait 1");
		Assert.DoesNotContain("TutorialUI", Show());
	}

	[Fact]
	public void ChallengeToggleFlipsItsImage()
	{
		Run("click ChallengeToggle");
		Assert.Contains("image ChallengeToggle: ChallengeOn", Show());
		Assert.True(SceneManage.ChallengeMode);
		Run("click ChallengeToggle");
		Assert.Contains("image ChallengeToggle: ChallengeOff", Show());
		Assert.False(SceneManage.ChallengeMode);
	}

	[Fact]
	public void EachFingerDrawsItsOwnTrail()
	{
		// A touch at the screen centre (640, 360) puts its trail at the origin with z -9. The
		// corner (1280, 720) gives (8.89, 5.00), 72 pixels to a unit. Moving finger 1 keeps its
		// trail first in creation order.
		Run("down 1 640 360");
		Assert.Equal(new[] { "(0.00, 0.00, -9.00)" }, Positions("TouchTrail(Clone)"));
		Run("down 2 1280 720", "move 1 0 0");
		Assert.Equal(new[] { "(-8.89, -5.00, -9.00)", "(8.89, 5.00, -9.00)" }, Positions("TouchTrail(Clone)"));
		// Lifting a finger removes only that finger's trail, whichever lifts first, within a tenth
		// of a second.
		Run("up 2", "wait 0.1");
		Assert.Equal(new[] { "(-8.89, -5.00, -9.00)" }, Positions("TouchTrail(Clone)"));
		Run("up 1", "wait 0.1");
		Assert.Empty(Positions("TouchTrail(Clone)"));
		Run("down 1 640 360", "down 2 1280 720", "up 1", "wait 0.1");
		Assert.Equal(new[] { "(8.89, 5.00, -9.00)" }, Positions("TouchTrail(Clone)"));
		Run("up 2", "wait 0.1");
		Assert.Empty(Positions("TouchTrail(Clone)"));
	}

	[Fact]
	public void TouchTestShowsTheFirstTouch()
	{
		// With two fingers down the text shows finger 1's screen position as x|y and follows its
		// moves.
		Run("down 1 100 200", "down 2 5 5");
		Assert.Contains("text TouchTest: 100|200", Show());
		Run("move 1 300 250");
		Assert.Contains("text TouchTest: 300|250", Show());
	}

	[Fact]
	public void ExampleClassDrawsACircleOfRadiusThree()
	{
		// All 629 points must lie 3 units, to four decimals, from (1, 2).
		Assert.Contains("points 629", Show("Circle"));
		LineRenderer line = Find<LineRenderer>("Circle");
		Assert.All(Enumerable.Range(0, 629).Select(line.GetPosition), p => Assert.Equal(3, Math.Sqrt((p.x - 1) * (p.x - 1) + (p.y - 2) * (p.y - 2)), 4));
	}

	[Fact]
	public void SpriteTestLogsTheLowerBoundsCornerEveryFrame()
	{
		// Split gives one piece more than the number of matches, so the difference counts new
		// corner logs. Thirty in half a second is one a frame at 1/60 s, the frame WaitSong
		// assumes.
		int before = log.ToString().Split("(-1.00, -0.50, 0.00)").Length;
		Run("wait 0.5");
		Assert.Equal(before + 30, log.ToString().Split("(-1.00, -0.50, 0.00)").Length);
	}

	[Fact]
	public void GuideZonesMoveTheArrowOnOnce()
	{
		// The pointer starts at 45.0, and each new zone turns it a further 34.4 degrees. Entering
		// Zone1 again leaves it at 79.4, and the zone's text grows to size 20.
		Assert.Contains("rotation 45.0", Show("pointer"));
		Run("enter Zone1", "wait 0.1");
		Assert.Contains("rotation 79.4", Show("pointer"));
		Assert.Equal(20, Find<Text>("Zone1").fontSize);
		Run("enter Zone1", "wait 0.1");
		Assert.Contains("rotation 79.4", Show("pointer"));
		Run("enter Zone2", "wait 0.1");
		Assert.Contains("rotation 113.8", Show("pointer"));
	}
}

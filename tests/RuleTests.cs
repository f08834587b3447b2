/*
 * These checks call the scene's scripts directly, or play short sequences, to pin down the rules
 * the player-level tests depend on: chart parsing and timing, hit windows, tempo, scoring, grades,
 * saved slots and setting limits. Most of them find a component by name and call its public
 * methods, then read its fields or the screen text. They use the same fresh scene and statics from
 * the base class. Some of them also set statics such as CurrentSong or IsTeached by hand before
 * the calls.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The rules and branches the jobs rest on, through the scene's own scripts.
/// </summary>
public class RuleTests : GameTest
{
	const float PI = (float)Math.PI;

	[Fact]
	public void ConvertTimesAndPlacesEachNoteType()
	{
		Convert convert = Find<Convert>("Converter");
		CultureInfo culture = CultureInfo.CurrentCulture;
		// While the chart is read, the culture uses a comma for decimals and a dot for groups, so
		// OFFSET:0.5 and BPMCHANGE:4,240 must parse as in any culture. The culture is restored
		// before the checks.
		CultureInfo.CurrentCulture = new CultureInfo("") { NumberFormat = { NumberDecimalSeparator = ",", NumberGroupSeparator = "." } };
		convert.ToConvert(new TextAsset("TITLE:T\nARTIST:A\nMUSICNAME:song1\nCOURSE:2\nLEVEL:5\nBPM:120\nOFFSET:0.5\nTELEPORT:4\nLONGNOTE:8\nSTART\n1234\n5000\nBPMCHANGE:4,240\n0100\nEND") { name = "rules" });
		CultureInfo.CurrentCulture = culture;
		Assert.Equal(10, convert.Music.length, 3);
		Assert.Equal((2, 5, 120f, 0.5f), (convert.Course, convert.lvl, convert.BPM, convert.Offset));
		// At 120 BPM a beat is 0.5 s, and the first four notes sit at their timing times π/2, a
		// quarter turn a second: for example, 1.5 s gives 3π/4.
		var expected = new (int type, float timing, float angle)[] { (1, 0, 0), (2, 0.5f, PI / 4), (3, 1, PI / 2), (4, 1.5f, 3 * PI / 4), (5, 2, 5 * PI / 4), (4, 4, 2 * PI + PI / 4), (1, 4.25f, PI / 2) };
		Assert.Equal(expected.Length, convert.GameNote.Count);
		for (int i = 0; i < expected.Length; i++)
		{
			Assert.Equal(expected[i].type, convert.GameNote[i].NoteType);
			Assert.Equal(expected[i].timing, convert.GameNote[i].Timing, 4);
			Assert.Equal(expected[i].angle, convert.GameNote[i].Angle1, 4);
		}
		Assert.Equal(PI / 4, convert.GameNote[3].Angle2, 4);
		Assert.Equal(1, convert.GameNote[4].Length, 4);
		Assert.Equal(0, convert.GameNote[5].Angle2, 4);
		Assert.Equal((4f, 240f), (convert.BPMChange[0].Timing, convert.BPMChange[0].CurrentBPM));

		// Reset empties both lists, so the next chart starts from nothing.
		convert.Reset();
		Assert.Empty(convert.GameNote);
		Assert.Empty(convert.BPMChange);

		// Changes within a measure, to a tempo that is no multiple of the old one, and a second change.
		convert.ToConvert(new TextAsset("BPM:120\nSTART\n1000\nBPMCHANGE:1,180\n1000\n1000\nBPMCHANGE:3,120\n1000\nEND") { name = "tempo" });
		// 7/3 is 1 s plus four beats of 1/3 s at 180 BPM.
		float[] timings = { 0, 1, 1, 7 / 3f, 3, 3 }, angles = { 0, PI / 2, PI, 0, PI / 2, PI };
		Assert.Equal(timings.Length, convert.GameNote.Count);
		for (int i = 0; i < timings.Length; i++)
		{
			Assert.Equal(timings[i], convert.GameNote[i].Timing, 4);
			Assert.Equal(angles[i], convert.GameNote[i].Angle1, 4);
		}
		Assert.Equal(PI / 2, convert.GameNote[1].Angle2, 4);
		Assert.Equal(PI / 2, convert.GameNote[4].Angle2, 4);
	}

	[Fact]
	public void HitsAreJudgedByTheirWindowsAndSide()
	{
		ToSongs();
		Play();
		// A PERFECT at 0 is followed by a held touch on the right side with extra keys, nothing
		// judged BAD by 4.1 s, a quick tap, and a press at 7. The result has 2 PERFECT, 1 GREAT, 1
		// BAD and 1 MISS, combo 2, no clear state and grade C.
		WaitSong(0);
		Run("key A");
		WaitSong(2);
		Run("down 1 1000 300");
		WaitSong(2.05f);
		Run("key J", "key F", "up 1");
		WaitSong(4.1f);
		Assert.Equal("no object BAD(Clone)", Show("BAD(Clone)"));
		Run("down 1 1000 300", "up 1");
		WaitSong(7);
		Run("key A", "wait 6");
		string screen = Show();
		foreach (string line in new[] { "PerfectResult: 2", "GreatResult: 1", "BadResult: 1", "MissResult: 1", "ComboResult: 2", "ScoreResult: 056667" })
		{
			Assert.Contains("text " + line, screen);
		}
		Assert.DoesNotContain("image State", screen);
		Assert.Contains("image Grade: GradeC", screen);
	}

	[Fact]
	public void HoldReleasedEarlyIsAMiss()
	{
		ToSongs();
		Run("click Song1(Clone)");
		Play();
		WaitSong(2);
		// Retry is pressed while the finger is down. After it the tap at 0 counts for combo 1, and
		// a hold let go after half a second is a MISS that drops the combo to 0 and leaves the
		// score at 30000.
		Run("down 1 300 300", "click PauseButton", "click Retry", "up 1", "wait 5.1");
		WaitSong(0);
		Run("down 1 300 300", "up 1");
		Assert.Contains("text ComboText: COMBO\\n1", Show());
		WaitSong(2);
		Run("down 1 300 300", "wait 0.5", "up 1");
		Assert.StartsWith("MISS(Clone): active", Show("MISS(Clone)"));
		Assert.Contains("text ComboText: COMBO\\n0", Show());
		Assert.Contains("text ScoreText: SCORE : 030000", Show());
	}

	[Fact]
	public void RunnerTurnsAtTheChartsTempoThenAtTheNewOne()
	{
		ToSongs();
		Run("click Song1(Clone)", "click Song1(Clone)");
		Play();
		AudioSource music = Find<AudioSource>("GameManager");
		Transform runner = GameObject.Find("Runner(Clone)").transform;
		// On HARD, song 1 turns the Runner 90 degrees a second from 1 to 2 s and 180 degrees a
		// second from 5 to 6 s. The fall in z is wrapped into 0 to 360.
		foreach (var (from, degreesPerSecond) in new[] { (1f, 90f), (5f, 180f) })
		{
			WaitSong(from);
			float start = music.time, turn = runner.eulerAngles.z;
			WaitSong(from + 1);
			Assert.Equal(degreesPerSecond * (music.time - start), (turn - runner.eulerAngles.z + 360) % 360, 0);
		}
	}

	[Fact]
	public void ScoreCountsHitsGradesAndKeepsOnlyABetterHighScore()
	{
		ScoreManage score = Find<ScoreManage>("GameManager");
		// With three notes added straight to the chart, a PERFECT is a third of 100000, so 33333.
		// The calls (1, 2) and (5, 3) together add 22222 to reach 55555, a further (1, 1) reaches
		// 88888, and three in a row reach exactly 100000.
		Find<Convert>("Converter").GameNote.AddRange(new[] { new Convert.Note(1, 0, 0), new Convert.Note(1, 1, 0), new Convert.Note(1, 2, 0) });
		score.ScoreSettings();
		score.ScoreUpdate(1, 1);
		Assert.Equal(33333, score.Score);
		score.ScoreUpdate(1, 2);
		score.ScoreUpdate(5, 3);
		Assert.Equal(55555, score.Score, 2);
		score.ScoreUpdate(1, 1);
		Assert.Equal(88888, score.Score, 2);
		score.Reset();
		score.ScoreSettings();
		for (int i = 0; i < 3; i++)
		{
			score.ScoreUpdate(1, 1);
		}
		Assert.Equal(100000, score.Score);

		score.Reset();
		score.ScoreSettings();
		// The health bar's limits are strict: 70000 is still D, 70001 is C, 95000 is still A and
		// 95001 is Master.
		foreach (var (value, needle) in new[] { (70000f, "GradeD"), (70001f, "GradeC"), (90001f, "GradeA"), (95000f, "GradeA"), (95001f, "GradeMaster") })
		{
			score.Score = value;
			score.ScoreUpdate(1, 0);
			Assert.Equal(needle, Find<Image>("HealthBar").sprite.name);
		}

		// Song 2 on NORMAL writes cell [1, 1]. Only the first row scores a full combo. The stored
		// score and the state code only rise. The grade code follows the stored score, with 4 for
		// S, 5 for SS and 6 for SSS. A score of 70000 shows no state.
		CreateSongs.CurrentSong = 1;
		SongSettings.CurrentCourse = 2;
		foreach (var (value, fullCombo, state, grade, stored, code, best) in new[] {
			(90000f, true, "FullCombo", "GradeS", 90000f, 4, 2), (80000f, false, "Clear", "GradeA", 90000f, 4, 2),
			(70000f, false, null, "GradeB", 90000f, 4, 2), (95000f, false, "Clear", "GradeSS", 95000f, 5, 2), (100000f, false, "AllPerfect", "GradeSSS", 100000f, 6, 3) })
		{
			score.Reset();
			score.ScoreSettings();
			for (int i = 0; fullCombo && i < 3; i++)
			{
				score.ComboUpdate(true);
			}
			score.Score = value;
			score.PasteOnResult();
			Assert.Equal(state != null, score.State.enabled);
			Assert.Equal(state ?? score.State.sprite?.name, score.State.sprite?.name);
			Assert.Equal(grade, score.Grade.sprite.name);
			Assert.Equal((stored, code, best), (ScoreManage.HighScore[1, 1], ScoreManage.SongGrade[1, 1], ScoreManage.SongState[1, 1]));
		}
	}

	[Fact]
	public void ComboParticlesFireAtFiftyAndEachHundred()
	{
		ScoreManage score = Find<ScoreManage>("GameManager");
		// A particle is made at combos 50, 100 and 200, none at 150, and all are gone 2.1 s later.
		for (int combo = 1; combo <= 200; combo++)
		{
			score.ComboUpdate(true);
			int expected = combo < 50 ? 0 : combo < 100 ? 1 : combo < 200 ? 2 : 3;
			Assert.Equal(expected, Array.FindAll(Host.Objects, g => g.name == "ComboParticle(Clone)").Length);
		}
		Run("wait 2.1");
		Assert.Equal("no object ComboParticle(Clone)", Show("ComboParticle(Clone)"));
	}

	[Fact]
	public void SlotsAndTheTutorialFlagSaveAndLoad()
	{
		// A slot brings back state, grade and a fractional high score after they are zeroed.
		ScoreManage.SongState[1, 2] = 2;
		ScoreManage.SongGrade[1, 2] = 5;
		ScoreManage.HighScore[1, 2] = 96000.5f;
		SaveFileManager.SaveData(1, 2);
		ScoreManage.SongState[1, 2] = ScoreManage.SongGrade[1, 2] = 0;
		ScoreManage.HighScore[1, 2] = 0;
		SaveFileManager.LoadData(1, 2);
		Assert.Equal((2, 5, 96000.5f), (ScoreManage.SongState[1, 2], ScoreManage.SongGrade[1, 2], ScoreManage.HighScore[1, 2]));

		// With nothing saved the tutorial flag loads as false, after SaveTutorialData it loads as
		// true, and a stored 2 loads as false.
		SceneManage.IsTeached = true;
		SaveFileManager.LoadTutorialData();
		Assert.False(SceneManage.IsTeached);
		SaveFileManager.SaveTutorialData();
		SaveFileManager.LoadTutorialData();
		Assert.True(SceneManage.IsTeached);
		PlayerPrefs.SetInt("IsTeached", 2);
		SceneManage.IsTeached = false;
		SaveFileManager.LoadTutorialData();
		Assert.False(SceneManage.IsTeached);
	}

	[Fact]
	public void SettingsStayWithinTheirRanges()
	{
		SceneManage scene = Find<SceneManage>("SceneManager");
		// Each control is stepped past its top, then down twice as far. BGM and SE go from 0.5 by
		// six tenths and stop at 10, and the mask from 0.6 by five and stops at 10. The offset
		// takes 1001 steps of 10 ms and stops at +10000. All end at their bottom, leaving the Ring
		// volume and mask alpha at 0.
		foreach (var (control, up, top, bottom) in new (Action<int>, int, string, string)[] {
			(scene.ControlVolume, 6, "text VoiceBGM: 10", "text VoiceBGM: 0"), (scene.ControlSE, 6, "text VoiceSE: 10", "text VoiceSE: 0"),
			(scene.ControlMask, 5, "text MaskText: 10", "text MaskText: 0"), (scene.ControlOffset, 1001, "text OffsetText: +10000<size=8>", "text OffsetText: -10000<size=8>") })
		{
			for (int i = 0; i < up; i++)
			{
				control(1);
			}
			Assert.Contains(top, Show());
			for (int i = 0; i < 2 * up; i++)
			{
				control(-1);
			}
			Assert.Contains(bottom, Show());
		}
		Assert.Equal((0f, 0f), (Find<AudioSource>("Ring").volume, Find<Image>("BGMask").color.a));
	}

	[Fact]
	public void SpawnPortalPlacesTheEndOnTheRing()
	{
		// 3.3 × sin(π/6) = 1.65 and 3.3 × cos(π/6) ≈ 2.86, the same sine-for-x rule as At.
		Find<Portal>("Portal").SpawnPortal(3.3f, PI / 6);
		Assert.StartsWith("PortalEnd(Clone): active, position (1.65, 2.86, 0.00)", Show("PortalEnd(Clone)"));
	}
}

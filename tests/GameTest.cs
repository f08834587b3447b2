using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a new scene, saved data in a folder of its own, the scripts' static state set back
/// and the log captured; a script exception in the log fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter error = Console.Error;
	readonly string prefs = Path.Combine(Path.GetTempPath(), "ring-test-" + Guid.NewGuid());
	protected readonly StringWriter log = new StringWriter();
	protected Game game;

	protected GameTest()
	{
		PlayerPrefs.Folder = prefs;
		Console.SetError(log);
		NewRun();
	}

	/// <summary>
	/// A new run of the program on the same saved data.
	/// </summary>
	protected void NewRun()
	{
		Host.Clear();
		SceneManage.CurrentScene = 1;
		SceneManage.MenuisOpen = SceneManage.GamePlaying = SceneManage.IsTeached = SceneManage.ChallengeMode = false;
		SceneManage.ValueBGM = SceneManage.ValueSE = 0.5f;
		SceneManage.ValueMask = 0.6f;
		SceneManage.ValueOffset = 0;
		CreateSongs.CurrentSong = 0;
		SongSettings.CurrentCourse = 1;
		ScoreManage.HighScore = new float[3, 3];
		ScoreManage.SongState = new int[3, 3];
		ScoreManage.SongGrade = new int[3, 3];
		game = new Game();
	}

	public void Dispose()
	{
		Console.SetError(error);
		Host.Clear();
		if (Directory.Exists(prefs))
		{
			Directory.Delete(prefs, true);
		}
		Assert.DoesNotContain("Exception", log.ToString());
	}

	protected void Run(params string[] commands) => Array.ForEach(commands, c => game.Do(c));

	protected string Show(string name = "") => game.Do(("show " + name).Trim());

	protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	protected void ToSongs() => Run("click StartImage", "wait 2", "click MusicButton(Clone)", "wait 3");

	/// <summary>
	/// From song select through the tutorial, where it shows, to the start of play.
	/// </summary>
	protected void Play()
	{
		Run("click PlayButton", "click TutorialUI", "click TutorialUI", "click TutorialUI", "wait 5.1");
		Assert.Contains("active", Show("Runner(Clone)"));
	}

	/// <summary>
	/// Runs frames until the song's clock is within a frame before the given time, so that the next
	/// command's frame lands on it.
	/// </summary>
	protected void WaitSong(float time)
	{
		AudioSource music = Find<AudioSource>("GameManager");
		for (int frames = 0; music.time == 0 || music.time < time - 1f / 60; frames++)
		{
			Assert.True(frames < 3000, "the song never reached " + time);
			game.Do("wait 0");
		}
	}
}

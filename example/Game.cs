/*
 * Drives the scene from text commands and answers with text about what it shows. Each command that
 * changes state runs at least one fixed 1/60-second frame through Host.Frame, passing the keys
 * pressed and a copy of the current touches. Touches live in the fingers list between frames:
 * "down" adds one as Began, "move" and "up" rewrite it, and after each frame ended touches are
 * dropped and the rest become Stationary. Clicks and zone entries go to the objects as button
 * callbacks or messages before their frame runs. Show and ShowObject only read components of the
 * scene's objects and turn them into lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: runs the scene at 60 frames a second of game time, takes one command a line and
/// tells what the screen shows.
/// </summary>
public partial class Game
{
	/// <summary>
	/// One frame of game time; every frame runs with this fixed step, whatever the real time
	/// between commands.
	/// </summary>
	const float FrameTime = 1f / 60;
	/// <summary>
	/// Touches carried across frames. Each finger is one entry, found by fingerId.
	/// </summary>
	readonly List<Touch> fingers = new List<Touch>();

	public Game()
	{
		Build();
		// The built scene gets one frame before the first command, so the first command already
		// sees a scene that has run once.
		Frame();
	}

	void Frame(params KeyCode[] keys)
	{
		Host.Frame(FrameTime, keys, fingers.ToArray());
		// Host.Frame has already seen this frame's phases. Ended fingers are dropped, and each
		// remaining one is rebuilt as Stationary with a zero delta, so Began and Moved each last
		// exactly one frame.
		fingers.RemoveAll(f => f.phase == TouchPhase.Ended);
		for (int i = 0; i < fingers.Count; i++)
		{
			fingers[i] = new Touch { fingerId = fingers[i].fingerId, position = fingers[i].position, phase = TouchPhase.Stationary };
		}
	}

	/// <summary>
	/// Runs one command; returns what it prints, or null to quit.
	/// </summary>
	public string Do(string line)
	{
		// Repeated spaces give no empty words, so "key   Space" reads the same as "key Space".
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The rest of the trimmed line after the first word, with its inner spaces kept: "click
		// Play Button" gives "Play Button". A one-word line gives "".
		string name = word.Length > 1 ? line.Trim().Substring(word[0].Length).Trim() : "";
		// Only unreadable numbers and missing words are caught; for example "wait" alone or "down
		// 1 2" gives "cannot read ...". Any other exception is not caught here.
		try
		{
			switch (word.Length == 0 ? "" : word[0])
			{
				case "":
					return "";
				case "quit":
					return null;
				case "show":
					return name == "" ? Show() : ShowObject(name);
				case "wait":
					// Seconds become frames, rounded, with at least one frame: "wait 0.5" runs 30
					// frames, and "wait 0" or "wait 0.001" runs 1.
					for (int i = Math.Max(1, (int)Math.Round(float.Parse(word[1]) * 60)); i > 0; i--)
					{
						Frame();
					}
					return "";
				case "key":
					// An unknown key name answers with a message and runs no frame.
					if (!Enum.TryParse(word[1], out KeyCode key))
					{
						return "no key " + word[1];
					}
					Frame(key);
					return "";
				case "down":
					fingers.Add(new Touch { fingerId = int.Parse(word[1]), position = new Vector2(float.Parse(word[2]), float.Parse(word[3])), phase = TouchPhase.Began });
					Frame();
					return "";
				case "move":
				case "up":
					// The id is parsed inside the predicate, so when no finger is held, "up x"
					// answers "no finger x" rather than "cannot read".
					int at = fingers.FindIndex(f => f.fingerId == int.Parse(word[1]));
					if (at < 0)
					{
						return "no finger " + word[1];
					}
					Touch touch = fingers[at];
					// An "up" keeps the last position, so its delta is zero. Moving from (2,3) to
					// (5,6) gives a delta of (3,3).
					Vector2 to = word[0] == "up" ? touch.position : new Vector2(float.Parse(word[2]), float.Parse(word[3]));
					fingers[at] = new Touch { fingerId = touch.fingerId, position = to, deltaPosition = to - touch.position, phase = word[0] == "up" ? TouchPhase.Ended : TouchPhase.Moved };
					Frame();
					return "";
				case "click":
				case "enter":
					return word[0] == "click" ? Click(name) : Enter(name);
				default:
					return "unknown command " + word[0];
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			return "cannot read " + line;
		}
	}

	/// <summary>
	/// The first object with this name that is active in the hierarchy; an inactive object with the
	/// same name is passed over.
	/// </summary>
	static GameObject Active(string name) => Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

	/// <summary>
	/// Tells apart an object that exists but is inactive and a name that no object has.
	/// </summary>
	static string Missing(string name) => Host.Objects.Any(g => g.name == name) ? name + " is not active" : "no object " + name;

	/// <summary>
	/// A UI button runs what it is wired to; an object with a collider gets the mouse messages.
	/// </summary>
	string Click(string name)
	{
		GameObject g = Active(name);
		if (g == null)
		{
			return Missing(name);
		}
		// A button comes first. A disabled button falls through to the collider check, and if
		// neither applies no frame runs.
		if (g.GetComponent<Button>() is Button button && button.enabled)
		{
			try
			{
				button.onClick();
			}
			catch (Exception e)
			{
				// An exception thrown by the wired action goes to standard error, and the frame
				// below still runs.
				Console.Error.WriteLine(e);
			}
		}
		else if (g.GetComponent<Collider>() is Collider collider && collider.enabled)
		{
			// Sent in the order a full press and release over the object would give them.
			g.SendMessage("OnMouseDown");
			g.SendMessage("OnMouseUp");
			g.SendMessage("OnMouseUpAsButton");
		}
		else
		{
			return name + " cannot be clicked";
		}
		Frame();
		return "";
	}

	string Enter(string zone)
	{
		GameObject g = Active(zone);
		if (g == null)
		{
			return Missing(zone);
		}
		// The object named "pointer" supplies the collider, as if it had just entered the zone.
		g.SendMessage("OnTriggerEnter", GameObject.Find("pointer").GetComponent<Collider>());
		Frame();
		return "";
	}

	string Show()
	{
		// Lists active objects in Host.Objects order, and one object can give several lines.
		// Inactive objects and disabled Text or Image components are left out, but a CanvasGroup
		// is shown even at alpha 0.
		StringBuilder screen = new StringBuilder("scene " + SceneManage.CurrentScene);
		foreach (GameObject g in Host.Objects.Where(g => g.activeInHierarchy))
		{
			if (g.GetComponent<CanvasGroup>() is CanvasGroup group)
			{
				screen.Append($"\ngroup {g.name}: {group.alpha:F2}");
			}
			if (g.GetComponent<Text>() is Text text && text.enabled)
			{
				// Newlines inside the text are written as \n, so each item stays on one output
				// line.
				screen.Append($"\ntext {g.name}: {text.text.Replace("\n", "\\n")}");
			}
			if (g.GetComponent<Image>() is Image image && image.enabled)
			{
				screen.Append($"\nimage {g.name}: {image.sprite?.name ?? "none"}");
			}
			if (g.GetComponent<AudioSource>() is AudioSource audio)
			{
				if (audio.isPlaying)
				{
					screen.Append($"\naudio {g.name}: {audio.clip?.name} {audio.time:F2}s volume {audio.volume:F2}");
				}
				// One-shot clips are listed whether or not the source itself is playing.
				foreach (AudioClip clip in audio.oneShotsPlaying)
				{
					screen.Append($"\naudio {g.name}: {clip.name} (one shot)");
				}
			}
		}
		return screen.ToString();
	}

	string ShowObject(string name)
	{
		// Falls back to an inactive object of that name, so templates and hidden panels can still
		// be inspected.
		GameObject g = Active(name) ?? Host.Objects.FirstOrDefault(o => o.name == name);
		if (g == null)
		{
			return "no object " + name;
		}
		// Only the z angle of the rotation is shown.
		StringBuilder shown = new StringBuilder($"{name}: {(g.activeInHierarchy ? "active" : "not active")}, position {g.transform.position}, rotation {g.transform.eulerAngles.z:F1}");
		if (g.GetComponent<SpriteRenderer>() is SpriteRenderer sprite)
		{
			shown.Append($", sprite {sprite.sprite?.name ?? "none"}, color {sprite.color}");
		}
		if (g.GetComponent<Image>() is Image image)
		{
			shown.Append($", sprite {image.sprite?.name ?? "none"}, color {image.color}");
		}
		if (g.GetComponent<LineRenderer>() is LineRenderer line)
		{
			shown.Append($", points {line.positionCount}");
		}
		if (g.GetComponent<Animation>() is Animation animation)
		{
			foreach (AnimationState state in animation)
			{
				shown.Append($", animation {state.name} {state.time:F2} speed {state.speed}{(animation.IsPlaying(state.name) ? " playing" : "")}");
			}
		}
		return shown.Append($", children {g.transform.childCount}").ToString();
	}
}

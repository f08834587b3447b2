// Stand-in for the Unity engine: clips and sources. Nothing is heard; a source keeps what it plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}

		public float length { get; }
	}

	public class AudioSource : Behaviour
	{
		float delay;
		List<(AudioClip clip, float left)> oneShots = new List<(AudioClip, float)>();

		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float time;

		public bool isPlaying { get; private set; }

		/// <summary>
		/// The one-shot clips still sounding, for the host's screen.
		/// </summary>
		public IEnumerable<AudioClip> oneShotsPlaying => oneShots.ConvertAll(s => s.clip);

		public void Play()
		{
			isPlaying = true;
			delay = 0;
		}

		/// <summary>
		/// Playing at once, with the clip's time starting after the delay.
		/// </summary>
		public void PlayDelayed(float seconds)
		{
			isPlaying = true;
			delay = seconds;
		}

		public void Pause() => isPlaying = false;

		public void Stop()
		{
			isPlaying = false;
			time = delay = 0;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1) => oneShots.Add((oneShot, oneShot.length));

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			GameObject g = new GameObject("One shot audio");
			g.transform.position = position;
			AudioSource source = g.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(g, clip.length);
		}

		/// <summary>
		/// Moves the clip's time on; a looping source wraps at the end and any other stops there.
		/// </summary>
		internal void Advance(float deltaTime)
		{
			oneShots = oneShots.ConvertAll(s => (s.clip, left: s.left - deltaTime)).FindAll(s => s.left > 0);
			if (!isPlaying)
			{
				return;
			}
			delay -= deltaTime;
			if (delay < 0)
			{
				time -= delay;
				delay = 0;
			}
			if (clip != null && time >= clip.length)
			{
				if (loop)
				{
					time %= clip.length;
				}
				else
				{
					Stop();
				}
			}
		}
	}
}

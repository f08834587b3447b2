// Stand-in for the Unity engine: animation states whose time runs on; no curves are applied.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length;
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationState playing;

		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;

		public bool IsPlaying(string clipName) => playing != null && playing.name == clipName;

		public void AddClip(string clipName, float length) => states[clipName] = new AnimationState { name = clipName, length = length };

		public bool Play(string clipName)
		{
			playing = this[clipName];
			return playing != null;
		}

		public void CrossFade(string clipName) => Play(clipName);

		public IEnumerator GetEnumerator() => states.Values.GetEnumerator();

		/// <summary>
		/// The playing state's time moves by speed times deltaTime and stops at 0 or its length.
		/// </summary>
		internal void Advance(float deltaTime)
		{
			if (playing == null)
			{
				return;
			}
			playing.time += playing.speed * deltaTime;
			if (playing.time <= 0 || playing.time >= playing.length)
			{
				playing.time = System.Math.Clamp(playing.time, 0, playing.length);
				playing = null;
			}
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Nothing is drawn, so the state played leaves nothing to keep.
		/// </summary>
		public void Play(string stateName, int layer, float normalizedTime)
		{
		}
	}
}

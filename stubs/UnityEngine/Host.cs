// Stand-in for the Unity engine: the player loop, which the host drives one frame at a time.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<(Object target, float delay)> destroys = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Every object of the scene, active or not, in the order they were made.
		/// </summary>
		public static GameObject[] Objects => GameObject.scene.ToArray();

		/// <summary>
		/// One frame: the input for it, Start for new behaviours, Update, due invokes, audio and
		/// animation time, then due Destroys.
		/// </summary>
		public static void Frame(float seconds, IEnumerable<KeyCode> keys, Touch[] touches)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Input.Set(keys, touches);
			Component[] live = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray();
			MonoBehaviour[] behaviours = live.OfType<MonoBehaviour>().ToArray();
			foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started))
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b.started && b.enabled && Alive(b)))
			{
				Call(b, "Update");
			}
			foreach (MonoBehaviour b in behaviours.Where(Alive))
			{
				b.RunInvokes(Time.deltaTime);
			}
			foreach (Component c in live.Where(Alive))
			{
				(c as AudioSource)?.Advance(Time.deltaTime);
				(c as Animation)?.Advance(Time.deltaTime);
			}
			foreach (var d in destroys.ToArray())
			{
				destroys.Remove(d);
				if (d.delay - Time.deltaTime > 0)
				{
					destroys.Add((d.target, d.delay - Time.deltaTime));
				}
				else if (!d.target.destroyed)
				{
					d.target.DestroyNow();
				}
			}
		}

		static bool Alive(Component c) => !c.destroyed && c.gameObject.activeInHierarchy;

		/// <summary>
		/// Empties the scene and sets the clock and input back, as a new run would start.
		/// </summary>
		public static void Clear()
		{
			foreach (GameObject g in Objects)
			{
				g.DestroyNow();
			}
			destroys.Clear();
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Input.Set(new KeyCode[0], new Touch[0]);
		}

		/// <summary>
		/// Calls a behaviour's method by name, with the value when it takes one. An exception is
		/// logged and the frame goes on, as in the engine.
		/// </summary>
		internal static void Call(MonoBehaviour target, string name, object value = null)
		{
			(Type, string) key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out MethodInfo m))
			{
				methods[key] = m = key.Item1.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			}
			try
			{
				m?.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}

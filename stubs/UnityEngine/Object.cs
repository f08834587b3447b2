// Stand-in for the Unity engine: engine objects, game objects, copying and destruction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		/// <summary>
		/// A destroyed object compares equal to null, as in the engine.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) => !(a == b);

		public override bool Equals(object other) => other is Object o && this == o;

		public override int GetHashCode() => base.GetHashCode();

		public override string ToString() => name;

		/// <summary>
		/// Copies a game object with its children and components as "name(Clone)". The templates the
		/// scene keeps inactive stand for prefab assets, so the copy comes alive active and wakes at once.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = (GameObject)original;
			GameObject copy = source.CopyTree(null);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(true);
			return copy;
		}

		/// <summary>
		/// Takes effect at the end of the frame, or once the delay has run out on scaled time.
		/// </summary>
		public static void Destroy(Object obj, float t = 0)
		{
			if (obj != null)
			{
				Host.destroys.Add((obj, t));
			}
		}

		internal virtual void DestroyNow()
		{
			destroyed = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			Component[] found = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Array typed = Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return (Object[])typed;
		}
	}

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public string tag = "Untagged";

		public Transform transform { get; }

		public GameObject gameObject => this;

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			scene.Add(this);
		}

		public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Components wake when their object first becomes active in the hierarchy.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy)
			{
				Wake();
			}
		}

		void Wake()
		{
			foreach (Component c in components.ToArray())
			{
				c.Wake();
			}
			foreach (Transform child in transform.children.ToArray())
			{
				if (child.gameObject.activeInHierarchy)
				{
					child.gameObject.Wake();
				}
			}
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Attach(c);
			if (activeInHierarchy)
			{
				c.Wake();
			}
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public AudioSource audio => GetComponent<AudioSource>();

		public Animation animation => GetComponent<Animation>();

		public Renderer renderer => GetComponent<Renderer>();

		public Collider collider => GetComponent<Collider>();

		public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

		public static GameObject FindGameObjectWithTag(string tag) => scene.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

		/// <summary>
		/// Calls the named method, with or without the value, on every behaviour of this object.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				Host.Call(b, methodName, value);
			}
		}

		internal GameObject CopyTree(Transform parent)
		{
			GameObject copy = new GameObject(name) { tag = tag, active = parent is null ? false : active };
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			copy.transform.localScale = transform.localScale;
			foreach (Component c in components.Where(c => !(c is Transform)))
			{
				copy.Attach(c.Copy());
			}
			foreach (Transform child in transform.children)
			{
				child.gameObject.CopyTree(copy.transform);
			}
			return copy;
		}

		internal override void DestroyNow()
		{
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			transform.SetParent(null, false);
			scene.Remove(this);
			base.DestroyNow();
		}
	}
}

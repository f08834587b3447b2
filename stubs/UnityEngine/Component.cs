// Stand-in for the Unity engine: components, behaviours and the transform hierarchy.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal bool awoken;

		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		/// <summary>
		/// These shortcuts return the object's component here, whereas current Unity keeps them
		/// only as deprecated members that point to GetComponent instead.
		/// </summary>
		public AudioSource audio => gameObject.audio;

		public Animation animation => gameObject.animation;

		public Renderer renderer => gameObject.renderer;

		public Collider collider => gameObject.collider;

		internal virtual void Wake()
		{
			awoken = true;
		}

		/// <summary>
		/// A field-by-field copy, not yet on any object.
		/// </summary>
		internal virtual Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			c.awoken = false;
			return c;
		}

		internal override void DestroyNow()
		{
			gameObject.components.Remove(this);
			base.DestroyNow();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		List<Invocation> invokes = new List<Invocation>();

		internal override void Wake()
		{
			if (!awoken)
			{
				base.Wake();
				Host.Call(this, "Awake");
			}
		}

		internal override Component Copy()
		{
			MonoBehaviour b = (MonoBehaviour)base.Copy();
			b.started = false;
			b.invokes = new List<Invocation>();
			return b;
		}

		public void Invoke(string methodName, float time) => invokes.Add(new Invocation { method = methodName, left = time });

		public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add(new Invocation { method = methodName, left = time, rate = repeatRate });

		public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);

		/// <summary>
		/// Runs the invokes that fall due within this frame's scaled time.
		/// </summary>
		internal void RunInvokes(float deltaTime)
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || (i.left -= deltaTime) > 0)
				{
					continue;
				}
				if (i.rate > 0)
				{
					i.left += i.rate;
				}
				else
				{
					invokes.Remove(i);
				}
				Host.Call(this, i.method);
			}
		}

		class Invocation
		{
			public string method;
			public float left, rate;
		}
	}

	/// <summary>
	/// Position, rotation and scale relative to the parent; world values compose through the parents.
	/// </summary>
	public sealed class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		internal Transform()
		{
		}

		public Transform parent { get; private set; }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 p = position;
			Quaternion r = rotation;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.TransformPoint(localPosition);
			set => localPosition = parent is null ? value : parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parent is null ? localRotation : parent.rotation * localRotation;
			set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
		}

		public Vector3 eulerAngles
		{
			get => rotation.eulerAngles;
			set => rotation = Quaternion.Euler(value);
		}

		public Vector3 right => rotation * new Vector3(1, 0, 0);

		public Vector3 forward => rotation * Vector3.forward;

		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPosition + localRotation * new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z);
			return parent is null ? p : parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = Quaternion.Inverse(localRotation) * ((parent is null ? point : parent.InverseTransformPoint(point)) - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

		public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));

		/// <summary>
		/// Turns about a world axis through a world point, moving and turning together.
		/// </summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
	}
}

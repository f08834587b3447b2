// Stand-in for the Unity engine: what the scripts set on renderers, sprites, colliders and the camera. Nothing is drawn.
using System;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader in this stub, unlike Unity, which returns null for a shader
		/// it cannot find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;

		public Material(Shader shader)
		{
			this.shader = shader;
		}
	}

	public class Renderer : Component
	{
		Material shared;

		public Material material
		{
			// Every read returns the one material held here, unlike Unity, where reading material
			// gives the renderer its own copy of the shared material.
			get => shared ??= new Material(Shader.Find("Default"));
			set => shared = value;
		}
	}

	/// <summary>
	/// A blank picture with a name and a size in world units.
	/// </summary>
	public class Sprite : Object
	{
		public readonly float width, height;

		public Sprite(string name, float width = 1, float height = 1)
		{
			this.name = name;
			this.width = width;
			this.height = height;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		/// <summary>
		/// The world box around the sprite's corners as the transform places them.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Bounds b = new Bounds { min = transform.position, max = transform.position };
				float w = sprite == null ? 0 : sprite.width / 2, h = sprite == null ? 0 : sprite.height / 2;
				foreach (Vector3 corner in new[] { new Vector3(-w, -h, 0), new Vector3(-w, h, 0), new Vector3(w, -h, 0), new Vector3(w, h, 0) })
				{
					Vector3 p = transform.TransformPoint(corner);
					b.min = new Vector3(Math.Min(b.min.x, p.x), Math.Min(b.min.y, p.y), Math.Min(b.min.z, p.z));
					b.max = new Vector3(Math.Max(b.max.x, p.x), Math.Max(b.max.y, p.y), Math.Max(b.max.z, p.z));
				}
				return b;
			}
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public float startWidth, endWidth;

		public int positionCount => points.Length;

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetVertexCount(int count) => Array.Resize(ref points, count);

		public void SetPosition(int index, Vector3 position) => points[index] = position;

		public Vector3 GetPosition(int index) => points[index];
	}

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class ParticleSystem : Component
	{
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// An orthographic camera looking along its forward axis.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float x = (position.x / Screen.width * 2 - 1) * orthographicSize * Screen.width / Screen.height;
			float y = (position.y / Screen.height * 2 - 1) * orthographicSize;
			return transform.position + transform.rotation * new Vector3(x, y, position.z);
		}
	}

	public class CanvasGroup : Behaviour
	{
		float a = 1;

		public float alpha
		{
			get => a;
			set => a = Math.Clamp(value, 0, 1);
		}
	}
}

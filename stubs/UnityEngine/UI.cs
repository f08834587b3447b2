// Stand-in for the Unity engine: the UI pieces the scripts set. Nothing is drawn.
using System;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize = 14;
	}

	public struct SpriteState
	{
		public Sprite pressedSprite;
	}

	public class Button : Behaviour
	{
		public SpriteState spriteState;

		/// <summary>
		/// What the scene wires the click to.
		/// </summary>
		public Action onClick;
	}
}

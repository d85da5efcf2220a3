// Stand-in for the Unity engine's UI (UnityEngine.UI), not Unity's code: the values that src/ sets,
// and a button whose onClick the host sets and Host.Click runs.
using System;

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic { }

	public class RawImage : Graphic { }

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Action onClick;
	}
}

// Stand-in for Unity 4.6's UI components (UnityEngine.UI): the values are kept, nothing is drawn.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public int fontSize = 14;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Button : Behaviour { }

	public class CanvasScaler : Behaviour
	{
		public Vector2 referenceResolution;
	}
}

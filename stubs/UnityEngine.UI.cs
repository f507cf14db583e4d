// Stand-in for Unity's UI, not Unity itself: the widgets keep their values and draw nothing.
namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public float fillAmount = 1f;
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Behaviour { public string text; }
	public class Button : Behaviour { }
}

// Stand-in for Unity's UI package (UnityEngine.UI): a button that can be switched off and an image
// with a colour. Nothing is drawn; the start presses buttons by calling their methods.
namespace UnityEngine.UI {
	public class Button : Behaviour { }

	public class Image : Behaviour {
		public Color color = Color.white;
	}
}

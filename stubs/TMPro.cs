// Stand-in for TextMeshPro (TMPro): a UI text with its colour. The start prints the texts.
using UnityEngine;

namespace TMPro {
	public class TextMeshProUGUI : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}
}

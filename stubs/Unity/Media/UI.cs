// Stand-in for UnityEngine.UI (Unity's uGUI module, absent here): Graphic, MaskableGraphic, Text, Image, Toggle and Shadow
// keep their values; nothing is laid out or drawn.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public int fontSize = 14;
	}

	public class Image : MaskableGraphic { }

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class Shadow : MonoBehaviour
	{
		public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance = new Vector2(1f, -1f);
	}
}

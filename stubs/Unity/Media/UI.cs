// Stand-in for UnityEngine.UI (Unity's uGUI module, absent here): Graphic, MaskableGraphic, Text, Toggle and Shadow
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
	}

	public class Toggle : MonoBehaviour
	{
		public bool isOn;
	}

	public class Shadow : MonoBehaviour
	{
		public Vector2 effectDistance = new Vector2(1f, -1f);
	}
}

// Stand-in for UnityEngine.UI (Text, Image, Button) and the pointer click of
// UnityEngine.EventSystems. Nothing is drawn: the host prints what these hold.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour, IPointerClickHandler
	{
		public bool interactable = true;

		// What the scene's OnClick list calls; the host wires it.
		public event System.Action onClick;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (interactable && onClick != null)
				onClick();
		}
	}
}

namespace UnityEngine.EventSystems
{
	public interface IPointerClickHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public class PointerEventData
	{
	}
}

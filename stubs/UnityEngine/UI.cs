// A plain stand-in for the Unity engine's UI: the widgets keep their values; nothing is drawn.
namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
		public Material material;
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class RawImage : Graphic { }

	public class Slider : Behaviour {
		/// <summary>
		/// Changing minValue or maxValue leaves value unclamped here. Unity's Slider clamps it
		/// again.
		/// </summary>
		public float minValue, maxValue = 1;
		[SerializeField] float m_Value;
		public float value { get => m_Value; set => m_Value = Mathf.Clamp(value, minValue, maxValue); }
	}

	public class ScrollRect : Behaviour {
		public RectTransform content, viewport;
		public Vector2 normalizedPosition;
	}
}

namespace UnityEngine {
	public class RectTransform : Component {
		public Rect rect;
	}
}

namespace UnityEngine.EventSystems {
	public interface IEventSystemHandler { }
	public interface IUpdateSelectedHandler : IEventSystemHandler {
		void OnUpdateSelected(BaseEventData eventData);
	}
	public class BaseEventData {
		public GameObject selectedObject;
	}
}

// Engine stand-in (not Unity): the UI components the scripts use. They keep their values; a Button
// runs its onClick when the host clicks it. Nothing is laid out or drawn, except that a Text reports a
// preferred size from its characters.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class CanvasGroup : Component
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}

	public static class RectTransformUtility
	{
		public static Vector2 WorldToScreenPoint (Camera cam, Vector3 worldPoint)
		{
			return cam != null ? (Vector2)cam.WorldToScreenPoint(worldPoint) : (Vector2)worldPoint;
		}
	}

	public struct TextGenerationSettings
	{
		public int fontSize;
		public Vector2 generationExtents;
	}

	/// <summary>Measures text as Text does: each character half the font size wide.</summary>
	public class TextGenerator
	{
		public float GetPreferredWidth (string str, TextGenerationSettings settings)
		{
			float widest = 0;
			foreach (string line in (str ?? string.Empty).Split('\n'))
			{
				widest = Math.Max(widest, line.Length * settings.fontSize * 0.5f);
			}
			return widest;
		}
	}

	public class Canvas : Behaviour
	{
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		public void SetNativeSize () { }
	}

	/// <summary>Keeps its string; its preferred size assumes each character is half the font size wide.</summary>
	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public float lineSpacing = 1;

		public TextGenerationSettings GetGenerationSettings (Vector2 extents)
		{
			return new TextGenerationSettings { fontSize = fontSize, generationExtents = extents };
		}

		public float preferredWidth { get { return new TextGenerator().GetPreferredWidth(text, GetGenerationSettings(Vector2.zero)); } }

		float Width { get { RectTransform rt = rectTransform; return rt != null ? rt.sizeDelta.x : 100; } }

		public float preferredHeight
		{
			get
			{
				int lines = 0;
				float perLine = Math.Max(1, Width / (fontSize * 0.5f));
				foreach (string line in (text ?? string.Empty).Split('\n'))
				{
					lines += Math.Max(1, (int)Math.Ceiling(line.Length / perLine));
				}
				return lines * fontSize * lineSpacing;
			}
		}
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
		public virtual void Select () { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
		public bool IsInteractable () { return interactable && enabled; }
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>What a tap on the button does: runs onClick when it is active and interactable.</summary>
		public void Press ()
		{
			if (IsInteractable() && gameObject.activeInHierarchy)
			{
				onClick.Invoke();
			}
		}
	}

	/// <summary>A text field: the host types into it, and end of edit raises onEndEdit.</summary>
	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }
		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public Text textComponent;
		public bool isFocused { get; private set; }
		string value = string.Empty;

		public string text
		{
			get { return value; }
			set
			{
				this.value = value ?? string.Empty;
				if (textComponent != null)
				{
					textComponent.text = this.value;
				}
				onValueChanged.Invoke(this.value);
			}
		}

		public void OnPointerClick (PointerEventData eventData) { isFocused = true; }
		public override void Select () { base.Select(); isFocused = true; }
	}

	public class ScrollRect : Behaviour
	{
		public bool vertical = true;
	}

	public class LayoutElement : Behaviour
	{
		public float minHeight = -1;
	}

	public class LayoutGroup : Behaviour { }

	public class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		public float spacing;
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData (EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData (EventSystem eventSystem) : base(eventSystem) { }
	}

	public enum EventTriggerType { PointerDown, PointerUp }

	/// <summary>Runs the callbacks of its entries for the pointer events that the host sends it.</summary>
	public class EventTrigger : MonoBehaviour
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		public void OnPointerDown (PointerEventData eventData) { Run(EventTriggerType.PointerDown, eventData); }
		public void OnPointerUp (PointerEventData eventData) { Run(EventTriggerType.PointerUp, eventData); }

		void Run (EventTriggerType type, BaseEventData eventData)
		{
			foreach (Entry entry in triggers)
			{
				if (entry.eventID == type)
				{
					entry.callback.Invoke(eventData);
				}
			}
		}
	}

	/// <summary>The current UI event system: the selected object, and whether the pointer is over UI (set by the host).</summary>
	public class EventSystem : Behaviour
	{
		static EventSystem fallback;
		public static EventSystem current
		{
			get
			{
				EventSystem found = FindObjectOfType<EventSystem>();
				if (found != null)
				{
					return found;
				}
				if (!fallback)
				{
					GameObject go = new GameObject("EventSystem");
					DontDestroyOnLoad(go);
					fallback = go.AddComponent<EventSystem>();
				}
				return fallback;
			}
		}

		public static bool pointerOverUI;

		public GameObject currentSelectedGameObject { get; private set; }

		public bool IsPointerOverGameObject () { return pointerOverUI; }
		public void SetSelectedGameObject (GameObject selected) { currentSelectedGameObject = selected; }
		public void SetSelectedGameObject (GameObject selected, BaseEventData pointer) { currentSelectedGameObject = selected; }
	}
}

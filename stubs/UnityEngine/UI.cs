// Stand-in for the Unity engine's UI, events and event system (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems), as plain state; UnityEngine.AI is imported by the scripts and unused.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

	/// <summary>Listeners set in the scene (persistent, each with its call state) and added in code.</summary>
	public abstract class UnityEventBase
	{
		protected List<Delegate> persistent = new List<Delegate>();
		protected List<UnityEventCallState> states = new List<UnityEventCallState>();
		protected List<Delegate> runtime = new List<Delegate>();

		public void SetPersistentListenerState(int index, UnityEventCallState state) { states[index] = state; }

		public void RemoveAllListeners() { runtime.Clear(); }

		internal UnityEventBase Copy()
		{
			UnityEventBase copy = (UnityEventBase)MemberwiseClone();
			copy.persistent = new List<Delegate>(persistent);
			copy.states = new List<UnityEventCallState>(states);
			copy.runtime = new List<Delegate>(runtime);
			return copy;
		}

		protected IEnumerable<Delegate> Calls()
		{
			return persistent.Where((d, i) => states[i] != UnityEventCallState.Off).Concat(runtime).ToArray();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { runtime.Add(call); }
		public void AddPersistentListener(UnityAction call) { persistent.Add(call); states.Add(UnityEventCallState.RuntimeOnly); }
		public void Invoke() { foreach (UnityAction call in Calls()) call(); }
	}

	/// <summary>
	/// Unlike Unity's UnityEvent&lt;T0&gt;, this stub has no Invoke or RemoveListener, so listeners
	/// added here are never called.
	/// </summary>
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public int pixelDragThreshold = 10;
	}

	/// <summary>
	/// Unity's PointerEventData constructor takes an EventSystem; this stub has a parameterless one
	/// and carries only the dragging flag.
	/// </summary>
	public class PointerEventData
	{
		public bool dragging;
	}

	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

namespace UnityEngine.AI
{
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Font font;
		public TextAnchor alignment;
		public Color color = Color.white;

		public override string Describe()
		{
			return "Text \"" + text.Replace(Environment.NewLine, "\\n") + "\"" + (alignment == TextAnchor.UpperRight ? " right-aligned" : string.Empty)
				+ (font != null ? " font=" + font.name : string.Empty) + (color != Color.white ? " " + color : string.Empty);
		}
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override string Describe()
		{
			return "Image " + (sprite != null ? sprite.name : "none") + (color != Color.white ? " " + color : string.Empty) + (enabled ? string.Empty : " disabled");
		}
	}

	public class Button : Behaviour
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public bool interactable = true;

		/// <summary>
		/// Unity's Selectable.image returns the target graphic as an Image; this stub returns the
		/// Image on the same object instead.
		/// </summary>
		public Image image { get { return GetComponent<Image>(); } }

		public override string Describe() { return interactable ? "Button" : "Button not interactable"; }
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// Setting value here neither clamps it to a range nor raises an event, unlike Unity's
		/// Slider and Scrollbar.
		/// </summary>
		public float value;
		public override string Describe() { return "Slider " + value.ToString("F2"); }
	}

	public class Scrollbar : Behaviour
	{
		public float value;
	}

	public class ScrollRect : Behaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		public Scrollbar horizontalScrollbar;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
	}

	public class RectOffset
	{
		public int left;
	}

	public class HorizontalLayoutGroup : Behaviour
	{
		public float spacing;
		public RectOffset padding = new RectOffset();
	}
}

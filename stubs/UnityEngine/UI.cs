// Stands in for the Unity engine's UI components (UnityEngine.UI) and Canvas.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public Camera worldCamera;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	// Events are not serialized fields, so a clone starts without the original's runtime listeners, as in Unity.
	public class Button : MonoBehaviour
	{
		public class ButtonClickedEvent : UnityEvent { }
		ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
	}

	public class Toggle : MonoBehaviour
	{
		public class ToggleEvent : UnityEvent<bool> { }
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;
		/// <summary>
		/// No onValueChanged property exposes this event, so nothing can listen; Unity's Toggle has
		/// one.
		/// </summary>
		ToggleEvent m_OnValueChanged = new ToggleEvent();

		public ToggleGroup group {
			get { return m_Group; }
			set { if (m_Group != null) m_Group.toggles.Remove(this); m_Group = value; Register(); if (m_IsOn && m_Group != null) m_Group.NotifyToggleOn(this); }
		}

		public bool isOn {
			get { return m_IsOn; }
			set {
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && m_Group != null) m_Group.NotifyToggleOn(this);
				m_OnValueChanged.Invoke(value);
			}
		}

		void Register() { if (m_Group != null && !m_Group.toggles.Contains(this)) m_Group.toggles.Add(this); }
		protected virtual void OnEnable() { Register(); }
		protected virtual void OnDisable() { if (m_Group != null) m_Group.toggles.Remove(this); }
	}

	public class ToggleGroup : MonoBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();

		internal void NotifyToggleOn(Toggle on)
		{
			foreach (var t in toggles.ToArray())
				if (t != on && t != null) t.isOn = false;
		}

		public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t != null && t.isOn); }
	}

	public class InputField : MonoBehaviour
	{
		public class SubmitEvent : UnityEvent<string> { }
		public string text = "";
		SubmitEvent m_OnEndEdit = new SubmitEvent();
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
	}

	public class ScrollRect : MonoBehaviour
	{
		/// <summary>
		/// A plain stored value here; in Unity, setting it scrolls the content.
		/// </summary>
		public float verticalNormalizedPosition;
	}

	public class LayoutElement : MonoBehaviour
	{
		public float preferredHeight = -1f;
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
		public Constraint constraint;
	}

	public static class LayoutUtility
	{
		public static float GetPreferredHeight(RectTransform rect)
		{
			var e = rect.GetComponent<LayoutElement>();
			// Only a LayoutElement's preferredHeight counts here, otherwise the rect's height;
			// Unity asks every layout component, such as Text and layout groups.
			return e != null && e.preferredHeight >= 0 ? e.preferredHeight : rect.rect.height;
		}
	}
}

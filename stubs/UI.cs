// Stand-in for Unity's UI (UnityEngine.UI Text, Button, ColorBlock) and UnityEngine.Events. Plain: it keeps
// what is set; a click is the host calling onClick.Invoke().
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) => listeners.Add(a);
		public void Invoke() { foreach (var a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text;
		public int fontSize = 14;
	}

	public struct ColorBlock
	{
		public Color normalColor, disabledColor;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public ColorBlock colors;
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}

// Stand-in for Unity's UI, events and pointer interfaces (UnityEngine.UI, UnityEngine.Events,
// UnityEngine.EventSystems, and the editor's UnityEventTools that wires a scene's buttons), not
// Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Image : Component
	{
		public Color color = new Color(1, 1, 1);
	}

	public class Button : Component
	{
		public UnityEvent onClick = new UnityEvent();
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>
	/// A call saved with the scene: Instantiate points its target at the copy.
	/// </summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public int argument;
	}

	[Serializable]
	public class UnityEvent
	{
		public PersistentCall[] persistentCalls = new PersistentCall[0];
		readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			_listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (PersistentCall call in persistentCalls)
			{
				call.target.GetType().GetMethod(call.methodName).Invoke(call.target, new object[] { call.argument });
			}
			foreach (UnityAction listener in _listeners.ToArray())
			{
				listener();
			}
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
	}

	public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }
}

namespace UnityEditor.Events
{
	public static class UnityEventTools
	{
		/// <summary>
		/// Saves a call of a public method on a scene object with a fixed int argument.
		/// </summary>
		public static void AddIntPersistentListener(UnityEvent unityEvent, UnityAction<int> call, int argument)
		{
			var calls = new List<PersistentCall>(unityEvent.persistentCalls);
			calls.Add(new PersistentCall { target = (UnityEngine.Object)call.Target, methodName = call.Method.Name, argument = argument });
			unityEvent.persistentCalls = calls.ToArray();
		}
	}
}

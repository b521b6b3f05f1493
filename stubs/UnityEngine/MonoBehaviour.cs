// Stand-in for the engine's MonoBehaviour (UnityEngine): lifecycle state, Invoke, coroutines, yield types, field/menu attributes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, isOn, started;

		// brings the script's messages in line with its object's state (Awake, OnEnable, OnDisable)
		internal void Sync ()
		{
			if (destroyed || !gameObject.live || Host.Building)
				return;
			if (!awoken && gameObject.activeInHierarchy) {
				awoken = true;
				Host.Send (this, "Awake");
			}
			bool want = !destroyed && enabled && gameObject.activeInHierarchy;
			if (want && !isOn) {
				isOn = true;
				Host.Send (this, "OnEnable");
			} else if (!want && isOn) {
				isOn = false;
				Host.Send (this, "OnDisable");
			}
			if (!gameObject.activeInHierarchy)
				Host.StopCoroutines (this);
		}

		public void Invoke (string methodName, float time) => Host.AddInvoke (this, methodName, time, -1f);
		public void InvokeRepeating (string methodName, float time, float repeatRate) => Host.AddInvoke (this, methodName, time, repeatRate);
		public void CancelInvoke () => Host.CancelInvoke (this);

		public Coroutine StartCoroutine (IEnumerator routine) => Host.StartCoroutine (this, routine);
		public Coroutine StartCoroutine (string methodName)
		{
			var m = Host.FindMethod (GetType (), methodName, 0);
			if (m == null || !typeof (IEnumerator).IsAssignableFrom (m.ReturnType)) {
				Debug.LogError ("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Host.StartCoroutine (this, (IEnumerator)m.Invoke (this, null));
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object waitingOn;   // what the last yield returned
		internal int yieldFrame;
		internal bool done;
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage (AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute
	{
		/// <summary>
		/// The item name is dropped here, while Unity's ContextMenu keeps it in its menuItem field.
		/// </summary>
		public ContextMenu (string itemName) { }
	}
}

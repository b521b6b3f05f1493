// Stand-in for the engine's events (UnityEngine.Events): UnityAction and UnityEvent listener lists.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public abstract class UnityEventBase
	{
		// a copy whose listeners went through remap (Instantiate points them at the copied scripts)
		internal abstract UnityEventBase CloneWith (Func<Delegate, Delegate> remap);
	}

	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> calls = new List<UnityAction> ();
		public void AddListener (UnityAction call) => calls.Add (call);
		public void RemoveListener (UnityAction call) => calls.Remove (call);
		public void RemoveAllListeners () => calls.Clear ();
		public void Invoke ()
		{
			foreach (var call in calls.ToArray ())
				call ();
		}
		internal override UnityEventBase CloneWith (Func<Delegate, Delegate> remap)
		{
			var copy = (UnityEvent)Activator.CreateInstance (GetType (), true);
			foreach (var call in calls)
				copy.calls.Add ((UnityAction)remap (call));
			return copy;
		}
	}
}

// A stand-in for Unity's API: only what the game calls, doing the real work in a console.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		private readonly List<UnityAction> Listeners = new List<UnityAction>();

		public void AddListener (UnityAction call) => Listeners.Add(call);
		public void RemoveAllListeners () => Listeners.Clear();

		public void Invoke ()
		{
			foreach (UnityAction call in Listeners.ToArray())
			{
				call();
			}
		}
	}
}

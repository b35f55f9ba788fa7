/*
 * Keeps one-shot handlers keyed by an integer sequence number. Handlers added for the same
 * sequence pile up in a list. Calling that sequence takes the whole list out before invoking each
 * handler with the given arguments, so each registration runs at most once.
 */
using System;
using System.Collections.Generic;

namespace GameAnvil.Network
{
	internal class InstantListener
	{
		private readonly Dictionary<int, List<Delegate>> instantListener = new Dictionary<int, List<Delegate>>();

		public void AddInstantHandler(int seq, Delegate action)
		{
			if (action == null)
			{
				return;
			}
			if (!instantListener.ContainsKey(seq))
			{
				instantListener.Add(seq, new List<Delegate>());
			}
			instantListener[seq].Add(action);
		}

		public bool ContainsInstantListeners(int seq)
		{
			return instantListener.ContainsKey(seq);
		}

		public Delegate[] RemoveInstantListeners(int seq)
		{
			Delegate[] list = GetInstantListener(seq);
			if (list != null)
			{
				instantListener.Remove(seq);
			}
			return list;
		}

		public void CallInstantListener(int seqNo, params object[] args)
		{
			// The list is removed before the loop, so a handler that registers again for the same
			// sequence is kept for a later call instead of running in this one.
			Delegate[] list = RemoveInstantListeners(seqNo);
			if (list != null)
			{
				foreach (var action in list)
				{
					// DynamicInvoke needs args to match the delegate's parameters. If one throws,
					// the handlers after it are not run, and the list is already gone.
					action.DynamicInvoke(args);
				}
			}
		}

		private Delegate[] GetInstantListener(int seq)
		{
			if (instantListener.ContainsKey(seq))
			{
				return instantListener[seq].ToArray();
			}
			return null;
		}
	}
}

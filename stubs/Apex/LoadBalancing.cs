// Stand-in for Apex Path (Apex.LoadBalancing.LoadBalancer): a queue of deferred work (path answers) run on the next frame.
using System;
using System.Collections.Generic;

namespace Apex.LoadBalancing
{
	public static class LoadBalancer
	{
		private static readonly List<Action> pending = new List<Action>();

		/// <summary>
		/// Queues work to be run by the next RunPending call (steering components call it each frame).
		/// </summary>
		internal static void Defer(Action work)
		{
			if (work != null)
				pending.Add(work);
		}

		internal static void RunPending()
		{
			if (pending.Count == 0)
				return;

			var batch = pending.ToArray();
			pending.Clear();
			foreach (var work in batch)
			{
				work();
			}
		}

		/// <summary>
		/// Drops all queued work.
		/// </summary>
		public static void Dispose()
		{
			pending.Clear();
		}
	}
}

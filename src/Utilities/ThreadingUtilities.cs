using System;
using System.Threading;

namespace Utilities
{
	public static class ThreadingUtilities
	{
		/// <summary>
		/// Runs work on a worker thread, then onComplete on that thread, or onError (when given) if
		/// work throws.
		/// </summary>
		public static void Run(Action work, Action onComplete, Action<Exception> onError)
		{
			ThreadPool.QueueUserWorkItem(_ =>
			{
				try
				{
					work();
				}
				catch (Exception e)
				{
					if (onError != null)
					{
						onError(e);
					}
					return;
				}
				if (onComplete != null)
				{
					onComplete();
				}
			});
		}
	}
}

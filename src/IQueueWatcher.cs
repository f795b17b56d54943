using System;

namespace Talnonex.AccuMark.Batch
{
	/// <summary>
	/// This interface checks for an event, such as a file listed in
	/// a queue folder, and calls the QueueChanged event for the QueuePresenter
	/// to process.
	/// </summary>
	public interface IQueueWatcher
	{
		/// <summary>
		/// This event is called by the queue watcher when it detects an
		/// event, such as a file in a queue folder that needs to be
		/// processed.
		/// </summary>
		event EventHandler QueueChanged;

		/// <summary>
		/// When this method is called, the queue watcher starts running.
		/// This interface does not specify when the method is called, but
		/// you can assume that in the main, this method is called in the
		/// Application.Startup handler.
		/// </summary>
		void BeginWatching();

		/// <summary>
		/// When this method is called, the queue watcher stops the endless
		/// wait for an event. This interface does not specify when the
		/// method is called, but you can assume that in the main, this
		/// method is called in the Application.Exit handler.
		/// </summary>
		void EndWatching();
	}
}

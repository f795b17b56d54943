/*
 * Keeps an in-memory list of jobs in priority order and mirrors it through an IQueueSource. Adding
 * jobs sorts the list and writes the whole list back. When the IQueueWatcher reports a change, the
 * list is reloaded from the source and QueueChanged is raised.
 */
using System;
using System.Collections.Generic;

namespace Talnonex.AccuMark.Batch
{
   public class BatchQueue
   {
      #region Event System
      public event EventHandler QueueChanged;
      #endregion
      #region Constructor
      /// <summary>
      /// The watcher is used at once, so it must not be null. The source is used only when the
      /// queue is read or written.
      /// </summary>
      public BatchQueue(IQueueWatcher watcher, IQueueSource source)
      {
         m_Watcher = watcher;
         m_Source = source;
         m_Jobs = new List<BatchJob>();
         m_Watcher.BeginWatching();
         m_Watcher.QueueChanged += OnWatcherQueueChanged;
      }
      #endregion
      #region Methods
      public void AddJob(BatchJob job)
      {
         m_Jobs.Add(job);
         // Sorting before writing means the source always receives the list in priority order.
         Sort();
         WriteQueue();
      }
      public void AddRange(IEnumerable<BatchJob> jobs)
      {
         m_Jobs.AddRange(jobs);
         Sort();
         WriteQueue();
      }
      public void WriteQueue()
      {
         m_Source.Write(m_Jobs);
      }
      /// <summary>
      /// Replaces the current contents rather than merging with them. If the source returns null,
      /// the queue is left empty. Nothing is written back.
      /// </summary>
      public void ReadQueue()
      {
         m_Jobs.Clear();
         IList<BatchJob> readJobs = m_Source.Read();
         if (readJobs != null)
         {
            m_Jobs.AddRange(readJobs);
         }
         Sort();
      }
      public void Sort()
      {
         m_Jobs.Sort(new BatchJobComparer());
      }
      #endregion
      #region Properties
      public int Count
      {
         get { return m_Jobs.Count; }
      }

      /// <summary>
      /// Returns the live list. Changes made through it are not sorted or saved until Sort or
      /// WriteQueue is called.
      /// </summary>
      public List<BatchJob> Items { get { return m_Jobs; } }
      #endregion
      #region private implementation
      private IQueueSource m_Source;
      private IQueueWatcher m_Watcher;
      private List<BatchJob> m_Jobs;
      /// <summary>
      /// The queue is reloaded before the event is raised, so QueueChanged handlers see the
      /// refreshed list.
      /// </summary>
      private void OnWatcherQueueChanged(object sender, EventArgs e)
      {
         ReadQueue();
         if (this.QueueChanged != null)
         {
            this.QueueChanged(this, EventArgs.Empty);
         }
      }
      #endregion
   }
}

/*
 * Holds the settings of one batch job, such as marker, order, batch table name, plot and cut flags
 * and end-loss options, and tells listeners when its status or priority changes. Priority is kept
 * between 1 and 9, and BatchJobComparer sorts lower numbers first, so Rush moves a job one step
 * toward the front. Process, Pause and Stop only set Status, so they have an effect elsewhere only
 * through StatusChanged handlers. Both events fire only when the stored value actually changes.
 */
using Talnonex.AccuMark;
using System;
using System.Diagnostics;

namespace Talnonex.AccuMark.Batch
{
   public class BatchJob
   {
      #region Event System
      /// <summary>
      /// Raised by the Status setter only after a different value is stored. The sender is the job
      /// and the arguments are empty.
      /// </summary>
      public event EventHandler StatusChanged;

      /// <summary>
      /// Raised by the Priority setter only after a valid, different value is stored. Rush raises
      /// it too, because it goes through that setter.
      /// </summary>
      public event EventHandler PriorityChanged;
      #endregion
      #region Properties
      public double EndLoss
      {
         get { return m_EndLoss; }
         set { m_EndLoss = value; }
      }

      public bool PlotEndLossAtStart
      {
         get { return m_PlotEndLossAtStart; }
         set { m_PlotEndLossAtStart = value; }
      }

      public bool PlotEndLossAtEnd
      {
         get { return m_PlotEndLossAtEnd; }
         set { m_PlotEndLossAtEnd = value; }
      }

      public double Number
      {
         get { return m_Number; }
         set { m_Number = value; }
      }
      public bool Plot
      {
         get { return m_Plot; }
         set { m_Plot = value; }
      }
      public bool Cut
      {
         get { return m_Cut; }
         set { m_Cut = value; }
      }
      public string BatchTable
      {
         get { return m_BatchTable; }
         set { m_BatchTable = value; }
      }
      public string Order
      {
         get { return m_Order; }
         set { m_Order = value; }
      }
      public string Marker
      {
         get { return m_Marker; }
         set { m_Marker = value; }
      }
      public MarkerMethod Method
      {
         get { return m_Method; }
         set { m_Method = value; }
      }
      /// <summary>
      /// Accepts 1 to 9 inclusive. A value such as 0 or 10 throws ArgumentException before anything
      /// is stored, so the old value stays and no event fires. Assigning the current value again
      /// does nothing.
      /// </summary>
      public int Priority
      {
         get { return m_Priority; }
         set
         {
            if (value > 9 || value < 1)
            {
               throw new ArgumentException();
            }
            if (m_Priority != value)
            {
               m_Priority = value;
               // The null check lets a job with no subscribers be changed without error.
               if (PriorityChanged != null)
               {
                  PriorityChanged(this, EventArgs.Empty);
               }
            }
         }
      }
      public string Cutfile
      {
         get { return m_Cutfile; }
         set { m_Cutfile = value; }
      }
      public string OrderNum
      {
         get { return m_OrderNum; }
         set { m_OrderNum = value; }
      }
      public string PlotName
      {
         get { return m_PlotName; }
         set { m_PlotName = value; }
      }
      /// <summary>
      /// Assigning the current status is ignored, so calling Pause twice raises StatusChanged only
      /// once.
      /// </summary>
      public BatchStatus Status
      {
         get { return m_Status; }
         set
         {
            if (m_Status != value)
            {
               m_Status = value;
               if (StatusChanged != null)
               {
                  StatusChanged(this, EventArgs.Empty);
               }
            }
         }
      }
      public string StorageArea
      {
         get { return m_StorageArea; }
         set { m_StorageArea = value; }
      }

      #endregion

      #region Methods
      /// <summary>
      /// Only marks the job Queued. Nothing runs here apart from the status change and its event.
      /// </summary>
      public void Process()
      {
         this.Status = BatchStatus.Queued;
      }
      public void Pause()
      {
         this.Status = BatchStatus.Paused;
      }
      /// <summary>
      /// Moves the priority one step toward 1 through IncrementPriority. For example, 5 becomes 4
      /// and PriorityChanged fires, while 1 stays 1 and no event fires.
      /// </summary>
      public void Rush()
      {
         IncrementPriority();
      }
      public void Stop()
      {
         this.Status = BatchStatus.Stopped;
      }
      #endregion

      #region private implementation

      /// <summary>
      /// The backing fields are hidden from the debugger's display, so each value shows once, under
      /// its property.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_Plot;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_Cut;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_Number;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_BatchTable;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_Order;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_Marker;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private MarkerMethod m_Method;
      /// <summary>
      /// Starts at 0, which is outside the setter's 1–9 range, and stays there until Priority is
      /// assigned.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int m_Priority;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_Cutfile;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_OrderNum;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_PlotName;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private BatchStatus m_Status;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_StorageArea;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_EndLoss;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_PlotEndLossAtStart;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_PlotEndLossAtEnd;
      /// <summary>
      /// Goes through the Priority property rather than the field, so both the range check and
      /// PriorityChanged apply. The priority &gt; 1 guard keeps the result at 1 or above, and a job
      /// still at the default 0 is left unchanged.
      /// </summary>
      private void IncrementPriority()
      {
         int priority = Priority;
         if (priority > 1)
         {
            Priority = priority - 1;
         }
      }
      #endregion
   }
}

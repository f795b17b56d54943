/*
 * Holds the settings of one batch table: device and storage area, marker method, plot and cut
 * outputs, annotation, plot and cutter names, nesting limits, and free-form parameter strings.
 * Only three setters check their input: Priority must be 1 to 9, and Quantity and TimeLimit must
 * not be negative. Every other property stores whatever it is given. Unlike BatchJob, the class
 * raises no events, so changes are not reported to anyone.
 */
using Talnonex.AccuMark;
using System;
using System.Diagnostics;

namespace Talnonex.AccuMark.Batch
{
   public class BatchTable
   {
      #region Properties
      /// <summary>
      /// BatchTableFactory copies this from the view's storage area. It is stored apart from
      /// StorageArea, so reassigning either one does not update the other.
      /// </summary>
      public string Device
      {
         get { return m_Device; }
         set { m_Device = value; }
      }
      /// <summary>
      /// Like Device, this is taken from StorageArea.Name when the table is created and is not
      /// refreshed if StorageArea is later reassigned.
      /// </summary>
      public string StorageAreaName
      {
         get { return m_StorageAreaName; }
         set { m_StorageAreaName = value; }
      }
      public StorageArea StorageArea
      {
         get { return m_StorageArea; }
         set { m_StorageArea = value; }
      }
      public MarkerMethod Method
      {
         get { return m_Method; }
         set { m_Method = value; }
      }
      /// <summary>
      /// Uses the same 1–9 range as BatchJob.Priority, and a value outside it throws and leaves the
      /// old value in place. There is no event, and a new table holds 0 until this is set.
      /// </summary>
      public int Priority
      {
         get { return m_Priority; }
         set
         {
            // The exception carries no message or parameter name, so callers only learn that some
            // value was out of range.
            if (value < 1 || value > 9) throw new ArgumentException();
            m_Priority = value;
         }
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
      public string QueueName
      {
         get { return m_QueueName; }
         set { m_QueueName = value; }
      }
      /// <summary>
      /// Zero is accepted and only negative numbers throw. For example, -1 raises ArgumentException
      /// and 0 is stored.
      /// </summary>
      public int Quantity
      {
         get { return m_Quantity; }
         set
         {
            if (value < 0) throw new ArgumentException();
            m_Quantity = value;
         }
      }
      public double CharacterSize
      {
         get { return m_CharacterSize; }
         set { m_CharacterSize = value; }
      }
      public bool GroupPlots
      {
         get { return m_GroupPlots; }
         set { m_GroupPlots = value; }
      }
      public string Annotation
      {
         get { return m_Annotation; }
         set { m_Annotation = value; }
      }
      public string MarkerPlot
      {
         get { return m_MarkerPlot; }
         set { m_MarkerPlot = value; }
      }
      public string Cutter
      {
         get { return m_Cutter; }
         set { m_Cutter = value; }
      }
      /// <summary>
      /// BatchTableFactory fills Annotation1, MarkerPlot1 and Cutter1 from the same view values as
      /// Annotation, MarkerPlot and Cutter. Each pair starts equal but is stored separately, so
      /// changing one does not change the other.
      /// </summary>
      public string Annotation1
      {
         get { return m_Annotation1; }
         set { m_Annotation1 = value; }
      }
      public string MarkerPlot1
      {
         get { return m_MarkerPlot1; }
         set { m_MarkerPlot1 = value; }
      }
      public string Cutter1
      {
         get { return m_Cutter1; }
         set { m_Cutter1 = value; }
      }
      public BatchOptions Options
      {
         get { return m_Options; }
         set { m_Options = value; }
      }
      public string ExportFolder
      {
         get { return m_ExportFolder; }
         set { m_ExportFolder = value; }
      }
      public PlacementStrategy Placement
      {
         get { return m_Placement; }
         set { m_Placement = value; }
      }
      public PieceOptions PieceOptions
      {
         get { return m_PieceOptions; }
         set { m_PieceOptions = value; }
      }
      /// <summary>
      /// Negative values throw, while 0 and any positive value, fractions included, are stored. NaN
      /// passes the check because any comparison with NaN is false.
      /// </summary>
      public double TimeLimit
      {
         get { return m_TimeLimit; }
         set
         {
            if (value < 0) throw new ArgumentException();
            m_TimeLimit = value;
         }
      }
      public TimeIntervals TimeInterval
      {
         get { return m_TimeInterval; }
         set { m_TimeInterval = value; }
      }
      /// <summary>
      /// Unlike TimeLimit, this value is not range-checked, so a negative number is stored as
      /// given.
      /// </summary>
      public double MinutesToPack
      {
         get { return m_MinutesToPack; }
         set { m_MinutesToPack = value; }
      }
      public bool Stacking
      {
         get { return m_Stacking; }
         set { m_Stacking = value; }
      }
      /// <summary>
      /// This is stored whether or not Stacking is set. The class does not tie the two together.
      /// </summary>
      public double StackingEdit
      {
         get { return m_StackingEdit; }
         set { m_StackingEdit = value; }
      }
      public bool Group
      {
         get { return m_Group; }
         set { m_Group = value; }
      }
      /// <summary>
      /// Like StackingEdit, this is kept independently of its flag, Group.
      /// </summary>
      public double GroupEdit
      {
         get { return m_GroupEdit; }
         set { m_GroupEdit = value; }
      }
      public double MinFabricCost
      {
         get { return m_MinFabricCost; }
         set { m_MinFabricCost = value; }
      }
      /// <summary>
      /// Not validated, and it defaults to 0 until assigned.
      /// </summary>
      public int TableVersion
      {
         get { return m_TableVersion; }
         set { m_TableVersion = value; }
      }
      /// <summary>
      /// Kept as an opaque string. Nothing in the class parses it or checks its format, and the
      /// same holds for AccuMarkParams.
      /// </summary>
      public string AccuNestParams
      {
         get { return m_AccuNestParams; }
         set { m_AccuNestParams = value; }
      }
      public string AccuMarkParams
      {
         get { return m_AccuMarkParams; }
         set { m_AccuMarkParams = value; }
      }
      #endregion

      /// <summary>
      /// As in BatchJob, the backing fields are hidden from the debugger so each value appears only
      /// once, under its property.
      /// </summary>
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_Device;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_StorageAreaName;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private StorageArea m_StorageArea;
     
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private MarkerMethod m_Method;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int m_Priority;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_Plot;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_Cut;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_QueueName;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int m_Quantity;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_CharacterSize;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_GroupPlots;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_Annotation;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_MarkerPlot;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_Cutter;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_Annotation1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_MarkerPlot1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_Cutter1;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private BatchOptions m_Options;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_ExportFolder;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private PlacementStrategy m_Placement;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private PieceOptions m_PieceOptions;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_TimeLimit;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private TimeIntervals m_TimeInterval;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_MinutesToPack;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_Stacking;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_StackingEdit;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool m_Group;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_GroupEdit;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private double m_MinFabricCost;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int m_TableVersion;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_AccuNestParams;
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private string m_AccuMarkParams;
   }
}

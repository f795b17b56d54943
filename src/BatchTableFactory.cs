namespace Talnonex.AccuMark.Batch
{
   /// <summary>
   /// Builds tables from the values entered in the view, and loads or saves named tables through
   /// the source.
   /// </summary>
   public class BatchTableFactory
   {
      #region Constructor
      public BatchTableFactory(IBatchTableView view, IBatchTableSource source)
      {
         m_View = view;
         m_Source = source;
      }
      #endregion
      #region Methods
      public BatchTable CreateNewBatchTable()
      {
         // Properties are assigned in the listed order. If the view's Priority, Quantity or
         // TimeLimit is out of range, the setter throws and no table is returned. The storage
         // area's device and name, which Write saves, come after those checks.
         return new BatchTable()
         {
            Annotation = m_View.Annotation,
            Annotation1 = m_View.Annotation,
            CharacterSize = m_View.CharacterSize,
            Cut = m_View.Cut,
            Cutter = m_View.Cutter,
            Cutter1 = m_View.Cutter,
            ExportFolder = m_View.ExportFolder,
            GroupPlots = m_View.GroupPlots,
            MarkerPlot = m_View.MarkerPlot,
            MarkerPlot1 = m_View.MarkerPlot,
            Method = m_View.Method,
            MinutesToPack = m_View.MinutesToPack,
            Options = m_View.Options,
            PieceOptions = m_View.PieceOptions,
            Placement = m_View.Placement,
            Plot = m_View.Plot,
            Priority = m_View.Priority,
            Quantity = m_View.Quantity,
            QueueName = m_View.QueueName,
            StorageArea = m_View.StorageArea,
            TimeInterval = m_View.TimeInterval,
            TimeLimit = m_View.TimeLimit,
            Device = m_View.StorageArea.Device,
            StorageAreaName = m_View.StorageArea.Name,
         };
      }
      /// <summary>
      /// Returns whatever the source returns for the name. No check or defaulting is done here.
      /// </summary>
      public BatchTable Load(string name)
      {
         return m_Source.Read(name);
      }
      public void Save(string name, BatchTable batchTable)
      {
         m_Source.Write(name, batchTable);
      }
      #endregion
      #region private implementation
      private IBatchTableView m_View;
      private IBatchTableSource m_Source;
      #endregion
   }
}

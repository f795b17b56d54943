using System.Collections.Specialized;

namespace Talnonex.AccuMark.Batch
{
    /// <summary>
    /// The source of the AccuMark Information
    /// </summary>
    public interface IBatchTableSource
    {
        /// <summary>
        /// Read a batch table description out of the batch-table storage
        /// </summary>
        /// <param name="name">The name of the batch table to read</param>
        /// <returns>The batch table</returns>
        BatchTable Read(string name);

        /// <summary>
        /// Write a batch table file out
        /// </summary>
        /// <param name="name">The name of the batch table to write</param>
        /// <param name="batchTable">The batch table</param>
        void Write(string name, BatchTable batchTable);

        /// <summary>
        /// Get a list of the names of all of the available batch tables
        /// </summary>
        /// <returns>The names of the batch tables</returns>
        StringCollection GetList();
    }
}

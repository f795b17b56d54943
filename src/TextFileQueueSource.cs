using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

namespace Talnonex.AccuMark.Batch
{
    /// <summary>
    /// Implements the old text file queue structure
    /// </summary>
    public class TextFileQueueSource : IQueueWatcher, IQueueSource
    {
        #region Constructor ---------------------------------------------------

        /// <summary>
        /// Create a new instance of the queue source to watch the queue for changes
        /// </summary>
        public TextFileQueueSource()
        {
            // Constructing the watcher throws if the queue folder does not exist; events start
            // only after BeginWatching.
            m_Watcher = new FileSystemWatcher(m_QueuePath);
            m_Watcher.Filter = m_QueueFile;
            m_Watcher.IncludeSubdirectories = false;
            m_Watcher.Changed += new FileSystemEventHandler(OnWatcherChanged);
        }

        #endregion

        #region Events & Handlers ---------------------------------------------

        private void OnWatcherChanged(object sender, FileSystemEventArgs e)
        {
            EventHandler handler = QueueChanged;
            if (handler != null)
            {
                // Raised on the watcher's thread, once for each change notification, so one save
                // can fire several times.
                handler(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Fields --------------------------------------------------------

        private FileSystemWatcher m_Watcher;

        #endregion

        #region Methods -------------------------------------------------------

        /// <summary>
        /// Read the header oft he queue file
        /// </summary>
        /// <param name="reader">The BinaryReader pointing at the start
        /// of the file</param>
        /// <returns>The read header record</returns>
        private QueueHeader ReadHeader(BinaryReader reader)
        {
            QueueHeader header;

            // Seven 32-bit integers make a 28-byte header. The struct fields are long but are
            // filled from Int32 reads.
            header.lockStatus = reader.ReadInt32();
            header.numberOfRecords = reader.ReadInt32();
            header.numberOfDeletedRecords = reader.ReadInt32();
            header.circularPointer = reader.ReadInt32();
            header.refreshFlag = reader.ReadInt32();
            header.quit = reader.ReadInt32();
            header.jobNumber = reader.ReadInt32();

            return header;
        }

        /// <summary>
        /// Read a queue record
        /// </summary>
        /// <param name="reader">A binary reader which is pointing at
        /// the start of a queue record</param>
        /// <returns>The native batch job record read from a queue record</returns>
        private BatchJob ReadJob(BinaryReader reader)
        {
            // Each record is 4 + 512 characters + 4 bytes. The reader decodes in the ANSI code page,
            // one byte per character, as Write encodes.
            QueueRecord record;

            record.priority = reader.ReadInt32();
            record.queueName = new string(reader.ReadChars(9));
            record.u_Name = new string(reader.ReadChars(9));
            record.p_Name = new string(reader.ReadChars(9));
            record.table = new string(reader.ReadChars(256));
            record.order = new string(reader.ReadChars(21));
            record.marker = new string(reader.ReadChars(21));
            record.state = new string(reader.ReadChars(2));
            record.approve = new string(reader.ReadChars(4));
            record.method = new string(reader.ReadChars(5));
            record.plot = new string(reader.ReadChars(4));
            record.cut = new string(reader.ReadChars(4));
            record.prio = new string(reader.ReadChars(3));
            record.job = new string(reader.ReadChars(9));
            record.plotName = new string(reader.ReadChars(21));
            record.orderNumber = new string(reader.ReadChars(21));
            record.cutFilename = new string(reader.ReadChars(27));
            record.status = new string(reader.ReadChars(16));
            record.extra = new string(reader.ReadChars(71));
            record.deleted = reader.ReadInt32();

            // Deleted records still take their slot, so they are read fully to keep the stream
            // aligned before being dropped.
            if (record.deleted > 0)
            {
                // Skip over records that are tagged for deletion
                return null;
            }
            else
            {
                return new BatchJob
                {
                    BatchTable = record.table.Trim(),
                    Cut = (string.Compare("YES ", record.cut, true) == 0),
                    Cutfile = record.cutFilename.Trim(),
                    Marker = record.marker.Trim(),
                    Method = GetMethod(record.method.Trim()),
                    Number = double.Parse(record.job),
                    Order = record.order.Trim(),
                    Plot = (string.Compare("YES ", record.plot, true) == 0),
                    Priority = int.Parse(record.prio),
                    Status = GetStatus(record.status.Trim())
                };
            }
        }

        /// <summary>
        /// Convert the DOS method to the native code representation of a method
        /// </summary>
        /// <param name="method">The DOS representation of the method to decode</param>
        /// <returns>The native enumeration represetnation of the method</returns>
        private MarkerMethod GetMethod(string method)
        {
            if (string.Compare(method, "MED") == 0)
            {
                return MarkerMethod.Med;
            }
            else if (string.Compare(method, "AUTO") == 0)
            {
                return MarkerMethod.Auto;
            }
            else if (string.Compare(method, "NONE") == 0)
            {
                return MarkerMethod.None;
            }
            else
            {
                // Unlike the batch-table parser, any unknown method, including ANST, maps to Lay
                // here.
                return MarkerMethod.Lay;
            }
        }

        /// <summary>
        /// Convert the DOS representation of a queue status into a native
        /// enumeration representation of a status
        /// </summary>
        /// <param name="status">The DOS queue status</param>
        /// <returns>a native batch status</returns>
        private BatchStatus GetStatus(string status)
        {
            // The status text is cut to 15 characters, which is why FAILED appears as FAILE.
            if (string.Compare(status, "ORDERLOAD FAILE") == 0)
            {
                return BatchStatus.OrderLoadFailed;
            }
            else if (string.Compare(status, "MARKER PENDING") == 0)
            {
                return BatchStatus.MarkerPending;
            }
            else
            {
                return BatchStatus.Queued;
            }
        }

        /// <summary>
        /// Write out the queue engine .que file header
        /// </summary>
        /// <param name="writer">A binary writer open at the start of the que file</param>
        /// <param name="jobs">The jobs to write out to the queue structure</param>
        private void WriteHeader(BinaryWriter writer, IList<BatchJob> jobs)
        {
            // Lock status, deleted count, circular pointer, refresh flag and quit are all reset to
            // zero; the job number is set to the job count.
            writer.Write(0);
            writer.Write(jobs.Count);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(jobs.Count);
        }

        /// <summary>
        /// Write out a job to the queue
        /// </summary>
        /// <param name="writer">A binary writer that is open at the position of a queue record</param>
        /// <param name="job">The job to write out to the data</param>
        private void WriteJob(BinaryWriter writer, BatchJob job)
        {
            string padding = new string(' ', 256);
            byte[] toWrite = Encoding.UTF7.GetBytes(padding);

            // First we're supposed to multiple the priority by 10
            writer.Write(job.Priority * 10);
            writer.Write(toWrite, 0, 9);
            writer.Write(toWrite, 0, 9);
            writer.Write(toWrite, 0, 9);
            WriteField(writer, job.BatchTable, 256);
            WriteField(writer, job.Order, 21);
            WriteField(writer, job.Marker, 21);
            writer.Write(toWrite, 0, 2);  // state
            writer.Write(toWrite, 0, 4); // approve
            WriteField(writer, GetMethodString(job.Method), 5);
            WriteField(writer, GetYesNoString(job.Plot), 4);
            WriteField(writer, GetYesNoString(job.Cut), 4);
            WriteField(writer, job.Priority.ToString(), 3);
            WriteField(writer, job.Number.ToString(), 9);
            writer.Write(toWrite, 0, 21);
            writer.Write(toWrite, 0, 21);
            WriteField(writer, job.Cutfile, 27);
            WriteField(writer, GetStatusString(job.Status), 16);
            writer.Write(toWrite, 0, 71);
            writer.Write(0);
        }

        /// <summary>
        /// Write a text field as plain characters, blank-padded or cut to its width
        /// </summary>
        /// <param name="writer">A binary writer that is open at the position of the field</param>
        /// <param name="text">The text to write; null is written blank</param>
        /// <param name="width">The width of the field in characters</param>
        private void WriteField(BinaryWriter writer, string text, int width)
        {
            writer.Write((text ?? "").PadRight(width).Substring(0, width).ToCharArray());
        }

        /// <summary>
        /// Convert a native Method code into it's DOS equivalent string
        /// </summary>
        /// <param name="method">The marker method to convert</param>
        /// <returns>The DOS equivalent string representation of the method</returns>
        private string GetMethodString(MarkerMethod method)
        {
            switch (method)
            {
                case MarkerMethod.Med:
                    return "MED ";
                case MarkerMethod.Auto:
                    return "AUTO";
                case MarkerMethod.Lay:
                    return "LAY ";
                case MarkerMethod.None:
                    return "NONE";
                case MarkerMethod.Anst:
                    return "ANST";
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Convert a native batch status into the DOS string representation
        /// </summary>
        /// <param name="status">The native status to convert</param>
        /// <returns>The DOS string equivalent of the native status</returns>
        private string GetStatusString(BatchStatus status)
        {
            switch (status)
            {
                case BatchStatus.OrderLoadFailed:
                    return "ORDERLOAD FAILE";
                case BatchStatus.MarkerPending:
                    return "MARKER PENDING";
            }

            // The other statuses have no DOS text; a blank field reads back as Queued.
            return "";
        }

        /// <summary>
        /// Convert a boolean into it's DOS string equivalent
        /// </summary>
        /// <param name="yesNo">The value to convert"</param>
        /// <returns>The DOS string representation of the boolean</returns>
        private string GetYesNoString(bool yesNo)
        {
            if (yesNo)
            {
                return "YES";
            }
            else
            {
                return "NO ";
            }
        }

        #endregion

        #region IQueueWatcher Members

        public event EventHandler QueueChanged;

        public void BeginWatching()
        {
            m_Watcher.EnableRaisingEvents = true;
        }

        public void EndWatching()
        {
            m_Watcher.EnableRaisingEvents = false;
        }

        #endregion

        #region IQueueSource Members

        private readonly string m_QueuePath = @"c:\userroot\";
        private readonly string m_QueueFile = "engine.que";
        /// <summary>
        /// Write the jobs out as DOS queue-file structures
        /// </summary>
        /// <param name="jobs">The jobs to write to the queue file</param>
        public void Write(IList<BatchJob> jobs)
        {
            string outputFile = Path.Combine(m_QueuePath, m_QueueFile);
            // The queue's own write is no outside change, so the watcher is held off until it ends.
            bool watching = m_Watcher.EnableRaisingEvents;
            m_Watcher.EnableRaisingEvents = false;

            try
            {
                using (FileStream outputStream = File.Open(outputFile, FileMode.Create, FileAccess.Write))
                {
                    BinaryWriter writer = new BinaryWriter(outputStream,
                        Encoding.GetEncoding((int)TextFileBatchTableSource.NativeMethods.GetACP()));
                    WriteHeader(writer, jobs);
                    foreach (BatchJob job in jobs)
                    {
                        WriteJob(writer, job);
                    }
                }
            }
            finally
            {
                // A failed write is passed on to the caller; watching goes back as it was.
                m_Watcher.EnableRaisingEvents = watching;
            }
        }

        public IList<BatchJob> Read()
        {
            string queueFile = Path.Combine(m_QueuePath, m_QueueFile);

            IList<BatchJob> jobs = new List<BatchJob>();
            try
            {
                using (FileStream inputStream = File.Open(queueFile, FileMode.Open, FileAccess.Read))
                {
                    BinaryReader reader = new BinaryReader(inputStream,
                        Encoding.GetEncoding((int)TextFileBatchTableSource.NativeMethods.GetACP()));
                    QueueHeader header = ReadHeader(reader);

                    // A count in the header larger than the real number of records causes an
                    // end-of-stream exception, which is not caught.
                    for (int i = 0; i < header.numberOfRecords; ++i)
                    {
                        BatchJob job = ReadJob(reader);
                        if (job != null)
                        {
                            jobs.Add(job);
                        }
                    }
                }
            }
            catch (FileNotFoundException)
            {
            }

            return jobs;
        }

        #endregion

        #region Queue API Structures ------------------------------------------

        /// <summary>
        /// Describes the DOS queue structure
        /// </summary>
        private struct QueueHeader
        {
            public long lockStatus;
            public long numberOfRecords;
            public long numberOfDeletedRecords;
            public long circularPointer;
            public long refreshFlag;
            public long quit;
            public long jobNumber;
        }

        private struct QueueRecord
        {
            public Int32 priority;
            public string queueName;
            public string u_Name;
            public string p_Name;
            public string table;
            public string order;
            public string marker;
            public string state;
            public string approve;
            public string method;
            public string plot;
            public string cut;
            public string prio;
            public string job;
            public string plotName;
            public string orderNumber;
            public string cutFilename;
            public string status;
            public string extra;
            public Int32 deleted;
        }

        #endregion
    }
}

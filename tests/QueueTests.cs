/*
 * Tests BatchQueue over TextFileQueueSource, which is passed as both constructor arguments and
 * keeps the queue in engine.que. Adding jobs sorts them by priority and rewrites the file.
 * ReadQueue loads the file and skips deleted records. A watcher reloads the queue when something
 * else rewrites the file. Most tests call EndWatching at once, so their own writes cannot trigger
 * a reload; the last test keeps watching in order to test exactly that. QueueFileOf builds files
 * in the same 28-byte-header, 520-byte-record layout that the source writes.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace Talnonex.AccuMark.Batch.Tests
{
   /// <summary>
   /// The queue folder is the code's fixed c:\userroot\, which under Mono on Linux is a folder of
   /// that literal name in the working folder.
   /// </summary>
   public class QueueTests
   {
      private static readonly string QueueFile = Path.Combine(@"c:\userroot\", "engine.que");

      /// <summary>
      /// xUnit runs this constructor before each test, so each test starts with the folder present
      /// and no queue file.
      /// </summary>
      public QueueTests()
      {
         Directory.CreateDirectory(@"c:\userroot\");
         File.Delete(QueueFile);
      }

      /// <summary>
      /// A queue file in the DOS layout: the 28-byte header, then 520-byte records of the given
      /// text fields, each blank-padded to its width.
      /// </summary>
      private static byte[] QueueFileOf(params string[][] records)
      {
         // The widths total 512; with a leading int and a trailing int, each record is 520 bytes.
         int[] widths = { 9, 9, 9, 256, 21, 21, 2, 4, 5, 4, 4, 3, 9, 21, 21, 27, 16, 71 };
         MemoryStream stream = new MemoryStream();
         BinaryWriter writer = new BinaryWriter(stream);
         // Seven header ints make 28 bytes, with the record count in the second and the last.
         foreach (int value in new[] { 0, records.Length, 0, 0, 0, 0, records.Length })
         {
            writer.Write(value);
         }
         foreach (string[] record in records)
         {
            // Each record opens with an int 0. PadRight only pads, so a field longer than its
            // width would shift every later field.
            writer.Write(0);
            for (int i = 0; i < widths.Length; i++)
            {
               writer.Write(Encoding.ASCII.GetBytes(record[i + 1].PadRight(widths[i])));
            }
            // The first array element, the deleted flag, is written as an int after the text
            // fields, at the end of the record.
            writer.Write(int.Parse(record[0]));
         }
         return stream.ToArray();
      }

      // deleted flag, queue, user, p name, table, order, marker, state, approve, method, plot, cut,
      // priority, job number, plot name, order number, cut file, status, extra
      private static readonly string[] Shirt =
         { "0", "", "", "", "shirts", "10050", "SHIRT-M", "", "", "AUTO", "YES", "NO", "5", "2", "", "", "CUT1", "MARKER PENDING", "" };
      /// <summary>
      /// The flag is 1, so ReadQueue must leave this record out.
      /// </summary>
      private static readonly string[] Deleted =
         { "1", "", "", "", "gone", "1", "GONE", "", "", "MED", "NO", "NO", "1", "1", "", "", "", "", "" };
      /// <summary>
      /// ANST in the method field reads back as MarkerMethod.Lay, and the 15-character ORDERLOAD
      /// FAILE reads back as OrderLoadFailed.
      /// </summary>
      private static readonly string[] Pants =
         { "0", "", "", "", "pants", "10051", "PANTS-L", "", "", "ANST", "NO", "YES", "2", "1", "", "", "", "ORDERLOAD FAILE", "" };

      [Fact]
      public void AddedJobsAreKeptInPriorityOrderAndWritten()
      {
         TextFileQueueSource source = new TextFileQueueSource();
         BatchQueue queue = new BatchQueue(source, source);
         // Watching stops before any write, so the queue's own saves cannot reload it during the
         // test.
         source.EndWatching();

         queue.AddJob(new BatchJob { Marker = "A", Priority = 5 });
         queue.AddJob(new BatchJob { Marker = "B", Priority = 2 });
         queue.AddRange(new[] { new BatchJob { Marker = "C", Priority = 9 }, new BatchJob { Marker = "D", Priority = 1 } });

         Assert.Equal(4, queue.Count);
         // Items come out in ascending priority, whether added one at a time or through AddRange:
         // 1, 2, 5, 9.
         Assert.Equal(new[] { "D", "B", "A", "C" }, queue.Items.Select(j => j.Marker));
         // Each add rewrites the file: 28 + 4 × 520 = 2108 bytes for four jobs.
         Assert.Equal(28 + 4 * 520, new FileInfo(QueueFile).Length);

         // Holding the file open with FileShare.None makes the next write fail, and AddJob lets
         // that IOException through.
         using (File.Open(QueueFile, FileMode.Open, FileAccess.Read, FileShare.None))
         {
            Assert.Throws<IOException>(() => queue.AddJob(new BatchJob { Marker = "E", Priority = 3 }));
         }
      }

      [Fact]
      public void WrittenQueueReadsBackWithEveryField()
      {
         TextFileQueueSource source = new TextFileQueueSource();
         BatchQueue queue = new BatchQueue(source, source);
         source.EndWatching();
         queue.AddJob(new BatchJob
         {
            BatchTable = "shirts", Marker = "SHIRT-M", Method = MarkerMethod.Anst, Plot = true,
            Priority = 4, Number = 3, Cutfile = "CUT1"
         });
         queue.AddJob(new BatchJob
         {
            BatchTable = "pants", Order = "10051", Marker = "PANTS-L", Method = MarkerMethod.Auto,
            Cut = true, Priority = 1, Number = 12, Status = BatchStatus.MarkerPending
         });

         // Reading the file directly gives the jobs in the sorted order they were written, so
         // pants, with priority 1, comes first.
         IList<BatchJob> jobs = source.Read();

         Assert.Equal(2, jobs.Count);
         BatchJob pants = jobs[0], shirts = jobs[1];
         Assert.Equal(new object[] { "pants", "10051", "PANTS-L", MarkerMethod.Auto, false, true, 1, 12.0, "", BatchStatus.MarkerPending },
            new object[] { pants.BatchTable, pants.Order, pants.Marker, pants.Method, pants.Plot, pants.Cut, pants.Priority, pants.Number, pants.Cutfile, pants.Status });
         // Anst is written but reads back as Lay. The unset Order and Cutfile read back as empty
         // strings, and a job given no Status reads back as Queued.
         Assert.Equal(new object[] { "shirts", "", "SHIRT-M", MarkerMethod.Lay, true, false, 4, 3.0, "CUT1", BatchStatus.Queued },
            new object[] { shirts.BatchTable, shirts.Order, shirts.Marker, shirts.Method, shirts.Plot, shirts.Cut, shirts.Priority, shirts.Number, shirts.Cutfile, shirts.Status });
      }

      [Fact]
      public void ReadQueueLoadsTheQueueFileSkippingDeletedRecords()
      {
         TextFileQueueSource source = new TextFileQueueSource();
         BatchQueue queue = new BatchQueue(source, source);
         source.EndWatching();

         // With no file present, ReadQueue leaves the queue empty instead of throwing.
         queue.ReadQueue();
         Assert.Equal(0, queue.Count);

         // The deleted record sits between the others. Only Shirt and Pants come back, with Pants
         // first because priority 2 sorts before 5.
         File.WriteAllBytes(QueueFile, QueueFileOf(Shirt, Deleted, Pants));
         queue.ReadQueue();

         Assert.Equal(new[] { "PANTS-L", "SHIRT-M" }, queue.Items.Select(j => j.Marker));
         BatchJob pants = queue.Items[0], shirt = queue.Items[1];
         Assert.Equal(new object[] { "shirts", "10050", MarkerMethod.Auto, true, false, 5, 2.0, "CUT1", BatchStatus.MarkerPending },
            new object[] { shirt.BatchTable, shirt.Order, shirt.Method, shirt.Plot, shirt.Cut, shirt.Priority, shirt.Number, shirt.Cutfile, shirt.Status });
         Assert.Equal(new object[] { MarkerMethod.Lay, false, true, 2, BatchStatus.OrderLoadFailed },
            new object[] { pants.Method, pants.Plot, pants.Cut, pants.Priority, pants.Status });
      }

      [Fact]
      public void AChangeToTheQueueFileReloadsTheQueueUntilWatchingEnds()
      {
         TextFileQueueSource source = new TextFileQueueSource();
         BatchQueue queue = new BatchQueue(source, source);
         ManualResetEvent changed = new ManualResetEvent(false);
         int seen = -1;
         queue.QueueChanged += (s, e) => { seen = queue.Count; changed.Set(); };

         // The queue's own write must not raise QueueChanged within a second. Only the outside
         // write below does, and the handler then counts the two jobs from that file.
         queue.AddJob(new BatchJob { Marker = "OWN", Priority = 3 });
         Assert.False(changed.WaitOne(1000));
         File.WriteAllBytes(QueueFile, QueueFileOf(Shirt, Pants));
         Assert.True(changed.WaitOne(10000));
         Assert.Equal(2, seen);

         source.EndWatching();
         // The pause gives any change notification already under way time to finish before Reset,
         // so the last wait tests only the write made after EndWatching.
         Thread.Sleep(500);
         changed.Reset();
         File.WriteAllBytes(QueueFile, QueueFileOf(Shirt));
         Assert.False(changed.WaitOne(2000));
      }
   }
}

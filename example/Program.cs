using System;
using System.IO;

namespace Talnonex.AccuMark.Batch.Example
{
   /// <summary>
   /// Saves the default batch table under the name given, loads it back, and queues two jobs.
   /// </summary>
   public static class Program
   {
      public static void Main(string[] args)
      {
         string name = args.Length > 0 ? args[0] : "example";
         TextFileBatchTableSource tables = new TextFileBatchTableSource();
         tables.Write(name, tables.Create());
         BatchTable table = tables.Read(name);
         Console.WriteLine("Loaded {0}: method {1}, priority {2}, export folder {3}, storage area {4}:{5}",
            name, table.Method, table.Priority, table.ExportFolder,
            table.StorageArea.Device, table.StorageArea.Name);

         // The queue folder is the library's fixed c:\userroot\, a folder of that name here.
         Directory.CreateDirectory(@"c:\userroot\");
         TextFileQueueSource source = new TextFileQueueSource();
         BatchQueue queue = new BatchQueue(source, source);
         queue.AddJob(new BatchJob { BatchTable = name, Marker = "SHIRT-M", Priority = 5 });
         queue.AddJob(new BatchJob { BatchTable = name, Marker = "SHIRT-L", Order = "10050", Priority = 2 });
         source.EndWatching();
         foreach (BatchJob job in queue.Items)
         {
            Console.WriteLine("Queued {0}: priority {1}, status {2}", job.Marker, job.Priority, job.Status);
         }
      }
   }
}

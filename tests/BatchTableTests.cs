/*
 * Runs the batch-table code through a form view built from plain properties and through the
 * text-file source. BatchTableFactory copies the view's values into a BatchTable and checks their
 * ranges, and its Save and Load hand the table to the source. The source's Create, Write, Read and
 * GetList work on .bpm files in the working folder. Several tests pin the saved file's byte layout
 * by length and offset. Others cut a saved file short to show that Read fills what is missing with
 * defaults. Each test deletes its file before writing, so a file left from an earlier run cannot
 * satisfy a load.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace Talnonex.AccuMark.Batch.Tests
{
   public class BatchTableTests
   {
      /// <summary>
      /// A property bag that takes the form's place: the factory reads its properties, and
      /// BatchTableAdded accepts and drops handlers, so nothing is ever raised through it.
      /// </summary>
      private class BatchTableView : IBatchTableView
      {
         public event EventHandler BatchTableAdded { add { } remove { } }
         public string Annotation { get; set; }
         public double CharacterSize { get; set; }
         public bool Cut { get; set; }
         public string Cutter { get; set; }
         public string ExportFolder { get; set; }
         public bool GroupPlots { get; set; }
         public string MarkerPlot { get; set; }
         public MarkerMethod Method { get; set; }
         public double MinutesToPack { get; set; }
         public BatchOptions Options { get; set; }
         public PieceOptions PieceOptions { get; set; }
         public PlacementStrategy Placement { get; set; }
         public bool Plot { get; set; }
         public int Priority { get; set; }
         public int Quantity { get; set; }
         public string QueueName { get; set; }
         public StorageArea StorageArea { get; set; }
         public TimeIntervals TimeInterval { get; set; }
         public double TimeLimit { get; set; }
      }

      /// <summary>
      /// Registry path under HKEY_CURRENT_USER where Create looks for the DosCutPath value that
      /// sets the default export folder.
      /// </summary>
      private const string CutOptionsKey = @"SOFTWARE\Talnonex\SysMgtPro\CutOptions\CUTGEN_CUT_OPTIONS";

      /// <summary>
      /// xUnit builds a new class instance for each test, so every test gets its own source object,
      /// but the files they write still share the working folder.
      /// </summary>
      private readonly TextFileBatchTableSource source = new TextFileBatchTableSource();

      [Fact]
      public void CreateNewBatchTableTakesTheViewsValues()
      {
         StorageArea area = AccuMark.GetStorageArea("D", "STYLES");
         BatchTableView view = new BatchTableView
         {
            Annotation = "A", CharacterSize = .5, Cut = true, Cutter = "P-CUTTER", ExportFolder = @"D:\CUT",
            GroupPlots = true, MarkerPlot = "P-PLOT", Method = MarkerMethod.Auto, MinutesToPack = 3,
            Options = BatchOptions.SavePlotFile, PieceOptions = PieceOptions.AsOrdered,
            Placement = PlacementStrategy.Area, Plot = true, Priority = 3, Quantity = 0, QueueName = "Q1",
            StorageArea = area, TimeInterval = TimeIntervals.Minutes, TimeLimit = 0
         };

         // CreateNewBatchTable copies each view value. The expected list names A, P-CUTTER and
         // P-PLOT twice because the numbered twins Annotation1, Cutter1 and MarkerPlot1 must carry
         // the same values as Annotation, Cutter and MarkerPlot.
         BatchTable table = new BatchTableFactory(view, source).CreateNewBatchTable();

         Assert.Equal(new object[] { "A", "A", .5, true, "P-CUTTER", "P-CUTTER", @"D:\CUT", true, "P-PLOT", "P-PLOT", MarkerMethod.Auto, 3.0,
               BatchOptions.SavePlotFile, PieceOptions.AsOrdered, PlacementStrategy.Area, true, 3, 0, "Q1", area, TimeIntervals.Minutes, 0.0 },
            new object[] { table.Annotation, table.Annotation1, table.CharacterSize, table.Cut, table.Cutter, table.Cutter1, table.ExportFolder,
               table.GroupPlots, table.MarkerPlot, table.MarkerPlot1, table.Method, table.MinutesToPack, table.Options, table.PieceOptions,
               table.Placement, table.Plot, table.Priority, table.Quantity, table.QueueName, table.StorageArea, table.TimeInterval, table.TimeLimit });
      }

      [Fact]
      public void CreateNewBatchTableRejectsOutOfRangeValues()
      {
         // Priority 0 and priority 10 both throw. The later calls set Priority to 1, so only
         // Quantity or TimeLimit at -1 can cause the ArgumentException.
         Assert.Throws<ArgumentException>(() => new BatchTableFactory(new BatchTableView { Priority = 0 }, source).CreateNewBatchTable());
         Assert.Throws<ArgumentException>(() => new BatchTableFactory(new BatchTableView { Priority = 10 }, source).CreateNewBatchTable());
         Assert.Throws<ArgumentException>(() => new BatchTableFactory(new BatchTableView { Priority = 1, Quantity = -1 }, source).CreateNewBatchTable());
         Assert.Throws<ArgumentException>(() => new BatchTableFactory(new BatchTableView { Priority = 1, TimeLimit = -1 }, source).CreateNewBatchTable());
      }

      [Fact]
      public void ATableFromTheFormSavesAndLoadsBackWithItsStorageArea()
      {
         BatchTableView view = new BatchTableView
         {
            Annotation = "DENIM JEANS", Cutter = "P-CUTTER", MarkerPlot = "P-PLOT", Priority = 2, QueueName = "Q1",
            StorageArea = AccuMark.GetStorageArea("E", "DENIM")
         };
         BatchTableFactory factory = new BatchTableFactory(view, source);
         // Save writes form.bpm; deleting it first means Load can only find the file from this
         // run.
         File.Delete("form.bpm");

         factory.Save("form", factory.CreateNewBatchTable());
         BatchTable loaded = factory.Load("form");

         // Load rebuilds StorageArea from the saved device and name, so E and DENIM from the view
         // come back instead of Create's defaults, C and DATA90.
         Assert.Equal(new object[] { "E", "DENIM", "DENIM JEANS" },
            new object[] { loaded.StorageArea.Device, loaded.StorageArea.Name, loaded.Annotation });
      }

      [Fact]
      public void CreateTakesTheExportFolderFromTheRegistryElseCCut()
      {
         // CreateSubKey opens the key or makes it. The value is removed in finally, so a failing
         // assertion cannot leave E:\EXPORT behind for the fallback check below.
         using (RegistryKey key = Registry.CurrentUser.CreateSubKey(CutOptionsKey))
         {
            key.SetValue("DosCutPath", @"E:\EXPORT");
            try
            {
               BatchTable table = source.Create();
               Assert.Equal(@"E:\EXPORT", table.ExportFolder);
               // Besides the export folder, Create fills other defaults: MED method, priority 4,
               // queue DOS FILE, device C, area DATA90 and table version 4.
               Assert.Equal(new object[] { MarkerMethod.Med, 4, "DOS FILE", "C", "DATA90", 4 },
                  new object[] { table.Method, table.Priority, table.QueueName, table.Device, table.StorageAreaName, table.TableVersion });
            }
            finally
            {
               key.DeleteValue("DosCutPath");
            }
         }

         // The key still exists without DosCutPath, and Create then falls back to C:\CUT.
         Assert.Equal(@"C:\CUT", source.Create().ExportFolder);
      }

      [Fact]
      public void WriteSavesTheLowerCasedNameInTheFixedLayoutAndAnsiCodePage()
      {
         File.Delete("layout.bpm");
         BatchTable table = source.Create();
         // É is outside ASCII. Decoding with code page 1252 checks that Write stores it as one
         // byte in that code page, so the 46-byte prefix below ends exactly on it.
         table.Annotation = "CAFÉ";

         // The upper-case name LAYOUT is saved as layout.bpm.
         source.Write("LAYOUT", table);

         byte[] data = File.ReadAllBytes("layout.bpm");
         // The saved file is 3587 bytes long, and its fields sit at fixed offsets: the cutter at
         // 105, the export folder at 157 and the character 4 at offset 721.
         Assert.Equal(3587, data.Length);
         // Text fields are blank-padded to their width and separated by a NUL byte, as this prefix
         // from the storage area name to the annotation shows.
         Assert.Equal("DATA90  \0MED \0        \04\0YES \0NO \01 \0YES \0CAFÉ", Encoding.GetEncoding(1252).GetString(data, 0, 46));
         Assert.Equal("P-CUTTER", Encoding.ASCII.GetString(data, 105, 8));
         Assert.Equal(@"C:\CUT", Encoding.ASCII.GetString(data, 157, 6));
         Assert.Equal((byte)'4', data[721]);
      }

      [Fact]
      public void SavedTableLoadsBackWithEveryWrittenField()
      {
         // The view stays empty; this test uses the factory only for Save and Load.
         BatchTableFactory factory = new BatchTableFactory(new BatchTableView(), source);
         BatchTable saved = source.Create();
         saved.Options = BatchOptions.DeleteMarkerAfterPlot | BatchOptions.PrintMarker;
         saved.Priority = 6;
         saved.Quantity = 12;
         saved.GroupPlots = true;
         saved.PieceOptions = PieceOptions.Apply;
         // A 24-character storage area name here and a 40-character annotation below check that
         // values of these lengths are kept whole.
         saved.StorageAreaName = "A LONG STORAGE AREA NAME";
         saved.Stacking = true;
         saved.StackingEdit = 1.5;
         saved.GroupEdit = 2;
         saved.MinFabricCost = 7.25;
         saved.Annotation = new string('N', 40);
         File.Delete("roundtrip.bpm");

         factory.Save("roundtrip", saved);
         BatchTable loaded = factory.Load("roundtrip");

         // Most expectations are read from saved itself. The queue name comes back as DOS, not
         // Create's DOS FILE, so that field is not stored in full; TableVersion loads as 4.
         Assert.Equal(new object[] { saved.StorageAreaName, saved.Method, saved.Options, 6, saved.Plot, true, 12, saved.Cut, saved.Annotation,
               saved.MarkerPlot, "DOS", saved.CharacterSize, saved.Device, saved.Cutter, saved.Placement,
               saved.PieceOptions, saved.ExportFolder, true, 1.5, saved.Group, 2.0, 7.25, 4 },
            new object[] { loaded.StorageAreaName, loaded.Method, loaded.Options, loaded.Priority, loaded.Plot, loaded.GroupPlots, loaded.Quantity,
               loaded.Cut, loaded.Annotation, loaded.MarkerPlot, loaded.QueueName, loaded.CharacterSize, loaded.Device, loaded.Cutter,
               loaded.Placement, loaded.PieceOptions, loaded.ExportFolder, loaded.Stacking, loaded.StackingEdit, loaded.Group,
               loaded.GroupEdit, loaded.MinFabricCost, loaded.TableVersion });
         // StorageArea is rebuilt on load from Device and StorageAreaName, so it carries the long
         // name whole.
         Assert.Equal("C", loaded.StorageArea.Device);
         Assert.Equal("A LONG STORAGE AREA NAME", loaded.StorageArea.Name);
      }

      [Fact]
      public void ATableWithEveryOptionSetKeepsTheFirstEightAndItsLaterFields()
      {
         BatchTable saved = source.Create();
         // 0x3FF sets ten flag bits, but only the low eight come back, as 0xFF. The fields checked
         // alongside still read correctly, so the extra bits do not disturb the rest of the file.
         saved.Options = (BatchOptions)0x3FF;
         saved.Priority = 6;
         File.Delete("options.bpm");

         source.Write("options", saved);
         BatchTable loaded = source.Read("options");

         Assert.Equal(new object[] { (BatchOptions)0xFF, 6, saved.Annotation, saved.ExportFolder },
            new object[] { loaded.Options, loaded.Priority, loaded.Annotation, loaded.ExportFolder });
      }

      [Fact]
      public void AShorterOlderFileLoadsWithItsExtraFieldsAtDefaults()
      {
         BatchTable saved = source.Create();
         saved.StorageAreaName = "A LONG STORAGE AREA NAME";
         saved.Stacking = true;
         File.Delete("older.bpm");
         source.Write("older", saved);
         byte[] data = File.ReadAllBytes("older.bpm");
         // A file of only 541 bytes still yields the export folder and the full storage area name.
         // Stacking, TableVersion and AccuMarkParams lie beyond that point, so they fall back to
         // false, 0 and null even though Stacking was saved as true.
         Array.Resize(ref data, 541);
         File.WriteAllBytes("older.bpm", data);

         BatchTable loaded = source.Read("older");

         Assert.Equal(@"C:\CUT", loaded.ExportFolder);
         Assert.Equal("A LONG STORAGE AREA NAME", loaded.StorageArea.Name);
         Assert.False(loaded.Stacking);
         Assert.Equal(0, loaded.TableVersion);
         Assert.Null(loaded.AccuMarkParams);
      }

      [Fact]
      public void ASavedTableCutWithinALaterSectionLoadsWithThatSectionAtDefaults()
      {
         BatchTable saved = source.Create();
         saved.Annotation = "DENIM";
         saved.StorageAreaName = "A LONG STORAGE AREA NAME";
         File.Delete("cut.bpm");
         source.Write("cut", saved);
         byte[] full = File.ReadAllBytes("cut.bpm");

         // At 721 bytes the file stops just before offset 721, so TableVersion reads 0. At 2000
         // bytes it reads 4, but AccuMarkParams stays null below 2770. At 3000 bytes
         // AccuMarkParams loads too. The annotation and storage name survive every cut.
         foreach (int length in new[] { 721, 2000, 3000 })
         {
            // Array.Resize gives data a new array, so full keeps all its bytes for the next cut.
            byte[] data = full;
            Array.Resize(ref data, length);
            File.WriteAllBytes("cut.bpm", data);

            BatchTable loaded = source.Read("cut");

            Assert.Equal(new object[] { "DENIM", "A LONG STORAGE AREA NAME", length > 721 ? 4 : 0, length < 2770 },
               new object[] { loaded.Annotation, loaded.StorageArea.Name, loaded.TableVersion, loaded.AccuMarkParams == null });
         }
      }

      [Fact]
      public void AutoTableLoadsBackItsAccuMarkParameters()
      {
         BatchTableFactory factory = new BatchTableFactory(new BatchTableView(), source);
         BatchTable saved = source.Create();
         // With the Auto method set, the parameters are written and read back.
         saved.Method = MarkerMethod.Auto;
         saved.AccuMarkParams = "SPEED=5";
         File.Delete("auto.bpm");

         factory.Save("auto", saved);

         // StartsWith accepts anything that follows SPEED=5 in the loaded value.
         Assert.StartsWith("SPEED=5", factory.Load("auto").AccuMarkParams, StringComparison.Ordinal);
      }

      [Fact]
      public void GetListNamesTheSavedTables()
      {
         source.Write("listed1", source.Create());
         source.Write("listed2", source.Create());
         // The .txt file in the same folder must not be listed. GetList returns names without the
         // .bpm extension, and Read accepts such a name directly.
         File.WriteAllText("listed3.txt", "not a table");

         StringCollection names = source.GetList();

         Assert.True(names.Contains("listed1"));
         Assert.True(names.Contains("listed2"));
         Assert.False(names.Contains("listed3"));
         Assert.NotNull(source.Read(names[names.IndexOf("listed2")]).StorageArea);
      }
   }
}

/*
 * Converts batch tables to and from a fixed-width .bpm file of byte fields. Paired Get and
 * Get...String helpers translate the file's text codes (method names, option letters, YES/NO
 * flags, placement and piece-option words) into BatchTable enums and values and back. Read decodes
 * each field at a fixed byte offset and reads each later block only when the file is long enough
 * to hold it, so shorter files fill only the leading fields. Write emits the same layout in the
 * same order, with a single "\0" between most fields, encoding text in the ANSI code page that it
 * looks up at the start of each call and stores in _nCodePage for WriteToFile. Create builds a
 * table of default values, and GetList names the .bpm files in the current folder.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace Talnonex.AccuMark.Batch
{
    /// <summary>
    /// Implements the old DOS-file source for Batch Tables. This version
    /// writes the file in generic text format. Do not use this for full
    /// Batch Table support.
    /// </summary>
    public class TextFileBatchTableSource : IBatchTableSource
    {
        #region Methods -------------------------------------------------------

        /// <summary>
        /// Holds the GetACP import, which returns the Windows ANSI code page identifier;
        /// TextFileQueueSource also calls it to choose the encoding of its queue file.
        /// </summary>
        internal static class NativeMethods
        {
            [DllImport("kernel32.dll", EntryPoint = "GetACP")]
            internal static extern uint GetACP();
        }

        /// <summary>
        /// Code page used by WriteToFile; Write sets it from GetACP before its first WriteToFile
        /// call, and WriteToFile is called only from Write.
        /// </summary>
        private int _nCodePage;
        /// <summary>
        /// Convert the marker-method DOS text to a BatchTable marker-method.
        /// </summary>
        /// <param name="method">The DOS text representation of the method</param>
        /// <returns>The MarkerMethod for the passed method</returns>
        private MarkerMethod GetMethod(string method)
        {
            // "MED", "AUTO", "NONE", "LAY ", "ANST"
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
            else if (string.Compare(method, "LAY") == 0)
            {
                return MarkerMethod.Lay;
            }
            else
            {
                // Any text that is not one of the four exact, case-sensitive words, blank
                // included, falls through to Anst; Read trims trailing blanks first, so the 4-byte
                // field "LAY " arrives here as "LAY".
                return MarkerMethod.Anst;
            }
        }

        /// <summary>
        /// Convert the BatchTable marker-method to the corresponding
        /// DOS representation of the method.
        /// </summary>
        /// <param name="method">The MarkerMethod for encoding</param>
        /// <returns>The DOS text representation of the method</returns>
        private string GetMethodString(MarkerMethod method)
        {
            // Each name fits the 4-byte method field that Write pads it into; a value outside
            // these five cases throws ArgumentException.
            switch (method)
            {
                case MarkerMethod.None:
                    return "NONE";
                case MarkerMethod.Med:
                    return "MED";
                case MarkerMethod.Auto:
                    return "AUTO";
                case MarkerMethod.Lay:
                    return "LAY";
                case MarkerMethod.Anst:
                    return "ANST";
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Convert the DOS representation of batch table options into 
        /// a BatchOptions enumeration.
        /// </summary>
        /// <param name="options">The DOS representation of the options for the
        /// batch table</param>
        /// <returns>The BatchOptions for the DOS representation</returns>
        private BatchOptions GetBatchOptions(string options)
        {
            // Upper-casing first lets lower-case letters count; each letter sets its flag wherever
            // it appears, so order and repeats don't matter, and G or any other letter is ignored.
            // For example "kha" gives DoNotSubmitPlotDataToPlotter, PackMadeMarkers and
            // PrintMarker, value 0x0241.
            options = options.ToUpper();
            BatchOptions opts = 0;

            if (options.Contains("A"))
            {
                opts |= BatchOptions.DoNotSubmitPlotDataToPlotter;
            }
            if (options.Contains("B"))
            {
                opts |= BatchOptions.DeleteCutDataAfterExport;
            }
            if (options.Contains("C"))
            {
                opts |= BatchOptions.DeleteMarkerAfterPlot;
            }
            if (options.Contains("D"))
            {
                opts |= BatchOptions.SavePlotFile;
            }
            if (options.Contains("E"))
            {
                opts |= BatchOptions.ManualApprovalOfMarkers;
            }
            if (options.Contains("F"))
            {
                opts |= BatchOptions.VerifyMarkerStatusBeforeOrderProcess;
            }
            if (options.Contains("H"))
            {
                opts |= BatchOptions.PackMadeMarkers;
            }
            if (options.Contains("I"))
            {
                opts |= BatchOptions.ManuallyApprovePackedMarkers;
            }
            if (options.Contains("J"))
            {
                opts |= BatchOptions.AutomaticallyGenerateMarkerReports;
            }
            if (options.Contains("K"))
            {
                opts |= BatchOptions.PrintMarker;
            }

            return opts;
        }

        /// <summary>
        /// Encode a batch option set in the DOS representation of options
        /// </summary>
        /// <param name="options">The options to encode</param>
        /// <returns>The encoded representation of the options</returns>
        private string GetOptionsString(BatchOptions options)
        {
            // Letters come out in a fixed order, A to K with G skipped, so at most ten letters are
            // produced; Write keeps the first eight, which fill the 8-byte options field.
            string opts = "";

            if ((options & BatchOptions.DoNotSubmitPlotDataToPlotter) != 0)
            { opts += "A"; }
            if ((options & BatchOptions.DeleteCutDataAfterExport) != 0)
            { opts += "B"; }
            if ((options & BatchOptions.DeleteMarkerAfterPlot) != 0)
            { opts += "C"; }
            if ((options & BatchOptions.SavePlotFile) != 0)
            { opts += "D"; }
            if ((options & BatchOptions.ManualApprovalOfMarkers) != 0)
            { opts += "E"; }
            if ((options & BatchOptions.VerifyMarkerStatusBeforeOrderProcess) != 0)
            { opts += "F"; }
            if ((options & BatchOptions.PackMadeMarkers) != 0)
            { opts += "H"; }
            if ((options & BatchOptions.ManuallyApprovePackedMarkers) != 0)
            { opts += "I"; }
            if ((options & BatchOptions.AutomaticallyGenerateMarkerReports) != 0)
            { opts += "J"; }
            if ((options & BatchOptions.PrintMarker) != 0)
            { opts += "K"; }

            return opts;
        }

        /// <summary>
        /// Convert the DOS representation of option set into a proper
        /// enumeration value.
        /// </summary>
        /// <param name="options">The DOS representation of the options</param>
        /// <returns>The corresponding PieceOptions enumeration for the encoded value</returns>
        private PieceOptions GetPieceOptions(string options)
        {
            // Matching is on the whole upper-cased word, so "apply" gives Apply but "APPLIED" or a
            // blank field does not.
            options = options.ToUpper();

            // APPLY, IGNORE, ASORDERED
            if (string.Compare(options, "APPLY") == 0)
            {
                return PieceOptions.Apply;
            }
            else if (string.Compare(options, "IGNORE") == 0)
            {
                return PieceOptions.Ignore;
            }
            else if (string.Compare(options, "ASORDERED") == 0)
            {
                return PieceOptions.AsOrdered;
            }
            else
            {
                // Default to ignore
                return PieceOptions.Ignore;
            }
        }

        /// <summary>
        /// Encode a piece option enumeration in it's corresponding DOS
        /// representation.
        /// </summary>
        /// <param name="options">The options to encode</param>
        /// <returns>The DOS representation of the encoded options</returns>
        private string GetPieceOptionsString(PieceOptions options)
        {
            if (options == PieceOptions.Apply)
            {
                return "APPLY";
            }
            else if (options == PieceOptions.Ignore)
            {
                return "IGNORE";
            }
            else if (options == PieceOptions.AsOrdered)
            {
                return "ASORDERED";
            }
            else
            {
                // A value outside the three cases becomes an empty string, which Write pads to ten
                // blanks and Read then maps to Ignore.
                return "";
            }
        }

        /// <summary>
        /// Covert the DOS string representation of a placement strategy into
        /// it's corresponding enumeration value.
        /// </summary>
        /// <param name="strategy">The DOS representation of the strategy</param>
        /// <returns>The PlacementStrategy corresponding to the encoded value being used</returns>
        private PlacementStrategy GetPlacementStrategy(string strategy)
        {
            // Only the exact word AREA, in any case, gives Area; LENGTH, a blank field or anything
            // else gives Length.
            strategy = strategy.ToUpper();
            if (string.Compare(strategy, "AREA") == 0)
            {
                return PlacementStrategy.Area;
            }
            else
            {
                return PlacementStrategy.Length;
            }
        }

        /// <summary>
        /// Convert the placement strategy enumeration value into it's
        /// corresponding DOS encoding.
        /// </summary>
        /// <param name="strategy">The placement strategy to encode</param>
        /// <returns>The encoded DOS value of the strategy</returns>
        private string GetPlacementStrategyString(PlacementStrategy strategy)
        {
            // LENGTH is six characters and fills the 6-byte placement field exactly; Write pads
            // AREA with two blanks.
            if (strategy == PlacementStrategy.Area)
            {
                return "AREA";
            }
            else
            {
                return "LENGTH";
            }
        }

        /// <summary>
        /// Convert the boolean to the corresponding DOS representation of the
        /// same value.
        /// </summary>
        /// <param name="yesNo">The value to encode</param>
        /// <returns>The corresponding DOS encoding of the value</returns>
        private string GetYesNoString(bool yesNo)
        {
            // NO carries a trailing blank so both answers are three characters and fill the 3-byte
            // group-plots field exactly; Read trims and compares only against YES, so anything
            // else reads as false.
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

        #region IBatchTableSource Members

        /// <summary>
        /// Create a new batch table using the defaults defined for that
        /// from the DOS convention.
        /// </summary>
        /// <returns>A new BatchTable setup with the default values</returns>
        public BatchTable Create()
        {
            // Read does not call Create, so a table it reads takes its unread fields from new
            // BatchTable, not from these values.
            BatchTable table = new BatchTable();
            table.Annotation1 = "A";
            table.Annotation = "A";
            table.Cutter = "P-CUTTER";
            table.Cutter1 = "P-CUTTER";
            table.MarkerPlot = "P-MARKER-PLOT";
            table.MarkerPlot1 = "P-MARKER-PLOT";
            table.Method = MarkerMethod.Med;
            // A single digit, which the one-byte priority field at offset 23 requires.
            table.Priority = 4;
            table.Options = 0;
            table.PieceOptions = PieceOptions.Ignore;
            table.Plot = true;
            table.Cut = true;
            table.Quantity = 1;
            table.CharacterSize = .25;
            table.QueueName = "DOS FILE";
            table.GroupPlots = false;
            table.ExportFolder = "C:\\CUT";
            table.AccuMarkParams = "";
            table.AccuNestParams = "";
            table.Device = "C";
            table.StorageAreaName = "DATA90";
            table.Placement = PlacementStrategy.Area;
            // Matches the version digit that Write always writes.
            table.TableVersion = 4;
            table.MinFabricCost = 0;
            table.Stacking = false;
            table.StackingEdit = 0;
            table.Group = false;
            table.GroupEdit = 0;

            // For the cut export path setting, check to see if there's
            // a Registry key for the location
            try
            {
                // The folder set above stays when the key or value is missing: GetValue returns
                // C:\CUT when DosCutPath is absent, and any exception, such as a non-string value
                // failing the cast, is caught and ignored.
                using (RegistryKey accumarkKey = Registry.CurrentUser)
                {
                    using (RegistryKey searchKey = accumarkKey.OpenSubKey(@"SOFTWARE\Talnonex\SysMgtPro\CutOptions\CUTGEN_CUT_OPTIONS"))
                    {
                        if (searchKey != null)
                        {
                            table.ExportFolder = (string)searchKey.GetValue("DosCutPath", "C:\\CUT");
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // Something is not right in the 
                // Registry, just use the defaults
            }

            return table;
        }

        /// <summary>
        /// Read an old DOS batch table.
        /// </summary>
        /// <param name="name">The name of the batch-table to read.</param>
        /// <returns>The parsed batch-table from the file</returns>
        public BatchTable Read(string name)
        {
            BatchTable table = new BatchTable();

            // Make sure we have the correct suffix
            string suffix = ".bpm";
            // Lower-cases, trims and adds .bpm when missing, so " Shirt " and "shirt.bpm" both
            // open shirt.bpm; a relative name resolves against the current folder, the same folder
            // GetList searches.
            name = name.ToLower().Trim();
            if (!name.EndsWith(suffix))
            {
                name += suffix;
            }

            // Make sure we actually found the table before trying to read data
            // from it
            if (File.Exists(name))
            {
                string contents = "";
                string value = "";
                Int16 val16;
                double val64;

                // Read in the byte representation of the file
                byte[] fileData = File.ReadAllBytes(name);

                // From the file-bytes create the string view that we'll use to parse
                contents = Encoding.Default.GetString(fileData, 0, fileData.Length);

                // An empty file returns the unfilled table; a non-empty file must hold at least
                // 156 bytes, because the reads below take fixed ranges up to offset 155 without
                // checking the length.
                if (contents.Length == 0)
                {
                    return table;
                }

                // Read in the data 
                value = Encoding.Default.GetString(fileData, 0, 8);
                // Each field is cut at its fixed offset and its trailing blanks are removed; the
                // byte after each field is the "\0" separator Write puts there, which is why each
                // offset advances by width plus one (0 to 7, then 9).
                value = value.TrimEnd();
                table.StorageAreaName = value;

                value = Encoding.Default.GetString(fileData, 9, 4);
                value = value.TrimEnd();
                table.Method = GetMethod(value);

                value = Encoding.Default.GetString(fileData, 14, 8);
                value = value.TrimEnd();
                table.Options = GetBatchOptions(value);
                value = Encoding.Default.GetString(fileData, 23, 1);
                value = value.TrimEnd();
                // TryParse leaves 0 when the character is blank or not a digit, so a bad priority
                // reads as 0 rather than failing.
                Int16.TryParse(value, out val16);
                table.Priority = val16;

                value = Encoding.Default.GetString(fileData, 25, 4);
                value = value.TrimEnd();
                // Only YES counts as true; the 4-byte field holds "YES " or "NO  ", and TrimEnd
                // removes the padding.
                table.Plot = value == "YES";
                value = Encoding.Default.GetString(fileData, 30, 3);
                value = value.TrimEnd();
                table.GroupPlots = value == "YES";

                value = Encoding.Default.GetString(fileData, 34, 2);
                value = value.TrimEnd();
                Int16.TryParse(value, out val16);
                table.Quantity = val16;

                value = Encoding.Default.GetString(fileData, 37, 4);
                value = value.TrimEnd();
                table.Cut = value == "YES";
                value = Encoding.Default.GetString(fileData, 42, 20);
                value = value.TrimEnd();
                table.Annotation = value;
                value = Encoding.Default.GetString(fileData, 63, 20);
                value = value.TrimEnd();
                table.MarkerPlot = value;

                value = Encoding.Default.GetString(fileData, 84, 4);
                value = value.TrimEnd();
                table.QueueName = value;
                value = Encoding.Default.GetString(fileData, 89, 5);
                value = value.TrimEnd();
                // Parsed with the current culture, the same culture Write uses when it formats
                // with ToString; 0.25 is stored as "0.25 ", and unparseable text gives 0.
                Double.TryParse(value, out val64);
                table.CharacterSize = val64;

                value = Encoding.Default.GetString(fileData, 95, 1);
                value = value.TrimEnd();
                table.Device = value;

                value = Encoding.Default.GetString(fileData, 97, 1);
                value = value.TrimEnd();
                value = Encoding.Default.GetString(fileData, 99, 2);
                value = value.TrimEnd();
                Double.TryParse(value, out val64);
                // Only two characters are stored, so Write turns 12.5 into "12" and this reads it
                // back as 12.
                table.MinutesToPack = val64;

                value = Encoding.Default.GetString(fileData, 102, 2);
                value = value.TrimEnd();

                value = Encoding.Default.GetString(fileData, 105, 20);
                value = value.TrimEnd();
                table.Cutter = value;

                value = Encoding.Default.GetString(fileData, 126, 2);
                value = value.TrimEnd();

                value = Encoding.Default.GetString(fileData, 129, 2);
                value = value.TrimEnd();

                value = Encoding.Default.GetString(fileData, 132, 2);
                value = value.TrimEnd();

                value = Encoding.Default.GetString(fileData, 135, 6);
                value = value.TrimEnd();
                table.Placement = GetPlacementStrategy(value);

                value = Encoding.Default.GetString(fileData, 142, 10);
                value = value.TrimEnd();
                table.PieceOptions = GetPieceOptions(value);

                value = Encoding.Default.GetString(fileData, 153, 3);
                value = value.TrimEnd();

                // Each later block is read only if the text reaches the block's end: the export
                // folder ends at offset 283, so 284 characters are needed, and shorter files keep
                // the values already set.
                if (contents.Length >= 284)
                {
                    value = Encoding.Default.GetString(fileData, 157, 127);
                    value = value.TrimEnd();
                    table.ExportFolder = value;
                }

                // The 255-byte storage-area name (offsets 285 to 539) is applied only when the
                // device is not "!" and the name is non-blank, and it replaces the name of at most
                // 8 characters read from offset 0.
                if (table.Device != "!" && contents.Length >= 540)
                {
                    value = Encoding.Default.GetString(fileData, 285, 255);
                    value = value.Trim();
                    if (value.Length > 0 && value != null)
                    {
                        table.StorageAreaName = value;
                    }
                }

                // Looked up from Device and the current name, and looked up again below if the
                // 513-byte name block replaces the name.
                table.StorageArea = AccuMark.GetStorageArea(
                    table.Device, table.StorageAreaName
                );

                // The stacking, grouping and fabric-cost fields end at offset 699, so 700
                // characters are needed; shorter files keep the defaults for all five.
                if (contents.Length >= 700)
                {
                    value = Encoding.Default.GetString(fileData, 541, 4);
                    value = value.TrimEnd();
                    table.Stacking = value == "YES";

                    value = Encoding.Default.GetString(fileData, 546, 49);
                    value = value.TrimEnd();
                    // The numeric fields are 49 characters of text; blank or unparseable text
                    // gives 0.
                    Double.TryParse(value, out val64);
                    table.StackingEdit = val64;

                    value = Encoding.Default.GetString(fileData, 596, 4);
                    value = value.TrimEnd();
                    table.Group = value == "YES";

                    value = Encoding.Default.GetString(fileData, 601, 49);
                    value = value.TrimEnd();
                    Double.TryParse(value, out val64);
                    table.GroupEdit = val64;

                    value = Encoding.Default.GetString(fileData, 651, 49);
                    value = value.TrimEnd();
                    Double.TryParse(value, out val64);
                    table.MinFabricCost = val64;
                }

                if (contents.Length >= 720)
                {
                    value = Encoding.Default.GetString(fileData, 701, 19);
                    value = value.TrimEnd();
                }

                if (contents.Length >= 722)
                {
                    // The version digit sits at offset 721, directly after the 19 reserved bytes
                    // at 701 to 719 and the separator at 720, so the file must hold 722 bytes.
                    value = Encoding.Default.GetString(fileData, 721, 1);
                    value = value.TrimEnd();

                    Int16.TryParse(value, out val16);
                    table.TableVersion = val16;

                    // A blank or non-digit version parses as 0 and skips the AccuNest block even
                    // for an Anst table; Write always writes 4 here.
                    if (table.Method == MarkerMethod.Anst &&
                        table.TableVersion > 0 && contents.Length >= 1746)
                    {
                        // The AccuNest block fills 722 to 1745; Write puts no separator between it
                        // and the AccuMark block, which starts at 1746.
                        value = Encoding.Default.GetString(fileData, 722, 1024);
                        value = value.TrimEnd();
                        table.AccuNestParams = value;
                    }

                    if (contents.Length >= 2770)
                    {
                        // Read for any method, whereas Write fills this block only for Auto tables
                        // and writes nulls otherwise.
                        value = Encoding.Default.GetString(fileData, 1746, 1024);
                        value = value.TrimEnd();
                        table.AccuMarkParams = value;
                    }
                    if (contents.Length >= 3586)
                    {
                        // These 100-character fields overwrite the 20-character Annotation,
                        // MarkerPlot and Cutter read earlier, so a file of this length carries
                        // values longer than the old fields allow.
                        value = Encoding.Default.GetString(fileData, 2770, 100);
                        table.Annotation = value.TrimEnd();

                        value = Encoding.Default.GetString(fileData, 2871, 100);
                        table.MarkerPlot = value.TrimEnd();

                        value = Encoding.Default.GetString(fileData, 2972, 100);
                        table.Cutter = value.TrimEnd();

                        // The 513-byte name replaces the earlier one only when it is non-blank
                        // after both ends are trimmed.
                        value = Encoding.Default.GetString(fileData, 3073, 513);
                        value = value.Trim();
                        if (value.Length > 0 && value != null)
                        {
                            table.StorageAreaName = value;
                        }

                        table.StorageArea = AccuMark.GetStorageArea(
                            table.Device, table.StorageAreaName
                        );
                    }
                }
            }

            // A missing file skips all parsing and returns the new table with BatchTable's own
            // defaults.
            return table;
        }

        /// <summary>
        /// Write a string to the file using the current ANSI code page.
        /// </summary>
        /// <param name="s">The text to write</param>
        /// <param name="outfile">The file to write to</param>
        private void WriteToFile(string s, FileStream outfile)
        {
            // Writing at most s.Length bytes keeps each field as many bytes wide as it has
            // characters. In a single-byte code page the two counts match, so an 8-character name
            // gives 8 bytes; where the encoding yields more bytes than characters, the extra bytes
            // are dropped.
            Byte[] unicodebytes = System.Text.Encoding.GetEncoding(_nCodePage).GetBytes(s);

            for (int i = 0; i < s.Length && i < unicodebytes.Length; i++)
            {
                outfile.WriteByte(unicodebytes[i]);
            }
        }

        /// <summary>
        /// Write out a batch table to disk
        /// </summary>
        /// <param name="name">The name of the file to which to write the batch
        /// table</param>
        /// <param name="batchTable">The table to write</param>
        public void Write(string name, BatchTable batchTable)
        {
            // A null table writes nothing and creates no file.
            if (batchTable == null)
            {
                return;
            }

            // Make sure we have the right suffix
            string suffix = ".bpm";
            // The same name handling as Read, so a name written here is found again by Read.
            name = name.ToLower().Trim();
            if (!name.EndsWith(suffix))
            {
                name += suffix;
            }

            // The fields below, written in this order, make 3587 bytes when each keeps its width,
            // and Read's offsets depend on that order.
            FileStream outfile = File.OpenWrite(name);
            if (outfile == null)
            {
                return;
            }

            string value = String.Empty;

            // Get code page
            _nCodePage = (int)NativeMethods.GetACP();

            // A null name or one containing # is written as blanks here and in the 255- and
            // 513-byte name fields as well; longer names are cut to 8 here, e.g. SAMPLEAREA
            // becomes SAMPLEAR, and the full name goes into the later fields.
            if (batchTable.StorageAreaName != null && (!batchTable.StorageAreaName.Contains("#")))
            {
                if (batchTable.StorageAreaName.Length > 8)
                {
                    value = batchTable.StorageAreaName.Substring(0, 8);
                }
                else
                {
                    value = batchTable.StorageAreaName.PadRight(8, ' ');
                }
            }
            else
            {
                value = new string(' ', 8);
            }

            WriteToFile(value, outfile);

            // Single "\0" separators between fields give the one-byte gaps that Read skips, such
            // as offset 8 between the name and the method at 9.
            value = "\0";
            WriteToFile(value, outfile);

            // Method names are 3 or 4 characters; padding to 4 fills offsets 9 to 12.
            value = GetMethodString(batchTable.Method).PadRight(4, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // For example, all ten flags give ABCDEFHIJK, which is cut to ABCDEFHI, so Read gets
            // back neither AutomaticallyGenerateMarkerReports nor PrintMarker.
            value = GetOptionsString(batchTable.Options).PadRight(8, ' ').Substring(0, 8);
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // Written without padding, while Read takes one character at offset 23, so the layout
            // holds only for a priority from 0 to 9, like the default 4.
            value = batchTable.Priority.ToString();
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = GetYesNoString(batchTable.Plot).PadRight(4, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = GetYesNoString(batchTable.GroupPlots).PadRight(3, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // Padded to the 2-byte quantity field, e.g. 1 becomes "1 "; three or more digits are
            // not cut.
            value = batchTable.Quantity.ToString().PadRight(2, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = GetYesNoString(batchTable.Cut).PadRight(4, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);
            // Annotation, MarkerPlot, Cutter and QueueName must be non-null here; each is cut or
            // padded to its field width, 20 for the first three and 4 for the queue name.
            if (batchTable.Annotation.Length > 20)
            {
                value = batchTable.Annotation.Substring(0, 20);
            }
            else
            {
                value = batchTable.Annotation.PadRight(20, ' ');
            }
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);
            if (batchTable.MarkerPlot.Length > 20)
            {
                value = batchTable.MarkerPlot.Substring(0, 20);
            }
            else
            {
                value = batchTable.MarkerPlot.PadRight(20, ' ');
            }
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // Create's queue name DOS FILE is cut to "DOS ", which Read returns as DOS.
            if (batchTable.QueueName.Length > 4)
            {
                value = batchTable.QueueName.Substring(0, 4);
            }
            else
            {
                value = batchTable.QueueName.PadRight(4, ' ');
            }
            WriteToFile(value, outfile);
            value = "\0";
            WriteToFile(value, outfile);

            // 0.25 becomes "0.25 "; text longer than 5 characters is not cut.
            value = batchTable.CharacterSize.ToString().PadRight(5, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // Device goes out as is, and Read takes one byte at offset 95, so it must be a single
            // character such as Create's C.
            value = batchTable.Device;
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // Only the first character of the export folder fills this one-byte field, e.g. C from
            // C:\CUT; the whole folder goes into the 127-byte field further on.
            value = (batchTable.ExportFolder != null &&
                batchTable.ExportFolder.Length > 0) ?
                batchTable.ExportFolder.Substring(0, 1) : " ";
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // Padded and then cut to two characters: 5 gives "5 " and 12.5 gives "12".
            value = batchTable.MinutesToPack.ToString().PadRight(2, ' ').Substring(0, 2);
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // Blank placeholders here and at offsets 126, 129, 132 and 153 keep the later fields
            // at the offsets Read uses.
            value = "  ";
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            if (batchTable.Cutter.Length > 20)
            {
                value = batchTable.Cutter.Substring(0, 20);
            }
            else
            {
                value = batchTable.Cutter.PadRight(20, ' ');
            }
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = "  ";
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = "  ";
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = "  ";
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = GetPlacementStrategyString(batchTable.Placement).PadRight(6, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = GetPieceOptionsString(batchTable.PieceOptions).PadRight(10, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = "   ";
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            if (batchTable.ExportFolder != null &&
                batchTable.ExportFolder.Length > 0)
            {
                // Padded but not cut, so the folder must be at most 127 characters to stay within
                // offsets 157 to 283; a null or empty folder is written as blanks.
                value = batchTable.ExportFolder.PadRight(127, ' ');
            }
            else
            {
                value = new string(' ', 127);
            }

            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            if (batchTable.StorageAreaName != null &&
                (!batchTable.StorageAreaName.Contains("#")))
            {
                // The long copy of the storage-area name, cut or padded to 255 bytes at offsets
                // 285 to 539.
                if (batchTable.StorageAreaName.Length > 255)
                {
                    value = batchTable.StorageAreaName.Substring(0, 255);
                }
                else
                {
                    value = batchTable.StorageAreaName.PadRight(255, ' ');
                }
            }
            else
            {
                value = new string(' ', 255);
            }

            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = GetYesNoString(batchTable.Stacking).PadRight(4, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // Each numeric value is written as text padded to 49 characters, e.g. 0 becomes "0"
            // followed by 48 blanks.
            value = batchTable.StackingEdit.ToString().PadRight(49, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = GetYesNoString(batchTable.Group).PadRight(4, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = batchTable.GroupEdit.ToString().PadRight(49, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = batchTable.MinFabricCost.ToString().PadRight(49, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = new string('\0', 19);
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // The version digit is always 4, whatever TableVersion holds, so Read accepts the
            // AccuNest block of any Anst table written here.
            value = "4";
            WriteToFile(value, outfile);

            // AccuNest parameters are written only for Anst tables and are null-padded to 1024;
            // longer text is not cut and would move every block after it.
            if (batchTable.Method == MarkerMethod.Anst &&
                batchTable.AccuNestParams != null &&
                batchTable.AccuNestParams.Length > 0)
            {
                value = batchTable.AccuNestParams.PadRight(1024, '\0');
            }
            else
            {
                value = new string('\0', 1024);
            }

            WriteToFile(value, outfile);

            // AccuMark parameters are written only for Auto tables; any other method writes 1024
            // nulls even when AccuMarkParams is set.
            if (batchTable.Method == MarkerMethod.Auto &&
                batchTable.AccuMarkParams != null &&
                batchTable.AccuMarkParams.Length > 0)
            {
                value = batchTable.AccuMarkParams.PadRight(1024, '\0');
            }
            else
            {
                value = new string('\0', 1024);
            }

            WriteToFile(value, outfile);

            // These 100-character copies of Annotation, MarkerPlot and Cutter let Read recover
            // values longer than the 20-byte fields above; they are padded but not cut.
            value = batchTable.Annotation.PadRight(100, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = batchTable.MarkerPlot.PadRight(100, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            value = batchTable.Cutter.PadRight(100, ' ');
            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            if (batchTable.StorageAreaName != null &&
                (!batchTable.StorageAreaName.Contains("#")))
            {
                // The last and longest copy of the name, padded to 513 bytes; Read uses it only if
                // it is non-blank.
                value = batchTable.StorageAreaName.PadRight(513, ' ');
            }
            else
            {
                value = new string(' ', 513);
            }

            WriteToFile(value, outfile);

            value = "\0";
            WriteToFile(value, outfile);

            // The file is closed only after the final separator, which makes offset 3586 the last
            // byte written.
            outfile.Close();
        }

        /// <summary>
        /// Get a list of all of the batch table names.
        /// </summary>
        /// <returns>The list of batch table names</returns>
        public StringCollection GetList()
        {
            // Tables are the .bpm files in the current folder that Read finds by their bare name.
            StringCollection names = new StringCollection();
            // A three-letter pattern such as *.bpm also matches longer extensions that begin with
            // bpm; the File.Exists check on the name plus .bpm drops those, so plan.bpmx is
            // skipped unless plan.bpm also exists.
            foreach (string file in Directory.GetFiles(".", "*.bpm"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (File.Exists(name.ToLower().Trim() + ".bpm"))
                {
                    // Names are added without their extension and in their original case; Read
                    // lower-cases them and adds .bpm back.
                    names.Add(name);
                }
            }

            return names;
        }

        #endregion
    }
}

/*
 * Keeps an item list loaded from a tab-separated text file beside the executable. ReadData parses
 * the file into a FlexCell grid, then pulls item names, prices and numeric codes out of that grid
 * into two dictionaries. WriteData does the reverse: it lays the dictionaries back out in the grid
 * and saves the grid as text. The grid is the shared middle step, so each pair of calls must run
 * in that order. A FileSystemWatcher reruns ReadData when the file's last-write time changes, so a
 * save by WriteData also triggers a reload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using FlexCell;
using System.Data.SqlClient;
using System.IO;

namespace ExcelPlus
{
    class PayItemService
    {
        private string fileName = "\\条码库.txt";
        /// <summary>
        /// Maps each code, parsed as a double from column 3, to the item name on its row; a code
        /// keeps the first row it appeared on.
        /// </summary>
        public Dictionary<double, string> codeItems = new Dictionary<double, string>(100);
        /// <summary>
        /// Maps item name to the price parsed from column 2; only names whose price parsed are
        /// here.
        /// </summary>
        public Dictionary<string, float> itemPrices = new Dictionary<string, float>(100);
        /// <summary>
        /// Holds the file's cells at 1-based row and column indices; ReadTxt replaces it, and
        /// ReadKeys and WriteKeys work on it.
        /// </summary>
        private Grid grid = new Grid();
        private string stringFullFileName;
        FileSystemWatcher fileWatcher;
        public PayItemService()
        {
            stringFullFileName = Application.StartupPath + fileName;

            // Watches only that one file name in the startup folder, and only for last-write
            // changes.
            fileWatcher = new FileSystemWatcher(Application.StartupPath, fileName.TrimStart('\\'));
            fileWatcher.NotifyFilter = NotifyFilters.LastWrite;
            fileWatcher.EnableRaisingEvents = true;
            fileWatcher.Changed += new FileSystemEventHandler(fileWatcher_Changed);
        }
        void fileWatcher_Changed(object sender, FileSystemEventArgs e)
        {
            // The writer may still hold the file or have written only part of it; its last write
            // raises this again.
            if (e.ChangeType == WatcherChangeTypes.Changed)
                try { ReadData(); } catch (Exception) { }
        }

        /// <summary>
        /// ReadKeys runs even when ReadTxt returns false, and then reads whatever grid is current
        /// at that point.
        /// </summary>
        public void ReadData()
        {
            ReadTxt();
            ReadKeys();
        }
        /// <summary>
        /// WriteKeys must come first, since WriteTxt only saves what is in the grid.
        /// </summary>
        public void WriteData()
        {
            WriteKeys();
            WriteTxt();
        }
        /// <summary>
        /// Row 1 is the header, so rows start at 2. Columns are 1 item, 2 price, 3 code; a row "Tea
        /// | 3.5 | 6901" gives itemPrices["Tea"] = 3.5 and codeItems[6901] = "Tea". Blank item
        /// cells are skipped.
        /// </summary>
        private void ReadKeys()
        {
            string item;
            string text;
            double key;
            float price;
            itemPrices.Clear();
            codeItems.Clear();
            for (int i = 2; i < grid.Rows; i++)
            {
                item = grid.Cell(i, 1).Text;
                if (!string.IsNullOrEmpty(item))
                {
                    // A repeated item name is ignored once that name has a price. Because the
                    // check uses itemPrices, a later row with the same name is still read if the
                    // first row's price did not parse.
                    if (!itemPrices.ContainsKey(item))
                    {
                        text = grid.Cell(i, 2).Text;
                        if (float.TryParse(text, out price))
                        {
                            itemPrices.Add(item, price);
                        }

                        text = grid.Cell(i, 3).Text;
                        // A code is kept even if the price failed to parse, and a code already
                        // taken by an earlier row is dropped.
                        if (double.TryParse(text, out key) && !codeItems.ContainsKey(key))
                        {
                            codeItems.Add(key, item);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Rebuilds the grid from the dictionaries. The header goes in row 1 and row 2 is left
        /// empty. Priced items start at row 3, each with the code that points at it. After them
        /// come any codes whose item has no price, with the price cell left empty.
        /// </summary>
        private void WriteKeys()
        {
            int j = 3;
            double key;
            int matched = 0;
            // Working copy of the codes; each one matched to a priced item is removed, so the
            // second loop writes only the rest.
            unmatchedCodes = new Dictionary<double, string>(codeItems.Count);
            foreach (double k in codeItems.Keys)
            {
                unmatchedCodes.Add(k, codeItems[k]);
            }
            grid.Rows = 1;
            // Sized before matching is known: row 0, the header, blank row 2, one row per item and
            // one per code.
            grid.Rows = itemPrices.Count + unmatchedCodes.Count + 3;


            grid.Cell(1, 1).Text = "支出项目";
            grid.Cell(1, 2).Text = "单价";
            grid.Cell(1, 3).Text = "条码";
            foreach (string item in itemPrices.Keys)
            {
                grid.Cell(j, 1).Text = item;
                grid.Cell(j, 2).Text = itemPrices[item].ToString();
                if (ContainsCodeKey(item, out key))
                {
                    grid.Cell(j, 3).Text = key.ToString();
                    unmatchedCodes.Remove(key);
                    matched++;
                }
                j++;
            }
            foreach (double k in unmatchedCodes.Keys)
            {
                grid.Cell(j, 1).Text = unmatchedCodes[k];
                grid.Cell(j, 3).Text = k.ToString();
                j++;
            }

            // Each matched code shared a row with its item, so that many reserved rows are unused
            // and are cut. Example: 2 items, 3 codes and 1 match give 8 rows, with data in rows 3
            // to 6; the cut leaves 7 rows.
            grid.Rows = grid.Rows - matched;

        }
        Dictionary<double, string> unmatchedCodes;

        /// <summary>
        /// Searches unmatchedCodes linearly for the first code enumerated whose item equals s; key
        /// stays 0 when none does. It relies on WriteKeys having filled unmatchedCodes.
        /// </summary>
        private bool ContainsCodeKey(string s,out double key)
        {
            key = 0;
            foreach (double k in unmatchedCodes.Keys)
            {
                if (unmatchedCodes[k] == s)
                {
                    key = k;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Parses the whole file into a fresh grid, with rows ended by '\r', cells split by '\t'
        /// and '\n' ignored. A missing or unreadable file throws from the reader before the try, so
        /// the exception reaches the caller.
        /// </summary>
        private bool ReadTxt()
        {
            StreamReader sr = new StreamReader(stringFullFileName, Encoding.Default);
            String strAll;
            strAll = sr.ReadToEnd();
            sr.Close();
            // Makes sure the last row has a terminator. By operator precedence this means: the
            // text is empty, or it ends in neither '\r' nor '\n'.
            if (strAll.Length == 0 || strAll[strAll.Length - 1] != '\r'
                && strAll[strAll.Length - 1] != '\n')
            {
                strAll += '\r';
            }

            try
            {
                string str = null;
                char ch;
                int rows = 0, cols = 0, maxCols = 0;
                int i = 0, j;
                // Leading blank lines are skipped.
                while (i < strAll.Length && (strAll[i] == '\r' || strAll[i] == '\n'))
                {
                    i++;
                }
                j = i;
                // The column count comes from the first line only: tabs plus one. Cells beyond it
                // in later lines are dropped by the empty catches below.
                while (j < strAll.Length && strAll[j] != '\r' && strAll[j] != '\n')
                {
                    if (strAll[j] == '\t')
                        maxCols++;
                    j++;
                }
                maxCols++;
                j=i;
                // Rows are counted by '\r' only.
                while (j < strAll.Length)
                {
                    if (strAll[j] == '\r')
                    {
                        rows++;
                    }
                    j++;
                }
                // Index 0 in both dimensions stays unused, so cells line up with the grid's
                // 1-based data cells.
                string[,] cells = new string[rows + 1, maxCols + 1];
                j = i;
                rows = 1;
                cols = 1;
                while (j < strAll.Length)
                {
                    ch = strAll[j];
                    switch (ch)
                    {
                        case '\n':
                            j++;
                            continue;
                        case '\r':
                            try
                            {
                                cells[rows, cols] = str;
                            }
                            catch (Exception)
                            { }
                            rows++;
                            cols = 1;
                            j++;
                            str = null;
                            continue;
                        case '\t':
                            try
                            {
                                cells[rows, cols] = str;
                            }
                            catch (Exception)
                            { }
                            cols++;
                            j++;
                            str = null;
                            continue;
                        default:
                            str += ch;
                            j++;
                            continue;
                    }
                }


                grid = new Grid();
                // One extra row and column beyond the array. For "a\tb\r\nc\td\r\n" the array is 3
                // by 3 and the grid 4 by 4, with data in rows and columns 1 to 2.
                grid.Rows = cells.GetLength(0) + 1;
                grid.Cols = cells.GetLength(1) + 1;
                try
                {
                    for (rows = 1; rows < cells.GetLength(0); rows++)
                    {
                        for (cols = 1; cols < cells.GetLength(1); cols++)
                        {
                            grid.Cell(rows, cols).Text = cells[rows, cols];
                        }
                    }
                    cells = null;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString(), "Excel记账本", MessageBoxButtons.OK,
                                MessageBoxIcon.Question);
                    cells = null;
                    return false;
                }
            }
            catch (Exception exx)
            {
                MessageBox.Show(exx.ToString(), "Excel记账本", MessageBoxButtons.OK,
                                MessageBoxIcon.Question);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Replaces the file's contents with the grid as tab-separated text in the system default
        /// encoding. Returns false without writing if the file cannot be opened.
        /// </summary>
        private bool WriteTxt()
        {
            FileStream fs;
            try
            {
                fs = File.Open(stringFullFileName, FileMode.OpenOrCreate);
            }
            catch
            {
                return false;
            }
            BinaryWriter bw = new BinaryWriter(fs, Encoding.Default);
            bw.BaseStream.SetLength(0);//清空文件

            // The grid's last column is the spare one ReadTxt adds, so it is not written.
            Position pos = new Position(grid.Rows - 1, grid.Cols - 2);
            // Rows run to the grid's last row, so every grid row from 1 up becomes a line, blank
            // row 2 included.
            for (int x = 1; x <= pos.Row; x++)
            {
                for (int y = 1; y <= pos.Col; y++)
                {
                    // Writing a char array emits encoded characters with no length prefix. Tabs
                    // separate the cells, as ReadTxt reads them, and each row ends with CRLF.
                    bw.Write(grid.Cell(x, y).Text.ToCharArray());
                    if (y < pos.Col)
                        bw.Write('\t');
                }
                bw.Write('\r');
                bw.Write('\n');
            }
            bw.Close();
            return true;
        }

        /// <summary>
        /// Writes a flag byte 1, then the length in chars as a 16-bit number, then the chars; an
        /// empty string is written as a single 0 byte.
        /// </summary>
        private void WriteString(BinaryWriter br, string str)
        {
            if (str.Length > 0)
            {
                br.Write((byte)1);
                br.Write((UInt16)str.Length);
                br.Write(str.ToCharArray());
            }
            else
            {
                br.Write((byte)0);
            }
        }
    }
}

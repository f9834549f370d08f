/*
 * Extends ListView with double-buffered painting and two tab-separated exporters, and adds an
 * IComparer that sorts list items by one column. Both exporters write the column headers of the
 * list passed in as one line. They then write one line per item, with each subitem's text followed
 * by a tab. GetListViewData asks the user for a path, while SaveListViewData builds a file name in
 * the temp directory and returns it. The comparer reads the same column from two items and orders
 * them as integers, text or dates.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;

namespace BelraNor
{
    public class ListViewEx : ListView
    {
        public ListViewEx()
            : base()
        {
            // Painting goes through an off-screen buffer, which cuts flicker when many rows
            // redraw; UpdateStyles applies the new flags to the already created control.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint |
                          ControlStyles.OptimizedDoubleBuffer |
                          ControlStyles.DoubleBuffer,
                          true);
            this.UpdateStyles();
        }


        /// <summary>
        /// Exports the list passed in, which need not be this control, to a file the user picks.
        /// Nothing is written if the dialog is cancelled; a failed write is shown in a message box.
        /// </summary>
        public void GetListViewData(ListView lv)
        {
            // The text filter comes first, so with the dialog's default settings a name typed
            // without an extension gets .txt appended.
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "txt files(*.txt)|*.txt|all files(*.*)|*.*";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    using (StreamWriter swOutputStream = new StreamWriter(saveFileDialog1.FileName))
                    {
                        // Headers come from lv, not this control; every header text gets a
                        // trailing tab, so columns A, B and C give A, tab, B, tab, C, tab, then CR
                        // LF.
                        ListView.ColumnHeaderCollection chHeaders = lv.Columns;

                        foreach (ColumnHeader chTemp in chHeaders)
                            swOutputStream.Write(chTemp.Text + "\t");
                        swOutputStream.Write("\r\n");

                        foreach (ListViewItem item in lv.Items)
                        {
                            // Only as many cells as there are columns are written; an item with
                            // fewer subitems throws on the missing index, the empty catch skips
                            // that cell, and the row ends early with no tab for the gap.
                            for (int i = 0; i < chHeaders.Count; i++)
                                try
                                {
                                    swOutputStream.Write(item.SubItems[i].Text + "\t");
                                }
                                catch (Exception)
                                {
                                }

                            swOutputStream.Write("\r\n");
                        }

                        swOutputStream.Close();
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Export failed", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        public string SaveListViewData(ListView lv)
        {
            try
            {
                // The path is the directory in the temp environment variable plus the current
                // local time from DateTime.ToString, with dashes, slashes, spaces and colons
                // turned into underscores so the text can be used as a file name; the exact form
                // depends on the current culture.
                string fileName = Environment.GetEnvironmentVariable("temp") + "\\" + DateTime.Now.ToString().Replace("-", "_").Replace("/", "_").Replace(" ", "_").Replace(":", "_") + ".txt";

                // StreamWriter creates the file, or overwrites an existing file with the same
                // name.
                using (StreamWriter swOutputStream = new StreamWriter(fileName))
                {
                    ListView.ColumnHeaderCollection chHeaders = lv.Columns;

                    foreach (ColumnHeader chTemp in chHeaders)
                        swOutputStream.Write(chTemp.Text + "\t");
                    swOutputStream.Write("\r\n");

                    foreach (ListViewItem item in lv.Items)
                    {
                        // Same row format as GetListViewData, including skipped cells for items
                        // with fewer subitems than columns.
                        for (int i = 0; i < chHeaders.Count; i++)
                            try
                            {
                                swOutputStream.Write(item.SubItems[i].Text + "\t");
                            }
                            catch (Exception)
                            {
                            }

                        swOutputStream.Write("\r\n");
                    }

                    swOutputStream.Close();
                }

                // Callers get the full path so they can use the file; any failure while building
                // the name or writing yields null instead, and no message is shown.
                return fileName;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Implements IComparer over ListViewItem objects by comparing the text of one subitem column.
    /// </summary>
    public class ListViewItemComparer : IComparer
    {
        private int Column;
        /// <summary>
        /// Any value other than 0, 1 or 2 makes every pair compare equal.
        /// </summary>
        private int Type;
        /// <summary>
        /// Only 10 and 16 are parsed; with any other base both values stay 0, so every pair
        /// compares equal.
        /// </summary>
        private int numberBase;
        private bool bAsc;

        /// <summary>
        /// Leaves every field at its default, so Type and base are both 0 and Compare returns 0 for
        /// all pairs.
        /// </summary>
        public ListViewItemComparer()
        {
        }

        /// <summary>
        /// param1 becomes the number base for Type 0; the other types ignore it.
        /// </summary>
        public ListViewItemComparer(int Column, bool bAsc, int Type, int param1)
        {
            this.Column = Column;
            this.Type = Type;
            this.bAsc = bAsc;
            this.numberBase = param1;
        }

        /// <summary>
        /// A negative result places x first. In all three types, bAsc true reverses the argument
        /// order: for cells 3 and 7 with bAsc true, na is 3 and nb is 7, and 7.CompareTo(3) is
        /// positive, so the item holding 7 is placed first.
        /// </summary>
        public virtual int Compare(Object x, Object y)
        {
            switch (Type)
            {
                case 0:						// Num
                    {
                        int na = 0;
                        int nb = 0;

                        try
                        {
                            if (bAsc)
                            {
                                switch (numberBase)
                                {
                                    case 10:
                                        {
                                            // A failed cast, a column index past the item's
                                            // subitems or text that isn't an integer all throw
                                            // here and are caught below.
                                            na = Convert.ToInt32(((System.Windows.Forms.ListViewItem)x).SubItems[Column].Text);
                                            nb = Convert.ToInt32(((System.Windows.Forms.ListViewItem)y).SubItems[Column].Text);
                                            break;
                                        }
                                    case 16:
                                        {
                                            // Base 16 accepts hex digits with an optional 0x
                                            // prefix, so 1F gives 31.
                                            na = Convert.ToInt32(((System.Windows.Forms.ListViewItem)x).SubItems[Column].Text, 16);
                                            nb = Convert.ToInt32(((System.Windows.Forms.ListViewItem)y).SubItems[Column].Text, 16);
                                            break;
                                        }
                                    default:
                                        break;
                                }
                            }
                            else
                            {
                                switch (numberBase)
                                {
                                    case 10:
                                        {
                                            // Swapping x and y here reverses the result of the
                                            // shared return below.
                                            na = Convert.ToInt32(((System.Windows.Forms.ListViewItem)y).SubItems[Column].Text);
                                            nb = Convert.ToInt32(((System.Windows.Forms.ListViewItem)x).SubItems[Column].Text);
                                            break;
                                        }
                                    case 16:
                                        {
                                            na = Convert.ToInt32(((System.Windows.Forms.ListViewItem)y).SubItems[Column].Text, 16);
                                            nb = Convert.ToInt32(((System.Windows.Forms.ListViewItem)x).SubItems[Column].Text, 16);
                                            break;
                                        }
                                    default:
                                        break;
                                }

                            }
                        }
                        catch (Exception)
                        {
                            // Any failure makes the pair compare as equal rather than stopping the
                            // sort.
                            return 0;
                        }

                        // Positive when na is smaller, negative when larger, 0 when equal.
                        return nb.CompareTo(na);
                    }
                case 1:						// String
                    {
                        int iResult;

                        if (!bAsc)
                        {
                            try
                            {
                                // String.Compare uses the current culture; x comes before y here,
                                // so with bAsc false, A sorts before B.
                                iResult = String.Compare(((System.Windows.Forms.ListViewItem)x).SubItems[Column].Text, ((System.Windows.Forms.ListViewItem)y).SubItems[Column].Text);
                            }
                            catch (Exception)
                            {
                                iResult = 0;
                            }
                        }
                        else
                        {
                            try
                            {
                                iResult = String.Compare(((System.Windows.Forms.ListViewItem)y).SubItems[Column].Text, ((System.Windows.Forms.ListViewItem)x).SubItems[Column].Text);
                            }
                            catch (Exception)
                            {
                                iResult = 0;
                            }
                        }

                        return iResult;
                    }
                case 2:						// DateTime
                    {
                        int iResult;

                        if (bAsc)
                        {
                            try
                            {
                                // DateTime.Parse reads the cell using the current culture's
                                // formats; a cell that doesn't parse makes the pair equal.
                                iResult = DateTime.Compare(DateTime.Parse(((System.Windows.Forms.ListViewItem)y).SubItems[Column].Text), DateTime.Parse(((System.Windows.Forms.ListViewItem)x).SubItems[Column].Text));
                            }
                            catch (Exception)
                            {
                                iResult = 0;
                            }
                        }
                        else
                        {
                            try
                            {
                                iResult = DateTime.Compare(DateTime.Parse(((System.Windows.Forms.ListViewItem)x).SubItems[Column].Text), DateTime.Parse(((System.Windows.Forms.ListViewItem)y).SubItems[Column].Text));
                            }
                            catch (Exception)
                            {
                                iResult = 0;
                            }
                        }

                        return iResult;
                    }
                default:
                    return 0;
            }
        }
    }
}

/*
 * Tests sorting through ListViewItemComparer, how the comparer treats cells it cannot read, and
 * the tab-separated file SaveListViewData writes. The List helper builds a details view with four
 * headers and one item per row array, and each row fills only as many cells as it has.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BelraNor;
using Xunit;

public class ListViewExTests
{
    static ListViewEx List(params string[][] rows)
    {
        ListViewEx list = new ListViewEx();
        list.View = View.Details;
        foreach (string title in new[] { "name", "count", "hex", "date" })
            list.Columns.Add(title);
        foreach (string[] row in rows)
            list.Items.Add(new ListViewItem(row));
        return list;
    }

    [Fact]
    public void SortsByColumnAsNumberStringOrDate()
    {
        ListViewEx list = List(new[] { "b", "10", "FF", "2020-03-01" },
                               new[] { "d", "2", "A", "2019-12-31" },
                               new[] { "a", "33", "1F", "2021-01-15" },
                               new[] { "c", "7", "100", "2020-01-01" });
        Form form = new Form();
        form.Controls.Add(list);
        form.Show();
        try
        {
            // column, type, base, and the order that bAsc false gives; bAsc true gives it reversed
            var cases = new[]
            {
                Tuple.Create(1, 0, 10, new[] { "2", "7", "10", "33" }),
                Tuple.Create(2, 0, 16, new[] { "A", "1F", "FF", "100" }),
                Tuple.Create(0, 1, 0, new[] { "a", "b", "c", "d" }),
                Tuple.Create(3, 2, 0, new[] { "2019-12-31", "2020-01-01", "2020-03-01", "2021-01-15" }),
            };
            foreach (var c in cases)
                foreach (bool bAsc in new[] { true, false })
                {
                    list.ListViewItemSorter = new ListViewItemComparer(c.Item1, bAsc, c.Item2, c.Item3);
                    list.Sort();
                    // Reads the sorted column's cell from each item in the list's new display
                    // order.
                    string[] cells = list.Items.Cast<ListViewItem>().Select(item => item.SubItems[c.Item1].Text).ToArray();
                    // In base 10 the values sort as 2, 7, 10, 33, where string order would put 10
                    // before 2. With bAsc false the listed order is expected, and with true its
                    // reverse.
                    Assert.Equal(bAsc ? c.Item4.Reverse() : c.Item4, cells);
                }
        }
        finally
        {
            form.Dispose();
        }
    }

    [Fact]
    public void CellThatIsMissingOrDoesNotParseComparesAsZero()
    {
        ListViewItemComparer comparer = new ListViewItemComparer(0, true, 0, 10);
        // FF fails to parse in base 10, and the pair counts as equal rather than FF being the
        // number 0 sorting below 5.
        Assert.Equal(0, comparer.Compare(new ListViewItem("FF"), new ListViewItem("5")));

        // A row without the sorted column, by string and by date, in both directions and orders.
        ListViewItem shortRow = new ListViewItem("a");
        ListViewItem fullRow = new ListViewItem(new[] { "a", "2020-01-01" });
        foreach (int type in new[] { 1, 2 })
            foreach (bool bAsc in new[] { true, false })
            {
                comparer = new ListViewItemComparer(1, bAsc, type, 0);
                // Checking both argument orders shows that a missing cell gives equality from
                // either side, not a fixed place before or after.
                Assert.Equal(0, comparer.Compare(shortRow, fullRow));
                Assert.Equal(0, comparer.Compare(fullRow, shortRow));
            }
    }

    [Fact]
    public void SaveListViewDataWritesTabSeparatedRowsUnderTemp()
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        // SaveListViewData takes its folder from the temp variable, so pointing it at a new folder
        // keeps the saved file separate.
        Environment.SetEnvironmentVariable("temp", folder);
        try
        {
            ListViewEx list = List(new[] { "b", "10", "FF", "2020-03-01" }, new[] { "short" });
            string path = list.SaveListViewData(list);
            // Each cell, headers included, is followed by a tab and each line ends in CRLF; the
            // one-cell row writes only its own cell.
            Assert.Equal("name\tcount\thex\tdate\t\r\nb\t10\tFF\t2020-03-01\t\r\nshort\t\r\n", File.ReadAllText(path));

            // A folder that does not exist gives null.
            Environment.SetEnvironmentVariable("temp", Path.Combine(folder, "missing"));
            Assert.Null(list.SaveListViewData(list));
        }
        finally
        {
            // The recursive delete also removes the saved file inside the folder.
            Directory.Delete(folder, true);
        }
    }
}

/*
 * Shows a window whose four-column list sorts on a header click and whose menu exports or saves
 * the rows, compressing the saved file with bzip2. The click handler keeps the sorted column and
 * direction in captured locals, so each click depends on the ones before it.
 */
using System;
using System.IO;
using System.Windows.Forms;
using BelraNor;
using ICSharpCode.SharpZipLib.BZip2;

static class Program
{
    [STAThread]
    static void Main()
    {
        Form form = new Form();
        form.Text = "ListViewEx example";
        form.Width = 440;

        ListViewEx list = new ListViewEx();
        list.View = View.Details;
        list.Dock = DockStyle.Fill;
        foreach (string title in new[] { "name", "count", "hex", "date" })
            list.Columns.Add(title, 100);
        list.Items.Add(new ListViewItem(new[] { "pear", "10", "FF", "2020-03-01" }));
        list.Items.Add(new ListViewItem(new[] { "apple", "2", "A", "2019-12-31" }));
        list.Items.Add(new ListViewItem(new[] { "plum", "33", "1F", "2021-01-15" }));
        list.Items.Add(new ListViewItem(new[] { "fig", "7", "100", "2020-01-01" }));

        // Each column's comparer type (0 number, 1 string, 2 date) and base.
        int[] types = { 1, 0, 0, 2 };
        int[] bases = { 0, 10, 16, 0 };
        // -1 matches no column, so the first click on any header sets bAsc to false; clicking the
        // same header again sets it true, then false.
        int sortedColumn = -1;
        bool bAsc = false;
        list.ColumnClick += (sender, e) =>
        {
            // The same header again flips the direction.
            bAsc = e.Column == sortedColumn && !bAsc;
            sortedColumn = e.Column;
            // For column 2 this gives number comparison in base 16, so the hex cells A, 1F, FF and
            // 100 sort as 10, 31, 255 and 256.
            list.ListViewItemSorter = new ListViewItemComparer(e.Column, bAsc, types[e.Column], bases[e.Column]);
            list.Sort();
        };

        MenuStrip menu = new MenuStrip();
        menu.Items.Add("Export...", null, (sender, e) => list.GetListViewData(list));
        menu.Items.Add("Save", null, (sender, e) =>
        {
            string path = list.SaveListViewData(list);
            if (path == null)
            {
                form.Text = "Saving failed";
                return;
            }
            // Passing true closes both file streams when done; level 9 writes a file that begins
            // with BZh9.
            BZip2.Compress(File.OpenRead(path), File.Create(path + ".bz2"), true, 9);
            form.Text = path + ", " + path + ".bz2";
        });

        form.Controls.Add(list);
        form.Controls.Add(menu);
        Application.Run(form);
    }
}

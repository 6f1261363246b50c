/*
 * Edits routes in the routes window by calling its handlers directly through reflection, on the
 * window's thread. It checks that routes survive closing and reopening the window. It saves and
 * opens .rte and .kml files through the file dialog, choosing the type by filter index. The
 * waypoint rows named here are shared with the other tests in the process.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorvatra.Types;
using WindowsFormsApplication1;
using Xunit;

/// <summary>The routes window's editing and files.</summary>
public class RoutesFileTests
{
    /// <summary>
    /// One folder for this class's files.
    /// </summary>
    static readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rte-" + Guid.NewGuid())).FullName;

    /// <summary>
    /// A deleted route leaves a null entry in the array, so routes are counted as the non-null
    /// entries.
    /// </summary>
    static DataGridView[] Routes(Form routes) { return App.Get<DataGridView[]>(routes, "rtes"); }

    static string[] Rows(DataGridView route) { return route.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray(); }

    /// <summary>
    /// Drops text as if dragged to point 0,0. Going by the asserts, the first six characters are
    /// dropped: "1234563 - AAA" becomes the row "3 - AAA".
    /// </summary>
    static void Drop(Form routes, DataGridView route, string text)
    {
        var drop = new DragEventArgs(new DataObject(DataFormats.Text, text), 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy);
        App.CallOn(routes, "DragDrop_gridroute", route, drop);
    }

    [Fact]
    public void RoutesAreAddedDeletedFilledByDragKeptAcrossReopeningAndSavedAndOpenedAsRte()
    {
        App.Ui(() =>
        {
            // Row 7 gets a south-west position so the .kml export can be checked for signs.
            BindingSource list = App.Get<BindingSource>("WPBindingSource");
            ((Waypoint)list[3]).Wp_Name = "AAA";
            ((Waypoint)list[7]).Wp_Name = "BBB";
            ((Waypoint)list[7]).Wp_Latitude = "S45°30.500'";
            ((Waypoint)list[7]).Wp_Longitude = "W003°15.250'";
        });
        Form routes = App.OpenRoutes();
        App.Ui(() =>
        {
            App.CallOn(routes, "Button_Add_Route", null, EventArgs.Empty);
            App.CallOn(routes, "Button_Add_Route", null, EventArgs.Empty);
            // The window opens with one route, so two adds give 3.
            Assert.Equal(3, Routes(routes).Count(r => r != null));
            routes.Close();
        });
        // The static flag clears once the window has closed, and the next OpenRoutes waits for
        // that.
        App.Until(() => !Main.Routes_screen_is_displayed);

        routes = App.OpenRoutes();
        App.Ui(() =>
        {
            Assert.Equal(3, Routes(routes).Count(r => r != null));
            // The click selects route 1 so that the delete removes it.
            App.CallOn(routes, "click_gridroute", Routes(routes)[1], EventArgs.Empty);
            App.CallOn(routes, "Button_Route_Delete", null, EventArgs.Empty);
            Assert.Equal(2, Routes(routes).Count(r => r != null));
            App.CallOn(routes, "click_gridroute", Routes(routes)[0], EventArgs.Empty);
            Drop(routes, Routes(routes)[0], "1234563 - AAA");
            Drop(routes, Routes(routes)[0], "1234567 - BBB");
            Drop(routes, Routes(routes)[1], "1234567 - BBB");
            // A file or a short text dropped from outside is ignored.
            foreach (var data in new[] { new DataObject(DataFormats.FileDrop, new[] { folder }), new DataObject(DataFormats.Text, "123456") })
            {
                var outside = new DragEventArgs(data, 0, 0, 0, DragDropEffects.All, DragDropEffects.Copy);
                App.CallOn(routes, "DragDrop_gridroute", Routes(routes)[1], outside);
                App.CallOn(routes, "DragDrop_Panel2", null, outside);
            }
            // The selected route paints its dropped rows in its own style.
            Routes(routes)[0].DrawToBitmap(new System.Drawing.Bitmap(120, 200), new System.Drawing.Rectangle(0, 0, 120, 200));
            routes.Close();
        });
        App.Until(() => !Main.Routes_screen_is_displayed);

        routes = App.OpenRoutes();
        App.Ui(() =>
        {
            // The route deleted before closing does not come back.
            Assert.Equal(2, Routes(routes).Count(r => r != null));
            // The rows are sorted before comparing because the order depends on where the pointer
            // lies at the drop.
            Assert.Equal(new[] { "3 - AAA", "7 - BBB" }, Rows(Routes(routes)[0]).OrderBy(r => r).ToArray());
            Assert.Equal(new[] { "7 - BBB" }, Rows(Routes(routes)[1]));
        });
        string[] before = App.Ui(() => Rows(Routes(routes)[0]));

        string rte = Path.Combine(folder, "two.rte");
        App.Post(routes, () => App.CallOn(routes, "Route_save_file_Click", null, EventArgs.Empty));
        App.AnswerFile(rte, 1);
        App.Until(() => File.Exists(rte) && File.ReadAllLines(rte).Length == 3);
        // The .rte holds route 0's waypoint numbers in row order, then a last line that the test
        // expects as 135.
        Assert.Equal(new[] { before[0].Split(' ')[0], before[1].Split(' ')[0], "135" }, File.ReadAllLines(rte));

        string kml = Path.Combine(folder, "two.kml");
        App.Post(routes, () => App.CallOn(routes, "Route_save_file_Click", null, EventArgs.Empty));
        App.AnswerFile(kml, 2);
        App.Until(() => File.Exists(kml) && File.ReadAllText(kml).Contains("</kml>"));
        System.Xml.Linq.XDocument.Load(kml);
        // The points follow the route's rows, whose order depends on where the pointer lies at the drop.
        string text = File.ReadAllText(kml);
        // Row 3 keeps the zero position. Row 7's S45°30.500' and W003°15.250' are written as
        // -3.1525,-45.305: degrees followed by the minutes' digits.
        int origin = text.IndexOf("0.000000,0.000000,0"), south_west = text.IndexOf("-3.1525,-45.305");
        Assert.True(origin >= 0 && south_west >= 0 && (origin < south_west) == before[0].StartsWith("3 "), text);

        // Both routes are emptied so the open alone has to refill them.
        App.Ui(() => { Routes(routes)[0].Rows.Clear(); Routes(routes)[1].Rows.Clear(); });
        App.Post(routes, () => App.CallOn(routes, "Route_open_file_Click", null, EventArgs.Empty));
        App.AnswerFile(rte, 1);
        App.Answer("OK");
        // After the message, the wait ends once route 1 has its one row again.
        App.Until(() => App.Ui(() => Routes(routes)[1] != null && Routes(routes)[1].Rows.Count == 1));
        App.Ui(() =>
        {
            Assert.Equal(before, Rows(Routes(routes)[0]));
            Assert.Equal(new[] { "7 - BBB" }, Rows(Routes(routes)[1]));
            // An .rte holds only the routes: the waypoint list stays as it was.
            BindingSource list = App.Get<BindingSource>("WPBindingSource");
            Assert.Equal(new[] { "AAA", "BBB" }, new[] { 3, 7 }.Select(i => ((Waypoint)list[i]).Wp_Name).ToArray());
        });

        // A .kml with no placemark changes nothing once its message is shown.
        string empty = Path.Combine(folder, "empty.kml");
        File.WriteAllText(empty, "<kml><Document></Document></kml>\n");
        var open = App.Post(routes, () => App.CallOn(routes, "Route_open_file_Click", null, EventArgs.Empty));
        App.AnswerFile(empty, 2);
        // Yes answers the open's question, and OK dismisses the message about the missing
        // placemark.
        App.Answer("Yes");
        App.Answer("OK");
        Assert.True(open.WaitOne(10000));
        App.Ui(() =>
        {
            Assert.Equal(new[] { "7 - BBB" }, Rows(Routes(routes)[1]));
            Assert.Equal("BBB", ((Waypoint)App.Get<BindingSource>("WPBindingSource")[7]).Wp_Name);
        });

        // The saved .kml opens to routes of new waypoints, each at its point, west and south kept.
        App.Post(routes, () => App.CallOn(routes, "Route_open_file_Click", null, EventArgs.Empty));
        App.AnswerFile(kml, 2);
        App.Answer("Yes");
        // The open names each new waypoint W plus its number, so the wait ends once row 2 is W2.
        App.Until(() => App.Ui(() => ((Waypoint)App.Get<BindingSource>("WPBindingSource")[2]).Wp_Name == "W2"));
        App.Ui(() =>
        {
            Waypoint wp = (Waypoint)App.Get<BindingSource>("WPBindingSource")[2];
            // Minutes come back without padding: 30.500 becomes 30.5.
            Assert.Equal(new[] { "S45°30.5'", "W3°15.25'" }, new[] { wp.Wp_Latitude, wp.Wp_Longitude });
            Assert.Equal(new[] { "2 - W2" }, Rows(Routes(routes)[1]));
            routes.Close();
        });
    }
}

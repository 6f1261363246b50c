/*
 * Exercises the waypoint tab through its file dialogs, grid and navigator. Open writes text into
 * one temporary folder, blanks row 0 and answers the open dialog with a filter index: 1 to 4 are
 * .way, GPX, KML and .wp. Position checks a row by converting both texts to packed degrees. The
 * list is shared window state, so each test blanks or sets the rows it later waits on.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Lorvatra.Types;
using WindowsFormsApplication1;
using Xunit;

/// <summary>The waypoint tab's files, cell editing and navigator.</summary>
public class WaypointFileTests
{
    static readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "wp-" + Guid.NewGuid())).FullName;

    static BindingSource List() { return App.Get<BindingSource>("WPBindingSource"); }

    static Waypoint Row(int i) { return App.Ui(() => (Waypoint)List()[i]); }

    static void Open(string name, string text, int filter)
    {
        string path = Path.Combine(folder, name);
        File.WriteAllText(path, text);
        // Blanking row 0 first lets the wait below tell when the load has filled it.
        App.Ui(() => List()[0] = new Waypoint());
        App.Post("buttonWPopenfile", null, EventArgs.Empty);
        App.AnswerFile(path, filter);
        App.Until(() => Row(0).Wp_Name != "");
    }

    static void Position(int i, string name, string latitude, string longitude)
    {
        Waypoint wp = Row(i);
        Assert.Equal(name, wp.Wp_Name);
        // Compared to three decimals in packed degrees, so text differences such as leading zeros
        // do not matter.
        Assert.Equal(Main.Wp_Convertlatitudetodegdecimal(latitude).Value, Main.Wp_Convertlatitudetodegdecimal(wp.Wp_Latitude).Value, 3);
        Assert.Equal(Main.Wp_Convertlongitudetodegdecimal(longitude).Value, Main.Wp_Convertlongitudetodegdecimal(wp.Wp_Longitude).Value, 3);
    }

    [Fact]
    public void OpensEachFormatIntoAListOfOneHundred()
    {
        // .way lines hold number, name and packed degrees: -33.5154 is S33°51.540'.
        Open("a.way", "0 ABC 45.305 -3.1525\n1 SOU -33.5154 151.1245\n", 1);
        Position(1, "SOU", "S33°51.540'", "E151°12.450'");
        Assert.Equal(100, App.Ui(() => List().Count));

        // GPX holds true decimal degrees: 0.859 × 60 = 51.54 minutes; the space before NYC is
        // dropped.
        Open("a.gpx", "<gpx>\n<wpt lat=\"-33.859\" lon=\"151.2075\"><name>SYD</name></wpt>\n<wpt lat=\"40.712833\" lon=\"-74.006\"><name> NYC</name></wpt>\n</gpx>\n", 2);
        Position(0, "SYD", "S33°51.540'", "E151°12.450'");
        Position(1, "NYC", "N40°42.770'", "W074°00.360'");
        Assert.Equal(100, App.Ui(() => List().Count));

        // There are 101 placemarks, with longitude first in each coordinate list, and only the
        // first hundred fit the list.
        string kml = "<kml><Folder>\n" + string.Concat(Enumerable.Range(0, 101).Select(i =>
            "<Placemark><name>K" + i + "</name><Point><coordinates>-3.254167,-45.508333" + (i == 0 ? "" : ",0") + "</coordinates></Point></Placemark>\n")) + "</Folder></kml>\n";
        Open("a.kml", kml, 3);
        // The first placemark's coordinates have no altitude.
        Position(0, "K0", "S45°30.500'", "W003°15.250'");
        // Row 99 holds the hundredth placemark, K99.
        Position(100 - 1, "K99", "S45°30.500'", "W003°15.250'");
        Assert.Equal(100, App.Ui(() => List().Count));

        // 4530.000 reaches the formatter as 45.499999°, whose last digit carries into the minutes.
        Open("a.wp", "Adrena waypoints\n4530.000 S 00630.500 W ADR\n3351.540 N 15112.450 E SYD\n", 4);
        Assert.Equal("S45°30.000'", Row(0).Wp_Latitude);
        Position(0, "ADR", "S45°30.000'", "W006°30.500'");
        Position(1, "SYD", "N33°51.540'", "E151°12.450'");
        Assert.Equal(100, App.Ui(() => List().Count));
    }

    [Fact]
    public void SavedWayGpxAndKmlFilesOpenAgainToTheSameWaypoints()
    {
        // Filters 1 to 3 save as .way, GPX and KML; index 0 of the extension array is unused.
        for (int filter = 1; filter <= 3; filter++)
        {
            App.Ui(() =>
            {
                List()[0] = new Waypoint { Wp_number = 0, Wp_Name = "ABC", Wp_Latitude = "N45°30.500'", Wp_Longitude = "E003°15.250'" };
                List()[1] = new Waypoint { Wp_number = 1, Wp_Name = "SOU", Wp_Latitude = "S33°51.540'", Wp_Longitude = "W151°12.450'" };
            });
            string path = Path.Combine(folder, "saved" + filter + new[] { "", ".way", ".gpx", ".kml" }[filter]);
            App.Post("buttonWPsavetofile", null, EventArgs.Empty);
            App.AnswerFile(path, filter);
            App.Until(() => File.Exists(path) && File.ReadAllText(path).Contains("SOU"));
            // Row 1 is blanked so the wait below succeeds only once the saved file has been read
            // back.
            App.Ui(() => List()[1] = new Waypoint());
            App.Post("buttonWPopenfile", null, EventArgs.Empty);
            App.AnswerFile(path, filter);
            App.Until(() => Row(1).Wp_Name == "SOU");
            Position(0, "ABC", "N45°30.500'", "E003°15.250'");
            Position(1, "SOU", "S33°51.540'", "W151°12.450'");
        }
    }

    /// <summary>
    /// Types text into a cell, then moves to the row below, which commits the edit before the row
    /// is read back.
    /// </summary>
    static Waypoint Edit(int row, int column, string text)
    {
        App.Ui(() =>
        {
            DataGridView grid = App.Get<DataGridView>("WPdataGridView");
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(true);
            grid.EditingControl.Text = text;
            grid.EndEdit();
            grid.CurrentCell = grid[column, row + 1];
        });
        return Row(row);
    }

    [Fact]
    public void EditingACellCleansTheRowAndPutsBackAnUnreadablePosition()
    {
        // The name comes back as eou: the accents are removed and the x does not survive.
        Assert.Equal("eou", Edit(5, 1, "éòùx").Wp_Name);
        // A leading minus becomes S and the closing quote is added.
        Assert.Equal("S12°34.567'", Edit(5, 3, "-12°34.567").Wp_Latitude);
        Assert.Equal("W003°15.250'", Edit(5, 2, "-003°15.250'").Wp_Longitude);
        // Unreadable text puts back the previous value.
        Assert.Equal("W003°15.250'", Edit(5, 2, "E1x°00.000'").Wp_Longitude);
    }

    [Fact]
    public void NavigatorDeleteRenumbersAndAddStopsAtOneHundred()
    {
        App.Ui(() =>
        {
            // Deleting row 5 leaves 99 rows, renumbered so that rows 0, 1 and 98 carry 1, 2 and
            // 99.
            List().Position = 5;
            App.Get<ToolStripButton>("bindingNavigatorDeleteItem").PerformClick();
            Assert.Equal(99, List().Count);
            Assert.Equal(new short[] { 1, 2, 99 }, new[] { 0, 1, 98 }.Select(i => ((Waypoint)List()[i]).Wp_number).ToArray());
            App.Get<ToolStripButton>("bindingNavigatorAddNewItem").PerformClick();
            Assert.Equal(100, List().Count);
            // A new row gets the name Nam, and a further add at 100 rows is refused.
            Assert.Equal("Nam", ((Waypoint)List()[99]).Wp_Name);
            App.Get<ToolStripButton>("bindingNavigatorAddNewItem").PerformClick();
            Assert.Equal(100, List().Count);
        });
    }
}

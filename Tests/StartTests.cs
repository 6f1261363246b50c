/*
 * Checks the main window as it first comes up with default settings and no device connected: tabs,
 * the hundred-row waypoint grid, each option list's start index, unit and time-zone defaults and
 * the disconnected label. It also opens and closes the routes window, builds two dialogs and
 * confirms that device commands do nothing while disconnected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorvatra.Types;
using WindowsFormsApplication1;
using Xunit;

/// <summary>The program as a new user starts it, with no saved settings and no dongle.</summary>
public class StartTests
{
    [Fact]
    public void MainWindowShowsTabsGridListsAndDisconnectedState()
    {
        App.Ui(() =>
        {
            Assert.Equal(5, App.Get<TabControl>("tabControl").TabPages.Count);
            Assert.Equal("GPS Data", App.Get<TabControl>("tabControl").TabPages[1].Text);
            DataGridView grid = App.Get<DataGridView>("WPdataGridView");
            Assert.Equal(100, grid.Rows.Count);
            for (int i = 0; i < 100; i++)
            {
                // Rows are numbered 0 to 99, stored as short.
                Assert.Equal((short)i, grid[0, i].Value);
            }
            // Column 2 holds the longitude and column 3 the latitude; an unused row shows zero
            // positions.
            Assert.Equal("E000°00.000'", grid[2, 99].Value);
            Assert.Equal("N00°00.000'", grid[3, 99].Value);

            var start = new Dictionary<string, int> {
                { "comboBoxMagVar", 45 }, { "comboBoxDevOffset", 179 }, { "comboBoxRoute", 3 }, { "comboBoxSLDOffset", 0 },
                { "comboBoxBarGraph", 3 }, { "comboBoxTIMExit", 0 }, { "comboBoxWPheading", 4 }, { "comboBoxWPspeed", 4 },
                { "comboBoxWPdistance", 4 }, { "comboBoxWPDiffheading", 4 }, { "comboBoxSLDExit", 4 }, { "comboBoxCalib", 0 },
                { "comboBoxLoggerGPS", 2 }, { "comboBoxLoggerGPScondition", 0 }, { "comboBoxMAGGPS_Head", 0 } };
            foreach (var box in start)
            {
                // Name and index go in both strings so a failure names the box.
                Assert.Equal(box.Key + " " + box.Value, box.Key + " " + App.Get<ComboBox>(box.Key).SelectedIndex);
            }
            Assert.Equal("0 degree", App.Get<ComboBox>("comboBoxMagVar").Text);
            Assert.Equal("+0h00", App.Get<ComboBox>("timezonecomboBox").Text);
            Assert.Equal("Meters", App.Get<ComboBox>("altitudecomboBox").Text);
            Assert.Equal("Nautical Miles", App.Get<ComboBox>("distancecomboBox").Text);
            Assert.Equal("Disconnected", App.Get<Label>("labelUSB_connectivity").Text);
        });
        // While disconnected the antenna picture blinks: sampled 15 times 100 ms apart, it must be
        // seen both shown and hidden.
        var seen = new HashSet<bool>();
        for (int i = 0; i < 15; i++)
        {
            seen.Add(App.Ui(() => App.Get<PictureBox>("pictureBoxantenna").Visible));
            System.Threading.Thread.Sleep(100);
        }
        Assert.Equal(2, seen.Count);
    }

    [Fact]
    public void RoutesWindowAndDialogsBuildWithTheirResources()
    {
        Form routes = App.OpenRoutes();
        App.Ui(() => routes.Close());
        // Closing the routes window must clear the flag that marks it as displayed.
        App.Until(() => !Main.Routes_screen_is_displayed);
        App.Ui(() =>
        {
            // Building each dialog loads its resources, so a missing resource fails here.
            new RF_Tune("English").Dispose();
            new Export_GPS_Data_Screen("English").Dispose();
        });
    }

    [Fact]
    public void DeviceButtonsDoNothingWhileDisconnected()
    {
        foreach (string handler in new[] { "Button_ReadWPfromdevice", "Button_SaveWPtodevice", "Button_Erase_WP", "Button_Erase_Route",
            "setupsavetodevice", "setuploadfromdevice", "Click_RF" })
        {
            App.Click(handler);
        }
        Form routes = App.OpenRoutes();
        foreach (string handler in new[] { "read_route_from_device_Click", "Save_route_on_device_Click", "Route_read_WP_Click" })
        {
            // Each routes handler must return within five seconds instead of waiting on a device.
            Assert.True(App.Post(routes, () => App.CallOn(routes, handler, null, EventArgs.Empty)).WaitOne(5000), handler);
        }
        App.Ui(() =>
        {
            // No message box or other window may be left open besides the routes window.
            Assert.Single(Application.OpenForms.Cast<Form>(), f => f != App.Main);
            routes.Close();
            Assert.False(App.Get<ProgressBar>("progressBarWP").Visible);
            // Waypoint 0 still holds its blank longitude, so nothing was read into the list.
            Assert.Equal("E000°00.000'", ((Waypoint)App.Get<BindingSource>("WPBindingSource")[0]).Wp_Longitude);
        });
    }
}

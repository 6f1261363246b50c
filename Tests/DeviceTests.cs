/*
 * Tests the device jobs against stubs/device.sh and the one Main window that App shares across the
 * test process. Each class starts its own device process with its options in its static
 * constructor, and StartDevice waits until /dev/ttyUSB0 exists. A test edits rows of the shared
 * 100-row WPBindingSource on the window's thread and runs handlers through App.Post or App.Click.
 * It answers their dialogs with App.Answer and then reads the result back from the device. Because
 * the list and the window are shared, a test that removes a row adds it back before it ends.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Lorvatra.Types;
using WindowsFormsApplication1;
using Xunit;

/// <summary>The device jobs, against the stand-in of the dongle and the instrument (radio offset 5).</summary>
public class DeviceTests
{
    /// <summary>
    /// Runs once, before the first test of this class, so the device process lives for all of the
    /// class's tests.
    /// </summary>
    static DeviceTests()
    {
        App.StartDevice("--offset 5 --rssi 20");
    }

    /// <summary>
    /// xUnit builds a new instance for each test, so every test first waits for the link, which
    /// matters after a test that stops and restarts the device.
    /// </summary>
    public DeviceTests()
    {
        Connected();
    }

    static void Connected()
    {
        // The CONNECTED state alone is not enough: the test also waits for the firmware label,
        // which the first test expects to read "Firmware version 1.05". The wait lasts up to 40 s.
        App.Until(() => App.Ui(() => Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED
            && App.Get<Label>("Device_upgrade_label4").Text.StartsWith("Firmware")), 40000);
    }

    /// <summary>
    /// Edits the Waypoint object in place on the window's thread, with i from 0 to 99.
    /// </summary>
    static void Row(int i, string name, string latitude, string longitude)
    {
        App.Ui(() =>
        {
            Waypoint wp = (Waypoint)App.Get<BindingSource>("WPBindingSource")[i];
            wp.Wp_Name = name;
            wp.Wp_Latitude = latitude;
            wp.Wp_Longitude = longitude;
        });
    }

    /// <summary>
    /// Returns the live object in the list, so its fields show any later change to that row.
    /// </summary>
    static Waypoint Read(int i)
    {
        return App.Ui(() => (Waypoint)App.Get<BindingSource>("WPBindingSource")[i]);
    }

    /// <summary>
    /// Every row is first set back to the Waypoint defaults. A row that the read does not fill then
    /// fails the checks instead of keeping the value that was just saved.
    /// </summary>
    static void ReadWaypointsFromDevice()
    {
        for (int i = 0; i < 100; i++) Row(i, "", "N00°00.000'", "E000°00.000'");
        App.Click("Button_ReadWPfromdevice");
    }

    /// <summary>Runs a handler that asks for a confirmation, answers it, then reads the waypoints back.</summary>
    static void Confirm(string handler, string answer)
    {
        // Post is used instead of Ui because the handler shows a modal question and would block
        // the caller. Answer clicks the button, and the event is set once the handler returns.
        var done = App.Post(handler, null, EventArgs.Empty);
        App.Answer(answer);
        Assert.True(done.WaitOne(20000));
        ReadWaypointsFromDevice();
    }

    [Fact]
    public void ConnectionShowsDeviceSignalAndVersionsAndFollowsTheStandIn()
    {
        App.Ui(() =>
        {
            // A control on a page that is not shown reports Visible as false, so tab 2 is selected
            // before its controls are checked.
            App.Get<TabControl>("tabControl").SelectedIndex = 2;
            Assert.Equal("Connected", App.Get<Label>("labelUSB_connectivity").Text);
            Assert.True(App.Get<PictureBox>("pictureBoxdeviceID").Visible);
            Assert.True(App.Get<Button>("button_RF_Tune").Visible);
            Assert.Equal("Firmware version 1.05", App.Get<Label>("Device_upgrade_label4").Text);
            Assert.Equal("Version 1.2", App.Get<Label>("Device_upgrade_label2").Text);
            Assert.Equal(0, App.Get<ComboBox>("comboBoxNMEA").SelectedIndex);
        });
        // 20 is the level passed to the device as --rssi.
        App.Until(() => App.Get<int>("RSSI_Level") == 20);
        bool antenna = App.Ui(() => App.Get<PictureBox>("pictureBoxantenna").Visible);
        // The antenna picture must keep the same visibility across eight samples taken 100 ms
        // apart.
        for (int i = 0; i < 8; i++)
        {
            System.Threading.Thread.Sleep(100);
            Assert.Equal(antenna, App.Ui(() => App.Get<PictureBox>("pictureBoxantenna").Visible));
        }

        // StopDevice kills the process and waits until /dev/ttyUSB0 is gone, so the next write
        // gets no answer.
        App.StopDevice();
        // A write that the device never acknowledges ends after its retries, with the program's message.
        var erase = App.Post("Button_Erase_Route", null, EventArgs.Empty);
        // Yes answers the erase confirmation. The error message can take up to 60 s to appear,
        // while the retries run out.
        App.Answer("Yes");
        Assert.Contains("Communication error", App.Answer("OK", 60000));
        Assert.True(erase.WaitOne(10000));
        // The link's threads reach the window only through its own thread, as it drops and comes up
        // again (the forms closed so far are finalized first, since a finalizer runs on a thread of its own).
        GC.Collect();
        // Waits for the finalizers so they have finished before the cross-thread check is turned
        // on on the next line.
        GC.WaitForPendingFinalizers();
        Control.CheckForIllegalCrossThreadCalls = true;
        App.Until(() => App.Ui(() => App.Get<Label>("labelUSB_connectivity").Text) == "Disconnected", 20000);
        App.StartDevice("--offset 5 --rssi 20");
        App.Until(() => App.Ui(() => App.Get<Label>("labelUSB_connectivity").Text) == "Connected", 30000);
        Connected();
        // Keeps the check on for two more seconds while the link's threads carry on after
        // connecting.
        Thread.Sleep(2000);
        Control.CheckForIllegalCrossThreadCalls = false;
    }

    [Fact]
    public void WaypointsSavedOnDeviceReadBackAndEraseWritesWhatItBuilds()
    {
        Row(0, "ABC", "N45°30.500'", "E003°15.250'");
        Row(1, "SOU", "S33°51.540'", "E151°12.450'");
        Row(2, "WES", "N40°42.770'", "W074°00.360'");
        App.Click("Button_SaveWPtodevice");
        ReadWaypointsFromDevice();
        string[][] saved = { new[] { "ABC", "N45°30.500'", "E003°15.250'" }, new[] { "SOU", "S33°51.540'", "E151°12.450'" }, new[] { "WES", "N40°42.770'", "W074°00.360'" } };
        for (int i = 0; i < 3; i++)
        {
            Waypoint wp = Read(i);
            Assert.Equal(saved[i][0], wp.Wp_Name);
            // Positions are compared as decimal degrees to 5 places because the read-back text can
            // be formatted differently: an erased row reads "N0°0.000'", not "N00°00.000'".
            Assert.Equal(Main.Wp_Convertlatitudetodegdecimal(saved[i][1]).Value, Main.Wp_Convertlatitudetodegdecimal(wp.Wp_Latitude).Value, 5);
            Assert.Equal(Main.Wp_Convertlongitudetodegdecimal(saved[i][2]).Value, Main.Wp_Convertlongitudetodegdecimal(wp.Wp_Longitude).Value, 5);
        }

        // Answering No leaves the saved list untouched, so row 1 still reads back as SOU.
        Confirm("Button_Erase_WP", "No");
        Assert.Equal("SOU", Read(1).Wp_Name);
        Confirm("Button_Erase_WP", "Yes");
        Assert.Equal("---", Read(1).Wp_Name);
        Assert.Equal("N0°0.000'", Read(1).Wp_Latitude);
        Confirm("Button_Erase_Route", "Yes");
        // After the route erase, row 99 reads back with the name "New".
        Assert.Equal("New", Read(99).Wp_Name);
    }

    [Fact]
    public void WaypointRecordIsPackedAsTwoLittleEndianInt32AndTheName()
    {
        // Each coordinate is stored as degrees × 10^7 plus minutes × 10^5, negative for south or
        // west. S45°30.500' gives -(450000000 + 3050000) = -453050000, and W003°15.250' gives
        // -(30000000 + 1525000) = -31525000. The asserts allow ±10.
        Row(0, "XYZ", "S45°30.500'", "W003°15.250'");
        // A list with a row deleted saves the rows it has.
        App.Ui(() => App.Get<BindingSource>("WPBindingSource").RemoveAt(99));
        App.Click("Button_SaveWPtodevice");
        App.Ui(() => App.Get<BindingSource>("WPBindingSource").Add(new Waypoint { Wp_number = 99 }));
        // Reads the 12 bytes at 0x1000 back through the program's own read routine, on the
        // window's thread.
        byte[] record = App.Ui(() => (byte[])App.Call("Send_Read_Memory_Adress", 0x1000, 12, 500));
        Assert.InRange(BitConverter.ToInt32(record, 0), -453050010, -453049990);
        Assert.InRange(BitConverter.ToInt32(record, 4), -31525010, -31524990);
        // The record ends with the name's three letters followed by a zero byte.
        Assert.Equal(new byte[] { (byte)'X', (byte)'Y', (byte)'Z', 0 }, record.Skip(8).ToArray());
    }

    /// <summary>
    /// Each index array below gives one SelectedIndex per box, in this order.
    /// </summary>
    static readonly string[] setup = { "comboBoxMagVar", "comboBoxDevOffset", "comboBoxRoute", "comboBoxSLDOffset", "comboBoxBarGraph",
        "comboBoxTIMExit", "comboBoxWPheading", "comboBoxWPspeed", "comboBoxWPdistance", "comboBoxWPDiffheading", "comboBoxSLDExit",
        "comboBoxCalib", "comboBoxLoggerGPS", "comboBoxLoggerGPScondition", "comboBoxMAGGPS_Head", "comboBoxlabelTIMactivateSLD" };

    static int[] Setup() { return App.Ui(() => setup.Select(n => App.Get<ComboBox>(n).SelectedIndex).ToArray()); }

    static void Setup(int[] indexes) { App.Ui(() => { for (int i = 0; i < setup.Length; i++) App.Get<ComboBox>(setup[i]).SelectedIndex = indexes[i]; }); }

    [Fact]
    public void DeviceSettingsSavedOnDeviceLoadBackAndManualCalibrationNoStopsTheSave()
    {
        // Different indexes are set before the load, so the assert only passes if the load
        // restores the saved ones.
        int[] chosen = { 50, 100, 7, 33, 5, 2, 7, 1, 10, 0, 3, 1, 9, 2, 1, 1 };
        Setup(chosen);
        App.Click("setupsavetodevice");
        Setup(new int[] { 45, 179, 3, 0, 3, 0, 4, 4, 4, 4, 4, 0, 2, 0, 0, 0 });
        App.Click("setuploadfromdevice");
        Assert.Equal(chosen, Setup());

        // Writes 19 bytes straight to the device: bytes 0, 5, 7 and 9 are set and the rest are
        // zero. Once this block is loaded, comboBoxCalib shows index 2.
        byte[] manual = new byte[19];
        manual[0] = 50; manual[5] = 2; manual[7] = 3; manual[9] = 45;
        App.Ui(() => Main.Send_Write_Memory_Adress(256 * 2048 + 132, manual, 19));
        App.Click("setuploadfromdevice");
        Assert.Equal(2, App.Ui(() => App.Get<ComboBox>("comboBoxCalib").SelectedIndex));
        App.Ui(() => App.Get<ComboBox>("comboBoxRoute").SelectedIndex = 9);
        // With comboBoxCalib at index 2, the save asks a question. After No, the route reads back
        // as 0, the value left by the raw block, and not the 9 just chosen.
        var save = App.Post("setupsavetodevice", null, EventArgs.Empty);
        App.Answer("No");
        Assert.True(save.WaitOne(10000));
        App.Click("setuploadfromdevice");
        Assert.Equal(0, App.Ui(() => App.Get<ComboBox>("comboBoxRoute").SelectedIndex));
    }
}

/// <summary>The RF tune, against a stand-in whose instrument sits at radio offset -15, heard within 30 steps of it.</summary>
public class RadioTuneTests
{
    static RadioTuneTests()
    {
        // Puts the instrument at offset -15, so a tune should settle near -15.
        App.StartDevice("--offset -15");
    }

    /// <summary>
    /// Opens RF_Tune through Click_RF, clicks one of its buttons, and returns the event that is set
    /// when Click_RF returns.
    /// </summary>
    static ManualResetEvent Open(string button)
    {
        App.Until(() => App.Ui(() => App.Get<Label>("labelUSB_connectivity").Text) == "Connected", 40000);
        var tune = App.Post("Click_RF", null, EventArgs.Empty);
        RF_Tune dialog = (RF_Tune)App.Dialog(f => f is RF_Tune);
        App.Ui(() => App.Get<Button>(dialog, button).PerformClick());
        return tune;
    }

    static sbyte Offset()
    {
        return App.Ui(() => (sbyte)App.Settings["RF_Dongle_frequency_offset"]);
    }

    [Fact]
    public void StartFindsTheInstrumentsOffsetResetRestoresZeroCancelChangesNothing()
    {
        var tune = Open("button_RF_Start");
        // The scan runs before its closing message, so both waits allow up to 200 s.
        App.Answer("OK", 200000);
        Assert.True(tune.WaitOne(200000));
        // The test accepts within 6 of the instrument's -15.
        Assert.InRange(Offset(), -21, -9);
        // The tune button's tooltip shows the offset in parentheses, for example "(-15)".
        Assert.Contains("(" + Offset() + ")", App.Ui(() => App.Get<ToolTip>("toolTip1").GetToolTip(App.Get<Button>("button_RF_Tune"))));

        sbyte found = Offset();
        // Cancel leaves the setting that the scan found.
        Assert.True(Open("button_RF_Cancel").WaitOne(10000));
        Assert.Equal(found, Offset());

        tune = Open("button_RF_Reset");
        App.Answer("OK");
        Assert.True(tune.WaitOne(10000));
        Assert.Equal(0, Offset());
    }
}

/// <summary>The routes window's device jobs.</summary>
public class RoutesDeviceTests
{
    static RoutesDeviceTests()
    {
        // Starts the device process for this class with offset 5.
        App.StartDevice("--offset 5");
    }

    [Fact]
    public void RoutesSavedOnDeviceReadBackAndReadWaypointsFillsTheList()
    {
        // Waits for the firmware label, which shows that the device has answered.
        App.Until(() => App.Ui(() => App.Get<Label>("Device_upgrade_label4").Text.StartsWith("Firmware")), 40000);
        App.Ui(() =>
        {
            BindingSource list = App.Get<BindingSource>("WPBindingSource");
            ((Waypoint)list[3]).Wp_Name = "AAA";
            ((Waypoint)list[7]).Wp_Name = "BBB";
            ((Waypoint)list[12]).Wp_Name = "CCC";
        });
        App.Click("Button_SaveWPtodevice");
        Form routes = App.OpenRoutes();
        // rtes holds one grid per route. The window opens with one route, and Button_Add_Route
        // adds a second, so index 1 exists.
        DataGridView[] rtes = App.Get<DataGridView[]>(routes, "rtes");
        App.Ui(() =>
        {
            App.CallOn(routes, "Button_Add_Route", null, EventArgs.Empty);
            // Each route row is text in the form "number - name", naming a waypoint row of the
            // list.
            rtes[0].Rows.Add("3 - AAA");
            rtes[0].Rows.Add("7 - BBB");
            rtes[1].Rows.Add("12 - CCC");
            rtes[1].Rows.Add("3 - AAA");
        });
        // App.Post(routes, ...) runs the handler on the routes window's thread and waits up to 20
        // s for it to return.
        Assert.True(App.Post(routes, () => App.CallOn(routes, "Save_route_on_device_Click", null, EventArgs.Empty)).WaitOne(20000));
        App.Ui(() => { rtes[0].Rows.Clear(); rtes[1].Rows.Clear(); });
        Assert.True(App.Post(routes, () => App.CallOn(routes, "read_route_from_device_Click", null, EventArgs.Empty)).WaitOne(20000));
        App.Ui(() =>
        {
            // The field is read again in case the read put new grids into it.
            rtes = App.Get<DataGridView[]>(routes, "rtes");
            Assert.Equal(new object[] { "3 - AAA", "7 - BBB" }, rtes[0].Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToArray());
            Assert.Equal(new object[] { "12 - CCC", "3 - AAA" }, rtes[1].Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value).ToArray());
            // The waypoint list is emptied so that only Route_read_WP_Click can fill row 12 again.
            App.Get<BindingSource>("WPBindingSource").Clear();
        });
        Assert.True(App.Post(routes, () => App.CallOn(routes, "Route_read_WP_Click", null, EventArgs.Empty)).WaitOne(20000));
        App.Ui(() =>
        {
            // Column 1, row 7 of the route's waypoint grid is checked.
            Assert.Equal("BBB", App.Get<DataGridView>(routes, "WPdataGridView_Route")[1, 7].Value);
            Assert.Equal("CCC", ((Waypoint)App.Get<BindingSource>("WPBindingSource")[12]).Wp_Name);
            routes.Close();
        });
    }
}

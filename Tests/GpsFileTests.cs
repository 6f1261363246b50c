/*
 * Writes .gps text files into a temporary folder and opens them through the GPS tab's open button
 * and the file dialog. It checks the listing in textBoxGPS as the time zone, altitude and distance
 * boxes change. It also saves and reopens files and exports each navigation to files through
 * Export_GPS_Data_Screen and the folder dialog. These choices belong to the shared window, so the
 * first test sets them back before it ends.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using WindowsFormsApplication1;
using Xunit;

/// <summary>The GPS data tab's file jobs and exports, on a .gps file of two navigations.</summary>
public class GpsFileTests
{
    /// <summary>
    /// One folder for all of this class's files in the test process.
    /// </summary>
    static readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "gps-" + Guid.NewGuid())).FullName;

    /// <summary>
    /// Two navigations, each a dated header followed by fixes and ended by a blank line. The second
    /// one's times sit just before midnight, so a positive time shift moves them into the next day.
    /// </summary>
    const string Track =
        "*********          Navigation  1   --   Sunday  14/06/2026          *********\n" +
        "10:00:00   45°30'36.00''N  3°15'36.00''W   Altitude:12 Meters   GPS Heading (COG):90°     Magnetic track: 92°     Speed:6.4 Kts     Roll:-5°     Pitch:2°     Dist:0 Nm\n" +
        "10:00:02   45°30'39.60''N  3°15'39.60''W   Altitude:13 Meters   GPS Heading (COG):91°     Magnetic track: 93°     Speed:6.5 Kts     Roll:-4°     Pitch:1°     Dist:0.1 Nm\n" +
        "\n" +
        "*********          Navigation  2   --   Monday  15/06/2026          *********\n" +
        "23:59:58   33°51'36.00''S  151°12'36.00''E   Altitude:3 Meters   GPS Heading (COG):180°     Magnetic track: 178°     Speed:12.1 Kts     Roll:10°     Pitch:-3°     Dist:0 Nm\n" +
        "23:59:59   33°51'39.60''S  151°12'39.60''E   Altitude:3 Meters   GPS Heading (COG):181°     Magnetic track: 179°     Speed:12.2 Kts     Roll:11°     Pitch:-2°     Dist:0 Nm\n" +
        "\n";

    /// <summary>
    /// Each file gets a new name. The call returns once the dialog is confirmed, without waiting
    /// for the listing.
    /// </summary>
    static string Open(string text)
    {
        string path = Path.Combine(folder, Guid.NewGuid() + ".gps");
        File.WriteAllText(path, text);
        App.Post("buttonGPSopenfile", null, EventArgs.Empty);
        App.AnswerFile(path);
        return path;
    }

    static string Listing() { return App.Ui(() => App.Get<TextBox>("textBoxGPS").Text); }

    static void Choose(string box, string item) { App.Ui(() => App.Get<ComboBox>(box).SelectedItem = item); }

    [Fact]
    public void OpenListsTheFileTimeZoneAndUnitsRebuildItAndSaveOpensAgainToTheSameListing()
    {
        Open(Track);
        App.Until(() => Listing().Contains("Navigation  2"));
        string listing = Listing();
        // The listing rewrites each fix in its own layout, as the asserted lines show.
        Assert.Contains("10:00:02   --    Position  45°30'39.60''N  3°15'39.60''W", listing);
        Assert.Contains("Alt:13 Meters", listing);
        Assert.Contains("Magnetic track :93°  Speed:6.5 Kts  Roll:-4°  Pitch:1°", listing);
        Assert.Contains("33°51'36.00''S  151°12'36.00''E", listing);

        // +2h00 turns 10:00:02 into 12:00:02 and 23:59:58 into 01:59:58 of the next day, so the
        // second header becomes Tuesday 16/06/2026.
        Choose("timezonecomboBox", "+2h00");
        Assert.Contains("12:00:02   --    Position", Listing());
        Assert.Contains("Tuesday  16/06/2026", Listing());
        Assert.Contains("01:59:58   --    Position", Listing());
        Choose("altitudecomboBox", "Feet");
        // 13 m gives 42.653 Feet, which matches 13 × 3.281.
        Assert.Contains("Alt:42.653 Feet", Listing());
        Choose("altitudecomboBox", "OFF");
        Assert.DoesNotContain("Alt:", Listing());
        Choose("distancecomboBox", "Meters");
        Assert.Contains(" Km", Listing());

        string saved = Path.Combine(folder, "saved.gps"), again = Path.Combine(folder, "again.gps");
        string before = Listing();
        // The file is saved twice, with the same options still chosen.
        foreach (string path in new[] { saved, again })
        {
            var done = App.Post("buttongpssavetofile", null, EventArgs.Empty);
            App.AnswerFile(path);
            Assert.True(done.WaitOne(20000));
        }
        // A save leaves the loaded times as they were, so a second one writes the same file.
        Assert.Equal(File.ReadAllText(saved), File.ReadAllText(again));
        // The box is cleared so the wait below only ends once the reopened file has been listed.
        App.Ui(() => App.Get<TextBox>("textBoxGPS").Clear());
        App.Post("buttonGPSopenfile", null, EventArgs.Empty);
        App.AnswerFile(saved);
        App.Until(() => Listing() != "");
        // Under the same choices, the saved file lists exactly as the loaded one did.
        Assert.Equal(before, Listing());
        // Sets the three boxes back so a later open in this process lists times and altitudes as
        // the first checks expect.
        Choose("timezonecomboBox", "+0h00");
        Choose("altitudecomboBox", "Meters");
        Choose("distancecomboBox", "Nautical Miles");
    }

    [Fact]
    public void MalformedFileShowsTheProgramsErrorMessage()
    {
        // The header has no date and the fix line does not parse, so the program shows its error
        // message.
        Open("*********  Navigation 1 -- no date *********\n10:00:00   broken\n\n");
        Assert.Contains("Error: Could not read file from disk.", App.Answer("OK"));
    }

    /// <summary>
    /// Opens Track, runs one export into a subfolder named after the button, and waits for two
    /// files, one per navigation. The 500 ms pause lets the writes finish. The sorted paths put the
    /// first navigation's file at index 0, which the checks below rely on.
    /// </summary>
    static string[] Export(string button, Action<Export_GPS_Data_Screen> fill)
    {
        Open(Track);
        App.Until(() => Listing().Contains("Navigation  2"));
        string target = Directory.CreateDirectory(Path.Combine(folder, button)).FullName;
        App.Post("GPS_Export", null, EventArgs.Empty);
        var dialog = (Export_GPS_Data_Screen)App.Dialog(f => f is Export_GPS_Data_Screen);
        App.Ui(() => { fill(dialog); App.Get<Button>(dialog, button).PerformClick(); });
        App.AnswerFolder(target);
        App.Until(() => Directory.GetFiles(target).Length == 2);
        System.Threading.Thread.Sleep(500);
        return Directory.GetFiles(target).OrderBy(f => f).ToArray();
    }

    [Fact]
    public void ExportsWriteOneFilePerNavigationInEachFormat()
    {
        string[] kml = Export("button_googleearth", d => { });
        Assert.EndsWith(".kml", kml[0]);
        XDocument.Load(kml[0]);
        // 3°15'36''W is -(3 + 15/60 + 36/3600) = -3.26, and 45°30'36''N is 45.51. They are written
        // as longitude,latitude,altitude.
        Assert.Contains("-3.26,45.51,12", File.ReadAllText(kml[0]));

        // In the replay file, textBox1 becomes the skipper and textBox2 the boat.
        string[] tc = Export("button_TCReplay", d => { d.textBox1.Text = "Ann Skipper"; d.textBox2.Text = "Blue Boat"; });
        string[] replay = File.ReadAllLines(tc[0]);
        Assert.Equal("-nomBateau=Blue Boat", replay[1]);
        Assert.Equal("-nomSkipper=Ann Skipper", replay[2]);
        // After the "1.00" time come the first fix's values: latitude, longitude, COG 90, speed
        // 6.4, roll -5, then the date 14,6,2026 and the time 10,0,0.
        Assert.StartsWith("1.00 $PNOVA,1,45.51,-3.26,90,6.4,-5,14,6,2026,10,0,0*", replay[5]);

        string[] nmea = Export("button_vsail", d => { });
        Assert.StartsWith("$PNOVA,1,-33.86,151.21,180,12.1,10,15,6,2026,23,59,58*", File.ReadAllLines(nmea[1])[0]);
        // The checksum covers the sentence between '$' and '*', after the replay time if any.
        foreach (string line in replay.Skip(5).Concat(File.ReadAllLines(nmea[0])))
        {
            // For example, the checksum is the XOR of every character between '$' and '*', printed
            // as two upper-case hex digits.
            int dollar = line.IndexOf('$'), star = line.IndexOf('*');
            int sum = line.Substring(dollar + 1, star - dollar - 1).Aggregate(0, (x, c) => x ^ c);
            Assert.Equal(sum.ToString("X2"), line.Substring(star + 1));
        }

        string[] gpx = Export("button_GPX", d => { });
        XNamespace ns = "http://www.topografix.com/GPX/1/1";
        XDocument track = XDocument.Load(gpx[1]);
        // The first time element is skipped, leaving the two fixes' times.
        Assert.Equal(new[] { "2026-06-15T23:59:58Z", "2026-06-15T23:59:59Z" }, track.Descendants(ns + "time").Skip(1).Select(t => t.Value).ToArray());
        // The value comes from the fix's "Magnetic track: 178°".
        Assert.Equal("178", track.Descendants().First(e => e.Name.LocalName == "magneticheading").Value);

        Open(Track);
        string before = string.Join(",", Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
        App.Post("GPS_Export", null, EventArgs.Empty);
        var chooser = (Export_GPS_Data_Screen)App.Dialog(f => f is Export_GPS_Data_Screen);
        App.Ui(() => chooser.button_GPX.PerformClick());
        // After Cancel in the folder step, no file is added anywhere under the folder.
        App.Answer("Cancel");
        System.Threading.Thread.Sleep(500);
        Assert.Equal(before, string.Join(",", Directory.GetFiles(folder, "*", SearchOption.AllDirectories)));
    }
}

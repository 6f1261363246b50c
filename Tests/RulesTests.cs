/*
 * Checks the program's core conversions directly and through the running window, whose members App
 * reaches by name: the frame CRC, signal byte to level and bars, packed and true-minute waypoint
 * text, a logged GPS file in French or English, and waypoint-list XML that fails to load.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using WindowsFormsApplication1;
using Xunit;

/// <summary>The rules the jobs rest on.</summary>
public class RulesTests
{
    [Fact]
    public void FrameCrcIsCrc16OverDataAndEndsOnZeroOverItsOwnCrc()
    {
        // Folds culCalcCRC over the bytes, starting from 0xFFFF; 0xAEE7 is the expected value for
        // the ASCII digits 1 to 9.
        Func<IEnumerable<byte>, ushort> crc = bytes => bytes.Aggregate((ushort)0xFFFF, (c, b) => Main.culCalcCRC(b, c));
        Assert.Equal(0xAEE7, crc(Encoding.ASCII.GetBytes("123456789")));
        byte[] frame = { 106, 170, 0, 0xCD, 0, 1, 2, 3 };
        ushort sum = crc(frame);
        // Appending the sum high byte first makes the CRC over data plus CRC come out zero; the
        // single flipped bit below must break that.
        byte[] sent = frame.Concat(new[] { (byte)(sum >> 8), (byte)sum }).ToArray();
        Assert.Equal(0, crc(sent));
        sent[5] ^= 0x10;
        Assert.NotEqual(0, crc(sent));
    }

    [Fact]
    public void RssiByteIsSignedAndPicksTheBars()
    {
        // Bytes from 0x80 up are negative (0xEF is -17, 0xD3 is -45), and each pair straddles a
        // bar threshold: 36/35, 11/10, 6/5, -17/-18, -44/-45.
        var bars = new Dictionary<byte, int> { { 36, 5 }, { 35, 4 }, { 11, 4 }, { 10, 3 }, { 6, 3 }, { 5, 2 }, { 0xEF, 2 }, { 0xEE, 1 }, { 0xD4, 1 }, { 0xD3, 0 } };
        foreach (var rssi in bars)
        {
            Main.RX_buffer[40] = rssi.Key;
            App.Ui(() => App.Call("Set_RSSI_Picture", 40));
            Assert.Equal(rssi.Key >= 0x80 ? rssi.Key - 256 : rssi.Key, App.Get<int>("RSSI_Level"));
            // The bar count is read from the picture as its width minus 18; the key sits in both
            // strings so a failure names the byte.
            Assert.Equal(rssi.Key + " " + rssi.Value, rssi.Key + " " + (App.Ui(() => App.Get<PictureBox>("pictureBoxRFsignal").Image.Width) - 18));
        }
    }

    [Fact]
    public void WaypointTextParsesToPackedDegreesAndBadTextIsRefused()
    {
        // Packed degrees put the minutes over 100: 45 + 30.5/100 = 45.305.
        Assert.Equal(45.305, Main.Wp_Convertlatitudetodegdecimal("N45°30.500'").Value, 6);
        Assert.Equal(-45.305, Main.Wp_Convertlatitudetodegdecimal("S45°30.5'").Value, 6);
        Assert.Equal(-3.1525, Main.Wp_Convertlongitudetodegdecimal("O003°15.250'").Value, 6);
        Assert.Equal(3.15, Main.Wp_Convertlongitudetodegdecimal("+3°15.0'").Value, 6);
        // Refused in turn: 60 minutes, latitude over 90, an unknown letter, no digits after the
        // point, a letter among the degrees, no closing quote.
        foreach (string bad in new[] { "N45°60.000'", "N91°00.000'", "X45°30.000'", "N45°30.'", "N4a°30.000'", "N45°30.000" })
        {
            Assert.Null(Main.Wp_Convertlatitudetodegdecimal(bad));
        }
        Assert.Null(Main.Wp_Convertlongitudetodegdecimal("E180°00.001'"));
        Assert.Equal("S45°30.5'", App.Ui(() => (string)App.Call("Wp_Convertfloatlatitudetostring", -45.305)));
        Assert.Equal("W3°15.25'", App.Ui(() => (string)App.Call("Wp_Convertfloatlongitudetostring", -3.1525)));
    }

    [Fact]
    public void GpxConversionsUseTrueMinutes()
    {
        // True minutes: 45 + 30/60 = 45.5 and -(3 + 15.25/60) = -3.254167; the integer inputs
        // below are millionths of a degree.
        Assert.Equal(45.5f, Main.GPXConvertStringLatitudetoDoubleDegDecimal("N45°30.000'").Value, 5);
        Assert.Equal(-3.254167f, Main.GPXConvertStringLongitudetoDoubleDegDecimal("W003°15.250'").Value, 5);
        Assert.Equal("N45°30.000'", App.Ui(() => (string)App.Call("GPXConvertdegdecimaltolatitudeMinDecimal", 45500000)));
        Assert.Equal("W3°15.250'", App.Ui(() => (string)App.Call("GPXConvertdegdecimaltolongitudeMinDecimal", -3254167)));
        // 45.999999° is 59.99994 minutes, which rounds to 60.000 and carries into 46°.
        Assert.Equal("N46°0.000'", App.Ui(() => (string)App.Call("GPXConvertdegdecimaltolatitudeMinDecimal", 45999999)));
        Assert.Equal("W7°0.000'", App.Ui(() => (string)App.Call("GPXConvertdegdecimaltolongitudeMinDecimal", -6999999)));
        // 0.50418 × 60 = 30.2508, rounded up to 30.251.
        Assert.Equal("S45°30.251'", App.Ui(() => (string)App.Call("GPXConvertdegdecimaltolatitudeMinDecimal", -45504180)));
        Assert.Equal("W3°15.251'", App.Ui(() => (string)App.Call("GPXConvertdegdecimaltolongitudeMinDecimal", -3254180)));
        Assert.Null(App.Ui(() => (string)App.Call("GPXConvertdegdecimaltolatitudeMinDecimal", 90000001)));
    }

    [Fact]
    public void GpsLineParserReadsFrenchLabelsFeetAndWest()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".gps");
        File.WriteAllText(path,
            "*********          Navigation  1   --   Lundi  15/06/2026          *********\n" +
            "08:30:10   45°30'0.0''N  3°15'36.0''O   Altitude:328.1 Feet   Cap GPS (COG):45°     Cap magnétique:47°     Vitesse:7.5 Nds     Gite:-12.7°     Tangage:3°     Dist:0 Nm\n" +
            "08:31:00   45°30'0.0''S  3°15'36.0''W   Altitude:20 Mètres   Cap GPS (COG):46°     Cap magnétique:48°     Vitesse:7.6 Nds     Gite:1°     Tangage:4°     Dist:0 Nm\n" +
            "08:31:50   0°30'0.0''S  0°15'36.0''W   Altitude:5 Meters   GPS Heading (COG):10°     Magnetic track:7°     Speed:1.0 Kts     Roll:0°     Pitch:0°     Dist:0 Nm\n\n");
        // The posted click opens a file dialog that the test answers with the path, then it polls
        // until one navigation is loaded.
        App.Post("buttonGPSopenfile", null, EventArgs.Empty);
        App.AnswerFile(path);
        App.Until(() => App.Ui(() => App.Get<List<Navigation>>("Navigations").Count == 1));
        Navigation nav = App.Ui(() => App.Get<List<Navigation>>("Navigations")[0]);
        GPS_Point first = nav.GPS_Points[0];
        Assert.Equal(new DateTime(2026, 6, 15, 8, 30, 10), nav.Date_time);
        // 08:30:10 to 08:31:00 is 50 seconds between the first two points.
        Assert.Equal(50, nav.Sampling_time);
        // 3°15'36'' west is -(3 + 15/60 + 36/3600) = -3.26°; 328.1 feet is about 100 meters; 7.5
        // knots is kept in tenths; roll -12.7 becomes -12.
        Assert.Equal(new object[] { 45500000, -3260000, (short)100, (ushort)45, (ushort)47, (ushort)75, -12, 3 },
            new object[] { first.latitude, first.longitude, first.altitude, first.track, first.track_HDG, first.instant_speed, first.tilt_angle, first.pitch_angle });
        Assert.Equal(-45500000, nav.GPS_Points[1].latitude);
        Assert.Equal(-3260000, nav.GPS_Points[1].longitude);
        Assert.Equal(20, nav.GPS_Points[1].altitude);
        // Under one degree the hemisphere still gives the sign; an English heading may follow its key directly.
        Assert.Equal(new object[] { -500000, -260000, (ushort)7 }, new object[] { nav.GPS_Points[2].latitude, nav.GPS_Points[2].longitude, nav.GPS_Points[2].track_HDG });
        // The distance run is the sum of the legs: 91 degrees of latitude are 5460 nautical miles.
        App.Until(() => Listing().Contains("08:31:00"));
        string[] lines = Listing().Split('\n');
        // The distance is expected on the line after the one that starts with the second point's
        // time.
        Assert.EndsWith("Dist:5460 Nm", lines[Array.FindIndex(lines, l => l.StartsWith("08:31:00")) + 1].TrimEnd());
    }

    static string Listing() { return App.Ui(() => App.Get<TextBox>("textBoxGPS").Text); }

    [Fact]
    public void WaypointListXmlThatDoesNotParseLeavesTheListAsItWas()
    {
        var list = new Lorvatra.Types.Waypoints { new Lorvatra.Types.Waypoint { Wp_Name = "AAA" }, new Lorvatra.Types.Waypoint { Wp_Name = "BBB" } };
        string xml = list.Xml;
        // A truncated document and a wrong root must each leave the list as it was, while the
        // valid XML below replaces a list's contents.
        foreach (string bad in new[] { "<ArrayOfWaypoint><Waypoint>", "<Other />" })
        {
            list.Xml = bad;
            Assert.Equal(new[] { "AAA", "BBB" }, list.Select(w => w.Wp_Name).ToArray());
        }
        var copy = new Lorvatra.Types.Waypoints { new Lorvatra.Types.Waypoint() };
        copy.Xml = xml;
        Assert.Equal(new[] { "AAA", "BBB" }, copy.Select(w => w.Wp_Name).ToArray());
    }
}

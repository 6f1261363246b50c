/*
 * Holds the main form's startup, shutdown, waypoint-grid and GPS-listing logic, plus the lookup
 * tables, document skeletons and buffers the rest of the form uses. Startup builds the serial
 * port, starts a one-second thread-pool timer and fills the waypoint grid, and Close_application
 * saves settings and ends the process. The three unit and time-zone combo handlers pause the timer
 * flag, update param_user and rebuild the text listing through update_text_box_GPS. That method
 * turns each Navigation into readable lines, using Convertdegdecimaltolatitude,
 * Convertdegdecimaltolongitude and Compute_distance to format positions and add up the distance
 * travelled.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.IO;
using Lorvatra.Types;
using System.Drawing.Printing;
using WindowsFormsApplication;

namespace WindowsFormsApplication1
{
    public partial class Main : Form
    {
        private string nomFichier = string.Empty;

        /// <summary>
        /// Starts at 1 rather than 0.
        /// </summary>
        int previous_num_data_message = 1;

        /// <summary>
        /// Fixed 14336-byte working buffer; the array length itself is the upper limit on what it
        /// can hold.
        /// </summary>
        byte[] data_to_dongle = new byte[14336]; //to be used when downloading data.

        //RADIO parameters from the radio header file corresponding to intensive send mode
        byte[] CC2500_Init_Table_MSK_150 = {
	    0x40, //Adr of table len 0x32
	    0x2E, //IOCFG2      GDO2 output pin configuration.  
	    0x2E, //IOCFG1      GDO1 output pin configuration. 
	    0x01, //IOCFG0      GDO0 output pin configuration.  Refer to SmartRF Studio User Manual for detailed pseudo register exp.
	    0x07, //FIFOTHR     RX FIFO and TX FIFO thresholds.
	    0xA2, //SYNC1       Sync word, high byte.	0xB5 for 250 kB.
	    0x7C, //SYNC0       Sync word, low byte.	0x64 for 250 kB.
	    0xFF, //PKTLEN      Packet length.  Should never been bigger than 60 bytes + 3 (len + RSSI + LQI) 
	    0x05, //PKTCTRL1    Packet automation control.
	    0x45, //PKTCTRL0    Packet automation control.
	    0xAA, //ADDR        Device address.
	    0xBE, //CHANNR      Channel number.  !!!Les bits 2 et 3 servent à selectionner le mode de transmission court-long
	    0x0A, //FSCTRL0     Frequency synthesizer offset 
	    0x00, //FSCTRL1     Frequency synthesizer control.
	    0x5C, //FREQ2       Frequency control word, high byte.	
	    0x58, //FREQ1       Frequency control word, middle byte.
	    0x9D, //FREQ0       Frequency control word, low byte.
	    0x5C, //MDMCFG4     Modem configuration.  4b 0101 1100
	    0x7A, //MDMCFG3     Modem configuration.  83 
	    0x73, //MDMCFG2     Modem configuration   Normal 0x12 C4
	    0x23, //MDMCFG1     Modem configuration.	FEC enable 0x23
	    0xF8, //MDMCFG0     Modem configuration.
	    0x07, //deviat_n    Modem devioation setting.
	    0x07, //MCSM2       Main Radio Control State Machine configuration.
	    0x0F, //MCSM1       Main Radio Control State Machine configuration.
	    0x18, //MCSM0       Main Radio Control State Machine configuration.
	    0x1D, //FOCCFG      Frequency Offset Compensation Configuration.
	    0x1C, //BSCFG       Bit Synchronization Configuration.
	    0xC7, //AGCCTRL2    AGC control.
	    0x00, //AGCCTRL1    AGC control.
	    0xB0, //AGCCTRL0    AGC control.
	    0x87, //WOREVT1     High byte Event 0 timeout
	    0x6B, //WOREVT0     Low byte Event 0 timeout
	    0xF8, //WORCTRL     Wake On Radio control
	    0xB6, //FREND1      Front end RX configuration.
	    0x10, //FREND0      Front end RX configuration.
	    0xEA, //FSCAL3      Frequency synthesizer calibration.
	    0x0A, //FSCAL2      Frequency synthesizer calibration.
	    0x00, //FSCAL1      Frequency synthesizer calibration.
	    0x11, //FSCAL0      Frequency synthesizer calibration.
	    0x41, //RCCTRL1     RC oscillator configuration.
	    0x00, //RCCTRL0     RC oscillator configuration.
	    0x59, //FSTEST      Frequency synthesizer calibration test value.
	    0x7F, //PTEST       Production test.
	    0x3F, //AGCTEST     AGC test
	    0x88, //TEST2       Various test settings.
	    0x31, //TEST1       Various test settings.
	    0x0B
        };


        /// <summary>
        /// Thirty-two 64-bit entries, allocated zeroed and not filled anywhere in this part of the
        /// class.
        /// </summary>
        ulong[] CRC32_table = new ulong[32];
        byte[] PackedValueTable = new byte[]
        {
            0xFF,0xFF,0xFF,0x7F,0xFF,0xFF,0xFF,0x7F,0xFF,0xFF,0xFF,0x7F,0x57,0x09,0x16,0x00,0x08,0x10,0x06,0x00,0x9B,0x05,0x54,0x01,0x97,0x71,0xCD,0x06,0x5F,0x00,
            0x9B,0x00,0xFE,0xFF,0xFF,0x7F,0xFE,0xFF,0xFF,0x7F,0xFE,0xFF,0xFF,0x7F,0xFF,0xFF,0xFF,0x7F,0xFF,0xFF,0xFF,0x7F,0xFF,0xFF,0xFF,0x7F,0x12,0x10,0x16,0x00,
            0x08,0x10,0x06,0x00,0xAD,0x05,0x54,0x01,0xAB,0x71,0xCD,0x06,0x62,0x00,0x1D,0x00,0xFE,0xFF,0xFF,0x7F,0xFE,0xFF,0xFF,0x7F,0xFE,0xFF,0xFF,0x7F,0xFF,0xFF,
            0xFF,0x7F,0xFF,0xFF,0xFF,0x7F,0xFF,0xFF,0xFF,0x7F,0x43,0x10,0x16,0x00,0x08,0x10,0x06,0x00,0x2F,0x06,0x54,0x01,0xE8,0x71,0xCD,0x06,0x62,0x00,0x9B,0x00,
            0xFE,0xFF,0xFF,0x7F,0xFE,0xFF,0xFF,0x7F,0xFE,0xFF,0xFF,0x7F
        };

        /// <summary>
        /// Large fixed receive buffer; the array length sets the largest amount of GPS data that
        /// can be stored at once.
        /// </summary>
        byte[] buffer_GPS_Data_Received = new byte[2097664];// 32768x 64 for wireless download


        // Structures of KML 
        string[] GPS_KML_template = new string[] { "<kml xmlns=\"http://earth.google.com/kml/2.0\">",
                   "<Folder>","<name>2008-4-26:11:1:8</name>","<open>1</open>","<Placemark>"
                   ,"<styleUrl>root://styleMaps#default+nicon=0x467+hicon=0x477</styleUrl>","<Style>","<LineStyle id=\"khLineStyle989\">"
                   ,"<color>f0c0c0ff</color>","<width>4</width>"
                    ,"</LineStyle>","</Style>"
                    ,"<LineString>","<tessellate>1</tessellate>","<altitudeMode>clampToGround</altitudeMode>","<coordinates>",
                    "</coordinates>","</LineString>","</Placemark>","</Folder>","</kml>"
               };

        /// <summary>
        /// Header lines for a track file, ending after the metadata block; the gpx element is left
        /// open here.
        /// </summary>
        string[] GPS_GPX_template = new string[] { "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>",
            "<gpx version=\"1.1\" creator=\"Lorvatra Wireless Manager - http://www.boatgear.example\"",
                   " xmlns=\"http://www.topografix.com/GPX/1/1\"", " xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:lorvatra=\"http://www.boatgear.example\"", " xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\">",
                    "<metadata>", "<desc>GPS trace generated by the NS360 Pocket V2 Windows LORVATRA wireless manager software</desc>",
                    "<author><name>Lorvatra Ltd</name><link href=\"http://www.boatgear.example\"/></author>","<link href=\"http://www.boatgear.example\"/>","</metadata>"
               };

        PrintDocument gpsprint = new PrintDocument();

        /// <summary>
        /// Navigations loaded so far; the combo handlers below rebuild the listing from this list
        /// and shift its times in place.
        /// </summary>
        public List<Navigation> Navigations = new List<Navigation>();


        /// <summary>
        /// Rebuilds textBoxGPS from nav_list in two passes: it first counts lines to size the
        /// array, then fills it and joins it with newlines in one assignment. The first pass
        /// budgets 1 header, 2 lines per point and 3 more per navigation. The fill writes a header,
        /// two lines per point and one blank line, so spare slots stay null and string.Join writes
        /// them as empty lines.
        /// </summary>
        private void update_text_box_GPS(List <Navigation> nav_list)
        {
            textBoxGPS.Clear();
            progressBarGPS.Value = 0;
            progressBarGPS.Visible = true;

            int counter = 0;
            foreach (Navigation nav in nav_list)
            {
                counter++;
                foreach (GPS_Point gps_point in nav.GPS_Points)
                {
                    counter += 2;
                }
                counter += 3;
            }
            string[] text_lines = new string[counter];
            int total_lines = counter;

            counter = 0;
            foreach (Navigation nav in nav_list)
            {
                // Each point's time is the navigation start plus Sampling_time seconds for every
                // point before it.
                DateTime itemDateTime = nav.Date_time;

                string day_of_week = itemDateTime.DayOfWeek.ToString();
                // Only the French setting translates the English day name; any other language
                // keeps the DayOfWeek text.
                if (param_user.language == "Francais")
                {
                    switch (day_of_week)
                    {
                        case ("Monday"): { day_of_week = "Lundi"; break; }
                        case ("Tuesday"): { day_of_week = "Mardi"; break; }
                        case ("Wednesday"): { day_of_week = "Mercredi"; break; }
                        case ("Thursday"): { day_of_week = "Jeudi"; break; }
                        case ("Friday"): { day_of_week = "Vendredi"; break; }
                        case ("Saturday"): { day_of_week = "Samedi"; break; }
                        case ("Sunday"): { day_of_week = "Dimanche"; break; }



                    }

                }
                text_lines[counter] = "*********          Navigation  " + nav.Navigation_number + "   --   " + day_of_week + "  " + nav.Date_time.ToShortDateString() + "          *********";
                counter++;
                int i = 0;


                double distance = 0;
                foreach (GPS_Point gps_point in nav.GPS_Points)
                {

                    // A null entry ends this navigation's points early; the blank separator line
                    // is still written after it.
                    if (gps_point == null) break;
                    // The position goes in one slot; counter then moves on, and the heading,
                    // altitude, speed and distance are appended to the next slot, so each point
                    // fills two lines.
                    text_lines[counter] = itemDateTime.TimeOfDay.ToString() + "   --    Position  " + Convertdegdecimaltolatitude(nav.GPS_Points[i].latitude) + "  " + Convertdegdecimaltolongitude(nav.GPS_Points[i].longitude) + "   ";
                    counter++;

                    // Example: counter 50 of 200 total lines gives 25 percent; the cap keeps the
                    // bar within 100 when the estimate is exceeded.
                    int progress = (counter * 100 / total_lines);
                    if (progress > 100) progress = 100;
                    progressBarGPS.Value = progress;
                    progressBarGPS.Refresh();
                    if (param_user.language == "Francais") { text_lines[counter] += "Cap GPS (COG):" + nav.GPS_Points[i].track + "°  "; }
                    else text_lines[counter] += "GPS Heading (COG):" + nav.GPS_Points[i].track + "°  ";

                    // The altitude and distance choices are read from the combo boxes for every
                    // point, and param_user is kept in step with them.
                    param_user.altitude = altitudecomboBox.SelectedItem as string;
                    string altitude = param_user.altitude;
                    // Only the four unit names match a case, so "OFF" or no selection leaves
                    // altitude out of the line; feet are metres times 3.281, e.g. 100 m shows as
                    // 328.1.
                    switch (altitude)
                    {
                        case ("Meters"):
                            {
                                text_lines[counter] += "Alt:" + nav.GPS_Points[i].altitude + " " + param_user.altitude + "   ";
                                break;
                            }
                        case ("Mètres"):
                            {
                                text_lines[counter] += "Alt:" + nav.GPS_Points[i].altitude + " " + param_user.altitude + "   ";
                                break;
                            }

                        case ("Feet"):
                            {
                                text_lines[counter] += "Alt:" + (nav.GPS_Points[i].altitude * 3.281) + " " + param_user.altitude + "   ";
                                break;
                            }
                        case ("Pieds"):
                            {
                                text_lines[counter] += "Alt:" + (nav.GPS_Points[i].altitude * 3.281) + " " + param_user.altitude + "   ";
                                break;
                            }
                    }

                    // instant_speed is divided by 10, so a stored 57 prints as 5.7 knots.
                    if (param_user.language == "Francais") { text_lines[counter] += "Cap magnétique :" + nav.GPS_Points[i].track_HDG + "°" + "  Vitesse:" + ((float)nav.GPS_Points[i].instant_speed / 10f) + " Nds     Gite:" + nav.GPS_Points[i].tilt_angle + "°  Tangage:" + nav.GPS_Points[i].pitch_angle + "°  "; }
                    else { text_lines[counter] += "Magnetic track :" + nav.GPS_Points[i].track_HDG + "°" + "  Speed:" + ((float)nav.GPS_Points[i].instant_speed / 10f) + " Kts  Roll:" + nav.GPS_Points[i].tilt_angle + "°  Pitch:" + nav.GPS_Points[i].pitch_angle + "°  "; }



                    // The distance is cumulative: from the second point on, each leg to the
                    // previous point is added to the running total.
                    if (i > 0) { distance += Compute_distance(nav.GPS_Points[i], nav.GPS_Points[i - 1]); };

                    param_user.distance = distancecomboBox.SelectedItem as string;
                    // Both metre names print kilometres, e.g. 1234.5678 m shows as 1.235 Km;
                    // nautical miles divide by 1852; "OFF" adds nothing.
                    switch (param_user.distance)
                    {
                        case ("Meters"): { text_lines[counter] += "Dist:" + Math.Round((distance / 1000), 3) + " Km"; break; }
                        case ("Mètres"): { text_lines[counter] += "Dist:" + Math.Round((distance / 1000), 3) + " Km"; break; }
                        case ("Miles Nautiques"): { text_lines[counter] += "Dist:" + Math.Round((distance / 1852), 3) + " Nm"; break; }
                        case ("Nautical Miles"): { text_lines[counter] += "Dist:" + Math.Round((distance / 1852), 3) + " Nm"; break; }
                    }
                    counter++; i++;
                    itemDateTime = itemDateTime.AddSeconds(nav.Sampling_time);
                } 
                text_lines[counter] = "\r\n";
                counter++;
            }


            textBoxGPS.Text = string.Join(Environment.NewLine, text_lines);

            progressBarGPS.Value = 0;
            progressBarGPS.Visible = false;
        }

        /// <summary>
        /// Formats a longitude stored as millionths of a degree as degrees, minutes, seconds and
        /// hundredths, with the hemisphere given by a letter instead of a sign. Values beyond ±180
        /// degrees return null. Example: -2350000 has 2 degrees and 350000 left over; 350000 × 0.6
        /// = 210000 gives 21 minutes and no seconds, so the output is 2°21'0.00'' followed by W, or
        /// O in French. Zero gives 0°0'0.00''E.
        /// </summary>
        private string Convertdegdecimaltolongitude(int value)
        {
            // value contains lng in degrees decimal 180000000 precision*1E6

            if (Math.Abs(value) > 180000000) return null;
            string output;
            int value_bak = Math.Abs(value); ;
            int minute;
            int degrees = value_bak / 1000000;
            int second;
            //2DP min
            output = degrees + "°";
            degrees = Math.Abs(degrees);
            value_bak = value_bak - (degrees * 1000000);
            // Scales the fractional degree to minutes times 10000, using long arithmetic so the
            // multiplication cannot overflow int.
            value_bak = (int)(value_bak * 600000L / 1000000L);
            minute = value_bak / 10000;
            output = output + minute + "'";

            value_bak = value_bak - (minute * 10000);
            // Scales the leftover minute fraction to seconds times 100; the integer divisions
            // truncate at each step instead of rounding.
            value_bak = (int)(value_bak * 6000L / 10000L);
            second = value_bak / 100;
            output = output + second + "."; ;

            value_bak = value_bak - (second * 100);
            // The hundredths are written with two digits, so 5 hundredths shows as ".05".
            output = output + value_bak.ToString("00") + "''";
            if (value < 0)
            {
                if (param_user.language == "Francais")
                { output += "O"; }
                else output += "W";
            }
            else output += "E";

            return output;
        }

        /// <summary>
        /// Same conversion for latitude, limited to ±90 degrees. Example: 48856613 has 48 degrees;
        /// 856613 × 0.6 truncates to 513967, which is 51 minutes; the remaining 3967 × 0.6
        /// truncates to 2380, which is 23 seconds and 80 hundredths. The result is 48°51'23.80''N.
        /// </summary>
        private string Convertdegdecimaltolatitude(int value)
        {
            // value contains lat in degrees decimal 180000000 precision*1E6

            if (Math.Abs(value) > 90000000) return null;
            string output;
            int value_bak = Math.Abs(value); ;
            int minute;
            int degrees = value_bak / 1000000;
            int second;

            //2DP min
            output = degrees + "°";
            degrees = Math.Abs(degrees);
            value_bak = value_bak - (degrees * 1000000);
            value_bak = (int)(value_bak * 600000L / 1000000L);
            minute = value_bak / 10000;
            output = output + minute + "'";

            value_bak = value_bak - (minute * 10000);
            value_bak = (int)(value_bak * 6000L / 10000L);
            second = value_bak / 100;
            output = output + second + "."; ;

            value_bak = value_bak - (second * 100);
            output = output + value_bak.ToString("00") + "''";

            if (value < 0) output += "S";
            else output += "N";

            return output;
        }


        /// <summary>
        /// Single-point placemark skeleton, one element per line, with placeholder name and
        /// coordinates.
        /// </summary>
        string[] KML_template = new string[] { "<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
                    "<kml xmlns=\"http://earth.google.com/kml/2.2\">","<Placemark>","<name>name</name>"
                    ,"<styleUrl>#msn_ylw-pushpin</styleUrl>","<Point>","<coordinates>0,0,0</coordinates>",
                    "</Point>","</Placemark>","</kml>"
               };

        string[] KML_template_2 = new string[] { "<?xml version=\"1.0\" encoding=\"UTF-8\"?>",
                    "<kml xmlns=\"http://earth.google.com/kml/2.2\">","<Folder>","<Placemark>","<name>name</name>","<Point>"
                    ,"<coordinates>0.100000,0.000000,0</coordinates>",
                    "</Point>","</Placemark>","</Folder>","</kml>"
               };

        string[] GPX_template = new string[] { "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>",
            "<gpx version=\"1.1\" creator=\"Lorvatra Wireless Manager - http://www.boatgear.example\"",
                    "xmlns=\"http://www.topografix.com/GPX/1/1\"", "xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"", "xsi:schemaLocation=\"http://www.topografix.com/GPX/1/1 http://www.topografix.com/GPX/1/1/gpx.xsd\">","</gpx>"
               };

        PrintDocument wpprint = new PrintDocument();

        /// <summary>
        /// These strings are the values matched by the case labels in update_text_box_GPS; "OFF"
        /// matches none of them.
        /// </summary>
        private string[] item_altitude_french = new string[] { "OFF", "Mètres", "Pieds" };
        private string[] item_altitude_english = new string[] { "OFF", "Meters", "Feet" };

        private string[] item_distance_french = new string[] { "OFF", "Mètres", "Miles Nautiques" };
        private string[] item_distance_english = new string[] { "OFF", "Meters", "Nautical Miles" };

        private uint last_filter_index = 1;


        /// <summary>
        /// Gives the distance in metres between two points stored in millionths of a degree, using
        /// a flat-earth approximation. The longitude difference is scaled by the cosine of Point1's
        /// latitude, and the result is multiplied by 111120, which is 60 × 1852 metres per degree
        /// of arc. Example: a pure latitude step of 1000 units (0.001°) gives 1000 × 111120 / 1e6 =
        /// 111.12 m.
        /// </summary>
        private double Compute_distance(GPS_Point Point1, GPS_Point Point2)
        {
            double cosLat;
            double diff;
            double distance;

            // pi × lat / 2 / 90000000 is the latitude in radians, because 90000000 units equal 90
            // degrees.
            cosLat = Math.Abs(Math.PI * (Point1.latitude) / 2 / 90000000);
            cosLat = Math.Cos(cosLat);

            diff = Math.Abs(Point2.latitude - Point1.latitude);
            distance = Math.Pow(
                    Math.Abs(Point2.longitude - Point1.longitude) * cosLat, 2)
                    + Math.Pow(diff, 2);

            distance = Math.Sqrt(distance) * 111120;
            distance = distance / (1000 * 1000);

            // Legs of one metre or less count as zero, so small jitter while stationary does not
            // build up in the running total.
            if (distance <= 1) distance = 0;
            return distance;
        }

        public Main()
        {
            // Setting en-GB before InitializeComponent makes the controls and number parsing use
            // '.' as the decimal separator, which the Convert.ToSingle call in the time-zone
            // handler relies on.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-GB"); System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
            this.InitializeComponent();
        }

        /// <summary>
        /// Builds the runtime objects the designer does not create, then restores the saved
        /// settings and sets the default selections.
        /// </summary>
        private void Startup(object sender, EventArgs e)
        {

            WPBindingSource.DataSource = new Waypoints();
            // Replaces the container with a new one that owns the serial port; the port gets a
            // name and handlers here but is not opened.
            components = new System.ComponentModel.Container();
            NSCOMport = new System.IO.Ports.SerialPort(components);
            NSCOMport.PortName = "Lorvatra";
            NSCOMport.ErrorReceived += new System.IO.Ports.SerialErrorReceivedEventHandler(this.NScomport_ErrorReceived);
            NSCOMport.DataReceived += new SerialDataReceivedEventHandler(this.NScomport_DataReceived);
            // On Mono a background thread running NSCOMport_Poll is started as well; being a
            // background thread, it does not keep the process alive.
            if (Type.GetType("Mono.Runtime") != null) new Thread(NSCOMport_Poll) { IsBackground = true }.Start();
            //Timer 3 
            StateObjClass stateObject = new StateObjClass();
            stateObject.TimerCanceled = false;
            stateObject.TimerEnabled = false;
            stateObject.SomeValue = 1;
            // The first tick comes after 500 ms and then every 1000 ms on a thread-pool thread;
            // storing the reference in the state object keeps it reachable from the callback.
            System.Threading.Timer myTimer = new System.Threading.Timer(new TimerCallback(timer3_evt), stateObject, 500, 1000);

            stateObject.TimerReference = myTimer;
            param_user.Reload();
            // The language is applied before the default indexes are set below.
            Switch_to_Language(param_user.language);

            comboBoxMagVar.SelectedIndex = 45;
            comboBoxDevOffset.SelectedIndex = 179;
            comboBoxRoute.SelectedIndex = 3;
            comboBoxSLDOffset.SelectedIndex = 0;
            comboBoxBarGraph.SelectedIndex = 3;
            comboBoxTIMExit.SelectedIndex = 0;
            comboBoxWPheading.SelectedIndex = (4);
            comboBoxWPspeed.SelectedIndex = (4);
            comboBoxWPdistance.SelectedIndex = (4);
            comboBoxWPDiffheading.SelectedIndex = (4);
            comboBoxSLDExit.SelectedIndex = (4);
            comboBoxCalib.SelectedIndex = (0);
            comboBoxLoggerGPS.SelectedIndex = (2);
            comboBoxLoggerGPScondition.SelectedIndex = (0);
            comboBoxMAGGPS_Head.SelectedIndex = (0);
            // Starts the grid with 100 blank waypoints numbered 0 to 99.
            this.WPBindingSource.Clear();
            for (short i = 0; i < 100; i++)
            {
                Waypoint wp = new Waypoint();
                wp.Wp_number = (i);
                WPBindingSource.Add(wp);
            }
        }

        /// <summary>
        /// Settings are saved first; the exit flag and timer stop come next, followed by a short
        /// wait before Environment.Exit ends the process and any threads still running.
        /// </summary>
        private void Close_application(object sender, FormClosingEventArgs e)
        {
            param_user.Save();
            exit_GUI = true;
            Stop_Timer3();
            Wait_ms(100);
            Environment.Exit(0);
        }

        /// <summary>
        /// Renumbers every remaining waypoint from 1 in list order and records the current
        /// waypoint's coordinates; it returns early when there is no current item, for example when
        /// the list is empty.
        /// </summary>
        private void bindingNavigatorDeleteItem_Click(object sender, EventArgs e)
        {
            if (WPBindingSource.Current == null) return;
            int count = WPBindingSource.Count;
            for (int i = 0; i < count; i++)
            {
                (WPBindingSource[i] as Waypoint).Wp_number = (short)(i + 1);
            }
            Previous_WP_Long = (WPBindingSource.Current as Waypoint).Wp_Longitude;
            Previous_WP_Lat = (WPBindingSource.Current as Waypoint).Wp_Latitude;
        }

        /// <summary>
        /// Count already includes the row the navigator just added, so that row is numbered with
        /// the count, which matches the 1-based numbering used after a delete.
        /// </summary>
        private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
        {
            int number = WPBindingSource.Count;
            // Once the count passes NS360RC_CRC_CHECK_RQ, the current item is removed and nothing
            // else is set.
            if (number > NS360RC_CRC_CHECK_RQ)
            {
                WPBindingSource.RemoveCurrent();
                return;
            }
            (WPBindingSource.Current as Waypoint).Wp_number = (short)number;
            Previous_WP_Long = (WPBindingSource.Current as Waypoint).Wp_Longitude;
            Previous_WP_Lat = (WPBindingSource.Current as Waypoint).Wp_Latitude;

            if (param_user.language == "Francais")
                (WPBindingSource.Current as Waypoint).Wp_Name = "Nom";
            else
                (WPBindingSource.Current as Waypoint).Wp_Name = "Nam";
        }

        /// <summary>
        /// Overwrites the file, since false means no append, with the Xml of the Waypoints source;
        /// if the source is some other type, an empty file is left.
        /// </summary>
        private void SauverFichier(string NomDuFichier)
        {
            BindingSource myBindingSource = new BindingSource();
            myBindingSource.DataSource = WPBindingSource.DataSource;
            using (StreamWriter sw = new StreamWriter(NomDuFichier, false))
            {
                if (WPBindingSource.DataSource is Waypoints)
                {
                    sw.Write((WPBindingSource.DataSource as Waypoints).Xml);
                }
            }
        }

        private void WPBindingSource_DataError(object sender, BindingManagerDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Shifts every navigation time by the difference between the new and old zones, then
        /// rebuilds the listing. Replacing 'h' with '.' and ".3" with ".5" turns "5h30" into 5.5
        /// hours, so going from "1h00" to "5h30" adds 4.5 hours. timer3_active is cleared for the
        /// duration of the work.
        /// </summary>
        private void timezonecomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            timer3_active = false;
            string old_timezone = param_user.timezone;
            param_user.timezone = timezonecomboBox.SelectedItem as string;
            old_timezone = old_timezone.Replace('h', '.');
            old_timezone = old_timezone.Replace(".3", ".5");
            float delta = Convert.ToSingle(param_user.timezone.Replace('h', '.').Replace(".3", ".5")) - Convert.ToSingle(old_timezone);
            foreach (Navigation nav in Navigations)
            {
                nav.Date_time = nav.Date_time.AddHours(delta);
            }
            if (Navigations.Count > 0)
            {
                update_text_box_GPS(Navigations);
                progressBarGPS.Visible = false;
            }
            timer3_active = true;
        }

        /// <summary>
        /// Saves the altitude choice and redraws the listing only when navigations are loaded, with
        /// timer3_active cleared while it runs.
        /// </summary>
        private void AltitudecomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            timer3_active = false;

            param_user.altitude = altitudecomboBox.SelectedItem as string;
            if (Navigations.Count > 0)
            {
                update_text_box_GPS(Navigations);
                progressBarGPS.Visible = false;
            }
            timer3_active = true;
        }

        /// <summary>
        /// Same as the altitude handler but for the distance unit, which changes how the running
        /// total is printed.
        /// </summary>
        private void DistancecomboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            timer3_active = false;
            param_user.distance = distancecomboBox.SelectedItem as string;
            if (Navigations.Count > 0)
            {
                update_text_box_GPS(Navigations);
                progressBarGPS.Visible = false;
            }
            timer3_active = true;
        }
    }

}

/*
 * Converts a text GPS log format into the shared Navigations list and back, and copies a fixed
 * block of waypoint memory from a connected device into buffer_WP_Data_Received. Loading parses
 * each star-prefixed header, reads the first two point lines for the start time and sampling
 * interval, and reads every point line for position and optional labelled readings. It then shifts
 * the start time by the user's timezone and refreshes the GPS text box. Saving walks Navigations,
 * shifts each start time back, rebuilds each point's time from the start plus the interval, and
 * writes lines in a layout the loader can read again. Both directions read param_user.timezone, so
 * changing it between a load and a save changes the times written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WindowsFormsApplication.Properties;
using System.IO.Ports;

namespace WindowsFormsApplication1
{
    public partial class Main : Form
    {
        /// <summary>
        /// Reads the chosen .gps file whole into memory, then rebuilds Navigations from it. A
        /// navigation is a line starting with '*', followed by point lines up to the next empty
        /// line; lines outside such a block are skipped. Any exception while reading or parsing is
        /// reported in a message box. If that happens after Navigations was cleared, only the
        /// navigations completed before the failure remain, and the text box is not refreshed.
        /// </summary>
        private void buttonGPSopenfile(object sender, EventArgs e) //Lire le fichier GPS
        {
            Stream myStream = null;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.Filter = "LORVATRA GPS data files (*.gps)|*.gps";
            openFileDialog1.RestoreDirectory = true;

            // Only an OK result goes on; cancelling leaves the text box and Navigations as they
            // were.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The text box is cleared as soon as a file is chosen, so a failed load leaves it
                // empty.
                textBoxGPS.Clear();
                try
                {
                    if ((myStream = openFileDialog1.OpenFile()) != null)
                    {
                        // All lines are read first so the parser can look ahead by index: at the
                        // next line to spot the last point, and at the two lines after a header
                        // for the times.
                        StreamReader sr = new StreamReader(myStream);
                        List<string> points_received = new List<string>();
                        string line;

                        // ReadLine returns null only at end of file and strips line-end
                        // characters, so the empty lines that separate navigations arrive as "".
                        while ((line = sr.ReadLine()) != null)
                        {
                            points_received.Add(line);
                        }
                        sr.Close();

                        textBoxGPS.Clear();
                        // Navigations is emptied only after the whole file has been read, so a
                        // file that cannot be opened or read keeps the previous data.
                        Navigations.Clear();

                        // index walks points_received. nav_number numbers navigations from 1 in
                        // the order they are completed, whatever number the header shows. point_n
                        // is first a line count and then the slot for the next point.
                        int index = 0;
                        int nav_number = 1;
                        int point_n = 0;
                        while (index < points_received.Count)
                        {
                            // Empty lines and lines not starting with '*' are skipped one at a
                            // time, so only a header opens a navigation.
                            if (points_received[index] != "")
                            {
                                if (points_received[index][0] == '*')
                                {
                                    point_n = 0;
                                    // Counts the header plus its point lines, stopping at the
                                    // first empty line. A navigation must be followed by an empty
                                    // line before the file ends for this look-ahead to stay in
                                    // range.
                                    while (points_received[index + point_n] != "") //Combien de points dans cette navigation ?
                                    {
                                        point_n++;
                                    }

                                    Navigation navigation = new Navigation();
                                    // Subtracting one drops the header from the count: a header
                                    // followed by three point lines gives point_n 4 and an array
                                    // of 3.
                                    navigation.GPS_Points = new GPS_Point[point_n - 1]; //Créer un objet avec le nombre de points GPS qu'il faut

                                    // Reset so it now indexes GPS_Points from 0 as points are
                                    // stored.
                                    point_n = 0;
                                    navigation.Navigation_number = nav_number;

                                    // The date is found relative to the first '/' in the header
                                    // and read as a two-digit day, a two-digit month and a
                                    // four-digit year. With '/' at position p, the day is at p-2
                                    // and p-1, the month at p+1 and p+2, and the year at p+4 to
                                    // p+7.
                                    int index1 = points_received[index].IndexOf("/");
                                    string buffer = points_received[index][index1 - 2].ToString();
                                    buffer += points_received[index][index1 - 1].ToString();
                                    // Each digit is its character code minus 48 ('0'). The tens
                                    // digit is scaled by 10.
                                    int day = (buffer[0] - 48) * 10;
                                    day += (buffer[1] - 48);
                                    // After adding 3, index1 - 2 and index1 - 1 land on p+1 and
                                    // p+2, the two month digits.
                                    index1 += 3;
                                    buffer = points_received[index][index1 - 2].ToString();
                                    buffer += points_received[index][index1 - 1].ToString();
                                    int month = (buffer[0] - 48) * 10;
                                    month += (buffer[1] - 48);
                                    // index1 is now p+4, the first year digit just past the second
                                    // '/'.
                                    index1++;
                                    buffer = points_received[index][index1].ToString();
                                    buffer += points_received[index][index1 + 1].ToString();
                                    buffer += points_received[index][index1 + 2].ToString();
                                    buffer += points_received[index][index1 + 3].ToString();
                                    // The four digits are weighted 1000, 100, 10 and 1 to form the
                                    // year.
                                    int year = (buffer[0] - 48) * 1000;
                                    year += (buffer[1] - 48) * 100;
                                    year += (buffer[2] - 48) * 10;
                                    year += (buffer[3] - 48);

                                    // The header carries no time, so the start time comes from the
                                    // first point line, which begins with hh:mm:ss: hours at
                                    // characters 0-1, minutes at 3-4 and seconds at 6-7.
                                    int hour = (points_received[index + 1][0] - 48) * 10;
                                    hour += (points_received[index + 1][1] - 48);
                                    int min = (points_received[index + 1][3] - 48) * 10;
                                    min += (points_received[index + 1][4] - 48);
                                    int sec = (points_received[index + 1][6] - 48) * 10;
                                    sec += (points_received[index + 1][7] - 48);

                                    // The DateTime constructor throws on an impossible day, month
                                    // or time, and the catch below reports it. The file holds
                                    // device time, and the table below adds the user's offset to
                                    // get the time that is shown.
                                    navigation.Date_time = new DateTime(year, month, day, hour, min, sec);

                                    // Any timezone string not listed, including any zero offset,
                                    // leaves the time unchanged. Half-hour offsets are floats such
                                    // as -11.5f, widened to double by AddHours, so they move the
                                    // time by exactly 30 minutes.
                                    if (param_user.timezone == "-12h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-12);
                                    else if (param_user.timezone == "-11h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-11.5f);
                                    else if (param_user.timezone == "-11h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-11);
                                    else if (param_user.timezone == "-10h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-10.5f);
                                    else if (param_user.timezone == "-10h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-10);
                                    else if (param_user.timezone == "-9h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-9.5f);
                                    else if (param_user.timezone == "-9h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-9);
                                    else if (param_user.timezone == "-8h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-8.5f);
                                    else if (param_user.timezone == "-8h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-8);
                                    else if (param_user.timezone == "-7h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-7.5f);
                                    else if (param_user.timezone == "-7h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-7);
                                    else if (param_user.timezone == "-6h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-6.5f);
                                    else if (param_user.timezone == "-6h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-6);
                                    else if (param_user.timezone == "-5h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-5.5f);
                                    else if (param_user.timezone == "-5h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-5);
                                    else if (param_user.timezone == "-4h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-4.5f);
                                    else if (param_user.timezone == "-4h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-4);
                                    else if (param_user.timezone == "-3h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-3.5f);
                                    else if (param_user.timezone == "-3h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-3);
                                    else if (param_user.timezone == "-2h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-2.5f);
                                    else if (param_user.timezone == "-2h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-2);
                                    else if (param_user.timezone == "-1h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-1.5f);
                                    else if (param_user.timezone == "-1h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(-1);
                                    else if (param_user.timezone == "-0h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(-0.5f);
                                    else if (param_user.timezone == "+0h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+0.5f);
                                    else if (param_user.timezone == "+1h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+1);
                                    else if (param_user.timezone == "+1h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+1.5f);
                                    else if (param_user.timezone == "+2h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+2);
                                    else if (param_user.timezone == "+2h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+2.5f);
                                    else if (param_user.timezone == "+3h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+3);
                                    else if (param_user.timezone == "+3h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+3.5f);
                                    else if (param_user.timezone == "+4h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+4);
                                    else if (param_user.timezone == "+4h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+4.5f);
                                    else if (param_user.timezone == "+5h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+5);
                                    else if (param_user.timezone == "+5h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+5.5f);
                                    else if (param_user.timezone == "+6h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+6);
                                    else if (param_user.timezone == "+6h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+6.5f);
                                    else if (param_user.timezone == "+7h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+7);
                                    else if (param_user.timezone == "+7h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+7.5f);
                                    else if (param_user.timezone == "+8h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+8);
                                    else if (param_user.timezone == "+8h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+8.5f);
                                    else if (param_user.timezone == "+9h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+9);
                                    else if (param_user.timezone == "+9h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+9.5f);
                                    else if (param_user.timezone == "+10h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+10);
                                    else if (param_user.timezone == "+10h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+10.5f);
                                    else if (param_user.timezone == "+11h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+11);
                                    else if (param_user.timezone == "+11h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+11.5f);
                                    else if (param_user.timezone == "+12h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+12);
                                    else if (param_user.timezone == "+12h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+12.5f);
                                    else if (param_user.timezone == "+13h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+13);
                                    else if (param_user.timezone == "+13h30")
                                        navigation.Date_time = navigation.Date_time.AddHours(+13.5f);
                                    else if (param_user.timezone == "+14h00")
                                        navigation.Date_time = navigation.Date_time.AddHours(+14);

                                    // The second point line's minutes and seconds are compared
                                    // with the first line's to get the sampling interval, so a
                                    // navigation needs at least two point lines after its header.
                                    int min_tmp = (points_received[index + 2][3] - 48) * 10 + (points_received[index + 2][4] - 48);
                                    int sec_tmp = (points_received[index + 2][6] - 48) * 10;
                                    sec_tmp += (points_received[index + 2][7] - 48);

                                    // In the same minute the interval is a plain difference:
                                    // seconds 10 then 25 give 15. Across a minute it wraps through
                                    // 60: second 50, then second 5 of the next minute, gives 60 -
                                    // 50 + 5 = 15. The wrap assumes the samples are less than a
                                    // minute apart.
                                    if (min_tmp == min)
                                        navigation.Sampling_time = (byte)(sec_tmp - sec);
                                    else
                                        navigation.Sampling_time = (byte)(60 - sec + sec_tmp);

                                    // Steps from the header to the first point line; the loop then
                                    // takes point lines until the empty line that closes the
                                    // navigation.
                                    index++;
                                    // Each pass parses one point line. The array being filled was
                                    // sized by the count above, so both loops must stop on the
                                    // same empty line.
                                    while (points_received[index] != "")
                                    {
                                        string buf = "";
                                        // Coordinates start at column 11,
                                        // after the time prefix.
                                        int K = 11;
                                        // The degrees end at either of the two degree-sign
                                        // characters tested here.
                                        while (!((points_received[index][K] == (char)176) || (points_received[index][K] == (char)730))) //Extraire le degré (0°)
                                        {
                                            buf += points_received[index][K].ToString();
                                            K++;
                                        }
                                        // Convert.ToInt16 throws on an empty or non-numeric field,
                                        // which ends the whole load through the catch.
                                        int latitude_deci = Convert.ToInt16(buf);
                                        // Steps over the degree sign so K points at the first
                                        // minute digit.
                                        K++;
                                        buf = "";
                                        while (points_received[index][K] != '\'') //Extraire la minute (0')
                                        {
                                            buf += points_received[index][K].ToString();
                                            K++;
                                        }
                                        int latitude_deci_min_tmp = Convert.ToInt16(buf);
                                        K++;
                                        buf = "";
                                        // The seconds run to the next apostrophe, and K is left on
                                        // that apostrophe for the hemisphere test below.
                                        while (points_received[index][K] != '\'') //Extraire les secondes
                                        {
                                            buf += points_received[index][K].ToString();
                                            K++;
                                        }
                                        // The seconds may carry a fraction, so they are parsed as
                                        // a float, unlike the whole degrees and minutes.
                                        float latitude_deci_min_tmp2 = Convert.ToSingle(buf);
                                        // The hemisphere letter sits two characters after that
                                        // apostrophe. It is kept apart from the degrees, since 0
                                        // degrees cannot carry a sign.
                                        bool south = points_received[index][K + 2] == 'S';
                                        if (south)
                                            latitude_deci = -latitude_deci;

                                        buf = "";
                                        // Steps past the hemisphere letter at K + 2 and one more
                                        // character, so the longitude degrees are expected to
                                        // start at K + 4.
                                        K = K + 2 + 2;
                                        while (!((points_received[index][K] == (char)176) || (points_received[index][K] == (char)730))) //Extraire le degré (0°)
                                        {
                                            buf += points_received[index][K].ToString();
                                            K++;
                                        }
                                        // The longitude degrees come back unsigned here; the west
                                        // flag below supplies the sign.
                                        int longitude_deci = Convert.ToInt16(buf);
                                        K++;
                                        buf = "";
                                        while (points_received[index][K] != '\'') //Extraire la minute (0')
                                        {
                                            buf += points_received[index][K].ToString();
                                            K++;
                                        }
                                        int longitude_deci_min = Convert.ToInt16(buf);
                                        K++;
                                        buf = "";
                                        while (points_received[index][K] != '\'') //Extraire les secondes
                                        {
                                            buf += points_received[index][K].ToString();
                                            K++;
                                        }
                                        float longitude_deci_min_tmp2 = Convert.ToSingle(buf);
                                        // 'O' accepts the French letter for west as well as 'W'.
                                        bool west = points_received[index][K + 2] == 'W' || points_received[index][K + 2] == 'O';
                                        if (west)
                                            longitude_deci = -longitude_deci;

                                        // These three lines turn minutes and seconds into
                                        // millionths of a degree: (seconds / 60 + minutes) / 60 ×
                                        // 1,000,000. For 30 minutes and 0 seconds this gives 0,
                                        // then 300000, then 300000 × 100 / 60 = 500000, which is
                                        // half a degree.
                                        float latitude_tmp = latitude_deci_min_tmp2 * 10000f / 60f;
                                        latitude_tmp += latitude_deci_min_tmp * 10000;
                                        latitude_tmp = latitude_tmp * 100f / 60f;

                                        // latitude_deci was already negated for the south, so it
                                        // is negated again here to add positive degrees before the
                                        // whole value takes the sign. For 45° 30' S: 500000 +
                                        // 45000000 = 45500000, which then becomes -45500000.
                                        if (south)
                                        {
                                            latitude_tmp += ((float)-latitude_deci) * 1000000f;
                                            latitude_tmp = -latitude_tmp;
                                        }
                                        else
                                            latitude_tmp += ((float)latitude_deci) * 1000000f;

                                        // The same conversion is applied to longitude, with the
                                        // west flag supplying the sign.
                                        float longitude_tmp = longitude_deci_min_tmp2 * 10000f / 60f;
                                        longitude_tmp += longitude_deci_min * 10000;
                                        longitude_tmp = longitude_tmp * 100f / 60f;

                                        if (west)
                                        {
                                            longitude_tmp += ((float)-longitude_deci) * 1000000f;
                                            longitude_tmp = -longitude_tmp;
                                        }
                                        else
                                            longitude_tmp += ((float)longitude_deci) * 1000000f;

                                        GPS_Point tmp = new GPS_Point();
                                        // Latitude and longitude are stored as signed integers in
                                        // millionths of a degree, rounded to the nearest unit.
                                        tmp.latitude = (int)Math.Round(latitude_tmp);
                                        tmp.longitude = (int)Math.Round(longitude_tmp);

                                        // Every field after the position is optional and found by
                                        // an English or French label. "ude:" matches the end of
                                        // "Altitude:", the label the writer uses in both
                                        // languages. Both keys are four characters long, so one
                                        // skip works for either.
                                        int Alt_index = points_received[index].IndexOf("Alt:"); //Extraire l'altitude
                                        if (Alt_index == -1)
                                            Alt_index = points_received[index].IndexOf("ude:");

                                        // A missing label stores 0, which cannot be told apart
                                        // from a real altitude of 0.
                                        if (Alt_index == -1)
                                            tmp.altitude = 0;
                                        else
                                        {
                                            // The value runs up to the next space, and the
                                            // character after that space is the first letter of
                                            // the unit.
                                            Alt_index += 4;
                                            buf = "";
                                            while (points_received[index][Alt_index] != ' ') //Extraire le l'altitude (en décimal)
                                            {
                                                buf += points_received[index][Alt_index].ToString();
                                                Alt_index++;
                                            }
                                            float tmp_alt = Convert.ToSingle(buf);

                                            // A unit starting with 'F' is taken as feet and
                                            // divided by 3.281 to give metres. Any other unit,
                                            // such as the writer's " Mètres" or " Meters", is kept
                                            // as it is. The cast to short drops any fraction.
                                            if (points_received[index][Alt_index + 1] == 'F')
                                                tmp.altitude = (short)(tmp_alt / 3.281);
                                            else
                                                tmp.altitude = (short)(tmp_alt);
                                        }

                                        // "(COG):" appears in both the French and the English
                                        // label the writer produces, so one six-character key
                                        // serves both.
                                        Alt_index = points_received[index].IndexOf("(COG):");
                                        if (Alt_index == -1)
                                            tmp.track = 0;
                                        else
                                        {
                                            Alt_index += 6;
                                            buf = "";
                                            // The course runs to the degree sign and is parsed as
                                            // an unsigned 16-bit integer, so a fractional or
                                            // negative value throws and ends the load.
                                            while (!((points_received[index][Alt_index] == (char)176) || (points_received[index][Alt_index] == (char)730))) //Extraire le cap GPS
                                            {
                                                buf += points_received[index][Alt_index].ToString();
                                                Alt_index++;
                                            }

                                            tmp.track = Convert.ToUInt16(buf);
                                        }

                                        // "tique:" matches the French "Cap magnétique:" and
                                        // "rack:" matches the English "Magnetic track:". Each key
                                        // is skipped by its own length, and a space before the
                                        // value is left to the conversion.
                                        Alt_index = points_received[index].IndexOf("tique:");
                                        if (Alt_index == -1)
                                            Alt_index = points_received[index].IndexOf("rack:");

                                        if (Alt_index == -1)
                                            tmp.track_HDG = 0;
                                        else
                                        {
                                            Alt_index += points_received[index][Alt_index] == 't' ? 6 : 5;
                                            buf = "";
                                            while (!((points_received[index][Alt_index] == (char)176) || (points_received[index][Alt_index] == (char)730))) //Extraire le cap magnétique
                                            {
                                                buf += points_received[index][Alt_index].ToString();
                                                Alt_index++;
                                            }

                                            tmp.track_HDG = Convert.ToUInt16(buf);
                                        }

                                        // "tesse:" is the end of the French "Vitesse:"; both keys
                                        // are six characters long.
                                        Alt_index = points_received[index].IndexOf("Speed:");
                                        if (Alt_index == -1)
                                            Alt_index = points_received[index].IndexOf("tesse:");

                                        if (Alt_index == -1)
                                            tmp.instant_speed = 0;
                                        else
                                        {
                                            Alt_index += 6;
                                            buf = "";
                                            // The value ends at the space before the unit. The
                                            // unit is not checked, so the number is always taken
                                            // as knots.
                                            while (points_received[index][Alt_index] != ' ') //Extraire la vitesse
                                            {
                                                buf += points_received[index][Alt_index].ToString();
                                                Alt_index++;
                                            }
                                            // The number is parsed with the current culture, the
                                            // same culture the writer uses when it concatenates
                                            // instant_speed / 10 into the line. A file therefore
                                            // reloads under the culture that wrote it.
                                            float tmp_speed = Convert.ToSingle(buf);

                                            // Speed is kept in tenths: 12.5 read from the file
                                            // becomes 125, and the writer divides by 10 again.
                                            // Digits past the first decimal are dropped by the
                                            // cast.
                                            tmp.instant_speed = (ushort)(tmp_speed * 10f);
                                        }

                                        // "Gite:" is the French label and "Roll:" the English one;
                                        // both are five characters, and the value ends at the
                                        // degree sign.
                                        Alt_index = points_received[index].IndexOf("Roll:");
                                        if (Alt_index == -1)
                                            Alt_index = points_received[index].IndexOf("Gite:");

                                        if (Alt_index == -1)
                                            tmp.tilt_angle = 0;
                                        else
                                        {
                                            Alt_index += 5;
                                            buf = "";
                                            while (!((points_received[index][Alt_index] == (char)176) || (points_received[index][Alt_index] == (char)730))) //Extraire la gite
                                            {
                                                buf += points_received[index][Alt_index].ToString();
                                                Alt_index++;
                                            }
                                            float tmp_speed = Convert.ToSingle(buf);
                                            // The cast to sbyte drops the fraction toward zero, so
                                            // 12.7 becomes 12 and -3.9 becomes -3.
                                            tmp.tilt_angle = (sbyte)(tmp_speed);
                                        }

                                        // "ngage:" is the end of the French "Tangage:" and
                                        // "Pitch:" is the English label; both are six characters.
                                        Alt_index = points_received[index].IndexOf("ngage:");
                                        if (Alt_index == -1)
                                            Alt_index = points_received[index].IndexOf("Pitch:");

                                        if (Alt_index == -1)
                                            tmp.pitch_angle = 0;
                                        else
                                        {
                                            Alt_index += 6;
                                            buf = "";
                                            while (!((points_received[index][Alt_index] == (char)176) || (points_received[index][Alt_index] == (char)730))) //Extraire le tangage
                                            {
                                                buf += points_received[index][Alt_index].ToString();
                                                Alt_index++;
                                            }
                                            // As with roll, the cast drops the fraction toward
                                            // zero.
                                            float tmp_angle = Convert.ToSingle(buf);
                                            tmp.pitch_angle = (sbyte)(tmp_angle);
                                        }

                                        // A navigation is added to Navigations only when its last
                                        // point is stored, which is detected by the next line
                                        // being empty. nav_number advances at the same moment.
                                        navigation.GPS_Points[point_n] = tmp;
                                        // This look-ahead needs a line after every point; the
                                        // empty lines the writer adds after each navigation
                                        // provide it.
                                        if (points_received[index + 1] == "")
                                        {
                                            Navigations.Add(navigation);
                                            nav_number++;
                                        }
                                        point_n++;
                                        // After the last point, index rests on the empty line.
                                        // That stops the inner loop, and the outer loop then skips
                                        // the line.
                                        index++;
                                    }
                                }
                                else
                                    index++;
                            }
                            else
                                index++;
                        }
                    }
                    // The display is refreshed from Navigations only after a load that threw no
                    // exception; the progress bar is hidden only on this path.
                    update_text_box_GPS(Navigations);
                    progressBarGPS.Visible = false;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes Navigations to a chosen .gps file in the layout the loader expects: a '*' header
        /// with the day name and short date, one line per point, then empty lines. Each point line
        /// holds its rebuilt time, its position, labelled readings in the user's language and the
        /// running distance from the first point.
        /// </summary>
        private void buttongpssavetofile(object sender, EventArgs e)
        {
            // With nothing loaded, no dialog is shown.
            if (Navigations.Count == 0)
                return;

            Stream myStream;
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
            saveFileDialog1.Filter = "LORVATRA GPS data files (*.gps)|*.gps";
            // The dialog title follows the language, and so do the labels written below; the
            // loader accepts both sets of labels.
            if (param_user.language == "Francais")
                saveFileDialog1.Title = "Sauvegarde des données GPS";
            else
                saveFileDialog1.Title = "Save your gps data";
            // The dialog result is not checked. A cancelled dialog leaves FileName empty, which
            // the next test treats as no file chosen.
            saveFileDialog1.ShowDialog();

            if (saveFileDialog1.FileName != "")
            {
                if ((myStream = saveFileDialog1.OpenFile()) != null)
                {
                    // Disposing the writer at the end of the using block flushes the written
                    // lines.
                    using (System.IO.StreamWriter file = new System.IO.StreamWriter(myStream))
                    {
                        //Allocate temp space, enough for all positions.
                        int n = 0;
                        // Each navigation gets one slot for its header and one per point, plus
                        // three. That is two more than the header, points and empty line actually
                        // stored, so to_write always has room. Two navigations of 5 and 3 points
                        // give n = 9 + 7 = 16, while 12 slots are used.
                        foreach (Navigation navigation in Navigations)
                        {
                            n++;
                            foreach (GPS_Point point in navigation.GPS_Points)
                            {
                                n++;
                            }
                            n += 3;
                        }
                        string[] to_write = new string[n];
                        int index = 0;
                        // Each navigation's Date_time is changed here for writing and restored at
                        // the end of the same pass.
                        foreach (Navigation navigation in Navigations)
                        {
                            // This table is the inverse of the load table. It turns display time
                            // back into device time for the file; the navigation gets its display
                            // time back once it is written.
                            DateTime display_time = navigation.Date_time;
                            if (param_user.timezone == "-12h00")
                                navigation.Date_time = navigation.Date_time.AddHours(12);
                            else if (param_user.timezone == "-11h30")
                                navigation.Date_time = navigation.Date_time.AddHours(11.5f);
                            else if (param_user.timezone == "-11h00")
                                navigation.Date_time = navigation.Date_time.AddHours(11);
                            else if (param_user.timezone == "-10h30")
                                navigation.Date_time = navigation.Date_time.AddHours(10.5f);
                            else if (param_user.timezone == "-10h00")
                                navigation.Date_time = navigation.Date_time.AddHours(10);
                            else if (param_user.timezone == "-9h30")
                                navigation.Date_time = navigation.Date_time.AddHours(9.5f);
                            else if (param_user.timezone == "-9h00")
                                navigation.Date_time = navigation.Date_time.AddHours(9);
                            else if (param_user.timezone == "-8h30")
                                navigation.Date_time = navigation.Date_time.AddHours(8.5f);
                            else if (param_user.timezone == "-8h00")
                                navigation.Date_time = navigation.Date_time.AddHours(8);
                            else if (param_user.timezone == "-7h30")
                                navigation.Date_time = navigation.Date_time.AddHours(7.5f);
                            else if (param_user.timezone == "-7h00")
                                navigation.Date_time = navigation.Date_time.AddHours(7);
                            else if (param_user.timezone == "-6h30")
                                navigation.Date_time = navigation.Date_time.AddHours(6.5f);
                            else if (param_user.timezone == "-6h00")
                                navigation.Date_time = navigation.Date_time.AddHours(6);
                            else if (param_user.timezone == "-5h30")
                                navigation.Date_time = navigation.Date_time.AddHours(5.5f);
                            else if (param_user.timezone == "-5h00")
                                navigation.Date_time = navigation.Date_time.AddHours(5);
                            else if (param_user.timezone == "-4h30")
                                navigation.Date_time = navigation.Date_time.AddHours(4.5f);
                            else if (param_user.timezone == "-4h00")
                                navigation.Date_time = navigation.Date_time.AddHours(4);
                            else if (param_user.timezone == "-3h30")
                                navigation.Date_time = navigation.Date_time.AddHours(3.5f);
                            else if (param_user.timezone == "-3h00")
                                navigation.Date_time = navigation.Date_time.AddHours(3);
                            else if (param_user.timezone == "-2h30")
                                navigation.Date_time = navigation.Date_time.AddHours(2.5f);
                            else if (param_user.timezone == "-2h00")
                                navigation.Date_time = navigation.Date_time.AddHours(2);
                            else if (param_user.timezone == "-1h30")
                                navigation.Date_time = navigation.Date_time.AddHours(1.5f);
                            else if (param_user.timezone == "-1h00")
                                navigation.Date_time = navigation.Date_time.AddHours(1);
                            else if (param_user.timezone == "-0h30")
                                navigation.Date_time = navigation.Date_time.AddHours(0.5f);
                            else if (param_user.timezone == "+0h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-0.5f);
                            else if (param_user.timezone == "+1h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-1);
                            else if (param_user.timezone == "+1h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-1.5f);
                            else if (param_user.timezone == "+2h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-2);
                            else if (param_user.timezone == "+2h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-2.5f);
                            else if (param_user.timezone == "+3h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-3);
                            else if (param_user.timezone == "+3h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-3.5f);
                            else if (param_user.timezone == "+4h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-4);
                            else if (param_user.timezone == "+4h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-4.5f);
                            else if (param_user.timezone == "+5h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-5);
                            else if (param_user.timezone == "+5h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-5.5f);
                            else if (param_user.timezone == "+6h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-6);
                            else if (param_user.timezone == "+6h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-6.5f);
                            else if (param_user.timezone == "+7h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-7);
                            else if (param_user.timezone == "+7h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-7.5f);
                            else if (param_user.timezone == "+8h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-8);
                            else if (param_user.timezone == "+8h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-8.5f);
                            else if (param_user.timezone == "+9h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-9);
                            else if (param_user.timezone == "+9h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-9.5f);
                            else if (param_user.timezone == "+10h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-10);
                            else if (param_user.timezone == "+10h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-10.5f);
                            else if (param_user.timezone == "+11h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-11);
                            else if (param_user.timezone == "+11h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-11.5f);
                            else if (param_user.timezone == "+12h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-12);
                            else if (param_user.timezone == "+12h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-12.5f);
                            else if (param_user.timezone == "+13h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-13);
                            else if (param_user.timezone == "+13h30")
                                navigation.Date_time = navigation.Date_time.AddHours(-13.5f);
                            else if (param_user.timezone == "+14h00")
                                navigation.Date_time = navigation.Date_time.AddHours(-14);

                            // dt starts at the device-time start and advances by Sampling_time
                            // after each point, so each point's time is rebuilt from the start and
                            // the interval rather than stored.
                            DateTime dt = navigation.Date_time;

                            // DayOfWeek.ToString yields the English name, which the switch
                            // replaces with the French one. The loader ignores the day name.
                            string day = dt.DayOfWeek.ToString();
                            // Any language other than "Francais" keeps the English names and
                            // labels.
                            if (param_user.language == "Francais")
                            {
                                switch (day)
                                {
                                    case "Monday":
                                        day = "Lundi";
                                        break;
                                    case "Tuesday":
                                        day = "Mardi";
                                        break;
                                    case "Wednesday":
                                        day = "Mercredi";
                                        break;
                                    case "Thursday":
                                        day = "Jeudi";
                                        break;
                                    case "Friday":
                                        day = "Vendredi";
                                        break;
                                    case "Saturday":
                                        day = "Samedi";
                                        break;
                                    case "Sunday":
                                        day = "Dimanche";
                                        break;
                                }
                            }

                            // The leading '*' is what the loader looks for to start a navigation.
                            // ToShortDateString follows the current culture, so the file reloads
                            // only when that culture writes the day, the month and a four-digit
                            // year separated by '/'.
                            to_write[index] = "*********          Navigation " + " " + navigation.Navigation_number + "   --   " + day + "  " + navigation.Date_time.ToShortDateString() + "          *********";

                            file.WriteLine(to_write[index]);
                            index++;

                            int point_n = 0;
                            // distance accumulates within one navigation and restarts at 0 for
                            // each new one.
                            double distance = 0;
                            foreach (GPS_Point GPS_point in navigation.GPS_Points)
                            {
                                // TimeOfDay.ToString gives hh:mm:ss for whole seconds. With the
                                // three spaces after it, the latitude starts at column 11, where
                                // the loader begins reading.
                                to_write[index] = dt.TimeOfDay.ToString() + "   " + Convertdegdecimaltolatitude(navigation.GPS_Points[point_n].latitude) + "  " + Convertdegdecimaltolongitude(navigation.GPS_Points[point_n].longitude) + "   ";

                                string language = param_user.language;
                                if (language == "Francais")
                                {
                                    // The loader finds these French labels through its keys
                                    // "ude:", "(COG):", "tique:", "tesse:", "Gite:" and "ngage:".
                                    to_write[index] += "Altitude:" + navigation.GPS_Points[point_n].altitude + " Mètres   Cap GPS (COG):" + navigation.GPS_Points[point_n].track + "°     " + "Cap magnétique:" + navigation.GPS_Points[point_n].track_HDG + "°     ";
                                    to_write[index] += "Vitesse:" + (float)navigation.GPS_Points[point_n].instant_speed / 10f + " Nds     Gite:" + navigation.GPS_Points[point_n].tilt_angle + "°     Tangage:" + navigation.GPS_Points[point_n].pitch_angle + "°     ";
                                }
                                else
                                {
                                    // "Altitude:" matches "ude:", "GPS Heading (COG):" matches
                                    // "(COG):" and "Magnetic track:" matches "rack:". Speed, roll
                                    // and pitch match directly. The unit " Meters" starts with
                                    // 'M', so the loader keeps the value as metres.
                                    to_write[index] += "Altitude:" + navigation.GPS_Points[point_n].altitude + " Meters   GPS Heading (COG):" + navigation.GPS_Points[point_n].track + "°     " + "Magnetic track:" + navigation.GPS_Points[point_n].track_HDG + "°     ";
                                    to_write[index] += "Speed:" + (float)navigation.GPS_Points[point_n].instant_speed / 10f + " Kts     Roll:" + navigation.GPS_Points[point_n].tilt_angle + "°     Pitch:" + navigation.GPS_Points[point_n].pitch_angle + "°     ";
                                }

                                // The first point has no predecessor, so its distance stays 0;
                                // each later point adds the leg from the point before it.
                                if (point_n > 0)
                                    distance += Compute_distance(navigation.GPS_Points[point_n], navigation.GPS_Points[point_n - 1]);

                                // Dividing by 1852, the number of metres in a nautical mile,
                                // reports the running sum in nautical miles to three decimals.
                                to_write[index] += "Dist:" + Math.Round(distance / ((1852)), 3) + " Nm";

                                file.WriteLine(to_write[index]);
                                index++;
                                point_n++;

                                // Advancing by Sampling_time seconds gives the next point's time;
                                // the loader later recovers that interval from the first two point
                                // lines.
                                dt = dt.AddSeconds(navigation.Sampling_time);
                                // Progress is index over n + 1. Because n counts two spare slots
                                // per navigation, index stays below n and the value stays below
                                // 100, with the clamp only as a guard.
                                int progress = 100 * index / (n + 1);
                                if (progress <= 100)
                                    progressBarGPS.Value = progress;
                                else
                                    progressBarGPS.Value = 100;
                            }
                            // "\r\n" plus WriteLine's own line end leaves empty lines after the
                            // last point. The first of them tells the loader the navigation has
                            // ended.
                            to_write[index] = "\r\n";

                            file.WriteLine(to_write[index]);
                            index++;
                            // Puts back the display time saved before the shift, so saving does
                            // not change the times shown.
                            navigation.Date_time = display_time;
                        }
                    }
                    myStream.Close();
                }
            }
        }

        /// <summary>
        /// Reads 1200 bytes of waypoint data from device flash into buffer_WP_Data_Received and
        /// passes them to Update_WP. It acts only when both the USB link and the device link report
        /// CONNECTED; otherwise it returns without a message.
        /// </summary>
        private void Button_ReadWPfromdevice(object sender, EventArgs e)
        {
            if (Main.Communication_State == USB_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                if (Main.NS_Device_Communication_State == LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
                {
                    int count = 19;
                    int userData = 0;
                    // Timer3 is stopped for the transfer. Both exits below, the failure return and
                    // the normal end, start it again.
                    Stop_Timer3();

                    byte[] answer;
                    byte[] result;
                    byte[] Trame_RF_to_send = new byte[count];

                    Trame_RF_to_send[0] = 0x26;                       //Lenght of the trame
                    Trame_RF_to_send[1] = (byte)(count / 0x100);    //Number pf bytes in protocol_data_buffer[] : MSB first
                    Trame_RF_to_send[2] = (byte)(count % 0x100);    //Number pf bytes in protocol_data_buffer[] : LSB second
                    Trame_RF_to_send[3] = (byte)(userData / 0x100);   //user data high byte
                    Trame_RF_to_send[4] = (byte)(userData % 0x100);   //user data low byte
                    Trame_RF_to_send[5] = SEND_NOW_TO_CC2500;
                    Trame_RF_to_send[6] = 0x00;                       //Niveau de charge de la batterie Low Power desktop       
                    Trame_RF_to_send[7] = 11;             //Adresse du destinataire
                    Trame_RF_to_send[8] = 0x7F;                       //Power + 12.5Dbm pour la communication | Adresse de l'expéditeur RF      
                    Trame_RF_to_send[9] = 0x09;                       //CMD ID
                    Trame_RF_to_send[10] = CC2500_NS_DEVICE_ADDRESS;                       //Identifiant personnalisé du DESKTOP
                    Trame_RF_to_send[11] = READ_MEMORY_ADRESS_FROM;       //Identifiant personnalisé du NS

                    int address = FLASH_DATA_WP_START_ADDR;
                    Trame_RF_to_send[12] = (byte)(address >> 16);
                    Trame_RF_to_send[13] = (byte)(address >> 8);
                    Trame_RF_to_send[14] = (byte)(address);

                    // 1200 is the total the loop below fetches as twelve reads of 100 bytes, and
                    // the count copied out afterwards.
                    int length = 1200;

                    Trame_RF_to_send[15] = (byte)(length / 256);
                    Trame_RF_to_send[16] = (byte)(length % 256);

                    ushort CRC = 0xffff;

                    for (byte i = 9; i <= 16; i++)
                        CRC = culCalcCRC(Trame_RF_to_send[i], CRC);

                    Trame_RF_to_send[17] = (byte)(CRC >> 8);
                    Trame_RF_to_send[18] = (byte)(CRC >> 0);

                    // The bar is shown at 0 and jumps to 100 only once all blocks have arrived.
                    progressBarWP.Value = 0;
                    progressBarWP.Visible = true;

                    COM_Port_Received_READ_MEMORY_ADRESS_FROM = false;
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();

                    result = new byte[4096];
                    answer = new byte[200];
                    // Twelve reads of 100 bytes at consecutive addresses: read i covers
                    // FLASH_DATA_WP_START_ADDR + 100 × i, so read 11 starts 1100 bytes in and ends
                    // at byte 1199.
                    for (int i = 0; i < 12; i++)
                    {
                        answer = Send_Read_Memory_Adress(FLASH_DATA_WP_START_ADDR + (100 * i), 100, 500);

                        // Rx_Retry at zero after a read is treated as failure. The transfer stops,
                        // Timer3 restarts, Update_WP is not called and buffer_WP_Data_Received
                        // keeps its previous contents.
                        if (Rx_Retry == 0)
                        {
                            progressBarWP.Visible = false;
                            Start_Timer3();
                            return;
                        }

                        // Each block lands at offset 100 × i in result; only the first 100 bytes
                        // of answer are used.
                        for (uint j = 0; j < 100; j++)
                        {
                            result[j + (100 * i)] = answer[j];
                        }
                    }
                    // Only the first 1200 of result's 4096 bytes are filled, and only those are
                    // copied.
                    for (int j = 0; j < length; j++)
                    {
                        buffer_WP_Data_Received[j] = result[j];
                    }

                    progressBarWP.Value = 100;
                    NSCOMport_DiscardInBuffer();

                    // Update_WP runs only after all twelve blocks have been read without failure.
                    Update_WP();

                    progressBarWP.Visible = false;
                    // Timer3 restarts here just as on the failure path, after the data has been
                    // passed on.
                    Start_Timer3();
                }
            }
        }
    }
}

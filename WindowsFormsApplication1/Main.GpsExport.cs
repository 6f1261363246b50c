/*
 * Exports every recorded navigation in Navigations to files, one file per navigation, in the
 * format the user picks on an Export_GPS_Data_Screen dialog: KML, a .tc text file, NMEA-style
 * sentences or GPX. GPS_Export asks for the format first, then for a destination folder. For each
 * navigation it builds a file name from the navigation's number and start date and time, then
 * writes that navigation's GPS_Points in array order. It reads shared state: the Navigations list,
 * the param_user language, altitude and timezone settings, and the GPS_KML_template and
 * GPS_GPX_template line arrays, which supply fixed head and tail lines. In the .tc, NMEA and GPX
 * formats, each point's time is the navigation's start time, shifted by the timezone setting, plus
 * Sampling_time seconds for each earlier point.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using Lorvatra.Types;

namespace WindowsFormsApplication1
{
    public partial class Main : Form 
    {
        //KML EXPORT
        void GPS_Export(object sender, EventArgs e)
        {
            // With no recorded navigations there is nothing to export, so the method returns
            // before the format dialog is created or shown.
            if (Navigations.Count == 0) { return; }

            // LANGUAGE HANDLING
            Export_GPS_Data_Screen form1 = new Export_GPS_Data_Screen(param_user.language);
            // ShowDialog blocks until the user closes the dialog. The form object is still read
            // afterwards: its buttons choose the branch, and the .tc branch also reads its two
            // text boxes.
            form1.ShowDialog();

            // The format is chosen by testing each button's DialogResult for Yes in the order KML,
            // .tc, NMEA, GPX. Only the first branch that matches runs, and if none matches the
            // method writes nothing.
            if (form1.button_googleearth.DialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                //SAVING FILE
                form1.Dispose();
                // The KML branch reads nothing more from the dialog, so the dialog is disposed
                // just before this. This folder dialog gets no description text, unlike the ones
                // in the .tc and NMEA branches.
                FolderBrowserDialog folder_selection = new FolderBrowserDialog();
                // The dialog's return value is not kept; the branch relies only on SelectedPath to
                // know whether a folder was chosen.
                folder_selection.ShowDialog();
                // An empty SelectedPath means no folder was chosen, so the export stops here
                // without creating any file.
                if (folder_selection.SelectedPath == "") { return; }

                // Each navigation gets its own file, written in list order. No exception is caught
                // in this loop, so a failure while writing one file stops the remaining exports.
                foreach (Navigation navig in Navigations)
                {
                    //FILENAME
                    string day = navig.Date_time.DayOfWeek.ToString();
                    // DayOfWeek.ToString gives the English day name. Only when the language
                    // setting is exactly "Francais" is that name replaced by its French
                    // counterpart; every other setting keeps the English name in the file name.
                    if (param_user.language == "Francais")
                    {
                        // Every DayOfWeek value has a case, so under the French setting the
                        // English name never survives this switch.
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

                    // The date and time parts are joined without zero padding, with two spaces
                    // before the time. For example, a start time of 14:07:09 yields "14h7m9s", and
                    // ".kml" ends the name.
                    string filename = "Navigation " + navig.Navigation_number + ", " + day + " " + navig.Date_time.Day + "-" + navig.Date_time.Month + "-" + navig.Date_time.Year + "  " + navig.Date_time.Hour + "h" + navig.Date_time.Minute + "m" + navig.Date_time.Second + "s.kml";
                    // These replacements keep separators out of the name, since Navigation_number
                    // is inserted as text. A '/' or '\' would be read as a folder level, and ':'
                    // is not allowed in Windows file names; each colon becomes an apostrophe.
                    filename = filename.Replace("/", "-");
                    filename = filename.Replace("\\", "-");
                    filename = filename.Replace(":", "\'");

                    // The path is the chosen folder, a backslash, then the name. StreamWriter
                    // creates the file or overwrites one with the same name, so two navigations
                    // that produce the same name leave only the later one on disk.
                    using (StreamWriter outputFile = new StreamWriter(folder_selection.SelectedPath + "\\" + filename))
                    {
                        outputFile.WriteLine(GPS_KML_template[0]);
                        outputFile.WriteLine(GPS_KML_template[1]);
                        // The name element shows the navigation number and the start DateTime in
                        // its default string form, which depends on the current culture.
                        outputFile.WriteLine("<name>Navigation " + navig.Navigation_number + " - " + navig.Date_time + "</name>");
                        // The range of template lines copied here ends at index 13
                        // inclusive. The altitude-mode line and the line after it are chosen
                        // separately below.
                        for (int i = 3; i <= 13; i++)
                        {
                            // Lines are copied verbatim and in order, so the template array must
                            // hold at least 21 entries for the reads up to index 20 to succeed.
                            outputFile.WriteLine(GPS_KML_template[i]);
                        }

                        // With altitude set to exactly "OFF", the template's line at index 14 is
                        // written. Any other setting writes an absolute altitude mode, so the
                        // third value of each coordinate below is read as an absolute altitude.
                        if (param_user.altitude == "OFF") { outputFile.WriteLine(GPS_KML_template[14]); }
                        else { outputFile.WriteLine("<altitudeMode>absolute</altitudeMode>"); }

                        outputFile.WriteLine(GPS_KML_template[15]);
                        // Points are written in array order, which is the order in which the path
                        // is drawn.
                        for (int i = 0; i < navig.GPS_Points.Length; i++)
                        {
                            // The first null entry ends the coordinate list, so any points stored
                            // after it are not exported. The .tc, NMEA and GPX loops have no such
                            // check.
                            if (navig.GPS_Points[i] == null) { break; }
                            String point;
                            // KML coordinates put longitude first, then latitude, each stored
                            // value divided by one million. For example, a stored longitude of
                            // 2350000 is written as 2.35.
                            point = (navig.GPS_Points[i].longitude / (double)1000000) + "," + (navig.GPS_Points[i].latitude / (double)1000000);
                            // Both altitude branches keep three comma-separated values per point.
                            // With the "OFF" setting, the third value is 0.
                            if (param_user.altitude == "OFF") { point += ",0"; }
                            else
                            {
                                // For any setting other than "OFF", the third value is the point's
                                // stored altitude, written without scaling, unlike the two
                                // coordinates.
                                point += "," + navig.GPS_Points[i].altitude;
                            }
                            // Each point takes exactly one line, so the number of coordinate lines
                            // equals the number of points before the first null.
                            outputFile.WriteLine(point);
                        }

                        // The closing template lines start at index 16 and run through
                        // 20 inclusive. They must follow the coordinate list so
                        // the document closes after the points.
                        for (int i = 16; i <= 20; i++)
                        {
                            // These five template lines come after the last coordinate; the counts
                            // are fixed, so the template must keep its tail at indices 16 to 20.
                            outputFile.WriteLine(GPS_KML_template[i]);
                        }
                        // Close flushes the buffered lines to disk; the using block would also
                        // dispose the writer when it ends.
                        outputFile.Close();
                    }
                }
            }

    //.TCR EXPORT
    else if (form1.button_TCReplay.DialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                //SAVING FOLDER SELECTION
                FolderBrowserDialog folder_selection = new FolderBrowserDialog();
                // The folder dialog is labelled in French for the "Francais" setting and in
                // English for any other value.
                if (param_user.language == "Francais") { folder_selection.Description = "Sélection du dossier"; }
                else { folder_selection.Description = "Folder selection"; }
                // As in the KML branch, only SelectedPath is checked afterwards, not the dialog's
                // return value.
                folder_selection.ShowDialog();
                // The export dialog is still alive here because this branch reads its text boxes
                // later, so it is disposed on this early return as well.
                if (folder_selection.SelectedPath == "") { form1.Dispose(); return; }

                // Same per-navigation loop as the KML branch, one output file each, in list order.
                foreach (Navigation navig in Navigations)
                {
                    //FILENAME
                    string day = navig.Date_time.DayOfWeek.ToString();
                    // The day name is translated exactly as in the KML branch, so the .tc and KML
                    // names for one navigation differ only in their extension.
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

                    // The name follows the KML pattern but ends in ".tc", so a KML file and a .tc
                    // file for the same navigation can sit in one folder without clashing.
                    string filename = "Navigation " + navig.Navigation_number + ", " + day + " " + navig.Date_time.Day + "-" + navig.Date_time.Month + "-" + navig.Date_time.Year + "  " + navig.Date_time.Hour + "h" + navig.Date_time.Minute + "m" + navig.Date_time.Second + "s.tc";
                    filename = filename.Replace("/", "-");
                    filename = filename.Replace("\\", "-");
                    filename = filename.Replace(":", "\'");
                    
                    // An existing file with the same path is overwritten, as in every branch here.
                    using (StreamWriter outputFile = new StreamWriter(folder_selection.SelectedPath + "\\" + filename))
                    {
                        // The header is five lines: a fixed version line, then key=value lines.
                        // The two named keys take the text typed into textBox2 and textBox1 of the
                        // export dialog, and the last two keys are written with empty values.
                        outputFile.WriteLine("LORVATRA V1.00");
                        outputFile.WriteLine("-nomBateau="+form1.textBox2.Text);
                        outputFile.WriteLine("-nomSkipper="+form1.textBox1.Text);
                        outputFile.WriteLine("-typeBateau=");
                        outputFile.WriteLine("-posAntenne=");

                        // The shifted start time begins as the recorded start and stays unchanged
                        // when the timezone setting matches no case below, for example an empty
                        // string or an offset that is not listed.
                        DateTime tr_compensed = navig.Date_time;

                        // The timezone comes from the user settings and is matched as an exact
                        // string, sign and "h" included.
                        String timezone = param_user.timezone;
                        // Each case subtracts the offset named by the setting, in half-hour steps
                        // from -12h00 to +14h00. For example, "+2h00" takes two hours off, turning
                        // a 14:00 start into 12:00, and "-5h30" adds five and a half hours. No
                        // case exists for a zero offset, which therefore leaves the time
                        // unchanged.
                        switch(timezone)
                        {
                            case "-12h00":
                                tr_compensed = navig.Date_time.AddHours(12);
                                break;
                            case "-11h30":
                                tr_compensed = navig.Date_time.AddHours(11.5);
                                break;
                            case "-11h00":
                                tr_compensed = navig.Date_time.AddHours(11);
                                break;
                            case "-10h30":
                                tr_compensed = navig.Date_time.AddHours(10.5);
                                break;
                            case "-10h00":
                                tr_compensed = navig.Date_time.AddHours(10);
                                break;
                            case "-9h30":
                                tr_compensed = navig.Date_time.AddHours(9.5);
                                break;
                            case "-9h00":
                                tr_compensed = navig.Date_time.AddHours(9);
                                break;
                            case "-8h30":
                                tr_compensed = navig.Date_time.AddHours(8.5);
                                break;
                            case "-8h00":
                                tr_compensed = navig.Date_time.AddHours(8);
                                break;
                            case "-7h30":
                                tr_compensed = navig.Date_time.AddHours(7.5);
                                break;
                            case "-7h00":
                                tr_compensed = navig.Date_time.AddHours(7);
                                break;
                            case "-6h30":
                                tr_compensed = navig.Date_time.AddHours(6.5);
                                break;
                            case "-6h00":
                                tr_compensed = navig.Date_time.AddHours(6);
                                break;
                            case "-5h30":
                                tr_compensed = navig.Date_time.AddHours(5.5);
                                break;
                            case "-5h00":
                                tr_compensed = navig.Date_time.AddHours(5);
                                break;
                            case "-4h30":
                                tr_compensed = navig.Date_time.AddHours(4.5);
                                break;
                            case "-4h00":
                                tr_compensed = navig.Date_time.AddHours(4);
                                break;
                            case "-3h30":
                                tr_compensed = navig.Date_time.AddHours(3.5);
                                break;
                            case "-3h00":
                                tr_compensed = navig.Date_time.AddHours(3);
                                break;
                            case "-2h30":
                                tr_compensed = navig.Date_time.AddHours(2.5);
                                break;
                            case "-2h00":
                                tr_compensed = navig.Date_time.AddHours(2);
                                break;
                            case "-1h30":
                                tr_compensed = navig.Date_time.AddHours(1.5);
                                break;
                            case "-1h00":
                                tr_compensed = navig.Date_time.AddHours(1);
                                break;
                            case "-0h30":
                                tr_compensed = navig.Date_time.AddHours(0.5);
                                break;
                            case "+0h30":
                                tr_compensed = navig.Date_time.AddHours(-0.5);
                                break;
                            case "+1h00":
                                tr_compensed = navig.Date_time.AddHours(-1);
                                break;
                            case "+1h30":
                                tr_compensed = navig.Date_time.AddHours(-1.5);
                                break;
                            case "+2h00":
                                tr_compensed = navig.Date_time.AddHours(-2);
                                break;
                            case "+2h30":
                                tr_compensed = navig.Date_time.AddHours(-2.5);
                                break;
                            case "+3h00":
                                tr_compensed = navig.Date_time.AddHours(-3);
                                break;
                            case "+3h30":
                                tr_compensed = navig.Date_time.AddHours(-3.5);
                                break;
                            case "+4h00":
                                tr_compensed = navig.Date_time.AddHours(-4);
                                break;
                            case "+4h30":
                                tr_compensed = navig.Date_time.AddHours(-4.5);
                                break;
                            case "+5h00":
                                tr_compensed = navig.Date_time.AddHours(-5);
                                break;
                            case "+5h30":
                                tr_compensed = navig.Date_time.AddHours(-5.5);
                                break;
                            case "+6h00":
                                tr_compensed = navig.Date_time.AddHours(-6);
                                break;
                            case "+6h30":
                                tr_compensed = navig.Date_time.AddHours(-6.5);
                                break;
                            case "+7h00":
                                tr_compensed = navig.Date_time.AddHours(-7);
                                break;
                            case "+7h30":
                                tr_compensed = navig.Date_time.AddHours(-7.5);
                                break;
                            case "+8h00":
                                tr_compensed = navig.Date_time.AddHours(-8);
                                break;
                            case "+8h30":
                                tr_compensed = navig.Date_time.AddHours(-8.5);
                                break;
                            case "+9h00":
                                tr_compensed = navig.Date_time.AddHours(-9);
                                break;
                            case "+9h30":
                                tr_compensed = navig.Date_time.AddHours(-9.5);
                                break;
                            case "+10h00":
                                tr_compensed = navig.Date_time.AddHours(-10);
                                break;
                            case "+10h30":
                                tr_compensed = navig.Date_time.AddHours(-10.5);
                                break;
                            case "+11h00":
                                tr_compensed = navig.Date_time.AddHours(-11);
                                break;
                            case "+11h30":
                                tr_compensed = navig.Date_time.AddHours(-11.5);
                                break;
                            case "+12h00":
                                tr_compensed = navig.Date_time.AddHours(-12);
                                break;
                            case "+12h30":
                                tr_compensed = navig.Date_time.AddHours(-12.5);
                                break;
                            case "+13h00":
                                tr_compensed = navig.Date_time.AddHours(-13);
                                break;
                            case "+13h30":
                                tr_compensed = navig.Date_time.AddHours(-13.5);
                                break;
                            case "+14h00":
                                tr_compensed = navig.Date_time.AddHours(-14);
                                break;
                        }

                        // One sentence line is written for each element of GPS_Points, in array
                        // order.
                        for (int i = 0; i < navig.GPS_Points.Length; i++)
                        {
                            // Each line starts with a replay time of 1 + i × Sampling_time
                            // followed by ".00". With Sampling_time 2, the fourth point (i = 3)
                            // gets "7.00". Then come latitude and longitude (each divided by one
                            // million), track, speed divided by ten, tilt angle, and the point's
                            // shifted day, month, year, hour, minute and second, comma-separated
                            // and unpadded.
                            string talker = (1 + i * navig.Sampling_time) + ".00 $PNOVA" + ",1," +
                                           ((double)navig.GPS_Points[i].latitude / 1000000) + "," +
                                           ((double)navig.GPS_Points[i].longitude / 1000000) + "," +
                                           navig.GPS_Points[i].track + "," + 
                                           (float)navig.GPS_Points[i].instant_speed / 10 + "," +
                                           navig.GPS_Points[i].tilt_angle + "," +
                                           tr_compensed.Date.Day + "," + tr_compensed.Date.Month + "," + tr_compensed.Date.Year + "," +
                                           tr_compensed.Hour + "," + tr_compensed.Minute + "," + tr_compensed.Second;

                            // The checksum starts at zero, so a sentence with nothing after its
                            // '$' would get "00".
                            byte CheckSum = 0;
                            // The checksum covers the sentence after its '$', so the replay time
                            // in front of it is left out.
                            for (int x = talker.IndexOf('$') + 1; x < talker.Length; x++)  // Skip the time and the '$'
                            {
                                // Each character code, cast to a byte, is XORed into the running
                                // value. For example, 'A' (0x41) XOR 'B' (0x42) gives 0x03. The
                                // '*' and the digits are appended only after this loop, so they
                                // never enter the sum.
                                CheckSum ^= (Byte)(talker[x]);          // Logical XOR
                            }

                            // The checksum byte becomes exactly two uppercase hexadecimal
                            // characters, high half first.
                            char digit_msb, digit_lsb;
                            // The high four bits become the first digit. For 0x4F, the high half
                            // is 4, giving '4'.
                            byte digit = (byte)((CheckSum >> 4) & 0x0F);
                            if (digit <= 9) { digit_msb = (char)(digit + '0'); }
                            else { digit_msb = (char)(digit - 10 + 'A'); }
                            // The low four bits become the second digit. For 0x4F, the low half is
                            // 15, which gives 15 - 10 + 'A' = 'F'.
                            digit = (byte)(CheckSum & 0x0F);
                            if (digit <= 9) { digit_lsb = (char)(digit + '0'); }
                            else { digit_lsb = (char)(digit - 10 + 'A'); }
                            // The sentence ends with '*' and the two digits, for example
                            // "...,9*4F". A checksum below 0x10 still gets a leading '0'.
                            talker += "*" + digit_msb.ToString() + digit_lsb.ToString();

                            // WriteLine ends each sentence with the platform line ending, so each
                            // point takes one line of the file.
                            outputFile.WriteLine(talker);

                            // The point time moves forward by Sampling_time seconds after each
                            // line, so point i carries the shifted start plus i × Sampling_time.
                            // With a 12:00:00 start and Sampling_time 2, the third point shows
                            // 12:00:04. The date fields roll over if this crosses midnight.
                            tr_compensed = tr_compensed.AddSeconds(navig.Sampling_time);
                        }
                    }
                }
                // The dialog is disposed only after every file is written, since the header lines
                // above read its text boxes for each navigation.
                form1.Dispose();
            }

            // NMEA EXPORT
            else if (form1.button_vsail.DialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                //SAVING FOLDER SELECTION
                FolderBrowserDialog folder_selection = new FolderBrowserDialog();
                // The folder dialog gets the same bilingual description as in the .tc branch.
                if (param_user.language == "Francais") { folder_selection.Description = "Sélection du dossier"; }
                else { folder_selection.Description = "Folder selection"; }
                // Only SelectedPath is checked afterwards to detect that no folder was chosen.
                folder_selection.ShowDialog();
                // The export dialog is disposed on this early return too, since this branch
                // otherwise disposes it after the loop.
                if (folder_selection.SelectedPath == "") { form1.Dispose(); return; }

                // Same per-navigation loop as the other branches, with one .nmea file each.
                foreach (Navigation navig in Navigations)
                {
                    //FILENAME
                    string day = navig.Date_time.DayOfWeek.ToString();
                    // The day name is translated the same way as in the other branches, only for
                    // the exact "Francais" setting.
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

                    // Same name pattern as the other formats, ending in ".nmea".
                    string filename = "Navigation " + navig.Navigation_number + ", " + day + " " + navig.Date_time.Day + "-" + navig.Date_time.Month + "-" + navig.Date_time.Year + "  " + navig.Date_time.Hour + "h" + navig.Date_time.Minute + "m" + navig.Date_time.Second + "s.nmea";
                    filename = filename.Replace("/", "-");
                    filename = filename.Replace("\\", "-");
                    filename = filename.Replace(":", "\'");

                    // Unlike the .tc output, this file has no header lines; it holds only the
                    // sentences.
                    using (StreamWriter outputFile = new StreamWriter(folder_selection.SelectedPath + "\\" + filename))
                    {
                        // The start time is shifted exactly as in the .tc branch, so both files
                        // for one navigation carry the same point times.
                        DateTime tr_compensed = navig.Date_time;

                        String timezone = param_user.timezone;
                        // The matching case subtracts the named offset, for example "-3h00" adds
                        // three hours. An unmatched setting leaves the recorded start unchanged.
                        switch (timezone)
                        {
                            case "-12h00":
                                tr_compensed = navig.Date_time.AddHours(12);
                                break;
                            case "-11h30":
                                tr_compensed = navig.Date_time.AddHours(11.5);
                                break;
                            case "-11h00":
                                tr_compensed = navig.Date_time.AddHours(11);
                                break;
                            case "-10h30":
                                tr_compensed = navig.Date_time.AddHours(10.5);
                                break;
                            case "-10h00":
                                tr_compensed = navig.Date_time.AddHours(10);
                                break;
                            case "-9h30":
                                tr_compensed = navig.Date_time.AddHours(9.5);
                                break;
                            case "-9h00":
                                tr_compensed = navig.Date_time.AddHours(9);
                                break;
                            case "-8h30":
                                tr_compensed = navig.Date_time.AddHours(8.5);
                                break;
                            case "-8h00":
                                tr_compensed = navig.Date_time.AddHours(8);
                                break;
                            case "-7h30":
                                tr_compensed = navig.Date_time.AddHours(7.5);
                                break;
                            case "-7h00":
                                tr_compensed = navig.Date_time.AddHours(7);
                                break;
                            case "-6h30":
                                tr_compensed = navig.Date_time.AddHours(6.5);
                                break;
                            case "-6h00":
                                tr_compensed = navig.Date_time.AddHours(6);
                                break;
                            case "-5h30":
                                tr_compensed = navig.Date_time.AddHours(5.5);
                                break;
                            case "-5h00":
                                tr_compensed = navig.Date_time.AddHours(5);
                                break;
                            case "-4h30":
                                tr_compensed = navig.Date_time.AddHours(4.5);
                                break;
                            case "-4h00":
                                tr_compensed = navig.Date_time.AddHours(4);
                                break;
                            case "-3h30":
                                tr_compensed = navig.Date_time.AddHours(3.5);
                                break;
                            case "-3h00":
                                tr_compensed = navig.Date_time.AddHours(3);
                                break;
                            case "-2h30":
                                tr_compensed = navig.Date_time.AddHours(2.5);
                                break;
                            case "-2h00":
                                tr_compensed = navig.Date_time.AddHours(2);
                                break;
                            case "-1h30":
                                tr_compensed = navig.Date_time.AddHours(1.5);
                                break;
                            case "-1h00":
                                tr_compensed = navig.Date_time.AddHours(1);
                                break;
                            case "-0h30":
                                tr_compensed = navig.Date_time.AddHours(0.5);
                                break;
                            case "+0h30":
                                tr_compensed = navig.Date_time.AddHours(-0.5);
                                break;
                            case "+1h00":
                                tr_compensed = navig.Date_time.AddHours(-1);
                                break;
                            case "+1h30":
                                tr_compensed = navig.Date_time.AddHours(-1.5);
                                break;
                            case "+2h00":
                                tr_compensed = navig.Date_time.AddHours(-2);
                                break;
                            case "+2h30":
                                tr_compensed = navig.Date_time.AddHours(-2.5);
                                break;
                            case "+3h00":
                                tr_compensed = navig.Date_time.AddHours(-3);
                                break;
                            case "+3h30":
                                tr_compensed = navig.Date_time.AddHours(-3.5);
                                break;
                            case "+4h00":
                                tr_compensed = navig.Date_time.AddHours(-4);
                                break;
                            case "+4h30":
                                tr_compensed = navig.Date_time.AddHours(-4.5);
                                break;
                            case "+5h00":
                                tr_compensed = navig.Date_time.AddHours(-5);
                                break;
                            case "+5h30":
                                tr_compensed = navig.Date_time.AddHours(-5.5);
                                break;
                            case "+6h00":
                                tr_compensed = navig.Date_time.AddHours(-6);
                                break;
                            case "+6h30":
                                tr_compensed = navig.Date_time.AddHours(-6.5);
                                break;
                            case "+7h00":
                                tr_compensed = navig.Date_time.AddHours(-7);
                                break;
                            case "+7h30":
                                tr_compensed = navig.Date_time.AddHours(-7.5);
                                break;
                            case "+8h00":
                                tr_compensed = navig.Date_time.AddHours(-8);
                                break;
                            case "+8h30":
                                tr_compensed = navig.Date_time.AddHours(-8.5);
                                break;
                            case "+9h00":
                                tr_compensed = navig.Date_time.AddHours(-9);
                                break;
                            case "+9h30":
                                tr_compensed = navig.Date_time.AddHours(-9.5);
                                break;
                            case "+10h00":
                                tr_compensed = navig.Date_time.AddHours(-10);
                                break;
                            case "+10h30":
                                tr_compensed = navig.Date_time.AddHours(-10.5);
                                break;
                            case "+11h00":
                                tr_compensed = navig.Date_time.AddHours(-11);
                                break;
                            case "+11h30":
                                tr_compensed = navig.Date_time.AddHours(-11.5);
                                break;
                            case "+12h00":
                                tr_compensed = navig.Date_time.AddHours(-12);
                                break;
                            case "+12h30":
                                tr_compensed = navig.Date_time.AddHours(-12.5);
                                break;
                            case "+13h00":
                                tr_compensed = navig.Date_time.AddHours(-13);
                                break;
                            case "+13h30":
                                tr_compensed = navig.Date_time.AddHours(-13.5);
                                break;
                            case "+14h00":
                                tr_compensed = navig.Date_time.AddHours(-14);
                                break;
                        }


                        // One sentence per element of GPS_Points, in array order, as in the .tc
                        // branch.
                        for (int i = 0; i < navig.GPS_Points.Length; i++)
                        {
                            // This sentence matches the .tc one field for field but has no leading
                            // replay time, so every line starts with '$'.
                            string talker = "$PNOVA" + ",1," +
                                           ((double)navig.GPS_Points[i].latitude / 1000000) + "," +
                                           ((double)navig.GPS_Points[i].longitude / 1000000) + "," +
                                           navig.GPS_Points[i].track + "," +
                                           (float)navig.GPS_Points[i].instant_speed / 10 + "," +
                                           navig.GPS_Points[i].tilt_angle + "," +
                                           tr_compensed.Date.Day + "," + tr_compensed.Date.Month + "," + tr_compensed.Date.Year + "," +
                                           tr_compensed.Hour + "," + tr_compensed.Minute + "," + tr_compensed.Second;

                            // The running XOR starts at zero for each sentence, so no checksum
                            // carries over from one line to the next.
                            byte CheckSum = 0;
                            // Because the line begins with '$', starting at index 1 covers the
                            // same characters as the .tc branch's search for the '$'.
                            for (int x = 1; x < talker.Length; x++)  // Skip the first '$'
                            {
                                // The XOR runs to the end of the string, and the '*' and digits
                                // are added only after the loop.
                                CheckSum ^= (Byte)(talker[x]);          // Logical XOR
                            }

                            char digit_msb, digit_lsb;
                            // Same split into two four-bit halves as the .tc branch; a checksum of
                            // 0x0A gives '0' here.
                            byte digit = (byte)((CheckSum >> 4) & 0x0F);
                            if (digit <= 9) { digit_msb = (char)(digit + '0'); }
                            else { digit_msb = (char)(digit - 10 + 'A'); }
                            // For 0x0A, the low half is 10, which becomes 'A', so the suffix is
                            // "*0A".
                            digit = (byte)(CheckSum & 0x0F);
                            if (digit <= 9) { digit_lsb = (char)(digit + '0'); }
                            else { digit_lsb = (char)(digit - 10 + 'A'); }
                            // After this append the line is complete: '$', the comma-separated
                            // fields, '*' and two hex digits.
                            talker += "*" + digit_msb.ToString() + digit_lsb.ToString();

                            // Each sentence goes on its own line in the order of the points.
                            outputFile.WriteLine(talker);

                            //Dates
                            tr_compensed = tr_compensed.AddSeconds(navig.Sampling_time);
                        }
                    }
                }
                // The dialog is disposed here once all .nmea files are written.
                form1.Dispose();
            }

                //GPX EXPORT
            else if (form1.button_GPX.DialogResult == System.Windows.Forms.DialogResult.Yes)
            {
                // GPX reads nothing from the export dialog, so the dialog is disposed before the
                // folder dialog, as in the KML branch.
                form1.Dispose();
                //SAVING FILE
                FolderBrowserDialog folder_selection = new FolderBrowserDialog();
                // No description is set on this folder dialog, matching the KML branch.
                folder_selection.ShowDialog();
                // An empty path ends the export before any file is created.
                if (folder_selection.SelectedPath == "") { return; }

                // One .gpx file per navigation, in list order.
                foreach (Navigation navig in Navigations)
                {
                    //FILENAME
                    string day = navig.Date_time.DayOfWeek.ToString();
                    // The day name is translated the same way as in the other three branches.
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

                    // Same name pattern as the other formats, ending in ".gpx".
                    string filename = "Navigation " + navig.Navigation_number + ", " + day + " " + navig.Date_time.Day + "-" + navig.Date_time.Month + "-" + navig.Date_time.Year + "  " + navig.Date_time.Hour + "h" + navig.Date_time.Minute + "m" + navig.Date_time.Second + "s.gpx";
                    filename = filename.Replace("/", "-");
                    filename = filename.Replace("\\", "-");
                    // Colons become apostrophes here as well, so the name stays valid for Windows.
                    filename = filename.Replace(":", "\'");

                    // StreamWriter overwrites an existing file with the same name in the chosen
                    // folder.
                    using (StreamWriter outputFile = new StreamWriter(folder_selection.SelectedPath + "\\" + filename))
                    {
                        outputFile.WriteLine(GPS_GPX_template[0]);
                        outputFile.WriteLine(GPS_GPX_template[1]);
                        outputFile.WriteLine(GPS_GPX_template[2]);
                        outputFile.WriteLine(GPS_GPX_template[3]);
                        outputFile.WriteLine(GPS_GPX_template[4]);
                        outputFile.WriteLine(GPS_GPX_template[5]);
                        outputFile.WriteLine(GPS_GPX_template[6]);
                        outputFile.WriteLine(GPS_GPX_template[7]);
                        outputFile.WriteLine(GPS_GPX_template[8]);
                        outputFile.WriteLine(GPS_GPX_template[9]);

                        // The file's time element records when the export ran, in UTC as its 'Z'
                        // says. It is not the session's start time.
                        DateTime DateTimeNow = System.DateTime.UtcNow;
                        // Each part below 10 gets a leading zero, giving the fixed-width form
                        // YYYY-MM-DDTHH:MM:SS. For example, month 3 and second 5 come out as "03"
                        // and "05". The year is written as is.
                        string temp = " <time>" + DateTimeNow.Year + "-";
                        if (DateTimeNow.Month < 10) { temp = temp + "0" + DateTimeNow.Month + "-"; }
                        else { temp = temp + DateTimeNow.Month + "-"; }
                        if (DateTimeNow.Day < 10) { temp = temp + "0" + DateTimeNow.Day + "T"; }
                        else { temp = temp + DateTimeNow.Day + "T"; }
                        if (DateTimeNow.Hour < 10) { temp = temp + "0" + DateTimeNow.Hour + ":"; }
                        else { temp = temp + DateTimeNow.Hour + ":"; }
                        if (DateTimeNow.Minute < 10) { temp = temp + "0" + DateTimeNow.Minute + ":"; }
                        else { temp = temp + DateTimeNow.Minute + ":"; }
                        if (DateTimeNow.Second < 10) { temp = temp + "0" + DateTimeNow.Second + "Z</time>"; }
                        else { temp = temp + DateTimeNow.Second + "Z</time>"; }
                        // This time line is written after the ten head lines and before the bounds
                        // and the track.
                        outputFile.WriteLine(temp);
                        
                        // The extremes start at the far ends of the valid ranges, so the first
                        // point replaces all four. With an empty GPS_Points array they stay there,
                        // and the bounds read minlat 90, maxlat -90, minlon 180, maxlon -180.
                        double Lat_min = 90;
                        double Lat_max = -90;
                        double Long_min = 180;
                        double Long_max = -180;

                        // A single pass finds the extremes after dividing each stored value by one
                        // million. For example, latitudes of 48.1 and 48.3 give minlat 48.1 and
                        // maxlat 48.3.
                        for (int i = 0; i < navig.GPS_Points.Length; i++)
                        {
                            double Long_current = ((double)navig.GPS_Points[i].longitude / 1000000);
                            if (Long_current < Long_min) { Long_min = Long_current; }
                            if (Long_current > Long_max) { Long_max = Long_current; }
                            double Lat_current = ((double)navig.GPS_Points[i].latitude / 1000000);
                            if (Lat_current < Lat_min) { Lat_min = Lat_current; }
                            if (Lat_current > Lat_max) { Lat_max = Lat_current; }
                        }
                        // The bounds attributes are written in the order minlat, minlon, maxlat,
                        // maxlon, from the values found above.
                        outputFile.WriteLine("<bounds minlat=\"" + Lat_min + "\" minlon=\"" + Long_min + "\" maxlat=\"" + Lat_max + "\" maxlon=\"" + Long_max + "\"/>");
                        // All points of a navigation go into one track holding one segment.
                        outputFile.WriteLine("<trk>"); 
                        outputFile.WriteLine("<trkseg>");

                        // The default DateTime is overwritten at once by the recorded start, then
                        // shifted below.
                        DateTime tr_compensed = new DateTime();

                        tr_compensed = navig.Date_time;
                        String timezone = param_user.timezone;
                        // The same timezone cases as the .tc and NMEA exports: the matching case
                        // subtracts the named offset, and an unmatched setting leaves the recorded
                        // start unchanged.
                        switch (timezone)
                        {
                            case "-12h00":
                                tr_compensed = navig.Date_time.AddHours(12);
                                break;
                            case "-11h30":
                                tr_compensed = navig.Date_time.AddHours(11.5);
                                break;
                            case "-11h00":
                                tr_compensed = navig.Date_time.AddHours(11);
                                break;
                            case "-10h30":
                                tr_compensed = navig.Date_time.AddHours(10.5);
                                break;
                            case "-10h00":
                                tr_compensed = navig.Date_time.AddHours(10);
                                break;
                            case "-9h30":
                                tr_compensed = navig.Date_time.AddHours(9.5);
                                break;
                            case "-9h00":
                                tr_compensed = navig.Date_time.AddHours(9);
                                break;
                            case "-8h30":
                                tr_compensed = navig.Date_time.AddHours(8.5);
                                break;
                            case "-8h00":
                                tr_compensed = navig.Date_time.AddHours(8);
                                break;
                            case "-7h30":
                                tr_compensed = navig.Date_time.AddHours(7.5);
                                break;
                            case "-7h00":
                                tr_compensed = navig.Date_time.AddHours(7);
                                break;
                            case "-6h30":
                                tr_compensed = navig.Date_time.AddHours(6.5);
                                break;
                            case "-6h00":
                                tr_compensed = navig.Date_time.AddHours(6);
                                break;
                            case "-5h30":
                                tr_compensed = navig.Date_time.AddHours(5.5);
                                break;
                            case "-5h00":
                                tr_compensed = navig.Date_time.AddHours(5);
                                break;
                            case "-4h30":
                                tr_compensed = navig.Date_time.AddHours(4.5);
                                break;
                            case "-4h00":
                                tr_compensed = navig.Date_time.AddHours(4);
                                break;
                            case "-3h30":
                                tr_compensed = navig.Date_time.AddHours(3.5);
                                break;
                            case "-3h00":
                                tr_compensed = navig.Date_time.AddHours(3);
                                break;
                            case "-2h30":
                                tr_compensed = navig.Date_time.AddHours(2.5);
                                break;
                            case "-2h00":
                                tr_compensed = navig.Date_time.AddHours(2);
                                break;
                            case "-1h30":
                                tr_compensed = navig.Date_time.AddHours(1.5);
                                break;
                            case "-1h00":
                                tr_compensed = navig.Date_time.AddHours(1);
                                break;
                            case "-0h30":
                                tr_compensed = navig.Date_time.AddHours(0.5);
                                break;
                            case "+0h30":
                                tr_compensed = navig.Date_time.AddHours(-0.5);
                                break;
                            case "+1h00":
                                tr_compensed = navig.Date_time.AddHours(-1);
                                break;
                            case "+1h30":
                                tr_compensed = navig.Date_time.AddHours(-1.5);
                                break;
                            case "+2h00":
                                tr_compensed = navig.Date_time.AddHours(-2);
                                break;
                            case "+2h30":
                                tr_compensed = navig.Date_time.AddHours(-2.5);
                                break;
                            case "+3h00":
                                tr_compensed = navig.Date_time.AddHours(-3);
                                break;
                            case "+3h30":
                                tr_compensed = navig.Date_time.AddHours(-3.5);
                                break;
                            case "+4h00":
                                tr_compensed = navig.Date_time.AddHours(-4);
                                break;
                            case "+4h30":
                                tr_compensed = navig.Date_time.AddHours(-4.5);
                                break;
                            case "+5h00":
                                tr_compensed = navig.Date_time.AddHours(-5);
                                break;
                            case "+5h30":
                                tr_compensed = navig.Date_time.AddHours(-5.5);
                                break;
                            case "+6h00":
                                tr_compensed = navig.Date_time.AddHours(-6);
                                break;
                            case "+6h30":
                                tr_compensed = navig.Date_time.AddHours(-6.5);
                                break;
                            case "+7h00":
                                tr_compensed = navig.Date_time.AddHours(-7);
                                break;
                            case "+7h30":
                                tr_compensed = navig.Date_time.AddHours(-7.5);
                                break;
                            case "+8h00":
                                tr_compensed = navig.Date_time.AddHours(-8);
                                break;
                            case "+8h30":
                                tr_compensed = navig.Date_time.AddHours(-8.5);
                                break;
                            case "+9h00":
                                tr_compensed = navig.Date_time.AddHours(-9);
                                break;
                            case "+9h30":
                                tr_compensed = navig.Date_time.AddHours(-9.5);
                                break;
                            case "+10h00":
                                tr_compensed = navig.Date_time.AddHours(-10);
                                break;
                            case "+10h30":
                                tr_compensed = navig.Date_time.AddHours(-10.5);
                                break;
                            case "+11h00":
                                tr_compensed = navig.Date_time.AddHours(-11);
                                break;
                            case "+11h30":
                                tr_compensed = navig.Date_time.AddHours(-11.5);
                                break;
                            case "+12h00":
                                tr_compensed = navig.Date_time.AddHours(-12);
                                break;
                            case "+12h30":
                                tr_compensed = navig.Date_time.AddHours(-12.5);
                                break;
                            case "+13h00":
                                tr_compensed = navig.Date_time.AddHours(-13);
                                break;
                            case "+13h30":
                                tr_compensed = navig.Date_time.AddHours(-13.5);
                                break;
                            case "+14h00":
                                tr_compensed = navig.Date_time.AddHours(-14);
                                break;
                        }

                        // One trkpt element per element of GPS_Points, in array order, each closed
                        // before the next opens.
                        for (int i = 0; i < navig.GPS_Points.Length; i++)
                        {
                            // Latitude and longitude are attributes of each trkpt, divided by one
                            // million as in the bounds pass, so the bounds enclose every point
                            // written.
                            outputFile.WriteLine("<trkpt lat=\""+((double)navig.GPS_Points[i].latitude / 1000000)+"\" lon=\"" + ((double)navig.GPS_Points[i].longitude / 1000000) + "\">");
                            // The elevation is always the stored altitude; the altitude "OFF"
                            // setting affects only the KML export.
                            outputFile.WriteLine(" <ele>" + (double)navig.GPS_Points[i].altitude + "</ele>");

                            // The point time uses the same zero padding and 'Z' suffix as the head
                            // time, but it comes from the shifted start plus Sampling_time for
                            // each earlier point.
                            temp = " <time>" + tr_compensed.Year + "-";
                            if (tr_compensed.Month < 10) { temp = temp + "0" + tr_compensed.Month + "-"; }
                            else { temp = temp + tr_compensed.Month + "-"; }
                            if (tr_compensed.Day < 10) { temp = temp + "0" + tr_compensed.Day + "T"; }
                            else { temp = temp + tr_compensed.Day + "T"; }
                            if (tr_compensed.Hour < 10) { temp = temp + "0" + tr_compensed.Hour + ":"; }
                            else { temp = temp + tr_compensed.Hour + ":"; }
                            if (tr_compensed.Minute < 10) { temp = temp + "0" + tr_compensed.Minute + ":"; }
                            else { temp = temp + tr_compensed.Minute + ":"; }
                            if (tr_compensed.Second < 10) { temp = temp + "0" + tr_compensed.Second + "Z</time>"; }
                            else { temp = temp + tr_compensed.Second + "Z</time>"; }
                            outputFile.WriteLine(temp);
                            // The time advances right after it is written, so the next point gets
                            // the shifted start plus (i + 1) × Sampling_time.
                            tr_compensed = tr_compensed.AddSeconds(navig.Sampling_time);

                            // The course is the stored track value, written without conversion.
                            outputFile.WriteLine(" <course>" + navig.GPS_Points[i].track + "</course>");
                            // The speed is multiplied by 1852 and divided by 36000; a stored value
                            // of 100 gives about 5.144. 1852 is the number of metres in a nautical
                            // mile.
                            outputFile.WriteLine(" <speed>" + ((double)((double)navig.GPS_Points[i].instant_speed * (float)1852 / 36000)) + "</speed>");

                            // Heading, roll and pitch go in a "lorvatra:" namespaced extensions
                            // block. The prefix must be declared in the head template lines for
                            // the file to parse as XML.
                            outputFile.WriteLine("<extensions>");
                            // The magneticheading element takes track_HDG, rollangle takes the
                            // same tilt_angle used in the .tc and NMEA sentences, and pitchangle
                            // takes pitch_angle, each unconverted.
                            outputFile.WriteLine("<lorvatra:magneticheading>" + navig.GPS_Points[i].track_HDG + "</lorvatra:magneticheading>");
                            outputFile.WriteLine("<lorvatra:rollangle>" + navig.GPS_Points[i].tilt_angle + "</lorvatra:rollangle>");
                            outputFile.WriteLine("<lorvatra:pitchangle>" + navig.GPS_Points[i].pitch_angle + "</lorvatra:pitchangle>");
                            outputFile.WriteLine("</extensions>");
                            // Closing trkpt ends the point, so every point is a complete element,
                            // extensions included.
                            outputFile.WriteLine("</trkpt>");
                        }

                        // The segment and track opened before the points are closed in reverse
                        // order, and the root closing tag comes last.
                        outputFile.WriteLine("</trkseg>");
                        outputFile.WriteLine("</trk>");
                        outputFile.WriteLine("</gpx>");
                        // As in the KML branch, Close flushes the file before the using block
                        // disposes the writer.
                        outputFile.Close();
                    }
                }
            }
        }
    }
}

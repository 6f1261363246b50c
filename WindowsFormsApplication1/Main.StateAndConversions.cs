/*
 * Holds the Main form's shared communication state and the helpers around it. These are byte
 * buffers and volatile flags meant for use from several threads, and setters that move control
 * updates onto the window's thread. There is also a polling loop that stands in for serial receive
 * events under Mono, and converters between coordinate text and numbers. Two coordinate
 * conventions meet here. The Wp_ converters keep minutes in the fraction as minutes/100
 * (12°34.567' and 12.34567). The GPX ones use true decimal degrees, going from integer millionths
 * of a degree to text and from text to float.
 */
using System;
using System.Windows.Forms;
using WindowsFormsApplication.Properties;
using System.Threading;


using System.Resources;
using System.Collections.Generic;





namespace WindowsFormsApplication1
{
    public partial class Main : System.Windows.Forms.Form
    {
        /// <summary>
        /// Builds a waypoint name from the four bytes at buffer_WP_Data_Received[num] to [num+3],
        /// keeping only codes 32 to 122 (space through 'z') and skipping the rest. Skipped bytes
        /// shorten the name rather than ending it, so bytes 'A','B',0,'C' give "ABC". num must
        /// leave four bytes inside the 1200-byte buffer, or the indexing throws.
        /// </summary>
        private string buffer_WP_Data_Received_retreive_WPname(int num)
        {
            string temp;
            UInt32 i;
            char c;

            temp = "";
           
            for (i = 0; i < 4; i++)
            {
                c = (char)(buffer_WP_Data_Received[num + i]);
                if ((c >= 32) && (c <= 122))
                {
                    temp+= c.ToString();
                }
            }

            return temp;
        }


        public enum LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE
        {
            NOT_CONNECTED,
            CONNECTED
        };

        public enum WP_DATA_RECEIVE
        {
            IDLE,
            ON_GOING
        };

        public enum USB_COMMUNICATION_STATE_MACHINE
        {
            NOT_CONNECTED,
            NOT_CONNECTED_CHECKING_COM_PORT,
            CONNECTED
        };

        public static bool Routes_screen_is_displayed = false;

        static private volatile bool cOM_Port_Received_READ_MEMORY_ADRESS_FROM = false;
        public static volatile bool Sent_Read_Routes_Request = false;
        public static volatile bool COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;

        public static volatile byte[] RX_buffer = new byte[5000];
        public static byte[] buffer_WP_Data_Received = new byte[1200];
        public static volatile byte Rx_Retry = 0;
        public static Byte CC2500_NS_DEVICE_ADDRESS = 0x2B;

        public static volatile USB_COMMUNICATION_STATE_MACHINE Communication_State = USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED;

        /// <summary>
        /// Generator polynomial of the common CRC-16, x^16 + x^15 + x^2 + 1, written in the usual
        /// form with the top bit left out.
        /// </summary>
        static int CRC16_POLY = 0x8005;

        static public DataGridViewColumn[] columns = new DataGridViewColumn[100];
        static public DataGridViewRowCollection[] rows_collection = new DataGridViewRowCollection[100];

        static public string[] cells = new string[10000];

        /// <summary>
        /// Groups a System.Threading.Timer reference with an int and two flags; the constructor
        /// starts both flags false.
        /// </summary>
        public class StateObjClass
        {
            public int SomeValue;
            public System.Threading.Timer TimerReference;
            public bool TimerCanceled;
            public bool TimerEnabled;
            public StateObjClass()
            {
                TimerCanceled = false;
                TimerEnabled = false;
            }
        }




        /// <summary>
        /// Start values in the exact text form the Wp_ parsers accept: "E000°00.000'" passes every
        /// length check (° at 4, '.' at 7, the apostrophe at 11) and parses to 0.
        /// </summary>
        static string Previous_WP_Long = "E000°00.000'";
        static string Previous_WP_Lat = "N00°00.000'";
        /// <summary>
        /// One Settings instance shared by every Main instance; the longitude formatters read its
        /// language to choose "O" or "W" for west.
        /// </summary>
        static Settings param_user = new Settings();
        /// <summary>
        /// Delegate types for Invoke: each matches one setter's parameters so that the setter can
        /// call itself again on the window's thread.
        /// </summary>
        private delegate void SetTextCallback(string text);
        private delegate void SetTextCallbackBoxAntenna(string text);
        private delegate void set_NMEABOX_Status_Call_Back(bool j);
        private delegate void set_NMEABOX_index_Call_Back(byte j);
        private delegate void SetImageCallback(PictureBox box, System.Drawing.Image image);

        /// <summary>
        /// Waits while the window keeps handling its messages, like the Wait_For_* loops.
        /// </summary>
        private void Wait_ms(int time)
        {
            // Spins until the clock passes now plus time, pumping messages on every turn. It
            // busy-waits, and click and timer handlers can run in the middle of the caller's work.
            // A time of zero or less returns at once.
            DateTime start = DateTime.Now.AddMilliseconds(time);
            while (DateTime.Now.CompareTo(start) < 0)
            {
                Application.DoEvents();
            }
        }

        // The setters below may be called from the timer and serial threads. Each one hands
        // itself over to the window's thread; "true" and "false" set a control's visibility.
        private void Set_Text_labelUSB_connectivity(string text)
        {
            // Invoke is synchronous: the calling thread blocks until the window's thread has run
            // the setter.
            if (InvokeRequired) Invoke(new SetTextCallback(Set_Text_labelUSB_connectivity), new object[] { text });
            else labelUSB_connectivity.Text = text;
        }

        private void Set_Connected_Device_ID_Label4(string text)
        {
            if (InvokeRequired) Invoke(new SetTextCallback(Set_Connected_Device_ID_Label4), new object[] { text });
            else Device_upgrade_label4.Text = text;
        }

        private void Set_DevUpgrade_Label2(string text)
        {
            if (InvokeRequired) Invoke(new SetTextCallback(Set_DevUpgrade_Label2), new object[] { text });
            else Device_upgrade_label2.Text = text;
        }

        private void Set_Picture_Box(string text)
        {
            if (InvokeRequired) Invoke(new SetTextCallback(Set_Picture_Box), new object[] { text });
            else pictureBoxdeviceID.Visible = (text == "true");
        }

        private void Set_Picture_BoxAntenna(string text)
        {
            if (InvokeRequired) Invoke(new SetTextCallbackBoxAntenna(Set_Picture_BoxAntenna), new object[] { text });
            else pictureBoxantenna.Visible = (text == "true");
        }

        private void Set_progressBarGPS_visible_state(string text)
        {
            if (InvokeRequired) Invoke(new SetTextCallback(Set_progressBarGPS_visible_state), new object[] { text });
            else progressBarGPS.Visible = (text == "true");
        }

        private void Set_progressBarWP_visible_state(string text)
        {
            if (InvokeRequired) Invoke(new SetTextCallback(Set_progressBarWP_visible_state), new object[] { text });
            else progressBarWP.Visible = (text == "true");
        }

        private void Set_button_RF_Tune_Visible(string text)
        {
            if (InvokeRequired) Invoke(new SetTextCallback(Set_button_RF_Tune_Visible), new object[] { text });
            else button_RF_Tune.Visible = (text == "true");
        }

        private void Set_NMEAcomboBox(byte j)
        {
            // An index at or past the item count is ignored, leaving the selection unchanged
            // instead of throwing ArgumentOutOfRangeException. A byte cannot be negative, so no
            // lower check is needed.
            if (InvokeRequired) Invoke(new set_NMEABOX_index_Call_Back(Set_NMEAcomboBox), new object[] { j });
            else if (j < comboBoxNMEA.Items.Count) comboBoxNMEA.SelectedIndex = j;
        }

        /// <summary>
        /// Unlike the other setters, this one takes its target as a parameter, so one setter serves
        /// every PictureBox.
        /// </summary>
        private void Set_Image(PictureBox box, System.Drawing.Image image)
        {
            if (InvokeRequired) Invoke(new SetImageCallback(Set_Image), new object[] { box, image });
            else box.Image = image;
        }

        /// <summary>
        /// The navigator's add: a new waypoint at the end of the list, made the current one (as
        /// BindingSource.AddNew does on .NET and not on Mono) before bindingNavigatorAddNewItem_Click
        /// numbers it. The grid's edits reach WPBindingSource_CurrentItemChanged through
        /// CellValueChanged, since Mono's BindingSource does not see a plain list's items change.
        /// </summary>
        private void bindingNavigatorAddNew(object sender, EventArgs e)
        {
            WPBindingSource.AddNew();
            WPBindingSource.MoveLast();
        }

        /// <summary>
        /// Mono never raises SerialPort.DataReceived, so there this loop hands the waiting bytes to
        /// the same handler, once they have stopped arriving, until exit_GUI is set.
        /// </summary>
        private void NSCOMport_Poll()
        {
            // Byte count seen on the previous pass, compared with the current one to detect a
            // pause.
            int waiting = 0;
            while (!exit_GUI)
            {
                Thread.Sleep(10);
                int now = 0;
                try
                {
                    // A port that is closed, removed or failing counts as zero bytes waiting, so
                    // the loop keeps running when the device disappears.
                    if (NSCOMport.IsOpen) now = NSCOMport.BytesToRead;
                }
                catch (Exception)
                {
                }
                // Dispatches only when bytes are waiting and the count has not changed for one 10
                // ms pass. Passes reading 12, 20, 20 dispatch on the third. A steady stream keeps
                // the count growing and delays the call until it pauses.
                if (now > 0 && now == waiting) NScomport_DataReceived(NSCOMport, null);
                waiting = now;
            }
        }

        static bool timer3_active = true;
        static bool timer250ms_active = true;

        /// <summary>
        /// Parses text such as "E012°34.567'" into a double that keeps minutes in the fraction as
        /// minutes/100, the inverse of Wp_Convertfloatlongitudetostring. Here 12 degrees and 34567
        /// thousandths of a minute give 12 × 100000 + 34567 = 1234567, then 12.34567. Returns null
        /// for null, or a missing °, '.' or apostrophe. It also returns null for a bad first
        /// character or digit, too many digits, minutes above 59, or a value beyond 180°.
        /// </summary>
        public static Nullable<double> Wp_Convertlongitudetodegdecimal(string value)
        {
            int L_deg, L_min;
            if (value != null)
            {
                int index_deg = value.IndexOf('°');
                int index_decimal = value.IndexOf('.');
                int index_min = value.IndexOf('\'');
                if ((index_deg == -1) || (index_decimal == -1) || (index_min == -1))
                {
                    return null;
                }
                // The first character is the sign or hemisphere and is never read as a digit; -, W
                // and O make the result negative, while + and E leave it positive.
                if ((value.StartsWith("-") == true) || (value.StartsWith("+") == true) || (value.StartsWith("E") == true) || (value.StartsWith("W") == true) || (value.StartsWith("O") == true))
                {
                    // Length limits: at most 3 degree digits (° at index 4 or less), 2
                    // whole-minute digits and 3 decimal digits.
                    if (index_deg > 4)
                    {
                        return null;
                    }
                    if (index_decimal > 3 + index_deg)
                    {
                        return null;
                    }
                    if (index_min > 4 + index_decimal)
                    {
                        return null;
                    }
                    L_deg = 0;
                    for (int i = 1; i < index_deg; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_deg = (value[i] - '0') + 10 * L_deg;
                    }
                    L_min = 0;
                    for (int i = index_deg + 1; i < index_decimal; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_min = (value[i] - '0') + 10 * L_min;
                    }
                    // Whole minutes are range-checked before the decimal digits are appended to
                    // the same accumulator.
                    if (L_min > 59)
                    {
                        return null;
                    }
                    // Rejects text that ends in ".'" with no digit after the point.
                    if (value.EndsWith(".'") == true)
                    {
                        return null;
                    }
                    // Decimal digits continue L_min, so "34.5" gives 345 and "34.567" gives 34567.
                    for (int i = index_decimal + 1; i < index_min; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_min = (value[i] - '0') + 10 * L_min;
                    }
                    // Scales to thousandths of a minute whatever the decimal count: one digit is ×
                    // 100 ("34.5" gives 34500), two are × 10, and three stay unchanged.
                    if (index_min == 2 + index_decimal)
                    {
                        L_min *= 100;
                    }
                    else if (index_min == 3 + index_decimal)
                    {
                        L_min *= 10;
                    }
                    if (L_deg > 180)
                    {
                        return null;
                    }
                    // 180° is accepted only with zero minutes.
                    if ((L_deg == 180) && (L_min != 0))
                    {
                        return null;
                    }
                    // Packs degrees and thousandths of a minute into one integer, so the division
                    // by 100000 leaves minutes/100 in the fraction rather than minutes/60.
                    L_deg = L_deg * 100000 + L_min;

                    if ((value.StartsWith("-") == true) || (value.StartsWith("W") == true) || (value.StartsWith("O") == true))
                    {
                        L_deg = -L_deg;
                    }
                    return (double)L_deg / 100000;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Latitude twin of the longitude parser for text such as "N45°30.500'". It allows at most
        /// 2 degree digits, a first character of -, +, N or S, and a limit of 90°. The fraction is
        /// again minutes/100, so this example gives 45.305.
        /// </summary>
        public static Nullable<double> Wp_Convertlatitudetodegdecimal(string value)
        {
            int L_deg, L_min;
            if (value != null)
            
            {
                int index_deg = value.IndexOf('°');
                int index_decimal = value.IndexOf('.');
                int index_min = value.IndexOf('\'');
                if ((index_deg == -1) || (index_decimal == -1) || (index_min == -1))
                {
                    return null;
                }
                if ((value.StartsWith("-") == true) || (value.StartsWith("+") == true) || (value.StartsWith("N") == true) || (value.StartsWith("S") == true))
                {
                    if (index_deg > 3)
                    {
                        return null;
                    }
                    if (index_decimal > 3 + index_deg)
                    {
                        return null;
                    }
                    if (index_min > 4 + index_decimal)
                    {
                        return null;
                    }
                    L_deg = 0;
                    for (int i = 1; i < index_deg; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_deg = (value[i] - '0') + 10 * L_deg;
                    }
                    L_min = 0;
                    for (int i = index_deg + 1; i < index_decimal; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_min = (value[i] - '0') + 10 * L_min;
                    }
                    if (L_min > 59)
                    {
                        return null;
                    }
                    if (value.EndsWith(".'") == true)
                    {
                        return null;
                    }
                    for (int i = index_decimal + 1; i < index_min; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_min = (value[i] - '0') + 10 * L_min;
                    }
                    // Here minutes are scaled to hundred-thousandths: "30.500" gives 30500 × 100 =
                    // 3050000, and "30.5" gives 305 × 100 × 100, the same value. The division by
                    // 10000000 below then yields 0.305.
                    L_min *= 100;
                    if (index_min == 2 + index_decimal)
                    {
                        L_min *= 100;
                    }
                    else if (index_min == 3 + index_decimal)
                    {
                        L_min *= 10;
                    }
                    if (L_deg > 90)
                    {
                        return null;
                    }
                    if ((L_deg == 90) && (L_min != 0))
                    {
                        return null;
                    }
                    double result = L_deg;
                    // The float casts here and on the rounded result limit the value to float
                    // precision, about 7 significant digits, even though the method returns a
                    // double.
                    result += (float)L_min / 10000000;
                    if ((value.StartsWith("-") == true) || (value.StartsWith("S") == true))
                    {
                        result = -result;
                    }
                    return (float)Math.Round(result, 6);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Formats a value whose fraction is minutes/100 back into text. For 45.305 it writes
        /// "N45°", then 0.305 × 100, rounded to three places, is 30.5, written as "30.5'". Whole
        /// minutes get ".000'" because the parsers require a '.', so 45.3 gives "N45°30.000'".
        /// Negative values get "S" and are made positive; degrees and minutes are not zero-padded.
        /// </summary>
        public string Wp_Convertfloatlatitudetostring(double value)
        {
            string result = "";
            if (value < 0f)
            {
                result += "S";
                value = Math.Abs(value);
            }
            else
            {
                result += "N";
            }
            double decimal_part = Math.Truncate(value);
            result += decimal_part + "°";
            value -= decimal_part;
            value *= 100f;
            value = Math.Round(value, 3);
            if (value == Math.Truncate(value))
            {
                result += value + ".000'";
            }
            else
            {
                result += value + "'";
            }
            return result;
        }

        /// <summary>
        /// Same as the latitude formatter, except that west is written "O" when the language
        /// setting is "Francais" and "W" otherwise, and east as "E". Both west letters are accepted
        /// by Wp_Convertlongitudetodegdecimal.
        /// </summary>
        public string Wp_Convertfloatlongitudetostring(double value)
        {
            string result = "";
            if (value < 0f)
            {
                if (param_user.language == "Francais")
                {
                    result += "O";
                }
                else
                {
                    result += "W";
                }
                value = Math.Abs(value);
            }
            else
            {
                result += "E";
            }
            double decimal_part = Math.Truncate(value);
            result += decimal_part + "°";
            value -= decimal_part;
            value *= 100f;
            value = Math.Round(value, 3);
            if (value == Math.Truncate(value))
            {
                result += value + ".000'";
            }
            else
            {
                result += value + "'";
            }
            return result;
        }

         /// <summary>
         /// Formats a longitude given in millionths of a degree as true degrees and minutes with
         /// three decimals, returning null above 180000000 in magnitude. Worked example: 12345678
         /// gives 12° and 345678 millionths, and × 600000 / 1000000 gives 207406 ten-thousandths of
         /// a minute. Its last digit 6 rounds it to 207410. Then 20 whole minutes and "7410" cut to
         /// "741" give "E12°20.741'" (0.345678 × 60 = 20.74068).
         /// </summary>
         private string GPXConvertdegdecimaltolongitudeMinDecimal(int value)
        {
            string result = "";
            int absvalue;
            int deg, min, decimal_part;
            if (Math.Abs(value) > 180000000)
            {
                return (null);
            }
            // West is "O" under the French language setting and "W" otherwise; zero and positive
            // values get "E".
            if (value < 0)
            {
                if (param_user.language == "Francais")
                {
                    result += "O";
                }
                else
                {
                    result += "W";
                }
            }
            else
            {
                result += "E";
            }
            absvalue = Math.Abs(value);

            deg = absvalue / 1000000;
            absvalue = absvalue - deg * 1000000;
            // Turns the leftover millionths of a degree into ten-thousandths of a minute (× 0.6);
            // long arithmetic keeps 999999 × 600000 from overflowing int.
            absvalue = (int)(absvalue * 600000L / 1000000L);
            min = absvalue / 10;
            // A last digit of 5 or less is left for the cut below to drop, so such values round
            // down.
            if (absvalue - 10 * min > 5)
            {
                absvalue = (min + 1) * 10;
            }
            // A last digit of 6 to 9 rounds up to the next thousandth, which carries into the
            // minutes, and from 59.9996 into the degrees.
            if (absvalue == 600000)
            {
                deg++;
                absvalue = 0;
            }
            result += deg + "°";
            // decimal_part takes the whole minutes (207410 / 10000 = 20), and absvalue keeps the
            // ten-thousandths left over (7410).
            decimal_part = absvalue / 10000;
            absvalue = absvalue - decimal_part * 10000;
            string temp_string = absvalue.ToString();
            // Pads the ten-thousandths remainder to 4 digits and then keeps the first 3; the last
            // digit, already rounded above, is cut.
            while (temp_string.Length < 4)
            {
                temp_string = temp_string.Insert(0, "0");
            }
            if (temp_string.Length > 3)
            {
                temp_string = temp_string.Remove(3);
            }
            result += decimal_part + ".";
            result = result + temp_string + "'";
            return result;


        }
 

        /// <summary>
        /// Latitude twin of the method above, with a limit of 90000000, "S" for negative and "N"
        /// otherwise, and the same rounding and carry; 45500000 gives "N45°30.000'".
        /// </summary>
        private string GPXConvertdegdecimaltolatitudeMinDecimal(int value)
        {
            string result = "";
            int absvalue;
            int deg, min, decimal_part;
            if (Math.Abs(value) > 90000000)
            {
                return (null);
            }
            if (value < 0)
            {
                result += "S";
            }
            else
            {
                result += "N";
            }
            absvalue = Math.Abs(value);
            deg = absvalue / 1000000;
            absvalue = absvalue - deg * 1000000;
            absvalue = (int)(absvalue * 600000L / 1000000L);
            min = absvalue / 10;
            if (absvalue - 10 * min > 5)
            {
                absvalue = (min + 1) * 10;
            }
            if (absvalue == 600000)
            {
                deg++;
                absvalue = 0;
            }
            result += deg + "°";
            decimal_part = absvalue / 10000;
            absvalue = absvalue - decimal_part * 10000;
            string temp_string = absvalue.ToString();
            while (temp_string.Length < 4)
            {
                temp_string = temp_string.Insert(0, "0");
            }

            if (temp_string.Length > 3)
            {
                temp_string = temp_string.Remove(3);
            }
            result += decimal_part + ".";
            result = result + temp_string + "'";
            return result;
        }

        /// <summary>
        /// Parses the same text format as Wp_Convertlatitudetodegdecimal but returns true decimal
        /// degrees, with minutes divided by 60. For "N45°30.000'", 30000 × 100 = 3000000, then × 10
        /// / 6 = 5000000, then / 10000000 = 0.5, so the result is 45.5. It returns null for the
        /// same bad inputs, and for 90° with any minutes.
        /// </summary>
        public static Nullable<float> GPXConvertStringLatitudetoDoubleDegDecimal(string value)
        {
            // Float accumulators keep the × 10 / 6 step from truncating, but they limit the result
            // to about 7 significant digits.
            float L_deg, L_min;
            if (value != null)
            {
                int index_deg = value.IndexOf('°');
                int index_decimal = value.IndexOf('.');
                int index_min = value.IndexOf('\'');
                if ((index_deg == -1) || (index_decimal == -1) || (index_min == -1))
                {
                    return null;
                }
                if ((value.StartsWith("-") == true) || (value.StartsWith("+") == true) || (value.StartsWith("N") == true) || (value.StartsWith("S") == true))
                {
                    if (index_deg > 3)
                    {
                        return null;
                    }
                    if (index_decimal > 3 + index_deg)
                    {
                        return null;
                    }
                    if (index_min > 4 + index_decimal)
                    {
                        return null;
                    }
                    L_deg = 0;
                    for (int i = 1; i < index_deg; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_deg = (value[i] - '0') + 10 * L_deg;
                    }
                    L_min = 0;
                    for (int i = index_deg + 1; i < index_decimal; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_min = (value[i] - '0') + 10 * L_min;
                    }
                    if (L_min > 59)
                    {
                        return null;
                    }
                    if (value.EndsWith(".'") == true)
                    {
                        return null;
                    }
                    for (int i = index_decimal + 1; i < index_min; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_min = (value[i] - '0') + 10 * L_min;
                    }
                    L_min *= 100;
                    if (index_min == 2 + index_decimal)
                    {
                        L_min *= 100;
                    }
                    else if (index_min == 3 + index_decimal)
                    {
                        L_min *= 10;
                    }

                    L_min = (L_min*10) / 6;
                    if (L_deg > 90)
                    {
                        return null;
                    }
                    if ((L_deg == 90) && (L_min != 0))
                    {
                        return null;
                    }
                    float decimalpart = (float)L_min / 10000000;
                    float result = L_deg;
                    result = result + decimalpart;
                    if ((value.StartsWith("-") == true) || (value.StartsWith("S") == true))
                    {
                        result = -result;
                    }
                    // Rounding to 6 places is done in double and cast back to float, so for 10° or
                    // more the sixth decimal sits at the edge of float precision.
                    result = (float)Math.Round((double)result, 6);
                    return result;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Longitude twin of the parser above (3 degree digits, limit 180°, with -, W and O
        /// negative). Up to rounding, it is the inverse of
        /// GPXConvertdegdecimaltolongitudeMinDecimal: "E12°20.741'" gives 20741 × 100 × 10 / 6 =
        /// 3456833, so 12.3456833, rounded to 12.345683.
        /// </summary>
        public static Nullable<float> GPXConvertStringLongitudetoDoubleDegDecimal(string value)
        {
            // Unlike the latitude parser these are ints, so the × 10 / 6 step truncates (20741000
            // / 6 = 3456833, remainder dropped). The largest possible value, 59999 × 1000, stays
            // far below int's limit.
            int L_deg, L_min;
            if (value != null)
            {
                int index_deg = value.IndexOf('°');
                int index_decimal = value.IndexOf('.');
                int index_min = value.IndexOf('\'');
                if ((index_deg == -1) || (index_decimal == -1) || (index_min == -1))
                {
                    return null;
                }
                if ((value.StartsWith("-") == true) || (value.StartsWith("+") == true) || (value.StartsWith("E") == true) || (value.StartsWith("W") == true) || (value.StartsWith("O") == true))
                {
                    if (index_deg > 4)
                    {
                        return null;
                    }
                    if (index_decimal > 3 + index_deg)
                    {
                        return null;
                    }
                    if (index_min > 4 + index_decimal)
                    {
                        return null;
                    }
                    L_deg = 0;
                    for (int i = 1; i < index_deg; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_deg = (value[i] - '0') + 10 * L_deg;
                    }
                    L_min = 0;
                    for (int i = index_deg + 1; i < index_decimal; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_min = (value[i] - '0') + 10 * L_min;
                    }
                    if (L_min > 59)
                    {
                        return null;
                    }
                    if (value.EndsWith(".'") == true)
                    {
                        return null;
                    }
                    for (int i = index_decimal + 1; i < index_min; i++)
                    {
                        if ((value[i] < '0') || (value[i] > '9'))
                        {
                            return null;
                        }
                        L_min = (value[i] - '0') + 10 * L_min;
                    }
                    L_min *= 100;
                    if (index_min == 2 + index_decimal)
                    {
                        L_min *= 100;
                    }
                    else if (index_min == 3 + index_decimal)
                    {
                        L_min *= 10;
                    }
                    L_min = (L_min * 10) / 6;
                    if (L_deg > 180)
                    {
                        return null;
                    }
                    if ((L_deg == 180) && (L_min != 0))
                    {
                        return null;
                    }
                    float decimalpart = (float)L_min / 10000000;

                    float result = L_deg;
                    result = result + decimalpart;


                    if ((value.StartsWith("-") == true) || (value.StartsWith("W") == true) || (value.StartsWith("O") == true))
                    {
                        result = -result;
                    }
                    result = (float)Math.Round((double)result, 6);
                    return result;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }


    }
}

using Lorvatra.Types;
using System;
using System.Windows.Forms;
using WindowsFormsApplication.Properties;

namespace WindowsFormsApplication1
{
    partial class Main
    {
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ProgressBar progressBarWP;
        private System.Windows.Forms.BindingSource WPBindingSource;
        private System.Windows.Forms.ComboBox comboBoxWPspeed;
        private System.Windows.Forms.ComboBox comboBoxRoute;
        private System.Windows.Forms.ComboBox comboBoxBarGraph;
        private System.Windows.Forms.ComboBox comboBoxSLDExit;
        private System.Windows.Forms.ComboBox comboBoxTIMExit;
        private System.Windows.Forms.ComboBox comboBoxSLDOffset;
        private System.Windows.Forms.ComboBox comboBoxDevOffset;
        private System.Windows.Forms.ComboBox comboBoxMagVar;
        private System.Windows.Forms.ComboBox comboBoxWPheading;
        private System.Windows.Forms.ComboBox comboBoxWPdistance;
        private System.Windows.Forms.ComboBox comboBoxCalib;
        private System.Windows.Forms.ComboBox comboBoxLoggerGPS;
        private System.Windows.Forms.ComboBox comboBoxLoggerGPScondition;
        private System.Windows.Forms.ComboBox comboBoxMAGGPS_Head;
        private System.Windows.Forms.ProgressBar progressBarSetup;
        private System.Windows.Forms.Button button_RF_Tune;
        private System.Windows.Forms.ComboBox comboBoxWPDiffheading;
        private System.Windows.Forms.ComboBox comboBoxlabelTIMactivateSLD;

        private bool PAIRING_RF_TUNE;
        public static bool Routes_screen_is_displayed;
        private const int EEPROM_WRITE_WP_START_ADDR = 258 * 2048;       // Waypoints start address, sector 258
        private const int EEPROM_ADD_Route_WP_Threshold = 132;           // 0x84
        private const int EEPROM_ADD_WAYPOINT_TIME_DISP_SPEED = 135;
        private const int EEPROM_ADD_MAG_GPS_HEADING = 150;
        private int RSSI_Level;
        private const int CCxxx0_CHANNR = 0x0A;
        private const int FrequencySynthControl1 = 0x0B;
        private const int FrequencySynthControl0 = 0x0C;
        private const int CCxxx0_FREQ2 = 0x0D;
        private const int CCxxx0_FREQ1 = 0x0E;
        private const int CCxxx0_FREQ0 = 0x0F;
        private const int ModemConfig3 = 0x11;
        private const int ModemConfig1 = 0x13;
        private const int CCxxx0_MCSM0 = 0x18;
        private const int CCxxx0_WOREVT1 = 0x1E;
        private const int CCxxx0_AGCTEST = 0x2B;
        private const int CCxxx0_TEST2 = 0x2C;
        private const int CCxxx0_TEST1 = 0x2D;

        public const int READ = 0x80;

        private void Button_SaveWPtodevice(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                int Number_Of_WP = this.WPBindingSource.Count;
                int x;
                int y;

                byte[] temp = new byte[1500];

                Stop_Timer2();

                progressBarWP.Value = 0;
                progressBarWP.Visible = true;

                for (x = 0; x < 100; x++)
                {
                    double? lon;
                    double? lat;
                    lat = Wp_Convertlatitudetodegdecimal((this.WPBindingSource[x] as Waypoint).Wp_Latitude) * CCxxx0_CHANNR;
                    lon = Wp_Convertlongitudetodegdecimal((this.WPBindingSource[x] as Waypoint).Wp_Longitude) * CCxxx0_CHANNR;
                    if (lat == null) lat = 0;
                    if (lon == null) lon = 0;
                    temp[FrequencySynthControl0 * x + 0] = (byte)(int)(lat * 1000000);
                    temp[FrequencySynthControl0 * x + 1] = (byte)((int)(lat * 1000000) >> 8);
                    temp[FrequencySynthControl0 * x + 2] = (byte)((int)(lat * 1000000) >> 16);
                    temp[FrequencySynthControl0 * x + 3] = (byte)((int)(lat * 1000000) >> 24);
                    temp[FrequencySynthControl0 * x + 4] = (byte)(int)(lon * 1000000);
                    temp[FrequencySynthControl0 * x + 5] = (byte)((int)(lon * 1000000) >> 8);
                    temp[FrequencySynthControl0 * x + 6] = (byte)((int)(lon * 1000000) >> 16);
                    temp[FrequencySynthControl0 * x + 7] = (byte)((int)(lon * 1000000) >> 24);
                    for (y = 0; y < ((this.WPBindingSource[x] as Waypoint).Wp_Name.Length) && (y < 3); y++)
                        temp[8 + y + FrequencySynthControl0 * x] += (byte)(((this.WPBindingSource[x] as Waypoint).Wp_Name.ToCharArray())[y]);
                }
                Main.Rx_Retry = 6;
                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                do
                {
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    Send_Write_Memory_Adress(EEPROM_WRITE_WP_START_ADDR, temp, 1200);
                } while ((Check_Retry_Counter() == false) && (Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(1000 * 5) == false));
                progressBarWP.Visible = false;
                NSCOMport_DiscardInBuffer();
                Start_Timer2();
            }
        }

        private void Button_Erase_WP(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;

                if (param_user.language == "Francais")
                    result = MessageBox.Show("Etes vous sûr?", "Confirmation effacement des Waypoints", buttons);
                else
                    result = MessageBox.Show("Are you sure?", "Waypoints data erase confirmation", buttons);
                if (result == DialogResult.No) return;

                Stop_Timer2();
                progressBarWP.Value = 0;
                progressBarWP.Visible = true;

                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                byte[] temp = new byte[1200];
                for (int i = 0; i < 1200; i++) temp[i] = 0;
                for (int i = 8; i < 1200; i += FrequencySynthControl0) temp[i] = CCxxx0_TEST1;
                for (int i = 9; i < 1200; i += FrequencySynthControl0) temp[i] = CCxxx0_TEST1;
                for (int i = 10; i < 1200; i += FrequencySynthControl0) temp[i] = CCxxx0_TEST1;
                for (int i = 11; i < 1200; i += FrequencySynthControl0) temp[i] = CCxxx0_TEST1;
                Main.Rx_Retry = 6;
                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                do
                {
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    Send_Write_Memory_Adress(EEPROM_WRITE_WP_START_ADDR, temp, 1200);
                    if (Check_Retry_Counter() == false)
                    {
                        if (Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(1000 * 5) == false) continue;
                        NSCOMport_DiscardOutBuffer();
                        progressBarWP.Value = 100;
                        Wait_ms(200);
                    }
                    break;
                } while (true);
                progressBarWP.Visible = false;
                NSCOMport_DiscardInBuffer();
                Start_Timer2();
            }
        }

        private void Routes_Button_click(System.Object sender, System.EventArgs e)
        {
            if (WPBindingSource.Count == 100)
            {
                if (Routes_screen_is_displayed == false)
                {
                    Routes_screen Routes1 = new Routes_screen(WPBindingSource, param_user.language);
                    Routes_screen Routes = new Routes_screen(WPBindingSource, param_user.language);
                    Routes_screen_is_displayed = true;
                    Routes.ShowDialog();
                }
            }
            else
            {
                if (param_user.language == "Francais")
                    MessageBox.Show("Charger les Waypoints");
                else
                    MessageBox.Show("Load Waypoints first");
            }
        }

        private void Button_Erase_Route(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                DialogResult result;

                if (param_user.language == "Francais")
                    result = MessageBox.Show("Etes vous sûr?", "Confirmation effacement des Waypoints", buttons);
                else
                    result = MessageBox.Show("Are you sure?", "Waypoints data erase confirmation", buttons);
                if (result == DialogResult.No) return;

                Stop_Timer2();
                progressBarWP.Value = 0;
                progressBarWP.Visible = true;

                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;
                byte[] temp = new byte[1200];
                for (int i = 0; i < 1200; i++) temp[i] = 0;
                for (int i = 8; i < 1200; i += FrequencySynthControl0) temp[i] = 78;//"N"
                for (int i = 9; i < 1200; i += FrequencySynthControl0) temp[i] = 101;//"e"
                for (int i = 10; i < 1200; i += FrequencySynthControl0) temp[i] = 119;//"w"
                do
                {
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    Send_Write_Memory_Adress(EEPROM_WRITE_WP_START_ADDR, temp, 1200);
                } while ((Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(1000 * 5) == false));
                NSCOMport_DiscardInBuffer();
                NSCOMport_DiscardOutBuffer();
                progressBarWP.Value = 100;
                Wait_ms(200);
                progressBarWP.Visible = false;
                Start_Timer2();
            }
        }

        private void setupsavetodevice(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                Stop_Timer2();
                progressBarSetup.Value = 0;
                progressBarSetup.Visible = true;

                Main.Rx_Retry = 6;
                Main.COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = false;

                byte[] temp = new byte[19];
                if (this.comboBoxRoute.SelectedIndex == 0) { temp[0] = 50; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 1) { temp[0] = 100; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 2) { temp[0] = 150; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 3) { temp[0] = 200; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 4) { temp[0] = 250; temp[1] = 0; }
                else if (this.comboBoxRoute.SelectedIndex == 5) { temp[0] = 44; temp[1] = 1; }
                else if (this.comboBoxRoute.SelectedIndex == 6) { temp[0] = 94; temp[1] = 1; }
                else if (this.comboBoxRoute.SelectedIndex == 7) { temp[0] = 144; temp[1] = 1; }
                else if (this.comboBoxRoute.SelectedIndex == 8) { temp[0] = 194; temp[1] = 1; }
                else { temp[0] = 244; temp[1] = 1; }

                temp[2] = Convert.ToByte(this.comboBoxWPheading.SelectedIndex);
                temp[3] = Convert.ToByte(this.comboBoxWPspeed.SelectedIndex);
                temp[4] = Convert.ToByte(this.comboBoxWPdistance.SelectedIndex);

                if (this.comboBoxCalib.SelectedIndex == 2)
                {
                    temp[5] = 2;
                    MessageBoxButtons buttons = MessageBoxButtons.YesNo;
                    DialogResult result;
                    if (param_user.language == "Francais")
                    {
                        result = MessageBox.Show("Le calibrage manuel du compas doit avoir été préalablement fait. Continuer?", "Confirmation", buttons);
                    }
                    else
                    {
                        result = MessageBox.Show("The manual calibration of the compass must have been previously done. Continue?", "Confirmation", buttons);
                    }
                    if (result == DialogResult.No)
                    {
                        progressBarSetup.Visible = false;
                        Start_Timer2();
                        return;
                    }
                }
                else if (this.comboBoxCalib.SelectedIndex == 1) temp[5] = 1;
                else temp[5] = 0;


                temp[6] = Convert.ToByte(this.comboBoxWPDiffheading.SelectedIndex);
                temp[7] = Convert.ToByte(this.comboBoxLoggerGPS.SelectedIndex + 1);
                temp[8] = Convert.ToByte(this.comboBoxLoggerGPScondition.SelectedIndex);
                temp[9] = (byte)((this.comboBoxMagVar.SelectedIndex + CCxxx0_TEST1) % 256);
                temp[CCxxx0_CHANNR] = (byte)((this.comboBoxMagVar.SelectedIndex + CCxxx0_TEST1) / 256);
                temp[FrequencySynthControl1] = (byte)(this.comboBoxDevOffset.SelectedIndex - 179);
                temp[FrequencySynthControl0] = (byte)((ushort)(this.comboBoxDevOffset.SelectedIndex - 179) / 256);
                temp[CCxxx0_FREQ2] = (byte)((this.comboBoxSLDOffset.SelectedIndex) % 256);
                temp[CCxxx0_FREQ1] = (byte)((this.comboBoxSLDOffset.SelectedIndex) / 256);
                temp[CCxxx0_FREQ0] = Convert.ToByte(this.comboBoxTIMExit.SelectedIndex);
                temp[16] = Convert.ToByte(this.comboBoxSLDExit.SelectedIndex);
                temp[ModemConfig3] = Convert.ToByte(this.comboBoxBarGraph.SelectedIndex);
                temp[18] = Convert.ToByte(this.comboBoxMAGGPS_Head.SelectedIndex);
                if (this.comboBoxlabelTIMactivateSLD.SelectedIndex == 1) temp[18] |= 0x80;

                do
                {
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    Send_Write_Memory_Adress(256 * 2048 + EEPROM_ADD_Route_WP_Threshold, temp, ModemConfig1);
                } while ((Check_Retry_Counter() == false) && (Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(500) == false));
                NSCOMport_DiscardInBuffer();
                Start_Timer2();
                progressBarSetup.Value = 100;
                progressBarSetup.Visible = false;
            }
        }

        private int _2U8toU16(byte[] temp, int index)
        {
            int value;
            value = (((temp[index + 1]) << 8) | (temp[index]));
            return value;
        }

        private void setuploadfromdevice(System.Object sender, System.EventArgs e)
        {
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED && Main.NS_Device_Communication_State == Main.LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                byte[] Received_Data = new byte[19];
                Stop_Timer2();
                NSCOMport_DiscardInBuffer();
                NSCOMport_DiscardOutBuffer();
                progressBarSetup.Value = 0;
                progressBarSetup.Visible = true;
                Received_Data = Send_Read_Memory_Adress(EEPROM_ADD_Route_WP_Threshold, ModemConfig1, 200);
                if (Main.Rx_Retry != 0)
                {
                    progressBarSetup.Value = 100;
                    int temp;
                    temp = _2U8toU16(Received_Data, 9);
                    if ((temp < CCxxx0_TEST1) | (temp > 135)) this.comboBoxMagVar.SelectedIndex = CCxxx0_TEST1;
                    else this.comboBoxMagVar.SelectedIndex = temp - CCxxx0_TEST1; // mag var offset

                    temp = (_2U8toU16(Received_Data, FrequencySynthControl1));
                    temp = (short)temp;
                    if (temp < -179 || temp > 180) this.comboBoxDevOffset.SelectedIndex = 179; // device offset
                    else this.comboBoxDevOffset.SelectedIndex = temp + 179;

                    temp = _2U8toU16(Received_Data, 0);
                    if (temp == 50) this.comboBoxRoute.SelectedIndex = 0;
                    else if (temp == 100) this.comboBoxRoute.SelectedIndex = 1;
                    else if (temp == 150) this.comboBoxRoute.SelectedIndex = 2;
                    else if (temp == 200) this.comboBoxRoute.SelectedIndex = 3;
                    else if (temp == 250) this.comboBoxRoute.SelectedIndex = 4;
                    else if (temp == 300) this.comboBoxRoute.SelectedIndex = 5;
                    else if (temp == 350) this.comboBoxRoute.SelectedIndex = 6;
                    else if (temp == 400) this.comboBoxRoute.SelectedIndex = 7;
                    else if (temp == 450) this.comboBoxRoute.SelectedIndex = 8;
                    else this.comboBoxRoute.SelectedIndex = 9;

                    temp = (_2U8toU16(Received_Data, CCxxx0_FREQ2));
                    if (temp < 0 || temp > 200) this.comboBoxSLDOffset.SelectedIndex = 0;
                    else this.comboBoxSLDOffset.SelectedIndex = temp;

                    temp = (Received_Data[ModemConfig3]);
                    if ((temp < 0) | (temp > 5)) this.comboBoxBarGraph.SelectedIndex = 3;
                    else this.comboBoxBarGraph.SelectedIndex = temp;

                    temp = (Received_Data[18]);
                    temp &= ~0x80;
                    if ((temp < 0) | (temp > 1)) this.comboBoxMAGGPS_Head.SelectedIndex = 0;
                    else this.comboBoxMAGGPS_Head.SelectedIndex = temp;

                    temp = (Received_Data[18]);
                    temp &= 0x80;
                    if (temp == 0) this.comboBoxlabelTIMactivateSLD.SelectedIndex = 0;
                    else this.comboBoxlabelTIMactivateSLD.SelectedIndex = 1;

                    temp = (Received_Data[CCxxx0_FREQ0]);
                    if ((temp < 0) | (temp > 4)) this.comboBoxTIMExit.SelectedIndex = 4;
                    else this.comboBoxTIMExit.SelectedIndex = temp;

                    temp = (Received_Data[2]);
                    if ((temp < 0) | (temp > 10)) this.comboBoxWPheading.SelectedIndex = 4;
                    else this.comboBoxWPheading.SelectedIndex = temp;

                    temp = (Received_Data[3]);
                    if ((temp < 0) | (temp > 10)) this.comboBoxWPspeed.SelectedIndex = 4;
                    else this.comboBoxWPspeed.SelectedIndex = temp;

                    temp = (Received_Data[4]);
                    if ((temp < 0) | (temp > 10)) this.comboBoxWPdistance.SelectedIndex = 4;
                    else this.comboBoxWPdistance.SelectedIndex = temp;

                    temp = (Received_Data[6]);
                    if ((temp < 0) | (temp > 10)) this.comboBoxWPDiffheading.SelectedIndex = 4;
                    else this.comboBoxWPDiffheading.SelectedIndex = temp;

                    temp = (Received_Data[16]);
                    if ((temp < 0) | (temp > 4)) this.comboBoxSLDExit.SelectedIndex = 0;
                    else this.comboBoxSLDExit.SelectedIndex = temp;

                    temp = (Received_Data[5]);
                    if (temp == 2)
                    {
                        if (param_user.language == "Francais")
                        {

                            string[] CalibrageFr = { "Calibrage d'origine ZEPHYRA", "Lancement du calibrage manuel à la prochaine mise en route", "Calibrage utilisateur manuel" };
                            this.comboBoxCalib.Items.Clear();
                            object[] ArrayFr = CalibrageFr;
                            comboBoxCalib.Items.AddRange(ArrayFr);
                        }
                        else
                        {

                            string[] Calibrageen = { "Default ZEPHYRA calibration", "Launch user calibration at next power on", "User calibration" };
                            this.comboBoxCalib.Items.Clear();
                            object[] Arrayen = Calibrageen;
                            comboBoxCalib.Items.AddRange(Arrayen);
                        }
                        this.comboBoxCalib.Refresh();
                        this.comboBoxCalib.SelectedIndex = 2;
                    }
                    else if (temp == 1)
                    {
                        this.comboBoxCalib.Refresh();
                        this.comboBoxCalib.SelectedIndex = 1;
                    }
                    else
                    {
                        this.comboBoxCalib.Refresh();
                        this.comboBoxCalib.SelectedIndex = 0;
                    }

                    temp = _2U8toU16(Received_Data, 7);
                    if (((temp & 0x7F) < 1) | ((temp & 0x7F) > 30)) this.comboBoxLoggerGPS.SelectedIndex = 2;
                    else this.comboBoxLoggerGPS.SelectedIndex = (temp & 0x7F) - 1;
                    if ((temp >> 8) == 2) this.comboBoxLoggerGPScondition.SelectedIndex = 2;
                    else if ((temp >> 8) == 1) this.comboBoxLoggerGPScondition.SelectedIndex = 1;
                    else this.comboBoxLoggerGPScondition.SelectedIndex = 0;
                }
                progressBarSetup.Visible = false;
                Start_Timer2();
            }
        }

        private void Click_RF(System.Object sender, System.EventArgs e)
        {
            short RF_loop;
            short[] RSSI_fc = new short[255];
            short freq_fups_nf;
            short freq_lower_nf = Int16.MaxValue;
            short freq_upper_nf = Int16.MaxValue;
            bool RX_Device_present = false;
            if (Main.Communication_State == Main.USB_COMMUNICATION_STATE_MACHINE.CONNECTED)
            {
                RF_Tune rf_tune = new RF_Tune(param_user.language);
                rf_tune.ShowDialog();
                if (rf_tune.button_RF_Cancel.DialogResult == System.Windows.Forms.DialogResult.Yes) return;
                else if (rf_tune.button_RF_Reset.DialogResult == System.Windows.Forms.DialogResult.Yes)
                {
                    byte[] Offset_RFSynthesizer = new byte[2];
                    Offset_RFSynthesizer[0] = FrequencySynthControl0;
                    Offset_RFSynthesizer[1] = 0;
                    Stop_Timer2();
                    Wait_ms(50);
                    Send_CC2500_Data(2, Offset_RFSynthesizer);
                    param_user.RF_Dongle_frequency_offset = 0;
                    param_user.Save();
                    Wait_ms(50);
                    Start_Timer2();
                    if (param_user.language == "Francais")
                    {
                        MessageBox.Show("Retour au paramètre d'usine effectuée");
                        this.toolTip1.SetToolTip(this.button_RF_Tune, "Optimisation de la liaison sans fil (" + param_user.RF_Dongle_frequency_offset.ToString() + ")");
                    }
                    else
                    {
                        MessageBox.Show("Operation completed");
                        this.toolTip1.SetToolTip(this.button_RF_Tune, "Wireless communication optimization (" + param_user.RF_Dongle_frequency_offset.ToString() + ")");
                    }
                }
                else
                {
                    byte default_device_address = CCxxx0_AGCTEST;
                    if (rf_tune.button_RF_Start.DialogResult == System.Windows.Forms.DialogResult.Yes)
                    {
                        progressBarSetup.Value = 0;
                        progressBarSetup.Visible = true;
                        this.tabControl.Enabled = false;
                        for (RF_loop = -127; RF_loop <= 127; RF_loop++)
                        {
                            byte[] temp = new byte[2];
                            temp[0] = FrequencySynthControl0;
                            temp[1] = (byte)RF_loop;
                            Stop_Timer2();
                            Send_CC2500_Data(2, temp);
                            Wait_ms(30);
                            PAIRING_RF_TUNE = false;
                            if (RX_Device_present)
                            {
                                if (default_device_address != Main.CC2500_NS_DEVICE_ADDRESS)
                                {
                                    Main.CC2500_NS_DEVICE_ADDRESS = default_device_address;
                                    if (RF_loop < 0) RF_loop -= 2;
                                    if (RF_loop < -127) RF_loop = -127;
                                }
                            }
                            Start_Timer2();
                            short i;
                            for (i = 0; i < 4; i++)
                            {
                                Wait_ms(80);
                                if (PAIRING_RF_TUNE == true)
                                { i = 4; }
                            }
                            if (PAIRING_RF_TUNE == true)
                            {
                                RSSI_fc[RF_loop + 127] = (short)(RSSI_Level);
                                if (RX_Device_present == false)
                                {
                                    default_device_address = Main.CC2500_NS_DEVICE_ADDRESS;
                                    RF_loop -= 10;
                                    if (RF_loop < -127) RF_loop = -127;
                                    RX_Device_present = true;
                                }
                            }
                            else
                            {
                                RSSI_fc[RF_loop + 127] = Int16.MaxValue;
                                if (RF_loop <= (127 - 1))
                                {
                                    RF_loop++;
                                    RSSI_fc[RF_loop + 127] = Int16.MaxValue;
                                }

                            }
                            progressBarSetup.Value = ((RF_loop + 127) * 100) / 255;
                        }
                        freq_lower_nf = Int16.MaxValue;
                        freq_upper_nf = Int16.MaxValue;
                        for (int i = 0; i <= (255 - 1); i++)
                        {
                            if (RSSI_fc[i] != Int16.MaxValue)
                            {
                                freq_lower_nf = (short)(i);
                                i = 255;
                            }
                        }
                        for (short i = 255; i > 0; i--)
                        {
                            if (RSSI_fc[(i - 1)] != Int16.MaxValue)
                            {
                                freq_upper_nf = (short)(i - 1);
                                i = 0;
                            }
                        }
                        if ((freq_lower_nf == Int16.MaxValue) || (freq_upper_nf == Int16.MaxValue))
                        {
                            progressBarSetup.Visible = false;
                            byte[] Offset_RFSynthesizer = new byte[2];
                            Offset_RFSynthesizer[0] = FrequencySynthControl0;
                            Offset_RFSynthesizer[1] = (byte)param_user.RF_Dongle_frequency_offset;
                            Stop_Timer2();
                            Wait_ms(100);
                            Send_CC2500_Data(2, Offset_RFSynthesizer);
                            Wait_ms(150);
                            Start_Timer2();
                            if (param_user.language == "Francais")
                            {
                                MessageBox.Show("NS360 Pocket V2 non détecté");
                            }
                            else
                            {
                                MessageBox.Show("NS360 Pocket V2 not detected");
                            }
                            progressBarSetup.Visible = false;
                            this.tabControl.Enabled = true;
                            return;
                        }
                        freq_fups_nf = (short)(((freq_lower_nf + freq_upper_nf) / 2) - 127);
                        param_user.RF_Dongle_frequency_offset = (sbyte)freq_fups_nf;
                        param_user.Save();
                        if (param_user.language == "Francais")
                        {
                            this.toolTip1.SetToolTip(this.button_RF_Tune, "Optimisation de la liaison sans fil (" + freq_fups_nf.ToString() + ")");
                        }
                        else
                        {
                            this.toolTip1.SetToolTip(this.button_RF_Tune, "Wireless communication optimization (" + freq_fups_nf.ToString() + ")");
                        }
                        byte[] Offset_RFSynthesizer2 = new byte[2];
                        Offset_RFSynthesizer2[0] = FrequencySynthControl0;
                        Offset_RFSynthesizer2[1] = (byte)param_user.RF_Dongle_frequency_offset;
                        Stop_Timer2();
                        Wait_ms(100);
                        Send_CC2500_Data(2, Offset_RFSynthesizer2);
                        Wait_ms(150);
                        Start_Timer2();
                        progressBarSetup.Visible = false;
                        this.tabControl.Enabled = true;
                        if (param_user.language == "Francais")
                        {
                            MessageBox.Show("Opération effectuée");
                        }
                        else
                        {
                            MessageBox.Show("Operation completed");
                        }
                    }
                }
            }
        }

        public static bool COM_Port_Received_READ_MEMORY_ADRESS_FROM
        {
            get { return cOM_Port_Received_READ_MEMORY_ADRESS_FROM; }
            set { cOM_Port_Received_READ_MEMORY_ADRESS_FROM = value; }
        }
        private static volatile bool cOM_Port_Received_READ_MEMORY_ADRESS_FROM;
        public static volatile bool COM_Port_Received_WRITE_MEMORY_ADRESS_FROM;
        public static volatile byte Rx_Retry;
        public static byte CC2500_NS_DEVICE_ADDRESS;
        public static volatile LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE NS_Device_Communication_State;
        public static volatile USB_COMMUNICATION_STATE_MACHINE Communication_State;
        private static WindowsFormsApplication.Properties.Settings param_user = new Settings(); // general settings
    }
}

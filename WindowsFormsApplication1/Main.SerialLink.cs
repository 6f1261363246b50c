/*
 * Drives a serial link to a USB dongle and, through it, to an RF device. The DataReceived handler
 * first waits for an identification string, then switches to CONNECTED, raises the baud rate and
 * starts a query chain: firmware version, then boot-loader version. After that it decodes replies
 * by header byte, building 0xE6 RF frames in RX_buffer, sometimes across two events held together
 * by previous_num_data_COMport, previous_num_data_message and previous_header_received. Decoded
 * results land in fields and COM_Port_Received_* flags, which the Wait_For_* methods poll with
 * Application.DoEvents until set or timed out. The builders frame requests, most with a leading 38
 * and some with a CRC16 from culCalcCRC, and write them through COM_Port_Send.
 */
using System;
using Lorvatra.Types;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO;
using System.IO.Ports;
using WindowsFormsApplication.Properties;


namespace WindowsFormsApplication1
{
    public partial class Main : Form
    {
        /// <summary>
        /// Runs for each DataReceived event, on the thread SerialPort uses for its events. Before
        /// the dongle is recognised, it only looks for the identification string. Once connected,
        /// it reads one header byte and branches on it, with two exceptions. A split 0xE6 frame
        /// being continued reuses the stored header. A pending read-routes request sends every
        /// waiting byte straight into RX_buffer with no header read. Results reach waiting code
        /// through the COM_Port_Received_* flags and other fields.
        /// </summary>
        private void NScomport_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            switch (Communication_State)
            {
                case USB_COMMUNICATION_STATE_MACHINE.CONNECTED:
                    {

                        // header is assigned on every path that reaches the header switch; every
                        // other path returns first.
                        int header, cpt, num_datum, num_data, i;
                        string str;

                        // A nonzero previous_num_data_COMport means an earlier 0xE6 event stored
                        // only part of a frame. Example: 10 bytes after the header were stored and
                        // the length field said 20. If 8 bytes are now waiting, 10 + 8 + 2 equals
                        // 20 and decoding resumes with the stored header.
                        if (previous_num_data_COMport != 0)
                        {//There was too much data in the com port, additionnal datum(s) received, decoding logic
                            if (previous_num_data_COMport + NSCOMport.BytesToRead + 2 == previous_num_data_message)	//+2 for 'NS'
                            {//Cool we got all the additionnal data expected
                                header = previous_header_received;
                                //and continue decoding logic as if new datum has been received
                            }
                            else
                            {//Carreful we haven't got all the expected additionnal data, cancel the use off previous_num_data_COMport global variable, let's discard all
                                // Any other count drops the partial frame. Both counters go back
                                // to zero and the input buffer is emptied, so the next event
                                // starts again at a header byte.
                                previous_num_data_COMport = 0;
                                previous_num_data_message = 0;
                                NSCOMport_DiscardInBuffer();
                                return;
                            }
                        }
                        else if (Sent_Read_Routes_Request == true)
                        { //take all the remaining of the message
                            try
                            {
                                num_datum = NSCOMport.BytesToRead;
                                if (previous_num_data_COMport != 0)
                                {
                                    num_datum++;
                                }
                                num_data = num_datum + previous_num_data_COMport;
                                // Capping at 4999 keeps the highest index written at 4998, however
                                // many bytes are waiting.
                                if (num_data >= 5000)
                                {
                                    num_data = 4999;
                                }
                                for (i = previous_num_data_COMport; i < num_data; i++)
                                {
                                    // A failed single read is logged and the loop moves on, so
                                    // that RX_buffer slot keeps whatever it held before.
                                    try
                                    {
                                        RX_buffer[i] = (byte)NSCOMport.ReadByte();
                                    }
                                    catch (Exception x)
                                    {
                                        Console.WriteLine(x.GetType().Name);
                                    }
                                }
                                // Clearing the request and raising the read flag hands the buffer
                                // to the code waiting in
                                // Wait_For_COM_PORT_RX_READ_MEMORY_ADRESS_FROM.
                                Sent_Read_Routes_Request = false;
                                COM_Port_Received_READ_MEMORY_ADRESS_FROM = true;
                                return;
                            }
                            catch (IOException x)
                            {
                                // An IOException anywhere in this branch resets the partial-frame
                                // state and drops pending input.
                                Console.WriteLine(x.GetType().Name);
                                previous_num_data_COMport = 0;
                                previous_num_data_message = 0;
                                NSCOMport_DiscardInBuffer();
                                return;
                            }
                        }
                        else
                        {
                            try
                            {
                                // ReadByte blocks until a byte arrives or the port's read timeout
                                // expires. Only an IOException is handled here.
                                header = NSCOMport.ReadByte();
                            }
                            catch (IOException x)
                            {
                                Console.WriteLine(x.GetType().Name);
                                previous_num_data_COMport = 0;
                                previous_num_data_message = 0;
                                NSCOMport_DiscardInBuffer();
                                return;
                            }
                        }

                        // Selects the reply type. On a continuation this is the stored header, and
                        // only the 0xE6 case stores one, so continued frames always come back to
                        // that case.
                        switch (header)
                        {
                            //Get dongle firmware version
                            case 27:
                                // 27 is 0x1B, the byte Get_Dongle_Firmware_version sends, so this
                                // case handles that reply. NSCOMport_ReadExisting returns null on
                                // failure. Indexing null then throws, and the empty catch keeps
                                // the bare "Version " text.
                                str = NSCOMport_ReadExisting();
                                Dongle_Firmware_version = "Version ";
                                // Three characters give the version. A leading '0' is dropped, so
                                // "012" shows as "Version 1.2" and "123" shows as "Version 12.3".
                                // As in the boot loader branch, a shorter reply is ignored.
                                try
                                {
                                    if (str[0] == '0')
                                    {
                                        Dongle_Firmware_version = Dongle_Firmware_version + (str[1]).ToString() + '.' + (str[2]).ToString();
                                    }
                                    else
                                    {
                                        Dongle_Firmware_version += (str[0]).ToString();
                                        Dongle_Firmware_version += (str[1]).ToString();
                                        Dongle_Firmware_version += '.';
                                        Dongle_Firmware_version += (str[2]).ToString();
                                    }
                                    // The fourth character, less one, is passed on as a byte: a
                                    // raw 1 gives 0, and a raw 0 wraps to 255. A reply with only
                                    // three characters sets the version but throws here, so the
                                    // combo box is left unchanged.
                                    Set_NMEAcomboBox((byte)(str[3] - 1));
                                }
                                catch (Exception)
                                { }

                                // Requesting the boot-loader version here chains the start-up
                                // queries. The firmware reply comes first, then the boot-loader
                                // reply, which the next case decodes.
                                Set_DevUpgrade_Label2(Dongle_Firmware_version);
                                Get_Dongle_BL_version();
                                break;

                            case 0x92:
                                // Reads and drops every byte already waiting, so the next event
                                // begins at a fresh header.
                                num_datum = NSCOMport.BytesToRead;
                                int[] array = new int[num_datum];
                                for (i = 0; i < num_datum; i++)
                                {
                                    array[i] = NSCOMport.ReadByte();
                                }
                                break;

                            //Get dongle BL version
                            case GET_SOFT_DONGLE_BOOT_LOADER_VERSION:
                                str = NSCOMport_ReadExisting();
                                Dongle_BL_version = "Version ";
                                // As in the firmware branch, a reply with fewer than three
                                // characters is ignored here, and the label keeps "Version " with
                                // nothing after it.
                                try
                                {
                                    if (str[0] == '0')
                                    {
                                        Dongle_BL_version = Dongle_BL_version + (str[1]).ToString() + '.' + (str[2]).ToString();
                                    }
                                    else
                                    {
                                        Dongle_BL_version += (str[0]).ToString();
                                        Dongle_BL_version += (str[1]).ToString();
                                        Dongle_BL_version += '.';
                                        Dongle_BL_version += (str[2]).ToString();
                                    }
                                }
                                catch (Exception)
                                { }
                                break;

                            //Get dongle CRC32
                            case 0x4B:
                                // Four more bytes form the dongle CRC, most significant first: 12
                                // 34 56 78 gives 0x12345678. Each ReadByte waits for its byte if
                                // it has not arrived yet. The flag releases
                                // Wait_For_COM_PORT_RX_Dongle_CRC_RQ.
                                CRC_Received_dongle = (UInt32)(NSCOMport.ReadByte() << 24);
                                CRC_Received_dongle |= (UInt32)(NSCOMport.ReadByte() << 16);
                                CRC_Received_dongle |= (UInt32)(NSCOMport.ReadByte() << 8);
                                CRC_Received_dongle |= (UInt32)(NSCOMport.ReadByte() << 0);
                                COM_Port_Received_Dongle_CRC_RQ = true;
                                break;

                            //USB dongle correctly generate byte at com port, transmit to RF and receive answer from RF
                            case 0xE6:
                                int num_data_at_the_end;
                                int num_data_message;

                                // Any 0xE6 header sets the pairing and device-connected state and
                                // the images before the payload is checked, so this happens even
                                // for a frame that is later dropped.
                                PAIRING_REQUEST_REPLIED = true;
                                PAIRING_RF_TUNE = true;
                                NS_Device_Communication_State = LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED;
                                timer250ms_active = false;
                                Set_Image(pictureBoxdeviceID, Resources.NS360_Pro);
                                Set_Picture_Box("true");

                                // num_datum counts the bytes after the header in this event. On a
                                // continuation, writing starts at previous_num_data_COMport + 1,
                                // one slot past the stored bytes.
                                num_datum = NSCOMport.BytesToRead;
                                num_data_at_the_end = 0;//because we did read 0xE6 header
                                if (previous_num_data_COMport != 0)
                                {
                                    num_data_at_the_end = 1;
                                }
                                num_data = num_datum + previous_num_data_COMport + num_data_at_the_end;

                                // Same 4999 cap as the read-routes branch, so the highest index
                                // written stays at 4998.
                                if (num_data >= 5000)
                                {
                                    num_data = 4999;
                                }

                                for (i = previous_num_data_COMport + num_data_at_the_end; i < num_data; i++)
                                {
                                    try
                                    {
                                        RX_buffer[i] = (byte)NSCOMport.ReadByte();
                                    }
                                    catch (IOException x)
                                    {
                                        Console.WriteLine(x.GetType().Name);
                                    }
                                }
                                if (previous_num_data_COMport == 0)
                                {
                                    // The first two stored bytes hold the frame length, low byte
                                    // first: 0x0B 0x00 gives 11. A frame is complete in one event
                                    // when that length is one more than the bytes read, here 10.
                                    num_data_message = (RX_buffer[(1)] * 256 + RX_buffer[(0)]);
                                    previous_num_data_COMport = num_datum;
                                    previous_num_data_message = num_data_message;
                                    // On a short frame, the counts and the header are kept and the
                                    // method returns without discarding. The next DataReceived
                                    // event continues the frame through the check at the top.
                                    if (num_data_message != num_datum + 1)
                                    {
                                        previous_header_received = header;
                                        return;
                                    }
                                    else
                                    {
                                        // The frame came complete in one event, so the
                                        // continuation counter is cleared and decoding goes on.
                                        previous_num_data_COMport = 0;
                                    }
                                }
                                else
                                {
                                    // This is the second part of a split frame. The stored and new
                                    // counts plus two must equal the length field, or the frame is
                                    // dropped.
                                    if (previous_num_data_message != (previous_num_data_COMport + num_datum + 2))	//+2 for 'NS'
                                    {
                                        previous_num_data_COMport = 0;
                                        previous_num_data_message = 0;
                                        NSCOMport_DiscardInBuffer();
                                        return;
                                    }
                                }
                                // After a full frame, any bytes still waiting are discarded so
                                // they are not taken for the next header.
                                NSCOMport_DiscardInBuffer();

                                // RX_buffer[2], the byte after the length, selects the reply type.
                                // Several cases use the same constants that the request builders
                                // below place at msg[11].
                                switch (RX_buffer[2])
                                {
                                    //NS360RC give crc burn encrypted code
                                    case 0x63:
                                        // The device CRC sits in RX_buffer[3..6], most significant
                                        // byte first. The flag tells the waiting code it is ready.
                                        CRC_Received_NS_Device = (UInt32)(RX_buffer[3] << 24);
                                        CRC_Received_NS_Device |= (UInt32)(RX_buffer[4] << 16);
                                        CRC_Received_NS_Device |= (UInt32)(RX_buffer[5] << 8);
                                        CRC_Received_NS_Device |= (UInt32)(RX_buffer[6] << 0);
                                        COM_Port_Received_NS_Device_CRC_RQ = true;
                                        break;

                                    case NS360RC_PAGE_ERASE_RQ:
                                        // Polled by Wait_For_COM_PORT_RX_GPS_Erase_Page.
                                        COM_Port_Received_NS360RC_PAGE_ERASE_RQ = true;
                                        break;

                                    case READ_MEMORY_ADRESS_FROM:
                                        // Polled by Wait_For_COM_PORT_RX_READ_MEMORY_ADRESS_FROM.
                                        // Send_Read_Memory_Adress then copies the data from
                                        // RX_buffer[4] on and checks its CRC.
                                        COM_Port_Received_READ_MEMORY_ADRESS_FROM = true;
                                        break;

                                    case WRITE_MEMORY_ADRESS_FROM:
                                        // Polled by Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM.
                                        COM_Port_Received_WRITE_MEMORY_ADRESS_FROM = true;
                                        break;

                                    case NS_GET_ID:
                                        // Setting SEND_ID stops the GetID request sent after each
                                        // decoded 0xE6 frame. The reply carries two 16-character
                                        // fields, the boot-loader ID in RX_buffer[3..18] and the
                                        // device ID in RX_buffer[19..34], each byte taken as one
                                        // character.
                                        SEND_ID = true;
                                        NS_Device_Boot_Loader_ID = "";
                                        for (int k = 3; k < 19; k++)
                                        {
                                            NS_Device_Boot_Loader_ID += ((char)RX_buffer[k]).ToString();
                                        }
                                        NS_Device_ID = "";
                                        for (int k = 19; k < 35; k++)
                                        {
                                            NS_Device_ID += ((char)RX_buffer[k]).ToString();
                                        }
                                        // A device ID of "null" padded with spaces to 16
                                        // characters is replaced by a prompt in the user's
                                        // language.
                                        if (NS_Device_ID == "null            ")
                                        {
                                            if (param_user.language == "Francais")
                                            {
                                                NS_Device_ID = "Mettre à jour";
                                            }
                                            else
                                            {
                                                NS_Device_ID = "Please update";
                                            }
                                        }
                                        str = "NS360 Pocket V2";
                                        // For IDs starting with "NS360 V2P", the label shows
                                        // "Firmware version " followed by characters 12 to 15, the
                                        // last four of the 16-character field.
                                        if (NS_Device_ID.StartsWith("NS360 V2P"))
                                        {
                                            str = "Firmware version ";
                                            str += NS_Device_ID[12].ToString();
                                            str += NS_Device_ID[13].ToString();
                                            str += NS_Device_ID[14].ToString();
                                            str += NS_Device_ID[15].ToString();
                                            NS_Device_ID = str;
                                        }
                                        Set_Connected_Device_ID_Label4(NS_Device_ID);
                                        // Characters 13 and 15 of the boot-loader ID are compared
                                        // as characters. For example, '1' at 13 and '2' at 15
                                        // passes and the serial number is requested. Both fields
                                        // are always built from 16 bytes, so these indexes exist.
                                        if ((NS_Device_Boot_Loader_ID[13] >= '1') && (NS_Device_Boot_Loader_ID[15] >= '2'))
                                        {
                                            Send_Tx_FIFO_NS360RC_GetSerialNumber_Rq();
                                        }
                                        break;

                                    case NS360RC_GET_SERIAL_NUMBER_RQ:
                                        {
                                            NS_Device_Serial_Number = "";
                                            // Twelve bytes give 24 characters, one per nibble.
                                            // Each nibble below 10 becomes a digit from
                                            // '0', and the rest become letters from 'A'.
                                            for (int k = 3; k < 15; k++)
                                            {
                                                byte temp = RX_buffer[k];
                                                temp /= 16;
                                                if (temp < 10)
                                                {
                                                    NS_Device_Serial_Number += ((char)(0x30 + temp)).ToString();
                                                }
                                                else
                                                {
                                                    NS_Device_Serial_Number += ((char)(0x41 + temp - 10)).ToString();
                                                }
                                                // Byte arithmetic truncates to eight bits, so
                                                // multiplying by 16 drops the high nibble and
                                                // dividing by 16 brings the low nibble down. Example
                                                // 0x3C: the first step gives 3. Then 0x3C * 16 =
                                                // 0x3C0 becomes 0xC0, and 0xC0 divided by 16 is 12,
                                                // giving 'C'. The pair is "3C".
                                                temp = RX_buffer[k];
                                                temp *= 16;
                                                temp /= 16;
                                                if (temp < 10)
                                                {
                                                    NS_Device_Serial_Number += ((char)(0x30 + temp)).ToString();
                                                }
                                                else
                                                {
                                                    NS_Device_Serial_Number += ((char)(0x41 + temp - 10)).ToString();
                                                }
                                            }
                                        }
                                        break;

                                    // Pairing replies use 0x23, the command that
                                    // Send_Tx_FIFO_NS360RC_Pairing_Rq sends. These and the other
                                    // two values need no decoding. The state set at the top of
                                    // this branch and the steps after the switch still apply.
                                    case 0x23:
                                        break;
                                    case 0x4D:
                                        break;
                                    case 0xE4:
                                        break;
                                }

                                // As long as SEND_ID is false, every decoded 0xE6 frame sends a
                                // new GetID request.
                                if (SEND_ID == false)
                                {
                                    Send_Tx_FIFO_NS360RC_GetID();
                                }
                                // The RSSI byte is the second-to-last stored byte. For a 10-byte
                                // single-part frame the offset is 10 + 0 + 0 - 2 = 8. Memory-read
                                // replies are skipped here; Send_Read_Memory_Adress reads their
                                // RSSI at its own offset after its CRC check.
                                if (RX_buffer[2] != READ_MEMORY_ADRESS_FROM)
                                {
                                    Set_RSSI_Picture(num_datum + previous_num_data_COMport + num_data_at_the_end - 2);
                                }
                                // Reset after decoding so the next event reads a fresh header.
                                previous_num_data_COMport = 0;
                                break;

                            default:
                                // For an unknown header, everything pending is read and dropped.
                                NSCOMport_ReadExisting();
                                break;
                        }
                        // Recorded for every decoded header; the continuation path at the top
                        // reads it back.
                        previous_header_received = header;
                    }
                    break;
                case USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED:
                default:
                    // The whole pending text must equal the identification string. A partial
                    // arrival, or a null from a failed read, does not match and goes to the else
                    // branch.
                    if (NSCOMport_ReadExisting() == ("NovaBTPok360"))
                    {
                        Set_button_RF_Tune_Visible("true");
                        if (Communication_State != USB_COMMUNICATION_STATE_MACHINE.CONNECTED)
                        {
                            // Switching to CONNECTED makes the next event parse headers.
                            // Requesting the firmware version starts the query chain handled under
                            // header 27.
                            Communication_State = USB_COMMUNICATION_STATE_MACHINE.CONNECTED;
                            if (param_user.language == "Francais")
                            {
                                Set_Text_labelUSB_connectivity("Connecté");
                            }
                            else
                            {
                                Set_Text_labelUSB_connectivity("Connected");
                            }
                            NSCOMport.BaudRate = 57600;//To improve speed with EndPoint
                            timer250ms_active = false;
                            Set_Image(pictureBoxdeviceID, Resources.NS360_Pro);
                            Set_Picture_Box("true");
                            Get_Dongle_Firmware_version();
                        }
                    }
                    else
                    {
                        // Any other data resets the state and closes the port unless
                        // PORT_ALREADY_OPEN is set.
                        Communication_State = USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED;
                        if (PORT_ALREADY_OPEN == false)
                        {
                            NSCOMport.Close();
                        }
                    }
                    break;
            }
        }


        /// <summary>
        /// Takes no action on serial error events.
        /// </summary>
        void NScomport_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {

        }


        /// <summary>
        /// Returns the pending text, or null if ReadExisting throws any SystemException, such as on
        /// a closed port. Callers compare the result or index into it. Indexing a null throws
        /// inside their own catch blocks.
        /// </summary>
        string NSCOMport_ReadExisting()
        {
            string data = null;
            try
            {
                data = NSCOMport.ReadExisting();
            }
            catch (SystemException)
            {
            }
            return data;

        }

        /// <summary>
        /// Reads one byte at offset and maps it to a bar image. An offset outside RX_buffer leaves
        /// the image as it was.
        /// </summary>
        void Set_RSSI_Picture(int offset)
        {
            try
            {
                RSSI_Level = RX_buffer[offset++];
            }
            catch (IndexOutOfRangeException)
            {
                return;
            }
            // Turns a raw byte into a signed value by subtracting 256. For example, 0xF0 (240)
            // becomes −16; 0x80 and above are the negative values.
            if (RSSI_Level >= 0x80)
            {
                RSSI_Level -= (0xff + 1);
            }

            // Thresholds apply after the sign conversion. 20 shows four bars, −16 (0xF0) shows
            // two, −30 shows one, and −48 (0xD0) shows none. Each test is strict, so exactly 35
            // shows four bars.
            if (RSSI_Level > 35)
            {
                Set_Image(pictureBoxRFsignal, Resources.RF_5_bars);
                return;
            }
            if (RSSI_Level > 10)
            {
                Set_Image(pictureBoxRFsignal, Resources.RF_4_bars);
                return;
            }
            if (RSSI_Level > 5)
            {
                Set_Image(pictureBoxRFsignal, Resources.RF_3_bars);
                return;
            }
            if (RSSI_Level > (-18))
            {
                Set_Image(pictureBoxRFsignal, Resources.RF_2_bars);
                return;
            }
            if (RSSI_Level > (-45))
            {
                Set_Image(pictureBoxRFsignal, Resources.RF_1_bar);
                return;
            }

            Set_Image(pictureBoxRFsignal, Resources.RF_0_bar);
        }

        /// <summary>
        /// Builds the 14-byte request shared with the pairing and GetID builders. [0] is 38, [1..2]
        /// hold the total frame length high byte first, [3..4] a zero receive count, and [5]
        /// SEND_NOW_TO_CC2500. The device address and command sit at [10] and [11]. The reply comes
        /// back as a 0xE6 frame and is decoded in the NS360RC_GET_SERIAL_NUMBER_RQ case.
        /// </summary>
        void Send_Tx_FIFO_NS360RC_GetSerialNumber_Rq()
        {
            int number_data_to_send, number_data_to_receive;
            number_data_to_send = 14;//Header length, included CRC(so NSOriginalimpose 11),
            number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);


            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 6;//RX_Pack_Len ;//2+3(data pack+dest)         
            msg[8] = 127;//0x7F; (Max size here to support different CC2500_NS_DEVICE_ADDRESS)
            msg[9] = 4;
            msg[10] = CC2500_NS_DEVICE_ADDRESS;
            msg[11] = NS360RC_GET_SERIAL_NUMBER_RQ;


            //for self configuration
            UInt16 crc16 = 0xffff;
            // Starting from 0xFFFF, the CRC runs over bytes 9 to 11 only, the length, address and
            // command. It is stored high byte first in [12] and [13].
            for (byte j = 9; j <= 11; j++)
            {
                crc16 = culCalcCRC(msg[j], crc16);
            }
            msg[12] = (byte)(crc16 >> 8);
            msg[13] = (byte)(crc16);
            COM_Port_Send(msg, number_data_to_send);
        }


        void Send_USB_Dongle_Pairing()
        {
            // WriteTimeout is a property of the port, so the 100 ms limit stays in force for every
            // later write, not only this one.
            NSCOMport.WriteTimeout = 100;
            COM_Port_Send(new byte[] { 0x4E, 0x53 }, 2);//NS
        }


        void Get_Dongle_Firmware_version()
        {
            // The reply arrives with header 27 (0x1B) and is decoded in the handler.
            COM_Port_Send(new byte[] { 0x1B }, 1);
        }

        void Get_Dongle_BL_version()
        {
            // The reply arrives under the same header constant and is decoded in the boot-loader
            // case.
            COM_Port_Send(new byte[] { GET_SOFT_DONGLE_BOOT_LOADER_VERSION }, 1);
        }

        void read_write_CC2500_buffer()
        {
            int number_data_to_send, number_data_to_receive;
            number_data_to_send = 64;
            number_data_to_receive = 0;
            // Five header bytes plus 64 bytes of payload. Index 5 is 0, and every byte after it
            // is filled with the same value.
            byte[] msg = new byte[number_data_to_send + 5];
            msg[0] = 38;
            // The length field carries 64, the payload count, while 69 bytes are written. The
            // 14-byte requests put the whole frame size here instead.
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = 0;
            for (int i = 6; i < (64 + 5); i++)
            {
                msg[i] = 10;
            }
            COM_Port_Send(msg, number_data_to_send + 5);
        }

        /// <summary>
        /// Same layout as Send_Tx_FIFO_NS360RC_GetSerialNumber_Rq, with command 0x23. The handler's
        /// 0x23 case decodes nothing further.
        /// </summary>
        void Send_Tx_FIFO_NS360RC_Pairing_Rq()
        {
            int number_data_to_send, number_data_to_receive;
            number_data_to_send = 14;//Header length, included CRC(so NSOriginalimpose 11),
            number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 6;//RX_Pack_Len ;//2+3(data pack+dest)         
            msg[8] = 127;//0x7F; (Max size here to support different CC2500_NS_DEVICE_ADDRESS)
            msg[9] = 4;
            msg[10] = CC2500_NS_DEVICE_ADDRESS;
            msg[11] = 0x23;

            //for self configuration
            UInt16 crc16 = 0xffff;
            for (byte j = 9; j <= 11; j++)
            {
                crc16 = culCalcCRC(msg[j], crc16);
            }

            msg[12] = (byte)(crc16 >> 8);
            msg[13] = (byte)(crc16);
            COM_Port_Send(msg, number_data_to_send);
        }


        /// <summary>
        /// Same layout with command NS_GET_ID. The handler sends this after each 0xE6 frame until
        /// an ID reply sets SEND_ID. That reply fills NS_Device_Boot_Loader_ID and NS_Device_ID.
        /// </summary>
        void Send_Tx_FIFO_NS360RC_GetID()
        {
            int number_data_to_send, number_data_to_receive;
            number_data_to_send = 14;//Header length, included CRC(so NSOriginalimpose 11),
            number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 6;//RX_Pack_Len ;//2+3(data pack+dest)         
            msg[8] = 127;//0x7F; (Max size here to support different CC2500_NS_DEVICE_ADDRESS)
            msg[9] = 4;
            msg[10] = CC2500_NS_DEVICE_ADDRESS;
            msg[11] = NS_GET_ID;


            //for self configuration
            UInt16 crc16 = 0xffff;
            for (byte j = 9; j <= 11; j++)
            {
                crc16 = culCalcCRC(msg[j], crc16);
            }
            msg[12] = (byte)(crc16 >> 8);
            msg[13] = (byte)(crc16);
            COM_Port_Send(msg, number_data_to_send);
        }

        /// <summary>
        /// Sends two raw bytes, 0xF2 and the channel, with no 38 header or CRC.
        /// </summary>
        void Send_NMEA_Channel(byte value)
        {
            COM_Port_Send(new byte[] { 0xF2, value }, 2);
        }

        /// <summary>
        /// Eighteen bytes: the 14-byte layout plus two 16-bit page numbers, high byte first, in
        /// [12..15]. Page 300 is sent as 0x01 0x2C, and bits above 16 are dropped. The CRC covers
        /// [9..15] and lands in [16..17].
        /// </summary>
        void Send_Tx_FIFO_NS360RC_Erase_Page(int page_num_start, int page_num_end)
        {
            int number_data_to_send, number_data_to_receive;
            number_data_to_send = 14 + 4;//Header length, included CRC(so NSOriginalimpose 11),
            number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 10;//RX_Pack_Len ;//2+3(data pack+dest)         
            msg[8] = 127;//0x7F; (Max size here to support different CC2500_NS_DEVICE_ADDRESS)
            msg[9] = 6;//Payload length
            msg[10] = CC2500_NS_DEVICE_ADDRESS;
            msg[11] = NS360RC_PAGE_ERASE_RQ;
            msg[12] = (byte)(page_num_start >> 8);
            msg[13] = (byte)(page_num_start);
            msg[14] = (byte)(page_num_end >> 8);
            msg[15] = (byte)(page_num_end);

            //for self configuration
            UInt16 crc16 = 0xffff;
            for (byte j = 9; j <= 15; j++)
            {
                crc16 = culCalcCRC(msg[j], crc16);
            }
            msg[16] = (byte)(crc16 >> 8);
            msg[17] = (byte)(crc16);
            COM_Port_Send(msg, number_data_to_send);
        }

        /// <summary>
        /// This static builder uses a layout unlike the 14-byte requests. [1..2] hold 0 and 11, [5]
        /// is 0, and [6..7] carry num_data + 11 high byte first. A 24-bit address fills [12..14],
        /// the payload starts at [17], and the CRC follows it. Example num_data 100: [9] is 109,
        /// [15..16] are 0 and 109, and 119 bytes are sent.
        /// </summary>
        public static void Send_Write_Memory_Adress(int adress, byte[] temp, int num_data)
        {
            // A fixed 4200-byte buffer, so num_data plus 17 plus 2 has to fit inside it.
            byte[] msg = new byte[4200];

            msg[0] = 38;
            msg[1] = 0;
            msg[2] = 11;
            msg[3] = 0;
            msg[4] = 0;
            msg[5] = 0;
            msg[6] = (byte)((num_data + 11) / 256);
            msg[7] = (byte)((num_data + 11) % 256);
            msg[8] = 127; //This is used for 'NS but then fill 360RC_CRC16 with 0, because CRC 16 call start with 0xFFFF
            // Whenever the frame reaches 256 bytes, the one-byte length slot holds a marker instead
            // of a truncated length. The full length is carried in bytes 15 and 16.
            if ((num_data + 9) > 255)
            {
                // Example num_data 300: 309 exceeds 255, so [9] gets the marker, and [15..16] hold
                // 0x01 0x35, which is 309.
                msg[9] = CC2500_NS_DEVICE_ADDRESS;
            }
            else
            {
                msg[9] = (byte)((num_data + 9) % 256);
            }

            msg[10] = CC2500_NS_DEVICE_ADDRESS;
            msg[11] = WRITE_MEMORY_ADRESS_FROM;
            msg[12] = (byte)(adress >> 16);
            msg[13] = (byte)(adress >> 8);
            msg[14] = (byte)(adress);
            msg[15] = (byte)((num_data + 9) / 256);
            msg[16] = (byte)((num_data + 9) % 256);
            // Both buffers are emptied before sending, so stale bytes on either side do not mix
            // with this exchange.
            NSCOMport_DiscardInBuffer();
            NSCOMport_DiscardOutBuffer();
            //******* CRC16 FCS calculation*************
            UInt16 crc16 = 0xFFFF;
            // The CRC starts at 0xFFFF over header bytes 9 to 16 and continues over the payload.
            // The result is the same as one pass over msg[9] through msg[16 + num_data].
            for (int j = 9; j <= 16; j++)
            {
                crc16 = culCalcCRC(msg[j], crc16);
            }
            for (int j = 17; j < (17 + num_data); j++)
            {
                msg[j] = temp[j - 17];
            }

            //******* CRC16 FCS calculation*************
            for (int j = 0; j < num_data; j++)
            {
                crc16 = culCalcCRC(temp[j], crc16);
            }
            // The CRC is stored high byte first right after the payload, so 17 + num_data + 2
            // bytes go out.
            msg[17 + num_data] = (byte)(crc16 >> 8);
            msg[17 + num_data + 1] = (byte)(crc16);

            COM_Port_Send(msg, 17 + num_data + 2);
        }

        /// <summary>
        /// Sends a 19-byte read request for number_data_to_read bytes at a 24-bit address. It waits
        /// up to time milliseconds per attempt and checks the reply CRC. It returns a new array of
        /// that length. If retries run out before any reply, the array stays all zero; after a CRC
        /// failure it holds the last rejected copy.
        /// </summary>
        private byte[] Send_Read_Memory_Adress(int adress, int number_data_to_read, int time)
        {
            byte[] read = new byte[number_data_to_read];

            int number_to_send, number_data_to_receive;
            number_to_send = 19;
            number_data_to_receive = 0x00;
            // Pending output is dropped once here; both buffers are dropped again before each send
            // inside the loop.
            NSCOMport_DiscardOutBuffer();

            byte[] msg = new byte[number_to_send];
            msg[0] = 38;
            msg[1] = (byte)(number_to_send / 256);
            msg[2] = (byte)(number_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);

            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 11;		//RX_Pack_Len ;//2+3(data pack+dest)
            msg[8] = 127;		//0x7F; (Max size here to support different CC2500_NS_DEVICE_ADDRESS)
            msg[9] = 9;		//Payload length
            msg[10] = CC2500_NS_DEVICE_ADDRESS;
            msg[11] = READ_MEMORY_ADRESS_FROM;
            msg[12] = (byte)(adress >> 16);
            msg[13] = (byte)(adress >> 8);
            msg[14] = (byte)(adress);
            msg[15] = (byte)(number_data_to_read / 256);
            msg[16] = (byte)(number_data_to_read % 256);
            //for self configuration
            UInt16 crc16 = 0xffff;
            // CRC over [9..16] from 0xFFFF, stored high byte first in [17..18].
            for (byte j = 9; j <= 16; j++)
            {
                crc16 = culCalcCRC(msg[j], crc16);
            }
            msg[17] = (byte)(crc16 >> 8);
            msg[18] = (byte)(crc16);
            bool retries_exhausted = false;
            // The outer loop sends the request again until the reply passes its CRC. The inner
            // loop sends again on timeout. Both share one retry count of 20, set once for the
            // whole read.
            Rx_Retry = 20;
            do
            {
                // Cleared before each attempt so a flag left over from an earlier reply cannot end
                // the wait early.
                COM_Port_Received_READ_MEMORY_ADRESS_FROM = false;
                do
                {
                    // Check_Retry_Counter decrements the shared Rx_Retry before testing it.
                    // Starting from 20, at most 19 sends are made across both loops before it
                    // returns true and shows its message.
                    if (Check_Retry_Counter())//Do it while CC2500_NOT_ACKNOWLEDGE
                    {
                        retries_exhausted = true;
                        break;
                    }
                    NSCOMport_DiscardInBuffer();
                    NSCOMport_DiscardOutBuffer();
                    COM_Port_Send(msg, 19);

                } while (!Wait_For_COM_PORT_RX_READ_MEMORY_ADRESS_FROM(time));
                if (retries_exhausted) break;
                // The data is copied before the CRC check. The reply frame holds the payload from
                // RX_buffer[4] onward.
                for (int j = 0; j < number_data_to_read; j++)
                {
                    read[j] = RX_buffer[j + 4];
                }
                // The check rebuilds a length prefix for n data bytes. The first byte fed is (n +
                // 6) % 256 when n + 7 is at most 256, else 170. Then 170 and (n + 6) / 256 always
                // follow, then RX_buffer[2] through RX_buffer[n + 5]. The reply is accepted only
                // when the register ends at zero. Example n = 16: feeds 22, 170, 0, then
                // RX_buffer[2..21].
                if ((number_data_to_read + 7) <= 256)
                {
                    crc16 = culCalcCRC((byte)((number_data_to_read + 6) % 256), 0xffff);//+6 car ne compte pas NS et peut pas dire +7 car on veut le % avant
                }
                else
                {
                    crc16 = culCalcCRC(170, 0xffff);
                }
                crc16 = culCalcCRC(170, crc16);//170 is the lenght when len= 256 or more, since we re in the unsigned char range *

                crc16 = culCalcCRC((byte)((number_data_to_read + 6) / 256), crc16);
                for (int j = 2; j <= (number_data_to_read + 5); j++)//Start from 2, cause length is counted in calcul
                {
                    crc16 = culCalcCRC(RX_buffer[j], crc16);
                }

                if (crc16 == 0)
                    break;
                else
                    COM_Port_Received_READ_MEMORY_ADRESS_FROM = false;
            }
            while (true);

            // RSSI is read only after a passing CRC, from the byte just past the checked range:
            // RX_buffer[22] when n is 16.
            if (crc16 == 0)
                Set_RSSI_Picture(number_data_to_read + 6);
            NSCOMport_DiscardInBuffer();
            return read;
        }

        /// <summary>
        /// Waits up to 500 ms for the erase reply while pumping UI messages with
        /// Application.DoEvents, then returns the flag. The flag is not cleared here, so one left
        /// true from an earlier reply returns true at once.
        /// </summary>
        public bool Wait_For_COM_PORT_RX_GPS_Erase_Page()
        {
            DateTime start = DateTime.Now;
            start = start.AddMilliseconds(500);
            while ((!COM_Port_Received_NS360RC_PAGE_ERASE_RQ) && (DateTime.Now.CompareTo(start) < 0))
            {
                Application.DoEvents();
            }
            return COM_Port_Received_NS360RC_PAGE_ERASE_RQ;
        }

        /// <summary>
        /// Same polling loop with a timeout from the caller. When progressBarWP is visible it also
        /// shows the share of time elapsed. Example time 1000 with 250 ms left: 250 / 1000 * 100 =
        /// 25, so the bar shows 75. A time of 0 returns false at once unless the flag is already
        /// set.
        /// </summary>
        public bool Wait_For_COM_PORT_RX_WRITE_MEMORY_ADRESS_FROM(int time)
        {
            DateTime start = DateTime.Now;
            start = start.AddMilliseconds(time);
            while (!COM_Port_Received_WRITE_MEMORY_ADRESS_FROM)
            {
                if (DateTime.Now.CompareTo(start) >= 0)
                {
                    return false;
                }
                Application.DoEvents();
                if (progressBarWP.Visible == true)
                {
                    DateTime now = DateTime.Now;
                    TimeSpan d = new TimeSpan();
                    d = (start - now);
                    double percent = (d.TotalMilliseconds);
                    percent = percent / time;
                    percent = percent * 100;
                    percent = 100 - percent;
                    if (percent < 0)
                    {
                        percent = 0;
                    }
                    progressBarWP.Value = (int)percent;
                }
            }
            return true;//WRITE_MEMORY_ADRESS_FROM correctly received
        }

        /// <summary>
        /// Static wait for the read reply, with no progress display. The handler's
        /// READ_MEMORY_ADRESS_FROM case or its read-routes branch sets the flag.
        /// </summary>
        public static bool Wait_For_COM_PORT_RX_READ_MEMORY_ADRESS_FROM(int time)
        {
            DateTime start = DateTime.Now;
            start = start.AddMilliseconds(time);
            while (COM_Port_Received_READ_MEMORY_ADRESS_FROM == false)
            {
                if (DateTime.Now.CompareTo(start) >= 0)
                {
                    return false;
                }
                Application.DoEvents();
            }
            return true;//READ_MEMORY_ADRESS_FROM correctly received
        }

        /// <summary>
        /// Fixed 500 ms wait for the dongle CRC, which header 0x4B sets.
        /// </summary>
        private bool Wait_For_COM_PORT_RX_Dongle_CRC_RQ()
        {
            DateTime start = DateTime.Now;
            start = start.AddMilliseconds(500);
            while ((COM_Port_Received_Dongle_CRC_RQ == false) && (DateTime.Now.CompareTo(start) < 0))
            {
                Application.DoEvents();
            }
            return COM_Port_Received_Dongle_CRC_RQ;
        }

        /// <summary>
        /// Writes the first num bytes of buf_temp. Any exception is logged by type name and turns
        /// into false. The calls in this file go on without reading the result, so a failed write
        /// shows up later as a missing reply.
        /// </summary>
        public static bool COM_Port_Send(byte[] buf_temp, int num)
        {
            try
            {
                NSCOMport.Write(buf_temp, 0, num);
            }
            catch (Exception x)
            {
                Console.WriteLine(x.GetType().Name);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Works on the static Rx_Retry. Once the count reaches zero it stays there, so each later
        /// call shows the message again and returns true until Rx_Retry is set anew.
        /// </summary>
        public static bool Check_Retry_Counter()
        {
            if (Rx_Retry != 0)
            {
                Rx_Retry--;
            }
            if (Rx_Retry == 0)
            {
                if (param_user.language == "Francais")
                {
                    MessageBox.Show("Erreur de communication, rapprocher le produit");
                }
                else
                {
                    MessageBox.Show("Communication error, please put your device closer");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Exceptions, for example on a closed port, are logged by type name and swallowed.
        /// </summary>
        public static void NSCOMport_DiscardInBuffer()
        {
            try
            {
                NSCOMport.DiscardInBuffer();
            }
            catch (Exception x)
            {
                Console.WriteLine(x.GetType().Name);
            }
        }

        /// <summary>
        /// Same handling as NSCOMport_DiscardInBuffer, for the output buffer.
        /// </summary>
        public static void NSCOMport_DiscardOutBuffer()
        {
            try
            {
                NSCOMport.DiscardOutBuffer();
            }
            catch (Exception x)
            {
                Console.WriteLine(x.GetType().Name);
            }
        }

        /// <summary>
        /// Fifty-six bytes: eight header bytes, then the 48 entries of CC2500_Init_Table_MSK_150 at
        /// [8..55]. The length field holds 50, the 48 table bytes plus two, and [7] holds 0x30,
        /// which is 48. No CRC is added.
        /// </summary>
        void Send_CC2500_Config()
        {
            int number_data_to_send = 50, number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send + 6];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 0x30;
            for (int i = 0; i < 48; i++)
            {
                msg[i + 8] = CC2500_Init_Table_MSK_150[i];
            }
            COM_Port_Send(msg, number_data_to_send + 6);
        }

        /// <summary>
        /// Copies num_data bytes from buffer_data into [8] onward, after a count in [7] that keeps
        /// only the low eight bits. Example num_data 10: the length field holds 12 and the 18-byte
        /// frame ends with the data.
        /// </summary>
        void Send_CC2500_Data(int num_data, byte[] buffer_data)
        {
            int number_data_to_send = num_data + 2, number_data_to_receive = 0; //data512F from STD + 2 paddings yet (must be less than 40-6 = 34)
            byte[] msg = new byte[number_data_to_send + 6];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = (byte)num_data;
            for (int i = 0; i < num_data; i++)
            {
                msg[i + 8] = buffer_data[i];
            }
            COM_Port_Send(msg, number_data_to_send + 6);
        }

        /// <summary>
        /// Nine-byte frame shared with Switch_To_Rx, Flush_TX_FIFO, Flush_RX_FIFO and Send_SNOP. It
        /// holds the usual five header bytes, SEND_NOW_TO_CC2500, 0, a count of 1 in [7] and one
        /// command byte in [8]. The length field holds 3.
        /// </summary>
        void Switch_To_Tx()
        {
            int number_data_to_send = 3, number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send + 6];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 1;
            msg[8] = 0x35; //0xB0+0X5 = TX+1
            COM_Port_Send(msg, number_data_to_send + 6);
        }

        /// <summary>
        /// Same frame as Switch_To_Tx; only [8] differs.
        /// </summary>
        void Switch_To_Rx()
        {
            int number_data_to_send = 3, number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send + 6];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 1;
            msg[8] = 0x34; //0xB0+0X4 = RX+1
            COM_Port_Send(msg, number_data_to_send + 6);
        }

        /// <summary>
        /// Same nine-byte frame as Switch_To_Tx, with 0x3B in [8].
        /// </summary>
        void Flush_TX_FIFO()
        {
            int number_data_to_send = 3, number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send + 6];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 1;
            msg[8] = 0x3B;
            COM_Port_Send(msg, number_data_to_send + 6);
        }

        /// <summary>
        /// Same nine-byte frame as Switch_To_Tx, with 0x3A in [8].
        /// </summary>
        void Flush_RX_FIFO()
        {
            int number_data_to_send = 3, number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send + 6];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 1;
            msg[8] = 0x3A;
            COM_Port_Send(msg, number_data_to_send + 6);
        }

        /// <summary>
        /// Same nine-byte frame as Switch_To_Tx, with 0x3D in [8].
        /// </summary>
        void Send_SNOP()
        {
            int number_data_to_send = 3, number_data_to_receive = 0;
            byte[] msg = new byte[number_data_to_send + 6];
            msg[0] = 38;
            msg[1] = (byte)(number_data_to_send / 256);
            msg[2] = (byte)(number_data_to_send);
            msg[3] = (byte)(number_data_to_receive / 256);
            msg[4] = (byte)(number_data_to_receive);
            msg[5] = SEND_NOW_TO_CC2500;
            msg[6] = 0;
            msg[7] = 1;
            msg[8] = 0x3D;
            COM_Port_Send(msg, number_data_to_send + 6);
        }


        /// <summary>
        /// Feeds one byte into a bit-by-bit CRC-16, most significant bit first. For each of the
        /// eight bits it compares the register's top bit with the data's top bit. When they differ
        /// it shifts the register left and XORs CRC16_POLY; otherwise it only shifts. The casts and
        /// ushort shifts keep the register at 16 bits. Callers start from 0xFFFF and pass each
        /// result back in for the next byte.
        /// </summary>
        public static ushort culCalcCRC(byte crcData, ushort crcReg)
        {
            for (byte i = 0; i < 8; i++)
            {
                if ((byte)(((crcReg & 0x8000) >> 8) ^ (crcData & 0x80)) == 0x80)
                {
                    crcReg = (ushort)((crcReg << 1) ^ CRC16_POLY);
                }
                else
                {
                    crcReg <<= 1;
                }
                crcData <<= 1;
            }
            return crcReg;
        }

        /// <summary>
        /// Sets entries 0 to 31 of CRC32_table to 1.
        /// </summary>
        private void build_crc32_table()
        {
            for (int i = 0; i < 32; i++)
            {
                CRC32_table[i] = 1;
            }
        }
    }
}

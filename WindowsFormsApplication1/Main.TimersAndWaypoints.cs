using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using Lorvatra.Types;


namespace WindowsFormsApplication1
{
    public partial class Main
    {
        /// <summary>
        /// While timer250ms_active is set, each tick shows the antenna picture if it is hidden and
        /// hides it if it is shown, so one on-off cycle takes two ticks. The setter takes the new
        /// state as the text "true" or "false". Nothing here clears the flag; timer3_evt sets it
        /// whenever the device side is not connected.
        /// </summary>
        private void timer_250ms_event(System.Object sender,System.EventArgs e)
        {
            
            if(timer250ms_active==false) return;
            if(pictureBoxantenna.Visible==false)
            {
                Set_Picture_BoxAntenna("true");
            }
            else
            {
                Set_Picture_BoxAntenna("false");

            }

        }

        /// <summary>
        /// Stopping only clears the flag that timer3_evt checks on entry, so later calls return at
        /// once without touching the state machine; Start_Timer3 sets it again. A call that is
        /// already running sets the flag back to true when it finishes.
        /// </summary>
        public static void Stop_Timer3()
        {timer3_active = false;}

        public static void Start_Timer3()
        {timer3_active = true;}

        private void timer3_evt(object sender)
        {

            if(timer3_active==false) return;
            // The flag is cleared on entry and set again at the end, so a tick that arrives while
            // this one is still working returns at once instead of running the state machine
            // twice. Every case leaves the switch with a break, which reaches that final line.
            timer3_active=false;

            StateObjClass state_object = (StateObjClass)sender;

            switch(Communication_State)
            {
                // Scans the port names round-robin, one name per tick. The index is advanced
                // before use and wraps to 0 after the last name: with three names, an index of 0
                // makes this tick try the second name, 1 the third, and 2 wraps back to the first.
                case USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED:
                    SEND_ID = false;
                    // USB port number available?
                    COM_available_array_size=0;
                    // Counting by enumeration gives the number of names available right now; with
                    // none, the break below ends this tick and the next tick counts again.
                    foreach (string s in SerialPort.GetPortNames())
                    {COM_available_array_size++;}

                    if(COM_available_array_size==0) break;
                    
                    // The wrap test uses the count just taken, so an index left over from a longer
                    // list, say 4 when only two names remain, is reset to 0 rather than used out
                    // of range.
                    if(index_COM_available_array_size<(COM_available_array_size-1))
                    {
                        index_COM_available_array_size++;
                    }
                    else
                    {index_COM_available_array_size=0;}
                    
                    // Anything thrown while reading the names or assigning PortName lands in the
                    // outer catch, which only logs the exception type; the state stays
                    // NOT_CONNECTED and the next tick moves on to the next name.
                    try
                    {
                        
                        NSCOMport.PortName = SerialPort.GetPortNames()[index_COM_available_array_size];
                        System.Console.WriteLine(NSCOMport.PortName);
                        // PORT_ALREADY_OPEN records whether the port was open before this tick, so
                        // the checking state disposes only a port this code opened itself.
                        if(NSCOMport.IsOpen)
                        {
                            PORT_ALREADY_OPEN=true;
                        }
                        else
                        {
                            // A failed Open is logged by type only and leaves the port closed, so
                            // the test below takes the else branch and the state does not change.
                            try
                            {NSCOMport.Open();}
                            catch(Exception ex)
                            {
                                System.Console.WriteLine(ex.GetType().Name);
                            }
                            PORT_ALREADY_OPEN=false;
                        }
                        // Only an open port gets a pairing request. The state then moves to
                        // checking, and the next call finds it still checking unless it was
                        // changed in between.
                        if(NSCOMport.IsOpen ==true)
                        {   
                            System.Console.WriteLine("Send pairing");    
                            Send_USB_Dongle_Pairing(); 
                            Communication_State=USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED_CHECKING_COM_PORT;
                        }
                        else
                        {
                          System.Console.WriteLine("Com port close");
                        }
                    }
                    catch(Exception ex)
                    {
                        System.Console.WriteLine(ex.GetType().Name);
                    }
                    break;
                // Reaching this case means the state was still checking when the next tick came,
                // so the port that was tried is given up and scanning resumes with the next name
                // on the following tick.
                case USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED_CHECKING_COM_PORT:
                    Communication_State=USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED;
                    // The port is disposed only when this code opened it on the previous tick; a
                    // port that was found already open is left as it was. Only IOException is
                    // swallowed here.
                    if((PORT_ALREADY_OPEN==false)&&(NSCOMport.IsOpen))
                    {
                        try{NSCOMport.Dispose();}
                        catch (IOException){}
                    }
                    break;
                // With the USB link up, the device sub-state decides what happens first;
                // afterwards every tick in this state clears PAIRING_REQUEST_REPLIED and sends a
                // fresh pairing request if the port is still open.
                case USB_COMMUNICATION_STATE_MACHINE.CONNECTED:
                    switch(NS_Device_Communication_State)
                    {
                        // While the device side is unconnected, the antenna keeps blinking and
                        // each tick counts one retry. On the fifth tick, when the counter goes
                        // from 4 to 5, the counter is reset, the port is closed, the labels and
                        // progress bars take their disconnected look and the USB state returns to
                        // scanning.
                        case LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED:
                            SEND_ID = false;
                            Set_Picture_Box("false");
                            Set_Picture_BoxAntenna("true");
                            timer250ms_active=true;
                            BlueTooth_Retrial_CNT++;
                            if(BlueTooth_Retrial_CNT>=5)
                            {
                                BlueTooth_Retrial_CNT=0;
                                try{NSCOMport.Close();}
                                catch(IOException ex)
                                {System.Console.WriteLine(ex.GetType().Name);}
                                // The port is closed by this point, so the IsOpen test after the
                                // inner switch fails and no pairing request is sent on this tick.
                                Communication_State=USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED;
                                if (param_user.language == "Francais") { Set_Text_labelUSB_connectivity("Déconnecté");}
                                else {Set_Text_labelUSB_connectivity("Disconnected");}
                                Set_Picture_Box("false");
                                Set_Picture_BoxAntenna("true");
                                timer250ms_active=true;
                                Set_Connected_Device_ID_Label4("Disconnected");
                                Set_DevUpgrade_Label2("Disconnected");
                                Set_progressBarGPS_visible_state("false");
                                Set_progressBarWP_visible_state("false");
                                try{NSCOMport.Close();}
                                catch(Exception){}
                            }
                            break;
                        // The reply flag was cleared just before the request sent on the previous
                        // tick, so finding it still false means that request went unanswered. Each
                        // such tick adds one to PAIRING_REQUEST_Retry; at 4 the device and USB
                        // states both drop to unconnected, both counters are reset, the signal
                        // picture shows no bars and the port is disposed.
                        case LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.CONNECTED:
                            if(PAIRING_REQUEST_REPLIED==false)
                            {
                                PAIRING_REQUEST_Retry++;
                                if(PAIRING_REQUEST_Retry >=4)
                                {
                                    NS_Device_Communication_State=LORVATRA_DEVICE_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED;
                                    Set_Image(pictureBoxRFsignal, WindowsFormsApplication.Properties.Resources.RF_0_bar);
                                    SEND_ID=false;
                                    Set_Connected_Device_ID_Label4("Disconnected");
                                    PAIRING_REQUEST_Retry = 0;
                                    BlueTooth_Retrial_CNT=0;
                                    Communication_State=USB_COMMUNICATION_STATE_MACHINE.NOT_CONNECTED;
                                    if (param_user.language == "Francais") { Set_Text_labelUSB_connectivity("Déconnecté");}
                                    else {Set_Text_labelUSB_connectivity("Disconnected");}
                                    Set_Picture_Box("false");
                                    Set_Picture_BoxAntenna("true");
                                    timer250ms_active=true;
                                    Set_Connected_Device_ID_Label4("Disconnected");
                                    Set_DevUpgrade_Label2("Disconnected");
                                    Set_progressBarGPS_visible_state("false");
                                    Set_progressBarWP_visible_state("false");
                                    Set_button_RF_Tune_Visible("false");
                                    // After Dispose the port reports closed, so the request at the
                                    // end of this case is skipped on this tick.
                                    try{NSCOMport.Dispose();}
                                    catch(Exception ex)
                                    {System.Console.WriteLine(ex.GetType().Name);}
                                }
                            }
                            break;
                    }
                    // Clearing the flag right before sending means that, on the next tick, a false
                    // flag in the device CONNECTED case stands for no reply to this request.
                    PAIRING_REQUEST_REPLIED=false;
                    if(NSCOMport.IsOpen)
                    {Send_Tx_FIFO_NS360RC_Pairing_Rq();}
                    break;
            }
            timer3_active=true;
        }

        /// <summary>
        /// Nothing is printed for an empty list. The dialog is tied to wpprint, so the printer and
        /// page settings chosen there apply to the document; Print then raises PrintPage once per
        /// page until document_wp reports no more pages.
        /// </summary>
        private void Print_waypoints(object sender, System.EventArgs e)
        {
            if(WPBindingSource.Count==0) return;

            printDialogwp.AllowSomePages = true;
            printDialogwp.ShowHelp = true;
            printDialogwp.Document = wpprint;
            // Detached first, so that printing again does not add document_wp a second time.
            wpprint.PrintPage -= new PrintPageEventHandler(document_wp);
            wpprint.PrintPage += new PrintPageEventHandler(document_wp);

            if (printDialogwp.ShowDialog() == DialogResult.OK)
            {
                wpprint.Print();
            }
        }

        /// <summary>
        /// Number of list rows already printed by earlier pages of the current job. document_wp
        /// advances it by one page's worth on each call and sets it back to 0 after the last page,
        /// so the next job starts from the first row.
        /// </summary>
        private int wp_printed_rows = 0;

        /// <summary>
        /// Builds one page as a single block of text, one waypoint per line: number, name,
        /// longitude and latitude, separated by spaces.
        /// </summary>
        private void document_wp(object sender, PrintPageEventArgs e)
        {
            string printing_string = null;
            Font printFont = new Font("Microsoft Sans Serif", 12, FontStyle.Regular);
            // A string that starts as null and has text appended behaves as an empty string. Each
            // page takes the rows that fit below (10,10), and the next page goes on from there.
            int rows_per_page = (int)((e.PageBounds.Height - 20) / printFont.GetHeight(e.Graphics));
            // row counts the entries seen. An entry goes on this page when its position before the
            // increment is at least wp_printed_rows and its position after the increment is at
            // most wp_printed_rows plus rows_per_page. With rows_per_page 54 and 100 waypoints,
            // page one prints positions 0 to 53 and page two prints 54 to 99; wp_printed_rows then
            // reaches 108, which is not below 100, so printing ends and the counter resets.
            int row = 0;
            foreach (Waypoint wp in WPBindingSource)
                if (row++ >= wp_printed_rows && row <= wp_printed_rows + rows_per_page)
                    printing_string += wp.Wp_number.ToString() + "   " + wp.Wp_Name + "    " + wp.Wp_Longitude + "   " + wp.Wp_Latitude + "\r\n";
            wp_printed_rows += rows_per_page;
            e.HasMorePages = wp_printed_rows < WPBindingSource.Count;
            if (!e.HasMorePages) wp_printed_rows = 0;
            e.Graphics.DrawString(printing_string, printFont, Brushes.Black, 10, 10);
        }

        /// <summary>
        /// Writes the whole list to a file in one of three formats, chosen by the dialog's filter
        /// index: 1 writes plain lines, 2 writes GPX and 3 writes KML. Nothing happens for an empty
        /// list.
        /// </summary>
        private void buttonWPsavetofile(object sender, System.EventArgs e)
        {
            if(WPBindingSource.Count==0) return;
            SaveFileDialog savefile = new SaveFileDialog();
            System.IO.Stream myStream;

            // last_filter_index is shared with the open dialog, which offers a fourth type, while
            // this dialog has only three, so 0 or anything above 3 falls back to the first. After
            // an Adrena file has been opened, for example, the index is 4 and saving starts on the
            // first type.
            if(last_filter_index==0) last_filter_index=1;
            if(last_filter_index>3) last_filter_index=1;
            savefile.FilterIndex = (int) last_filter_index;
            savefile.Filter = "LORVATRA Waypoint file (*.way)|*.way| GPX interchange file (*.gpx)|*.gpx| Google Earth (*.kml)|*.kml";
            savefile.Title = "Save your waypoint data";

            // The dialog result is not checked; on a new dialog, a cancel leaves FileName empty,
            // and that test decides whether anything is written.
            savefile.ShowDialog();
            if (savefile.FileName != "")
            {
                // OpenFile creates or overwrites the chosen file. The chosen type is remembered
                // only once a stream has been obtained.
                if ((myStream = savefile.OpenFile())!=null)
                {
                    last_filter_index =(uint) savefile.FilterIndex;
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(myStream);


                    switch(savefile.FilterIndex)
                    {
                        // Writes one line per waypoint: number, name, latitude, then longitude,
                        // each converted to decimal degrees. The open handler reads this format
                        // from the end of the line, so the last two fields must stay latitude
                        // followed by longitude.
                        case 1:
                            foreach (Waypoint wp in WPBindingSource)
                                sw.WriteLine(wp.Wp_number + " " + wp.Wp_Name + " " + Wp_Convertlatitudetodegdecimal(wp.Wp_Latitude) + " " + Wp_Convertlongitudetodegdecimal(wp.Wp_Longitude));


                        break;
                        // Entries 0 to 4 of GPX_template open the document and entry 5 closes it;
                        // one wpt element per waypoint goes in between.
                        case 2:
                            for(int i=0;i<5;i++)
                            {
                                sw.WriteLine(GPX_template[i]);
                            }

                            foreach (Waypoint wp in WPBindingSource)
                            {
                                string buffer;
                                float? LatitudeDD;
                                float? LongitudeDD;

                                LatitudeDD = GPXConvertStringLatitudetoDoubleDegDecimal(wp.Wp_Latitude);
                                LongitudeDD = GPXConvertStringLongitudetoDoubleDegDecimal(wp.Wp_Longitude);
                                // A coordinate that cannot be converted is written as 0 instead of
                                // being left out, so every list entry produces a wpt element.
                                if(LatitudeDD==null) LatitudeDD=0;
                                if(LongitudeDD==null) LongitudeDD=0;
                                buffer = "";
                                string LatitudeDD_buffer = "";
                                string LongitudeDD_buffer = "";
                                LatitudeDD_buffer=LatitudeDD.ToString();
                                buffer = "<wpt lat=\"" + LatitudeDD_buffer;
                                // A whole-number value prints without a decimal point, so
                                // ".000000" is appended to give it a fractional part: 45 becomes
                                // "45.000000", while 45.5 stays "45.5".
                                if(LatitudeDD==Math.Truncate((double)(LatitudeDD)))
                                    buffer +=".000000";

                                LongitudeDD_buffer=LongitudeDD.ToString();
                                buffer +="\" lon=\"" + LongitudeDD_buffer;
                                if(LongitudeDD==Math.Truncate((double)(LongitudeDD)))
                                    buffer +=".000000";
                                buffer += "\"><name>" + wp.Wp_Name + "</name><sym>0000</sym></wpt>";
                                sw.WriteLine(buffer);

                            }
                            sw.WriteLine(GPX_template[5]);
                        break;
                        // Entries 0 to 2 of KML_template_2 open the document and entries 9 and 10
                        // close it. For each waypoint, entries 3, 5, 7 and 8 are written around a
                        // generated name line and coordinates line; entries 4 and 6 are not
                        // written.
                        case 3:
                            for(int i=0;i<3;i++)
                            {
                                sw.WriteLine(KML_template_2[i]);
                            }

                            foreach (Waypoint wp in WPBindingSource)
                            {
                                float? LatitudeDD;
                                float? LongitudeDD;

                                LatitudeDD = GPXConvertStringLatitudetoDoubleDegDecimal(wp.Wp_Latitude);
                                LongitudeDD = GPXConvertStringLongitudetoDoubleDegDecimal(wp.Wp_Longitude);
                                if(LatitudeDD==null) LatitudeDD=0;
                                if(LongitudeDD==null) LongitudeDD=0;
                                string LatitudeDD_buffer = "";
                                string LongitudeDD_buffer = "";
                                LatitudeDD_buffer=LatitudeDD.ToString();
                                if(LatitudeDD==Math.Truncate((double)(LatitudeDD)))
                                    LatitudeDD_buffer +=".000000";

                                LongitudeDD_buffer=LongitudeDD.ToString();
                                if(LongitudeDD==Math.Truncate((double)(LongitudeDD)))
                                     LongitudeDD_buffer +=".000000";
                                sw.WriteLine(KML_template_2[3]);
                                sw.WriteLine("<name>" + wp.Wp_Name +"</name>");
                                sw.WriteLine(KML_template_2[5]);
                                // KML puts longitude before latitude, and the altitude is always
                                // written as 0. The same whole-number padding as in GPX applies,
                                // so a longitude of 1 and a latitude of 45.5 give
                                // "1.000000,45.5,0".
                                sw.WriteLine("<coordinates>" + LongitudeDD_buffer +  "," + LatitudeDD_buffer + ",0</coordinates>");
                                sw.WriteLine(KML_template_2[7]);
                                sw.WriteLine(KML_template_2[8]);

                            }
                            sw.WriteLine(KML_template_2[9]);
                            sw.WriteLine(KML_template_2[10]);
                        break;
                    }
                    sw.Close();
                    myStream.Close();
                }
            }
        }

        /// <summary>
        /// Replaces the list with the waypoints from a file in one of four formats, chosen by the
        /// dialog's filter index, then pads or trims the list to exactly 100 entries. The list is
        /// cleared before parsing starts; if parsing throws, the entries read so far stay, the list
        /// is not padded, and the catch shows the message.
        /// </summary>
        private void buttonWPopenfile(object sender, System.EventArgs e)
        {
            System.IO.Stream myStream = null;
            OpenFileDialog openfile = new OpenFileDialog();
            openfile.Multiselect = false;
            // Here too, 0 or anything above 3 falls back to the first type, so the fourth type is
            // never preselected even though this dialog offers it.
            if(last_filter_index==0) last_filter_index=1;
            else if(last_filter_index>3) last_filter_index=1;
            openfile.FilterIndex = (int) last_filter_index;
            openfile.Filter = "Lorvatra waypoint files (*.way)|*.way| GPX interchange file(*.gpx)|*.gpx| Google Earth (*.kml)|*.kml| Adrena (*.wp)|*.wp";
            openfile.RestoreDirectory = true;

            if (openfile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if((myStream= openfile.OpenFile())!=null)
                    {
                        last_filter_index =(uint) openfile.FilterIndex;
                        System.IO.StreamReader sr = new System.IO.StreamReader(myStream);
                        WPBindingSource.Clear();
                        // Each line is split from its end: the last field is the longitude, the
                        // one before it is the latitude, and everything after the first space of
                        // what remains is the name, so a name may contain spaces. "3 ABC 45.5
                        // -1.25" gives longitude "-1.25", latitude "45.5" and name "ABC"; the
                        // leading number is ignored and entries are renumbered from 0.
                        if(openfile.FilterIndex==1)
                        {
                            string line;
                            Int16 wpcpt =0;
                            while((line = sr.ReadLine())!=null)

                            {
                                Waypoint wp = new Waypoint();
                                wp.Wp_number = wpcpt;

                                int space_position = line.LastIndexOf(' ',(line.Length-1));

                                char [] buffer_longitude = new char [line.Length -space_position -1];
                                line.CopyTo(space_position+1,buffer_longitude,0,line.Length-1-space_position);

                                // A line with fewer than two spaces gets -1 from LastIndexOf here
                                // or just below, and the following Remove throws, which ends the
                                // read in the catch.
                                line = line.Remove(space_position);

                                space_position = line.LastIndexOf(' ',(line.Length-1));

                                char [] buffer_latitude = new char [line.Length -space_position -1];
                                line.CopyTo(space_position+1,buffer_latitude,0,line.Length-1-space_position);

                                line = line.Remove(space_position);

                                int space_position2 = line.IndexOf(' ',0);
                                string string_buffer="";
                                for(int i=space_position2+1;i<line.Length;i++)
                                {
                                    string_buffer+=line[i].ToString();
                                }
                                wp.Wp_Name=string_buffer;

                                string_buffer=""; 

                                for(int i=0;i<buffer_latitude.Length;i++)
                                {
                                    string_buffer+=buffer_latitude[i].ToString();
                                }
                                double latitude;
                                // An unparsable coordinate becomes 0, because TryParse sets its
                                // result to 0 on failure, and the waypoint is still added.
                                double.TryParse(string_buffer,out latitude);
                                wp.Wp_Latitude = Wp_Convertfloatlatitudetostring(latitude);

                                string_buffer=""; 

                                for(int i=0;i<buffer_longitude.Length;i++)
                                {
                                    string_buffer+=buffer_longitude[i].ToString();
                                }
                                double longitude;
                                double.TryParse(string_buffer,out longitude);
                                wp.Wp_Longitude = Wp_Convertfloatlongitudetostring(longitude);

                                WPBindingSource.Add(wp);
                                wpcpt++;
                            }
                        }
                        else if (openfile.FilterIndex==2)
                        {
                            string wholefile;
                            int start_point=0;
                            Int16 wpcpt =0;
                            wholefile= sr.ReadToEnd();
                            // With no wpt element, the message is shown and the loop below does
                            // not run, so the list ends up as 100 empty entries after padding.
                            if(wholefile.IndexOf("<wpt",start_point)==-1)
                            {
                                if (param_user.language == "Francais") { MessageBox.Show("Aucune données"); }
                                else {MessageBox.Show("No data");}
                            }

                            while(wholefile.IndexOf("<wpt",start_point)!=-1)
                            {

                                // Moving start_point one past the '<' of the current wpt makes the
                                // next search find the following element. All later searches start
                                // from there, and a field that is found at or after this element's
                                // closing tag ends the whole loop rather than skipping only this
                                // element.
                                start_point = wholefile.IndexOf("<wpt",start_point)+1;
                                int wptend = wholefile.IndexOf("</wpt",start_point);
                                if(wptend==-1) break;

                                // 5 is the length of lon= plus the opening quote, so the value
                                // starts at its first character and runs to the next quote:
                                // lon="-1.25" yields "-1.25". The latitude is found the same way
                                // with lat=.
                                int longitude_start_position = 5 + wholefile.IndexOf("lon=",start_point);
                                if(longitude_start_position >=wptend) break;
                                int longitude_buffer_length =wholefile.IndexOf("\"",longitude_start_position)-longitude_start_position;
                                char [] buffer_longitude = new char [longitude_buffer_length];

                                wholefile.CopyTo(longitude_start_position,buffer_longitude,0,longitude_buffer_length);

                                int latitude_start_position = 5 + wholefile.IndexOf("lat=",start_point);
                                if(latitude_start_position >=wptend) break;
                                int latitude_buffer_length =wholefile.IndexOf("\"",latitude_start_position)-latitude_start_position;
                                char [] buffer_latitude = new char [latitude_buffer_length];

                                wholefile.CopyTo(latitude_start_position,buffer_latitude,0,latitude_buffer_length);

                                // 6 is the length of "<name>". Up to two leading spaces are
                                // skipped, and the copy is shortened by as many, so that it stops
                                // at the name's own end.
                                int wp_name_start_position = 6 + wholefile.IndexOf("<name>",start_point);
                                if(wp_name_start_position >=wptend) break;
                                int wp_name_buffer_length = wholefile.IndexOf("<",wp_name_start_position) - wp_name_start_position;
                                // The name is copied to at most 16 characters here, and when the
                                // waypoint is built only its first 3 are kept; a shorter name is
                                // kept whole.
                                if(wp_name_buffer_length>16)
                                    wp_name_buffer_length=16;

                                char[] buffer_wpname= new char[wp_name_buffer_length]; 
                                int wp_name_space =0;
                                if (wholefile[wp_name_start_position]== (char)32)
                                {
                                    wp_name_space=1;
                                    if (wholefile[wp_name_start_position+1]== (char)32)
                                        wp_name_space=2;
                                }

                                wholefile.CopyTo(wp_name_start_position+wp_name_space,buffer_wpname,0,wp_name_buffer_length-wp_name_space);


                                Waypoint wp = new Waypoint();
                                wp.Wp_number = wpcpt;
                                //Format Lorvatra name
                                string wp_name="";
                                for(int i=0;i<buffer_wpname.Length-wp_name_space && i <3;i++)
                                {
                                    wp_name+=buffer_wpname[i].ToString();
                                }
                                wp.Wp_Name=wp_name;

                                //Format Lorvatra latitude
                                string wp_latlong="";
                                double wp_longlat;

                                for(int i=0;i<buffer_latitude.Length;i++)
                                {
                                    wp_latlong+=buffer_latitude[i].ToString();
                                }
                                double.TryParse(wp_latlong,out wp_longlat);
                                // The decimal degrees are scaled by 10^6 and truncated to an int
                                // before conversion: 45.5 becomes 45500000, and a value parsed as
                                // 0 gives 0.
                                wp.Wp_Latitude = GPXConvertdegdecimaltolatitudeMinDecimal((int)(wp_longlat * 1000000));
                                //Lorvatra longitude
                                wp_latlong="";
                                for(int i=0;i<buffer_longitude.Length;i++)
                                {
                                    wp_latlong+=buffer_longitude[i].ToString();
                                }
                                double.TryParse(wp_latlong,out wp_longlat);
                                wp.Wp_Longitude = GPXConvertdegdecimaltolongitudeMinDecimal((int)(wp_longlat * 1000000));

                                WPBindingSource.Add(wp);
                                wpcpt++;
                                // Reading stops after the 100th waypoint, and the rest of the file
                                // is ignored.
                                if(WPBindingSource.Count >=100) break;
                            }

                        }
                        else if (openfile.FilterIndex==3)
                        {
                            string wholefile;
                            int start_point=0;
                            Int16 wpcpt =0;
                            wholefile= sr.ReadToEnd();
                            if(wholefile.IndexOf("<Placemark>",start_point)==-1)
                            {
                                if (param_user.language == "Francais") { MessageBox.Show("Aucune données"); }
                                else {MessageBox.Show("No data");}
                            }

                            while(wholefile.IndexOf("<Placemark>",start_point)!=-1)
                            {

                                // Steps through Placemark elements the same way the GPX reader
                                // steps through wpt elements. The name is kept at up to 16
                                // characters rather than shortened to 3, and, unlike in the GPX
                                // reader, nothing limits the count; entries past 100 are removed
                                // after the loop.
                                start_point = wholefile.IndexOf("<Placemark>",start_point)+1;
                                int wptend = wholefile.IndexOf("</Placemark>",start_point);

                                if(wptend==-1) break;

                                // 6 is the length of <name>, so copying starts at the name's first
                                // character and stops at the next '<'.
                                int wp_name_start_position = 6 + wholefile.IndexOf("<name>",start_point);
                                if(wp_name_start_position >=wptend) break;
                                int wp_name_buffer_length = wholefile.IndexOf("<",wp_name_start_position) - wp_name_start_position;

                                if(wp_name_buffer_length>16)
                                    wp_name_buffer_length=16;

                                char[] buffer_wpname= new char[wp_name_buffer_length]; 
                                wholefile.CopyTo(wp_name_start_position,buffer_wpname,0,wp_name_buffer_length);

                                // 13, the length of "<coordinates>", is the offset past the
                                // tag to the first number.
                                int coordinates_start_position = 13 + wholefile.IndexOf("<coordinates>",start_point);
                                if(coordinates_start_position >=wptend) break;
                                // The longitude runs from the first number to the first comma: for
                                // <coordinates>-1.25,45.5,0 it is "-1.25", and the latitude that
                                // follows is "45.5".
                                int longitude_buffer_length =wholefile.IndexOf(",",coordinates_start_position)-coordinates_start_position;
                                char [] buffer_longitude = new char [longitude_buffer_length];

                                wholefile.CopyTo(coordinates_start_position,buffer_longitude,0,longitude_buffer_length);
                                int latitude_start_position =  wholefile.IndexOf(",",coordinates_start_position) + 1;
                                if(latitude_start_position >=wptend) break;
                                // KML coordinates are read as longitude, then latitude. The
                                // latitude ends at the comma before the altitude, or at the
                                // closing tag of a pair without altitude.
                                int latitude_buffer_length =wholefile.IndexOfAny(new char[] {',', '<'},latitude_start_position)-latitude_start_position;
                                char [] buffer_latitude = new char [latitude_buffer_length];

                                wholefile.CopyTo(latitude_start_position,buffer_latitude,0,latitude_buffer_length);


                                Waypoint wp = new Waypoint();
                                wp.Wp_number = wpcpt;
                                //Format Lorvatra name
                                string wp_name="";
                                for(int i=0;i<buffer_wpname.Length;i++)
                                {
                                    wp_name+=buffer_wpname[i].ToString();
                                }
                                wp.Wp_Name=wp_name;

                                //Format Lorvatra latitude
                                string wp_latlong="";
                                double wp_longlat;

                                for(int i=0;i<buffer_latitude.Length;i++)
                                {
                                    wp_latlong+=buffer_latitude[i].ToString();
                                }
                                double.TryParse(wp_latlong,out wp_longlat);
                                wp.Wp_Latitude =  GPXConvertdegdecimaltolatitudeMinDecimal((int)(wp_longlat * 1000000));
                                //Lorvatra longitude
                                wp_latlong="";
                                for(int i=0;i<buffer_longitude.Length;i++)
                                {
                                    wp_latlong+=buffer_longitude[i].ToString();
                                }
                                double.TryParse(wp_latlong,out wp_longlat);
                                wp.Wp_Longitude =  GPXConvertdegdecimaltolongitudeMinDecimal((int)(wp_longlat * 1000000));

                                WPBindingSource.Add(wp);
                                wpcpt++;

                            }
                        }
                        else if (openfile.FilterIndex==4)
                        {
                            string line;
                            Int16 wpcpt =0;

                            // The first line is a header and is skipped. A file with no lines
                            // is padded to 100 below like any other.
                            line = sr.ReadLine();

                            while((line = sr.ReadLine())!=null)

                            {

                                // Fields sit in fixed columns: latitude in characters 0 to 7 with
                                // its hemisphere letter at 9, longitude in 11 to 19 with its
                                // letter at 21, and the name in 23 to 25. A line shorter than 26
                                // characters makes a copy or an index throw, which ends the read
                                // in the catch.
                                int wp_long_buffer_length = 9;
                                char[] buffer_long= new char[wp_long_buffer_length]; 
                                line.CopyTo(11,buffer_long,0,wp_long_buffer_length);
                                int wp_lat_buffer_length = 8;
                                char[] buffer_lat= new char[wp_lat_buffer_length]; 
                                line.CopyTo(0,buffer_lat,0,wp_lat_buffer_length);

                                Waypoint wp = new Waypoint();
                                wp.Wp_number = wpcpt;

                                string wp_latitude="";
                                for(int i=0;i<8;i++)
                                {
                                    wp_latitude+=buffer_lat[i].ToString();

                                }
                                double wp_latdouble;
                                // On a parse failure, the message is shown and the value stays 0,
                                // so the waypoint is still added with that coordinate at 0.
                                if(!double.TryParse(wp_latitude,out wp_latdouble))
                                {
                                    MessageBox.Show("Error");
                                }
                                // The number holds degrees and minutes together. Dividing by 100
                                // moves the minutes behind the point, the whole part stays as
                                // degrees, and the rest is turned from minutes into a fraction of
                                // a degree: "4530.000" gives 45.30, then 45 + 0.30*100/60 = 45.5.
                                wp_latdouble /=100;

                                double wp_latdouble_deg,wp_latdouble_min;

                                wp_latdouble_deg = Math.Truncate(wp_latdouble);
                                wp_latdouble_min = (wp_latdouble - wp_latdouble_deg)*100/60;
                                wp_latdouble = wp_latdouble_deg+wp_latdouble_min;
                                // Only 'S' makes the latitude negative; any other letter leaves it
                                // positive.
                                if(line[9]== 'S')
                                {
                                    wp_latdouble= -wp_latdouble;
                                }

                                wp.Wp_Latitude = GPXConvertdegdecimaltolatitudeMinDecimal((int)(wp_latdouble * 1000000));

                                string wp_longitude="";
                                for(int i=0;i<9;i++)
                                {
                                    wp_longitude+=buffer_long[i].ToString();

                                }
                                double wp_longdouble;
                                if(!double.TryParse(wp_longitude,out wp_longdouble))
                                {
                                    MessageBox.Show("Error");
                                }
                                wp_longdouble /=100;

                                double wp_longdouble_deg,wp_longdouble_min;

                                wp_longdouble_deg = Math.Truncate(wp_longdouble);
                                wp_longdouble_min = (wp_longdouble - wp_longdouble_deg)*100/60;
                                wp_longdouble = wp_longdouble_deg+wp_longdouble_min;
                                // Likewise, only 'W' negates the longitude: "00115.000" with 'W'
                                // gives 1 + 0.15*100/60 = 1.25, then -1.25.
                                if(line[21]== 'W')
                                {
                                    wp_longdouble= -wp_longdouble;
                                }

                                wp.Wp_Longitude = GPXConvertdegdecimaltolongitudeMinDecimal((int)(wp_longdouble * 1000000));

                                string wp_name="";
                                for(int i=23;i<26;i++)
                                {
                                    wp_name+=line[i].ToString();

                                }
                                wp.Wp_Name=wp_name;

                                WPBindingSource.Add(wp);
                                wpcpt++;
                            }
                        }


                        // update from wp initial list
                        if(WPBindingSource.Count<100)
                        {
                            // A short list is padded with empty waypoints numbered by position, so
                            // when 37 entries were read, the new entries are numbered 37 to 99.
                            while(WPBindingSource.Count != 100)
                            {
                                Waypoint wp = new Waypoint();
                                wp.Wp_number = (Int16)(WPBindingSource.Count);
                                WPBindingSource.Add(wp);
                            }
                        }

                        // A longer list is cut back by removing index 100 until 100 entries
                        // remain.
                        if(WPBindingSource.Count >100)
                        {
                            while(WPBindingSource.Count != 100)
                            {

                                WPBindingSource.RemoveAt (100);
                            }
                        }

                        // Closing the reader also closes the file stream. This runs only when
                        // parsing finished without an exception; otherwise the catch closes the
                        // stream.
                        sr.Close();


                    }
                }
                catch (Exception ex)
                {
                    if(myStream!=null) myStream.Close();
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Normalizes the waypoint the grid is on after an edit. The name loses the listed accents
        /// and is cut to 3 characters; the coordinates get default values, upper-case hemisphere
        /// letters, a length limit and a closing apostrophe, and they are kept only if both still
        /// convert. Nothing is done while Update_WP fills the list or when the current item is not
        /// a Waypoint.
        /// </summary>
        private void WPBindingSource_CurrentItemChanged(object sender, System.EventArgs e)
        {
            if(Updating_WP_List==true) return;
            if(!(WPBindingSource.Current is Waypoint)) return;

            if((WPBindingSource.Current as Waypoint).Wp_Name==null)
                (WPBindingSource.Current as Waypoint).Wp_Name = "";

            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)233, (char)101); //é --> e
            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)232, (char)101);//è --> e
            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)244, (char)111);//ô --> o
            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)249, (char)117);//ù --> u
            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)242, (char)111);//ò --> o
            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)242, (char)111);//ò --> o
            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)242, (char)111);//ò --> o
            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)250, (char)117);//ú --> u
            (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Replace( (char)249, (char)117);//ù --> u

            // A missing coordinate starts from the zero position in the display format, so the
            // conversions below always receive a string.
            if((WPBindingSource.Current as Waypoint).Wp_Latitude==null)
                (WPBindingSource.Current as Waypoint).Wp_Latitude="N00°00.000'";
            if((WPBindingSource.Current as Waypoint).Wp_Longitude==null)
                (WPBindingSource.Current as Waypoint).Wp_Longitude="E000°00.000'";

            // A name longer than 3 characters keeps its first 3. The lines after this turn sign
            // marks and lower-case letters into upper-case hemisphere letters: '+' and '-' become
            // N and S for latitude, and '+' becomes E for longitude.
            if((WPBindingSource.Current as Waypoint).Wp_Name.Length.CompareTo(3)>0) (WPBindingSource.Current as Waypoint).Wp_Name=(WPBindingSource.Current as Waypoint).Wp_Name.Remove(3);
            (WPBindingSource.Current as Waypoint).Wp_Latitude =(WPBindingSource.Current as Waypoint).Wp_Latitude.Replace('n', 'N');
            (WPBindingSource.Current as Waypoint).Wp_Latitude =(WPBindingSource.Current as Waypoint).Wp_Latitude.Replace('+', 'N');
            (WPBindingSource.Current as Waypoint).Wp_Latitude =(WPBindingSource.Current as Waypoint).Wp_Latitude.Replace('s', 'S');
            (WPBindingSource.Current as Waypoint).Wp_Latitude =(WPBindingSource.Current as Waypoint).Wp_Latitude.Replace('-', 'S');
            (WPBindingSource.Current as Waypoint).Wp_Longitude =(WPBindingSource.Current as Waypoint).Wp_Longitude.Replace('e', 'E');
            (WPBindingSource.Current as Waypoint).Wp_Longitude =(WPBindingSource.Current as Waypoint).Wp_Longitude.Replace('+', 'E');
            (WPBindingSource.Current as Waypoint).Wp_Longitude =(WPBindingSource.Current as Waypoint).Wp_Longitude.Replace('w', 'W');
            (WPBindingSource.Current as Waypoint).Wp_Longitude =(WPBindingSource.Current as Waypoint).Wp_Longitude.Replace('o', 'O');
            // A '-' in the longitude becomes O with the French interface and W otherwise, so
            // "-1°15.000'" becomes "O1°15.000'" or "W1°15.000'".
            if (param_user.language == "Francais") (WPBindingSource.Current as Waypoint).Wp_Longitude =(WPBindingSource.Current as Waypoint).Wp_Longitude.Replace('-', 'O');
            else (WPBindingSource.Current as Waypoint).Wp_Longitude =(WPBindingSource.Current as Waypoint).Wp_Longitude.Replace('-', 'W');

            // Latitude is cut to 10 characters and longitude to 11 before an apostrophe is added
            // if missing: "N45°30.0000" is cut to "N45°30.000" and ends as "N45°30.000'", the same
            // 11 characters as the default.
            if((WPBindingSource.Current as Waypoint).Wp_Latitude.Length.CompareTo(10)>0) (WPBindingSource.Current as Waypoint).Wp_Latitude=(WPBindingSource.Current as Waypoint).Wp_Latitude.Remove(10);
            if(!(WPBindingSource.Current as Waypoint).Wp_Latitude.EndsWith("'"))
                (WPBindingSource.Current as Waypoint).Wp_Latitude += "'";
            if((WPBindingSource.Current as Waypoint).Wp_Longitude.Length.CompareTo(11)>0) (WPBindingSource.Current as Waypoint).Wp_Longitude=(WPBindingSource.Current as Waypoint).Wp_Longitude.Remove(11);
            if(!(WPBindingSource.Current as Waypoint).Wp_Longitude.EndsWith("'"))
                (WPBindingSource.Current as Waypoint).Wp_Longitude += "'";


            // Both strings are checked by converting them. If the longitude fails, it goes back to
            // Previous_WP_Long, and the latitude goes back too only if it also fails; a bad
            // latitude alone goes back to Previous_WP_Lat. In each of these cases, the last
            // accepted pair stays unchanged.
            double? latitude = Wp_Convertlatitudetodegdecimal((WPBindingSource.Current as Waypoint).Wp_Latitude);
            double? longitude = Wp_Convertlongitudetodegdecimal((WPBindingSource.Current as Waypoint).Wp_Longitude);
            if(longitude==null)
            {
                (WPBindingSource.Current as Waypoint).Wp_Longitude = Previous_WP_Long;
                if(latitude==null) (WPBindingSource.Current as Waypoint).Wp_Latitude = Previous_WP_Lat;
                return;
            }
            if(latitude==null)
            {
                (WPBindingSource.Current as Waypoint).Wp_Latitude = Previous_WP_Lat;
                return;
            }
            // Only a pair where both coordinates convert becomes the new fallback for later edits.
            Previous_WP_Long = (WPBindingSource.Current as Waypoint).Wp_Longitude;
            Previous_WP_Lat=(WPBindingSource.Current as Waypoint).Wp_Latitude;
        }

        /// <summary>
        /// Rebuilds the list from buffer_WP_Data_Received. First, 100 empty waypoints numbered 0 to
        /// 99 are created; then each is filled from its 12-byte record. The coordinate reads reach
        /// byte 1195, so the buffer must hold at least 1196 bytes, plus whatever the name read of
        /// the last record needs.
        /// </summary>
        public void Update_WP()
        {
            Updating_WP_List =true; //Avoid recursion update of text box in following operations
            WPBindingSource.Clear();
            for(Int16 i=0;i<100;i++)
            {
                Waypoint wp = new Waypoint();
                wp.Wp_number = i;
                WPBindingSource.Add(wp);
            }

            Waypoint new_wp = new Waypoint();
            for(int i=0;i<100;i++)
            {
                // Each waypoint record is 12 bytes long. Latitude is at offset
                // 0, longitude at offset 4 and the name at offset 8.
                double WP_Lat = buffer_WP_Data_Received_retreive_lat_long(12*i); //Latitude
                double WP_Long = buffer_WP_Data_Received_retreive_lat_long(12*i+4); //Longitude
                string WP_Name =buffer_WP_Data_Received_retreive_WPname(12*i+8);  //Name

                // A name of 4 or more characters keeps only its first 3.
                if(WP_Name.Length>=4) WP_Name = WP_Name.Remove(3);
                Waypoint wp = WPBindingSource[i] as Waypoint;

                wp.Wp_Name =WP_Name;
                wp.Wp_Longitude =Wp_Convertfloatlongitudetostring(WP_Long);
                wp.Wp_Latitude =Wp_Convertfloatlatitudetostring(WP_Lat);
            }

            // The flag is cleared before Refresh, so later edits in the grid are normalized again.
            Updating_WP_List =false;
            WPdataGridView.Refresh();
        }

        /// <summary>
        /// Reads four bytes at num as a little-endian 32-bit integer, least significant byte first,
        /// and divides it by 10^7. Shifting the top byte into bit 31 makes the value signed, so a
        /// stored 455000000 gives 45.5 and its negative gives -45.5. The result is a float, which
        /// keeps about seven significant digits.
        /// </summary>
        private float buffer_WP_Data_Received_retreive_lat_long(int num)
        {
            return (float)((((buffer_WP_Data_Received[num+3] << 24) |(buffer_WP_Data_Received[num+2] << 16) |(buffer_WP_Data_Received[num+1] << 8) | (buffer_WP_Data_Received[num])))/10000000.0);
        }
    }
}

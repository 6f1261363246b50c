/*
 * Plain data record for one track sample: public integer fields named for position, altitude,
 * track, speed and angles, with no logic or units attached.
 */
using System;
using System.Windows.Forms;
using WindowsFormsApplication.Properties;


using System.Resources;




namespace WindowsFormsApplication1
{
    public class GPS_Point
    {
        public int latitude;
        public int longitude;
        public Int16 altitude;
        public UInt16 track;
        public UInt16 instant_speed;
        public Int32 pitch_angle;
        public Int32 tilt_angle;
        public UInt16 track_HDG;
    }
}

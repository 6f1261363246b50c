/*
 * Plain record grouping a navigation number, a DateTime, a sampling byte and the array of
 * GPS_Point samples.
 */
using System;
using System.Windows.Forms;
using WindowsFormsApplication.Properties;


using System.Resources;




namespace WindowsFormsApplication1
{
    public class Navigation
    {
        public int Navigation_number;

        public DateTime Date_time;
        public byte Sampling_time;
        public GPS_Point[] GPS_Points;

    }
}

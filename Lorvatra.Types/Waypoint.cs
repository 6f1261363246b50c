using System;

namespace Lorvatra.Types
{
    /// <summary>
    /// One waypoint of the list: its number, a name of up to three letters and its position as
    /// text in degrees and minutes. A new one is the zero position with an empty name.
    /// </summary>
    [Serializable()]
    public class Waypoint
    {
        public Int16 Wp_number { get; set; }
        public string Wp_Name { get; set; } = "";
        public string Wp_Latitude { get; set; } = "N00°00.000'";
        public string Wp_Longitude { get; set; } = "E000°00.000'";
    }
}

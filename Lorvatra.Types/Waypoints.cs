using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;

namespace Lorvatra.Types
{
    /// <summary>
    /// This class specifically defines the behavior of the list of waypoints that we will be handling.
    /// </summary>
    [Serializable()]
    public class Waypoints : List<Waypoint>, INotifyPropertyChanged,ICloneable
    {
        #region Constructor
        /// <summary>
        /// General constructor of the waypoints class 
        /// </summary>
        public Waypoints()
        {
        }
        #endregion
        #region XML Support
        /// <summary>
        /// Retrieves an Xml string that represents all the waypoints contained here
        /// </summary>
        public string Xml
        {
            get
            {
                try
                {
                    MemoryStream ms = new MemoryStream(1024);
                    XmlTextWriter tw = new XmlTextWriter(ms, System.Text.Encoding.UTF8);
                    // A list type is written as a collection, so only the waypoints are
                    // serialized, not this Xml property.
                    XmlSerializer ser = new XmlSerializer(this.GetType());
                    ser.Serialize(tw, this);
                    // Flush before rewinding, or buffered output may be missing from the stream.
                    tw.Flush();
                    ms.Position = 0;
                    // StreamReader detects the byte order mark that Encoding.UTF8 writes, so it
                    // does not end up in the returned string.
                    return new StreamReader(ms).ReadToEnd();
                }
                catch (Exception)
                {
                    // Any failure yields an empty string rather than an exception.
                    return string.Empty;
                }
            }
            //trys to set self based on the validity of the xml string
            set
            {
                try
                {

                    using (XmlReader rdr = XmlReader.Create(new StringReader(value)))
                    {
                        // The list is cleared only once the XML has parsed, so invalid XML
                        // leaves it as it was.
                        XmlSerializer ser = new XmlSerializer(this.GetType());
                        Waypoints wps = ser.Deserialize(rdr) as Waypoints;
                        Clear();
                        AddRange(wps);
                        //notify in case we're data bound
                        OnPropertyChanged("Xml");
                    }
                }
                catch (Exception)
                {
                    //eat the exceptions.
                }
            }
        }
        #endregion
        #region Public Interface
        /// <summary>
        /// returns the maximum ID value of all the entries in the collection
        /// </summary>
        private int MaximumIdValue
        {
            get
            {
                // Starting at 0, an empty list or one with only non-positive numbers gives 0.
                int ret = 0;
                foreach (Waypoint wp in this)
                {
                    if (wp.Wp_number > ret)
                    {
                        ret = wp.Wp_number;
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// event handler for changing the waypoint list
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Fires the PropertyChanged event for the given property
        /// </summary>
        protected void OnPropertyChanged(string PropertyName)
        {
            if (null != PropertyChanged)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        /// <summary>
        /// Creates a deep copy of the waypoint list
        /// </summary>
        public object Clone()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                // The round trip yields new Waypoint objects; event subscribers are not copied.
                XmlSerializer ser = new XmlSerializer(this.GetType());
                ser.Serialize(ms, this);
                ms.Seek(0, SeekOrigin.Begin);
                return ser.Deserialize(ms);
            }
        }
        #endregion
    }

}

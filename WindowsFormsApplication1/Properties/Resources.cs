/*
 * Reads the program's bitmaps, a product picture and signal bars from zero to five, out of an
 * embedded resource set.
 */
using System.Drawing;
using System.Resources;

namespace WindowsFormsApplication.Properties
{
    /// <summary>
    /// The program's images, read from Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static ResourceManager resourceMan;

        /// <summary>
        /// Built once on first use; the base name must match the embedded resource name, or every
        /// lookup fails.
        /// </summary>
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new ResourceManager("WindowsFormsApplication.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Each property looks its bitmap up by name on every call and casts it; a name missing
        /// from the set gives null.
        /// </summary>
        internal static Bitmap NS360_Pro { get { return (Bitmap)ResourceManager.GetObject("NS360_Pro"); } }
        internal static Bitmap RF_0_bar { get { return (Bitmap)ResourceManager.GetObject("RF_0_bar"); } }
        internal static Bitmap RF_1_bar { get { return (Bitmap)ResourceManager.GetObject("RF_1_bar"); } }
        internal static Bitmap RF_2_bars { get { return (Bitmap)ResourceManager.GetObject("RF_2_bars"); } }
        internal static Bitmap RF_3_bars { get { return (Bitmap)ResourceManager.GetObject("RF_3_bars"); } }
        internal static Bitmap RF_4_bars { get { return (Bitmap)ResourceManager.GetObject("RF_4_bars"); } }
        internal static Bitmap RF_5_bars { get { return (Bitmap)ResourceManager.GetObject("RF_5_bars"); } }
    }
}

using System.Drawing;

namespace BLEMeasure.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// The logo's art is missing: a blank placeholder in the display's blue.
        /// </summary>
        internal static Bitmap BluetoothLogo
        {
            get
            {
                var logo = new Bitmap(44, 58);
                using (var graphics = Graphics.FromImage(logo))
                {
                    graphics.Clear(Color.FromArgb(29, 80, 162));
                }
                return logo;
            }
        }
    }
}

/*
 * Extension methods that read hue, brightness and saturation from a WPF Color by copying its ARGB
 * channels into a System.Drawing.Color and calling that type's methods.
 */
using System.Windows.Media;

namespace ZENLELIX.Core.Windows.Extensions
{
    public static class ColorExtensions
    {
        public static float GetHue(this Color c)
        {
            // Hue is in degrees from 0 to 360, so pure red (255,0,0) gives 0.
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B).GetHue();
        }
        public static float GetBrightness(this Color c)
        {
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B).GetBrightness();
        }
        public static float GetSaturation(this Color c)
        {
            return System.Drawing.Color.FromArgb(c.A, c.R, c.G, c.B).GetSaturation();
        }
    }
}

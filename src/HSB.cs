/*
 * Converts a Color to hue, saturation and brightness with decimal arithmetic, and back again
 * through ToRGB. Every value passes through the property setters, including those computed in the
 * constructor, so the stored components always stay in range.
 */
using System;
using System.Drawing;

namespace ExcelPlus
{
    /// <summary>
    /// A colour as hue (degrees, kept in 0..360), saturation and brightness (both kept in 0..1),
    /// the HSB (HSV) model. Out-of-range values, as FlatTabControl's offsets give, wrap (hue) or
    /// are clamped (saturation, brightness).
    /// </summary>
    internal class HSB
    {
        private decimal hue;
        private decimal saturation;
        private decimal brightness;

        public HSB(Color color)
        {
            decimal r = color.R / 255m, g = color.G / 255m, b = color.B / 255m;
            decimal max = Math.Max(r, Math.Max(g, b));
            decimal min = Math.Min(r, Math.Min(g, b));
            decimal delta = max - min;
            decimal h = 0m;
            // Equal channels, as in a grey, leave hue at 0.
            if (delta != 0m)
            {
                // The largest channel picks the formula; r=1, g=0, b=0.5 gives 60*(0-0.5)/1 = -30,
                // which the Hue setter wraps to 330.
                if (max == r)
                    h = 60m * (g - b) / delta;
                else if (max == g)
                    h = 60m * (b - r) / delta + 120m;
                else
                    h = 60m * (r - g) / delta + 240m;
            }
            Hue = h;
            // Black has max 0, so it gets saturation 0 instead of a division by zero.
            Saturation = max == 0m ? 0m : delta / max;
            Brightness = max;
        }

        public HSB(decimal hue, decimal saturation, decimal brightness)
        {
            Hue = hue;
            Saturation = saturation;
            Brightness = brightness;
        }

        public decimal Hue
        {
            get { return hue; }
            set
            {
                hue = value % 360m;
                if (hue < 0m)
                    hue += 360m;
            }
        }

        public decimal Saturation
        {
            get { return saturation; }
            set { saturation = Math.Min(1m, Math.Max(0m, value)); }
        }

        public decimal Brightness
        {
            get { return brightness; }
            set { brightness = Math.Min(1m, Math.Max(0m, value)); }
        }

        public Color ToRGB()
        {
            decimal c = brightness * saturation;
            decimal h = hue / 60m;
            decimal x = c * (1m - Math.Abs(h % 2m - 1m));
            decimal r, g, b;
            // (int)h picks one of six 60-degree sectors; a hue below 360 keeps h under 6, so
            // sector 5 is handled by the default case.
            switch ((int)h)
            {
                case 0: r = c; g = x; b = 0m; break;
                case 1: r = x; g = c; b = 0m; break;
                case 2: r = 0m; g = c; b = x; break;
                case 3: r = 0m; g = x; b = c; break;
                case 4: r = x; g = 0m; b = c; break;
                default: r = c; g = 0m; b = x; break;
            }
            // m lifts all channels so that the largest equals brightness.
            decimal m = brightness - c;
            return Color.FromArgb(ToByte(r + m), ToByte(g + m), ToByte(b + m));
        }

        private static int ToByte(decimal value)
        {
            // Halves round up: 0.5 gives 127.5 and then 128. Channels stay between 0 and
            // brightness, so the result fits 0..255.
            return (int)Math.Round(value * 255m, MidpointRounding.AwayFromZero);
        }
    }
}

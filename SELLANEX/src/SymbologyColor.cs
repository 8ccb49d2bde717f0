/*
 * Maps a one-character symbology family code to a fixed display colour, and uses a shared fallback
 * colour for any code not listed.
 */
using System.CodeDom;
using System.Drawing;
using System.Windows.Forms;

/*
 * Utility and reusable methods for the new GUI design and implementation
 */
namespace SELLANEX
{
    // service class to associate colors with symbologies.
    public class SymbologyColor
    {
        /// <summary>
        /// Matching is case-sensitive: 'E' and 'e' give different colours, and an unlisted code
        /// such as 'B' gets the default (250, 50, 50). All results are opaque, since three-argument
        /// FromArgb sets alpha to 255.
        /// </summary>
        public static System.Drawing.Color Color(char family)
        {
            switch (family)
            {
                case 'A':
                    return System.Drawing.Color.FromArgb(100, 255, 128);
                case 'C':
                    return System.Drawing.Color.FromArgb(255, 200, 200);
                case 'd':
                    return System.Drawing.Color.FromArgb(0, 200, 0);
                case 'E':
                    return System.Drawing.Color.FromArgb(190, 255, 190);
                case 'e':
                    return System.Drawing.Color.FromArgb(200, 200, 200);
                case 'F':
                    return System.Drawing.Color.FromArgb(170, 255, 255);
                case 'G':
                    return System.Drawing.Color.FromArgb(255, 255, 100);
                case 'I':
                    return System.Drawing.Color.FromArgb(0, 255, 255);
                case 'L':
                    return System.Drawing.Color.FromArgb(255, 200, 255);
                case 'Q':
                    return System.Drawing.Color.FromArgb(200, 200, 255);
                case 'U':
                    return System.Drawing.Color.FromArgb(170, 170, 80);
                case 'X':
                    return System.Drawing.Color.FromArgb(255, 140, 198);
                case 'z':
                    return System.Drawing.Color.FromArgb(145, 145, 255);
                case '*':
                    return System.Drawing.Color.FromArgb(255, 128, 0);
                default:
                    return System.Drawing.Color.FromArgb(250, 50, 50);
            }
        }

        /// <summary>
        /// Casts to char and reuses the char table: 65 becomes 'A', giving (100, 255, 128). In the
        /// default unchecked context, values above 65535 keep only their low 16 bits, so 65601 also
        /// maps to 'A'.
        /// </summary>
        public static System.Drawing.Color Color(int family)
        {
            return Color((char)family);
        }
    }



}

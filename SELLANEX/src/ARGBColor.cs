/*
 * Converts System.Drawing colors to and from hex text that keeps the alpha channel. FromString
 * reads four text forms into a Color. The static ToString and To_ARGB write #AARRGGBB, and To_RGB
 * writes #RRGGBB without alpha. An instance only wraps one Color, which is set either from a
 * string through FromString or from a Color directly.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace SELLANEX
{
	/// <summary>
	/// ARGBColor: Include Alpha values in color before converting into string
	/// </summary>
	public class ARGBColor
	{
		#region Private Member
		private Color m_col;
		#endregion

		#region Public Property
		public Color Color
		{
			get{	return m_col;}
			set{ m_col=value; }
		}
		#endregion

		#region Public Static Function
		/// <summary>
		/// To String Conversion
		/// </summary>
		public static string ToString(Color col)
		{
			// Each channel is written as two uppercase hex digits in A, R, G, B order, so
			// Color.FromArgb(128, 255, 0, 0) gives "#80FF0000".
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}",col.A,col.R,col.G,col.B);
		}
		/// <summary>
		/// Convert string to Color 
		/// </summary>
		/// <param name="sARGBColorCode">string in one of the #AARRGGBB,AARRGGBB,#RRGGBB,RRGGBB form</param>
		public static Color FromString(string sARGBColorCode)
		{
			// The form is chosen by length alone: lengths 9 and 7 expect a leading '#', lengths 8
			// and 6 start at index 0, and the 6 and 7 forms leave alpha at 255. A null string
			// throws NullReferenceException at Length, and non-hex digits make Byte.Parse throw
			// FormatException.
			bool bReturn=false;
			int a=255,r=255,g=255,b=255;
			if(sARGBColorCode.Length==9)
			{
				// For "#80FF0000" the pairs after '#' give a=128, r=255, g=0, b=0.
				a =Byte.Parse(sARGBColorCode.Substring(sARGBColorCode.LastIndexOf("#") +1,2),NumberStyles.HexNumber);
				r =Byte.Parse(sARGBColorCode.Substring(sARGBColorCode.LastIndexOf("#")+3,2),NumberStyles.HexNumber);
				g =Byte.Parse(sARGBColorCode.Substring(sARGBColorCode.LastIndexOf("#") +5,2),NumberStyles.HexNumber);
				b =Byte.Parse(sARGBColorCode.Substring(sARGBColorCode.LastIndexOf("#") +7,2),NumberStyles.HexNumber);
				bReturn=true;
			}
			else if(sARGBColorCode.Length==8)
			{
				a =Byte.Parse(sARGBColorCode.Substring(0,2),NumberStyles.HexNumber);
				r =Byte.Parse(sARGBColorCode.Substring(2,2),NumberStyles.HexNumber);
				g =Byte.Parse(sARGBColorCode.Substring(4,2),NumberStyles.HexNumber);
				b =Byte.Parse(sARGBColorCode.Substring(6,2),NumberStyles.HexNumber);
				bReturn=true;
			}
			else if(sARGBColorCode.Length==7)
			{
				a=255;
				r =Byte.Parse(sARGBColorCode.Substring(sARGBColorCode.LastIndexOf("#")+1,2),NumberStyles.HexNumber);
				g =Byte.Parse(sARGBColorCode.Substring(sARGBColorCode.LastIndexOf("#")+3,2),NumberStyles.HexNumber);
				b =Byte.Parse(sARGBColorCode.Substring(sARGBColorCode.LastIndexOf("#")+5,2),NumberStyles.HexNumber);
				bReturn=true;
			}
			else if(sARGBColorCode.Length==6)
			{
				a=255;
				r =Byte.Parse(sARGBColorCode.Substring(0,2),NumberStyles.HexNumber);
				g =Byte.Parse(sARGBColorCode.Substring(2,2),NumberStyles.HexNumber);
				b =Byte.Parse(sARGBColorCode.Substring(4,2),NumberStyles.HexNumber);
				bReturn=true;
			}
			if(bReturn)
			{
				return Color.FromArgb(a,r,g,b);
			}
			else
			{
				// Any other length, including an empty string, ends here with an
				// ApplicationException.
				throw(new ApplicationException("Only colors in one of the forms: #aaRRGGBB, aaRRGGBB, #RRGGBB or RRGGBB are allowed"));
			}
		}
		#endregion

		#region Construction
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sARGBColorCode">string in one of the #AARRGGBB,AARRGGBB,#RRGGBB,RRGGBB form</param>
		public ARGBColor(string sARGBColorCode)
		{
			//Constructor
			m_col=FromString(sARGBColorCode);
		}
		/// <summary>
		/// Constructor
		/// </summary>
		public ARGBColor(Color col)
		{
			//Constructor
			m_col=col;
		}

		/// <summary>
		/// Convert to RGB String
		/// </summary>
		public string To_RGB()
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}",m_col.R,m_col.G,m_col.B);
		}
		/// <summary>
		/// returns ARGB String
		/// </summary>
		public string To_ARGB()
		{
			return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}",m_col.A,m_col.R,m_col.G,m_col.B);
		}
		/// <summary>
		/// ARGB string
		/// </summary>
		public new string ToString()
		{
			// This hides object.ToString rather than overriding it, so only calls typed as
			// ARGBColor reach it; a call through an object reference uses the inherited version.
			return To_ARGB();
		}
		#endregion
	}
}

/*
 * Two static helpers for the forms: one turns a numeric graph identifier string into a plot colour
 * and falls back to Color.Empty, and one searches nested control collections for a control by
 * name, ignoring case.
 */
using System;
using System.Runtime.InteropServices;
using DRAW=System.Drawing;
using WFRM=System.Windows.Forms;

namespace AutoPacktrackCalibration
{
	/// <summary>
	/// Summary description for FormUtils.
	/// </summary>
	[ComVisible(false)]
	public class FormUtils
	{
        /// <summary>
        /// Index 0 is Color.Empty and doubles as the fallback for unusable identifiers, so "1" maps
        /// to Red and "8" to Moccasin.
        /// </summary>
        static DRAW.Color[] m_Colors = new DRAW.Color[]
         { 
          DRAW.Color.Empty,
          DRAW.Color.Red,
          DRAW.Color.Green,
          DRAW.Color.Blue,
          DRAW.Color.Orange, 
          DRAW.Color.SpringGreen, 
          DRAW.Color.Violet, 
          DRAW.Color.Pink, 
          DRAW.Color.Moccasin 
         };

        static public DRAW.Color GraphId2ColorId(string sId)
        {
            // Non-numeric text such as "x" and numbers outside 0 to 8 such as "9" or "-1" both
            // give Color.Empty.
            try { return m_Colors[Int32.Parse(sId)]; }
            catch (System.FormatException) { return m_Colors[0]; }
            catch (IndexOutOfRangeException) { return m_Colors[0]; }
        }


        static public WFRM.Control GetControlFromCollection( WFRM.Control.ControlCollection coll, string sCtrlName )
        {
            // The search is depth-first: a control is matched before its children are searched,
            // and the first match wins.
            foreach ( WFRM.Control c in coll )
            {
                if ( c.Name.ToLower() == sCtrlName.ToLower() ) 
                    return c;
                if ( c.Controls.Count > 0 )
                {
                    WFRM.Control ret = GetControlFromCollection(c.Controls, sCtrlName );
                    if ( ret != null ) 
                        return ret;
                }
            }
            return null;
        }

	}
}

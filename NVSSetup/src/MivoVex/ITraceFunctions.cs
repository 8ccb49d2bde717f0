using System.Drawing;
using System.Windows.Forms;

namespace MivoVex
{
    /// <summary>
    /// The shorter overloads omit style or colour. CRollBox treats FontStyle.Regular and
    /// Color.Empty as keeping the current setting, so those values can stand in for an omitted
    /// argument.
    /// </summary>
    public interface ITraceFunctions
    {
        #region Interfaces related to the Diagnostic RollBox and Trace messages

        void Raise();

        /// Reset text area
        void ResetTextArea();

        /// Write a string (excluding the terminating \n)
        void Write(string s);
        /// Write a string (excluding the terminating \n) with a specific color
        void Write(string s, System.Drawing.Color col);
        /// Write a string (excluding the terminating \n) with a specific style
        void Write(string s, FontStyle st);
        /// Write a string (excluding the terminating \n) with a specific style and color
        void Write(string s, FontStyle st, System.Drawing.Color col);

        /// Write a a string including the terminating \n
        void WriteLine(string s);
        /// Write a a string including the terminating \n with a specific style
        void WriteLine(string s, FontStyle st);
        /// Write a a string including the terminating \n with a specific color
        void WriteLine(string s, Color col);
        /// Write a a string including the terminating \n with a specific style and color
        void WriteLine(string s, FontStyle st, System.Drawing.Color col);
        #endregion

    }
}

/*
 * Trace output contract: Write and WriteLine each take the text alone or with a font style, a
 * colour or both, the same kinds ParseStringBlock yields, plus ResetTextArea and Raise.
 */
using System.Runtime.InteropServices;
using DRAW=System.Drawing;

namespace MivoVex
{
    [ComVisible(false)]
	public interface ITraceFunctions
	{
        // simple text output
        void Write(string s);
        void Write(string s, DRAW.Color col);
        void Write(string s, DRAW.FontStyle st);
        void Write(string s, DRAW.FontStyle st, DRAW.Color col);

        // WriteLine output
        void WriteLine(string s);
        void WriteLine(string s, DRAW.FontStyle st);
        void WriteLine(string s, DRAW.Color col);
        void WriteLine(string s, DRAW.FontStyle st, DRAW.Color col);

        void ResetTextArea();
        void Raise();
	}
}

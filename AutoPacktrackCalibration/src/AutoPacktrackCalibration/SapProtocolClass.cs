/*
 * Builds and parses the comma-separated text protocol exchanged with the machine. Outgoing
 * commands are assembled from the m_commands, m_procedures and m_directions tables, indexed by
 * enum value, and passed through SendData to the OnDataOutAvailable delegate. Incoming text is
 * read with GetNextToken, whose returned remainder feeds the next call; GetSetupRespType maps the
 * first token to a RespType, and ParseStringBlock splits a tagged text block into text, font style
 * and colour. The public bStepCmdWasSent flag makes ExecStep, SetCurrStep and Cancel refuse a
 * second send, and none of these methods clear it.
 */
using System;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Globalization;
using DRAW=System.Drawing;
using WFRM=System.Windows.Forms;

namespace AutoPacktrackCalibration
{
	/// <summary>
	/// SAP Protocol Class
	/// This class handles the string protocol between the Setup Window and the Machine 
	/// </summary>
    /// 
    [ComVisible(false)]
	public class SapProtocolClass
	{
		/// <summary>
		/// GetNextToken trims these characters from both ends of the message, so stray spaces and
		/// the comma left over from the previous token are dropped.
		/// </summary>
		private  const string delims = " ,";

		            
		//
		// exceptions
		//
		[ComVisible(false)]
		public class CProtocolException : ApplicationException
		{
			public CProtocolException() : base() {}
			public CProtocolException(ProcType pr)
										: base(String.Format("Procedure Type {0} not valid in current context",pr.ToString())) { }
			public CProtocolException(string msg) : base(msg) {}
		};


		/// <summary>
		/// Each value indexes m_directions, so prev is sent as "previous".
		/// </summary>
		public enum Direction
        {
            next = 0, prev, same, stop
        };

		/// <summary>
		/// Each value indexes m_procedures, so the order must match that table.
		/// </summary>
		public enum ProcType
        {
            UNDEFPROC = 0,
            CALIBRATION
        };



		/// <summary>
		/// OK through HEARTBEAT index m_responses in order, and LAST bounds the lookup loop; UNK
		/// lies outside the table and marks an unrecognised reply.
		/// </summary>
		public enum RespType
        {
            UNK = -1,
            OK = 0,
            KO,
            PRINT,
            CURRSTEP,
            AT,  // oscilloscope connection established
            OSCREQ,
            STEPCOMPL,
            PHASECOMPL,
            GRAPH,
            MAXITXT,
            CONTROL,
            DISCREQ,
            HEARTBEAT,
            LAST = HEARTBEAT
        };

		/// <summary>
		/// Each value indexes m_commands, so both must keep the same order and count.
		/// </summary>
		public enum CmdType
        {
            STARTPROC = 0,
            EXECSTEP,
            GETCURRSTEP,
            SETCURRSTEP,
            SETXRANGE,
            STOPPROC,
            HEARTBEAT,
            CANCEL
        };


        /// <summary>
        /// Entry order must follow RespType; AT is received as "@" and PHASECOMPL as "Compl".
        /// </summary>
        private string[] m_responses = { "OK", "KO", "Print", "CurrStep", "@", "OscilloscopeRequested", "StepCompl", "Compl", "Graph", "MaxiText", "Control", "DisconnectRequested", "HB" };

        /// <summary>
        /// Returns 0 for any group wrapped in parentheses and -1 otherwise, resetting Decs to
        /// Regular first in both cases. A 'B' in the second position adds Bold, and an 'I' in the
        /// second or third position adds Italic, so "(BI)" gives Bold|Italic and "(FF0000)" gives
        /// Regular.
        /// </summary>
        private int extractStringBlockDecorationSettings(string s, ref DRAW.FontStyle Decs)
        {
            Decs = DRAW.FontStyle.Regular;
            if ((s[0] == '(') && (s[s.Length - 1] == ')'))
            {
                Decs |= (s[1] == 'B') ? DRAW.FontStyle.Bold : DRAW.FontStyle.Regular;
                if (s.Length > 2)
                {
                    Decs |= ((s[1] == 'I') || (s[2] == 'I')) ? DRAW.FontStyle.Italic : DRAW.FontStyle.Regular;
                }
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// 'G' appends a degree-Celsius unit and 'L' appends millimetres, so ('G', "25") gives
        /// "25°C". Every other kind returns the text unchanged.
        /// </summary>
        private string toUnitLocale(char what, string sTargetProvided)
        {
            switch (what)
            {
                case 'D': return sTargetProvided;
                case 'G': return string.Format("{0}°C", sTargetProvided);
                case 'T': return sTargetProvided;
                case 'N': return sTargetProvided;
                case 'L': return string.Format("{0}mm", sTargetProvided);
                default: return sTargetProvided;
            }
        }


        /// <summary>
        /// Returns the text unchanged; the string code does not affect the result.
        /// </summary>
        private string toLocale(int iStringcode, string sTargetProvided)
        {
            return sTargetProvided;
        }

        //convert HexStringToColor
        private string ExtractHexDigits(string input)
        {
            // remove any characters that are not digits (like #)
            Regex isHexDigit
                = new Regex("[abcdefABCDEF\\d]+", RegexOptions.Compiled);
            // Keeps only the characters 0-9, a-f and A-F, so "#FF8000)" becomes "FF8000".
            string newnum = "";
            foreach (char c in input)
            {
                if (isHexDigit.IsMatch(c.ToString()))
                    newnum += c.ToString();
            }
            return newnum;
        }

        /// <summary>
        /// Needs exactly six hex digits after filtering, read as RRGGBB: "FF8000" gives 255, 128,
        /// 0. Any other length, or a parse failure, gives Color.Empty.
        /// </summary>
        private DRAW.Color HexStringToColor(string hexColor)
        {
            string hc = ExtractHexDigits(hexColor);
            if (hc.Length != 6)
            {
                return DRAW.Color.Empty;
            }
            string sRed = hc.Substring(0, 2);
            string sGreen = hc.Substring(2, 2);
            string sBlue = hc.Substring(4, 2);
            DRAW.Color col = DRAW.Color.Empty;

            try
            {
                int red = int.Parse(sRed, NumberStyles.HexNumber);
                int green = int.Parse(sGreen,NumberStyles.HexNumber);
                int blue = int.Parse(sBlue,NumberStyles.HexNumber);
                col = DRAW.Color.FromArgb(red, green, blue);
            }
            catch
            {
                return DRAW.Color.Empty;
            }
            return col;
        }


        // Expected String Protocol (from bottom to top
        // 1 string->  is all of the string (parameter pRXMsg)
        // delimited by commas and thrimmed
        // 2 Token ->  single tagged string, example "Connection Timeout"(B12)
        // 3 Block_i-> (B12)  is a single text block <tag><xx> where 
        //               tag= B=bold I=Italic
        //               and xx is an hexadecimal code

        public bool ParseStringBlock(string sIn, ref string sJustText, ref DRAW.FontStyle Decs, ref DRAW.Color col)
        {
            // The first character selects the block kind. 'S' is a quoted string whose optional
            // numeric code sits between the 'S' and the first '('. D, G, L, N and T are values
            // whose text follows the last ')'. Any other first character returns false with empty
            // text. sJustText is already filled by the time a missing or reversed parenthesis
            // group makes the method return false.
            int ixs, ixe, ix;
            string sDecs;

            int istrcode = 0;

            ixs = sIn.IndexOf('(');
            ixe = sIn.IndexOf(')');

            switch (sIn[0])
            {
                case 'S': // sprintf style string, localizable
                    if ((ixs > 0) && (ixs < sIn.Length))
                    {
                        // For "S12(BFF0000)\"Timeout\"" this reads "12". Without a '(', the code
                        // stays 0.
                        istrcode = Int32.Parse(sIn.Substring(1, ixs - 1));
                    }
                    ix = sIn.IndexOf('"');
                    // Takes everything after the first quote except the final character, which is
                    // expected to be the closing quote.
                    sJustText = sIn.Substring(ix + 1, sIn.Length - (ix + 1) - 1);
                    sJustText = toLocale(istrcode, sJustText);
                    break;
                case 'D':
                case 'G':
                case 'L':
                case 'N':
                case 'T':
                    ix = sIn.LastIndexOf(')');
                    // For "G(FF0000)25" the text is "25", which toUnitLocale then turns into
                    // "25°C".
                    sJustText = sIn.Substring(ix + 1, sIn.Length - (ix + 1));
                    sJustText = toUnitLocale(sIn[0], sJustText);
                    break;
                default:
                    sJustText = string.Empty;
                    return false;
            }

            // The first "(...)" group holds the decoration tag and the colour; without it the
            // block is refused.
            if (ixs < 0 || ixe < ixs)
                return false;
            // Runs from the first '(' to the first ')', so in "G(FF0000)25" it is "(FF0000)".
            sDecs = sIn.Substring(ixs, ixe - ixs + 1);
            ix = extractStringBlockDecorationSettings(sDecs, ref Decs);
            if (ix == 0)
            {
                ixs = sDecs.LastIndexOf('(');
                ixe = sDecs.IndexOf(')');
                // A bold tag is a hex letter too, so it is skipped: "(BFF8000)" is bold FF8000.
                if (ixs == 0 && sDecs[1] == 'B')
                    ixs++;
                // The substring still ends with ')', as in "FF0000)". ExtractHexDigits strips that
                // character and any non-hex 'I' tag before the six-digit check.
                col = HexStringToColor(sDecs.Substring(ixs + 1, ixe - ixs));
                return true;
            }
            return false;
        }



		//
		// gets the next token in input string
		//
        public string GetNextToken(ref string token, string pRxMsg)
		{
			// Returns the token up to the first comma, and the remainder starting at that comma.
			// For "CurrStep, 3, next" the token is "CurrStep" and the remainder is ", 3, next";
			// the next call yields "3". With no comma the whole trimmed text becomes the token and
			// the result is empty. Spaces just before a comma stay in the token.
			int ix = 0;
			pRxMsg = pRxMsg.Trim(delims.ToCharArray());
			ix = pRxMsg.IndexOf(',');
			if ( ix != -1 )
			{
				token = pRxMsg.Substring(0,ix);
				if ( ix != pRxMsg.Length )
				{
					return pRxMsg.Substring(ix,pRxMsg.Length-ix);
				}
			}
			else if ( pRxMsg.Length > 0 )
			{
				token = pRxMsg;
			}
            else
            {
                token = string.Empty;
            }
            return string.Empty;
		}

        public string GetSetupRespType(ref RespType respTp, string sIn)
        {
            // Matches the first token against m_responses without regard to case, leaving UNK if
            // nothing matches. It returns the remaining argument text for further GetNextToken
            // calls.
            respTp = RespType.UNK;

            //
            // form: <type of response>,<args>
            //
            string stok = null;
            string sok = GetNextToken(ref stok, sIn);
            if (stok != null)
            {
                for (RespType r = RespType.OK; r <= RespType.LAST; ++r)
                    if (String.Compare(stok.ToLower(), m_responses[(int)r].ToLower()) == 0)
                    {
                        respTp = r;
                        break;
                    }
            }
            return sok;
        }

        private string[] m_commands = { "StartProc", "ExecStep", "GetCurrStep", "SetCurrStep", "SetXRange", "StopProc", "HB", "Cancel" };

		private string[] m_procedures = {"Undefined", "Calibration" };

		private string[] m_directions = {"next","previous","same","stop"};



		/// <summary>
		/// Accepts text such as ", Window=2 " and returns 2.
		/// </summary>
		public int GetFormIndex( string sIn )
		{
			char[] c_delims = {',',' '};
			string[] parts;
			
			try
			{
				sIn = sIn.Trim( c_delims );
				// A missing '=' makes parts[1] throw, and a non-numeric value fails to parse; both
				// end in -1. "window = 2" also gives -1, because the name part keeps its trailing
				// space.
				parts = sIn.Split('=');
				if ( String.Compare(parts[0].ToLower(),"window") == 0 )
				{
					return Int32.Parse( parts[1] );
				}
			}
			catch(System.SystemException)
			{
				return -1;
			}
			return -1;
		}

		public string GetControlName( ref string controlName, string sIn )
		{
			return GetNextToken(ref controlName, sIn );
		}

        [ComVisible(false)]
        public delegate void SendDataFn(string sOut);
        /// <summary>
        /// When this delegate is unset, SendData drops the message and still returns 0.
        /// </summary>
        public SendDataFn OnDataOutAvailable;

        //
        // Tx / Rx
        //
        // Tx (Out <- ToBeSetup) string does not need decoding nor processing: just send
        //
        public int SendData(string sMsg)
        {
            if (OnDataOutAvailable != null)
            {
                OnDataOutAvailable(sMsg);
            }
            return 0;
        }


        /// <summary>
        /// ExecStep, SetCurrStep, Cancel and StopProc set this flag. While it is set, the first
        /// three return -1 without sending.
        /// </summary>
        public bool bStepCmdWasSent=false;

		public static string SetupProcedureName(ProcType pr)
        {
            switch (pr)
            {
                case ProcType.CALIBRATION:
                    return ("AUTOPACKTRACK CALIBRATION Procedure");
                default:
                    return ("NAME NOT DEFINED");
            }
        }

        /// <summary>
        /// Sends nine comma-separated fields with no spaces, for example
        /// "StartProc,Calibration,1,100,5,20,300,2,0". This command ignores bStepCmdWasSent.
        /// </summary>
        public int StartCalibration(int calibrationType, int absoluteX, int xOffset, int configuredPSAndEncoder, int photocellDistance, int parcelVersion, int zOffset)
        {
            string sCmd;
            sCmd = String.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}"
                                        , m_commands[(int)CmdType.STARTPROC]      // command
                                        , m_procedures[(int)ProcType.CALIBRATION]    // PROCTYPE
                                        , calibrationType.ToString ()   // Calibration type
                                        , absoluteX.ToString()   // absolute x 
                                        , xOffset.ToString()     // x offset
                                        , configuredPSAndEncoder.ToString()     // Configured pulse per mm and encoder puleese
                                        , photocellDistance.ToString ()
                                        , parcelVersion.ToString ()
                                        , zOffset.ToString()
                                      );
            
            SendData(sCmd);
            return 0;
        }

        public int ExecStep()
        {
            if (!bStepCmdWasSent)
            {
                SendData(m_commands[(int)CmdType.EXECSTEP]);
                bStepCmdWasSent = true;
                return 0;
            }
            return -1;
        }

        public int GetCurrStep()
        {
            SendData(m_commands[(int)CmdType.GETCURRSTEP]);
            return 0;
        }

        public int SetCurrStep(Direction dir, int iSkipSteps)
        {
            // SetCurrStep(Direction.prev, 2) sends "SetCurrStep, previous, 2", which uses ", "
            // separators unlike StartCalibration. A negative skip count throws before anything is
            // sent and leaves the flag clear.
            if (!bStepCmdWasSent)
            {
                string sDir = m_directions[(int)dir].ToLower();
                if (iSkipSteps < 0)
                {
                    throw (new CProtocolException(String.Format("SetCurrStep, {0}, {1} NOT ALLOWED", sDir, iSkipSteps)));
                }
                SendData(String.Format("{0}, {1}, {2}", m_commands[(int)CmdType.SETCURRSTEP], m_directions[(int)dir], iSkipSteps.ToString()));
                bStepCmdWasSent = true;
                return 0;
            }
            return -1;
        }

        public int StopProc()
        {
            // Always sends, whatever the flag's state, then sets the flag, so later ExecStep,
            // SetCurrStep and Cancel calls return -1.
            SendData(m_commands[(int)CmdType.STOPPROC]);
            bStepCmdWasSent = true;
            return 0;
        }

        public void SendHeartBeat()
        {
            SendData(m_commands[(int)CmdType.HEARTBEAT]);
        }

        /// <summary>
        /// Sends "SetXRange,x1,x2", for example "SetXRange,10,200". The flag is neither checked nor
        /// changed.
        /// </summary>
        public int SetXRange(int iX1, int iX2)
        {
            SendData(String.Format("{0},{1},{2}", m_commands[(int)CmdType.SETXRANGE], iX1.ToString(), iX2.ToString()));
            return 0;
        }

        public int Cancel()
        {
            // Guarded like ExecStep: only one Cancel is sent while the flag is clear.
            if (!bStepCmdWasSent)
            {
                SendData(m_commands[(int)CmdType.CANCEL]);
                bStepCmdWasSent = true;
                return 0;
            }
            return -1;
        }
    }
}

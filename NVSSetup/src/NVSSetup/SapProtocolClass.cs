/*
 * Builds and parses the comma-separated text messages of a setup protocol. Outgoing commands are
 * formed by indexing the parallel name arrays with the CmdType, ProcType and Direction values, and
 * every one leaves through SendData to the OnDataOutAvailable delegate. Incoming replies are read
 * token by token: GetSetupRespType matches the first token against m_responses and returns the
 * rest for GetControlName or GetFormIndex. ParseStringBlock splits a formatted text block into
 * plain text, font style and colour. bStepCmdWasSent is shared by ExecStep and SetCurrStep, and
 * nothing in this class clears it.
 */
namespace NVSSetup
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class SapProtocolClass
	{
		/// <summary>
		/// Each value is used as an index into m_commands, so the order here must match that array.
		/// </summary>
		public enum CmdType
		{
			STARTSETUPPROC = 0,
			EXECSTEP,
			GETCURRSTEP,
			SETCURRSTEP,
			SETXRANGE,
			HEARTBEAT
		}

		/// <summary>
		/// Values index m_procedures, so UNDEFPROC maps to "Undefined" and a new member needs an
		/// entry at the same position there.
		/// </summary>
		public enum ProcType
		{
			UNDEFPROC,
			FULLAUTOFOCUS,
			INSTAUTOFOCUS,
			REPLAUTOFOCUS,
			PRODAUTOFOCUS,
			PARALLELISM,
			LIGHTEQUALIZATION,
			NOISETEST,
			AFREPEATABILITYTEST,
			LIGHTPROFILETEST,
			INTERPIXEL
		}

		/// <summary>
		/// Values index m_directions; prev goes on the wire as "previous".
		/// </summary>
		public enum Direction
		{
			next = 0,
			prev,
			same,
			stop
        }
        /// <summary>
        /// Thrown by StartSetupProc for a procedure it has no case for, and by SetCurrStep for a
        /// negative skip count.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		public class CProtocolException:System.ApplicationException
		{
			public CProtocolException() {}

			public CProtocolException(ProcType pr):
				base(string.Format("Procedure Type {0} not valid in current context",pr.ToString()))
			{}

			public CProtocolException(string msg):
				base(	msg){}
		};

		/// <summary>
		/// OK through HEARTBEAT index m_responses, and LAST must equal the last index because
		/// GetSetupRespType loops up to it inclusively; UNK means no token matched.
		/// </summary>
		public enum RespType
		{ 
			UNK			=-1,
			OK		=	0,	//OK
			KO		=1 	,	//KO
			PRINT	=2	,	//Print
			CURRSTEP=3	,	//CURRSTEP
			AT		=4	,	//at
			OSCREQ	=5	,	//OscilloscopeRequested
			STEPCOMPL=6	,	//StepCompleted
			PHASECOMPL=7,	//PhaseCompleted
			GRAPH	=8	,	//GRAPH
			MAXITXT	=9	,	//MaxiText
			CONTROL	=10	,	//CONTROL
			DISCREQ	=11	,	//Disconnect Requested
			HEARTBEAT =12,	//HB
			LAST	=12	
		}
      // A delegate that can callback on data output
      [System.Runtime.InteropServices.ComVisible(false)]
      public delegate void SendDataFn(string sOut);
      /// <summary>
      /// If this is null, SendData drops the message and still returns 0.
      /// </summary>
      public SendDataFn OnDataOutAvailable;

      //Whether the last command sent was Exec Step
      public bool bStepCmdWasSent = false;
      /// <summary>
      /// Order follows RespType from OK; matching is case-insensitive, and AT is sent as "@" and
      /// PHASECOMPL as "Compl".
      /// </summary>
      private string[] m_responses={"OK",
                                   "KO",
                                   "Print",
                                   "CurrStep",
                                   "@",
                                   "OscilloscopeRequested",
                                   "StepCompl",
                                   "Compl",
                                   "Graph",
                                   "MaxiText",
                                   "Control",
                                   "DisconnectRequested",
                                   "HB"
      };
      /****************************************************************
         in order to avoid any misbehaviour in case of changes in protocol
         we should track its semantic... many thing could happen:
                         1) remove the separators
                         2) move the parameters to the head of the string
      ************************************************************************/
      private const string delims = " ,";
      private string[] m_commands = { "StartSetupProc",
            "ExecStep",
            "GetCurrStep",
            "SetCurrStep", 
            "SetXRange",
            "HB" };
      /// <summary>
      /// Wire names of the procedures; LIGHTEQUALIZATION goes out as "LightEq" and INTERPIXEL as
      /// "InterPixelEq".
      /// </summary>
      private string[] m_procedures = {"Undefined",  
                                        "FullAutofocus",
                                        "InstAutofocus",
                                        "ReplAutofocus", 
                                        "ProdAutofocus",   
                                        "Parallelism",    
                                        "LightEq",      
                                        "NoiseTest",       
                                        "AfRepeatabilityTest",  
                                        "LightProfileTest",
                                        "InterPixelEq" };
      private string[] m_directions = {"next",
                                        "previous",
                                        "same",
                                        "stop" };
        public SapProtocolClass()
        {
        }

      /// <summary>
      /// Returns 0 when s is wrapped in parentheses and -1 otherwise; Decs is reset to Regular
      /// either way. For example, "(BI)" gives Bold|Italic, and "(I)" gives Italic.
      /// </summary>
      private int extractStringBlockDecorationSettings(string s, ref System.Drawing.FontStyle Decs)
      {
         //match ( at pos 0 and ) at pos Length-1
         Decs = System.Drawing.FontStyle.Regular;
         if ( (s[0] == '(') && (s[s.Length-1] == ')' ))
         {	
            // Bold is only recognised as the first character after '('; italic may be first or
            // second.
            Decs |=( (s[1] == 'B')?System.Drawing.FontStyle.Bold:0);
            if( s.Length > 2)
               Decs |=( (s[1] == 'I'|| s[2] == 'I')?System.Drawing.FontStyle.Italic:0);
            return 0;
         }
         else
            return -1;
      }

      /// <summary>
      /// G adds a degree Celsius unit and L adds millimetres, so "25" under G becomes "25°C"; D, T,
      /// N and any other letter leave the text unchanged.
      /// </summary>
      private string toUnitLocale( char what, string sTargetProvided)
      {
         switch ( what)
         {
            case 'D':
            case 'T':
            case 'N':
               return sTargetProvided;
            case 'G':
               return string.Format("{0}°C",sTargetProvided);
            case 'L':
               //return standardized Terminology
               return string.Format("{0}mm",sTargetProvided);
            default:
               return sTargetProvided;
         }
      }

      /// <summary>
      /// The string code is ignored and the text is returned as given.
      /// </summary>
      private string toLocale( int iStringcode, string sTargetProvided)
      {
         return sTargetProvided;
      }
      //Strips everything that is not a valid hex digit
      //It will clean the code
      private string ExtractHexDigits(string input)
      {
         // The pattern is tested against one character at a time, so it acts as a per-character
         // filter that keeps 0-9 and a-f/A-F.
         System.Text.RegularExpressions.Regex f_rx = new System.Text.RegularExpressions.Regex(@"[abcdefABCDEF\d]+", System.Text.RegularExpressions.RegexOptions.Compiled);

         string rValue = "";
         foreach (char c in input)
         {
            if (f_rx.IsMatch(c.ToString()))
            {
               rValue += c;
            }
         }

         return rValue;
      }

      private System.Drawing.Color HexStringToColor(string hexColor)
      {
         // Strip uneccessary cruft

         string hc = ExtractHexDigits(hexColor);
         // Exactly six hex digits are required, for example "#FF8000" becomes "FF8000"; a
         // three-digit form such as "F80" gives Color.Empty.
         if (hc.Length != 6)
         {
            return System.Drawing.Color.Empty;
         }

         string r = hc.Substring(0, 2);
         string g = hc.Substring(2, 2);
         string b = hc.Substring(4, 2);

         System.Drawing.Color rValue = System.Drawing.Color.Empty;
         try
         {
            int ri = int.Parse(r, System.Globalization.NumberStyles.HexNumber);
            int gi = int.Parse(g, System.Globalization.NumberStyles.HexNumber);
            int bi = int.Parse(b, System.Globalization.NumberStyles.HexNumber);
            // FromArgb with three components gives a fully opaque colour.
            rValue = System.Drawing.Color.FromArgb(ri, gi, bi);
         }
         catch
         {
            // Exception ocurred
            return System.Drawing.Color.Empty;
         }
         return rValue;
      }
      /// <summary>
      /// Returns false for an unknown leading letter, a missing '(', or settings not enclosed in
      /// parentheses. Example "G(B)(FF0000)25": the text is "25°C", fontSettings is "(B)(FF0000)",
      /// Decs is Bold, and col is parsed from "FF0000)" after the last '('.
      /// </summary>
      public bool ParseStringBlock(string sIn,ref string sJustText, ref System.Drawing.FontStyle Decs, ref System.Drawing.Color col)
      {
         // D (%s) RGB(%d) an optional value or not necessarily an integer
         // and integer
         //parenthesis at begin and end of the string
         // friendly string text with " in the middle
         int matchprevparen, matchendparen;
         int stringCode = 0;
         //find the font settings string ( )
         string fontSettings = null;

         matchprevparen	= sIn.IndexOf('(');
         matchendparen	= sIn.IndexOf(')');

         //Check the first character? can this be the
         //anchor to know the iFormat of the block?
         switch (sIn[0])
         {
            case 'D':
            case 'G':
            case 'L':
            case 'N':
            case 'T':
               // For unit blocks the text follows the last ')', so every parenthesised group comes
               // before it.
               matchendparen = sIn.LastIndexOf(')');
               sJustText = sIn.Substring(matchendparen+1,sIn.Length-(matchendparen+1));
               sJustText = toUnitLocale(sIn[0],sJustText);
               break;
            case 'S':
               // The digits between 'S' and the first '(' form the string code, so
               // "S12(B)\"Hello\"" gives code 12 and text "Hello".
               if( (matchprevparen>0) && (matchprevparen < sIn.Length))
                  stringCode = int.Parse(sIn.Substring(1,matchprevparen-1)); 

               // The text runs from after the first quote to one character short of the end,
               // dropping the closing quote; the settings end just before that quote.
               int matchquote	= sIn.IndexOf('"');
               sJustText = sIn.Substring(matchquote+1,sIn.Length-(matchquote+1)-1);
               matchendparen = matchquote-1;
               sJustText = toLocale(stringCode,sJustText);
               break;
            default:
               sJustText = string.Empty;
               return false;
         }

         //then I will obtain the rest after searching for quote char "
         //search for closing parenthesis...

         //Can't assume is between ( )
         if (matchprevparen == -1 || matchendparen < matchprevparen)
            return false;
         // Spans from the first '(' to matchendparen inclusive, so it may hold several groups,
         // such as a style group followed by a colour group.
         fontSettings = sIn.Substring(matchprevparen,matchendparen-matchprevparen+1);
         // matchprevparen is reused here to hold the 0 or -1 result.
         matchprevparen = extractStringBlockDecorationSettings(fontSettings,ref Decs);

         if ( matchprevparen == 0)
         { 
            // With a single group such as "(FF8000)", the last '(' is at 0; with a style group
            // before it, the colour group starts later.
            matchprevparen	= fontSettings.LastIndexOf('(');
            matchendparen	= fontSettings.LastIndexOf(')');
            // A bold tag is a hex letter too, so it is skipped: "(BFF8000)" is bold FF8000.
            if (matchprevparen == 0 && fontSettings[1] == 'B')
               matchprevparen++;
            // Takes from after the last '(' up to and including the last ')'; ExtractHexDigits
            // drops the ')' before the colour is parsed.
            col = HexStringToColor(fontSettings.Substring(matchprevparen+1,matchendparen-matchprevparen));
            // Returns true even when no colour could be parsed; col is then Color.Empty, as for
            // "S12(B)\"Hello\"".
            return true;
         }
         else
            return false;
      }

      /// <summary>
      /// Trims spaces and commas from both ends and sets token to the text before the first comma.
      /// It returns the rest starting at that comma, which the next call trims away. For example,
      /// "KO, failed" gives token "KO" and returns ", failed"; with no comma the whole string is
      /// the token and an empty string is returned.
      /// </summary>
      public string GetNextToken(ref string token, string pRxMsg)
      {
         int pos;
         pRxMsg = pRxMsg.Trim(delims.ToCharArray());
         pos = pRxMsg.IndexOf(',');
         if(pos != -1)
         {
            token = pRxMsg.Substring(0,pos);
            if(pos != pRxMsg.Length)
               return pRxMsg.Substring(pos,pRxMsg.Length -pos);
         }
         else if(pRxMsg.Length > 0)
            token = pRxMsg;
         else
            token = string.Empty;
         return string.Empty;
      }
      /// <summary>
      /// For "StepCompl,3", respTp becomes STEPCOMPL and ",3" is returned; an unmatched or empty
      /// first token leaves UNK.
      /// </summary>
      public string GetSetupRespType( ref RespType respTp, string sIn)
      {
         
         respTp = RespType.UNK;
         string StrResp = null;
         string ResMsg  = GetNextToken(ref StrResp,sIn);
            
            //There was a response available
            if( StrResp != null)
            { 
               for(RespType i=RespType.OK;i <= RespType.LAST;i++)
               {
                  if(string.Compare(StrResp.ToLower(),m_responses[ (int)i].ToLower()) == 0)
                  {
                     respTp = i;
                     break;
                  }
               }
            }
            return ResMsg;
      }

      /// <summary>
      /// Parses "window=N" with a case-insensitive key, so " window=3," gives 3. Spaces around '=',
      /// a missing or non-numeric value, or null input all end in -1, because the exceptions are
      /// SystemExceptions and are caught.
      /// </summary>
      public int GetFormIndex(string sIn)
      {
         char[] delims = new char[] {',',' '};

         try
         {
            sIn		= sIn.Trim(delims);
            var vars	= sIn.Split(new[] {'='});
            if(string.Compare(vars[0].ToLower(),"window") == 0)
               return int.Parse((vars[1]));
         }
         catch(System.SystemException)
         {
         }
         return -1;
      }

      public string GetControlName(ref string controlName, string sIn)
      {
         return GetNextToken(ref controlName,sIn);
      }
      /// <summary>
      /// Always returns 0, whether or not a handler received the message.
      /// </summary>
      public int SendData(string sMsg )
      {
          if(OnDataOutAvailable != null)
            OnDataOutAvailable(sMsg);
         return 0;
      }
      /// <summary>
      /// Only four procedures have display names; every other value, UNDEFPROC included, gets the
      /// fallback.
      /// </summary>
      public static string SetupProcedureName(ProcType pr)
      {
         //see ProcType above

         switch(pr)
         {
            case ProcType.FULLAUTOFOCUS:
               return "FULL AUTOFOCUS Procedure";
            case ProcType.INSTAUTOFOCUS:
               return "STANDARD AUTOFOCUS Procedure";
            case ProcType.PARALLELISM:
               return "CAMERA PARALLELISM Check";
            case ProcType.LIGHTEQUALIZATION:
               return "LIGHT PROFILE Equalization";
            default:
               return "NAME NOT DEFINED";
         }
      }
      /// <summary>
      /// Full and Inst autofocus send two parameters, e.g. "StartSetupProc,FullAutofocus,5,7";
      /// Parallelism and the test procedures send none. UNDEFPROC reaches the default case and
      /// throws.
      /// </summary>
      public int StartSetupProc(ProcType proc,int iPar1, int iPar2, int iPar3, int iPar4)
      {
         switch(proc)
         {
         case ProcType.FULLAUTOFOCUS:
         case ProcType.INSTAUTOFOCUS:
            SendData(string.Format("{0},{1},{2},{3}",m_commands[(int)CmdType.STARTSETUPPROC],m_procedures[(int)proc],iPar1.ToString(),iPar2.ToString()));
            break;
         case ProcType.LIGHTEQUALIZATION:
            // Packs the four parameters into one number; with each parameter 0 or 1 this is a
            // 4-bit mask, so (1,0,1,1) gives 13.
            SendData(string.Format("{0},{1},{2}",m_commands[(int)CmdType.STARTSETUPPROC],m_procedures[(int)proc],(iPar1 + 2*iPar2 + 4*iPar3 + 8*iPar4).ToString()));
            break;
         case ProcType.PARALLELISM:
            SendData(string.Format("{0},{1}",m_commands[(int)CmdType.STARTSETUPPROC],m_procedures[(int)proc]));
            break;
         case ProcType.REPLAUTOFOCUS:
         case ProcType.PRODAUTOFOCUS:
         case ProcType.NOISETEST:
         case ProcType.AFREPEATABILITYTEST:
         case ProcType.LIGHTPROFILETEST:
         case ProcType.INTERPIXEL:
            SendData(string.Format("{0},{1}",m_commands[(int)CmdType.STARTSETUPPROC],m_procedures[(int)proc]));
            break;
         default:
            throw new CProtocolException(proc);
         }
         return 0;
      }
      public int ExecStep()
      {
         // A second call returns -1 without sending until bStepCmdWasSent is set back to false
         // from outside this class.
         if(!bStepCmdWasSent)
         {
            SendData(m_commands[(int)CmdType.EXECSTEP]);
            bStepCmdWasSent = true;
            return 0;
         }
         else
            return -1;
      }

      public int GetCurrStep()
      {
         SendData(m_commands[(int)CmdType.GETCURRSTEP]);
         return 0;
      }

	   public int SetCurrStep(Direction dir,int iSkipSteps)
      {
         if(!bStepCmdWasSent)
         {
            // sDir is only used in the exception text; the message itself uses the array entry
            // directly.
            string sDir = m_directions[(int)dir].ToLower();
            if( iSkipSteps < 0)
               throw new CProtocolException(string.Format("SetCurrStep, {0}, {1} NOT ALLOWED",sDir,iSkipSteps));

            // Unlike the other commands, this one separates fields with ", ", e.g. "SetCurrStep,
            // previous, 2". A negative count throws before the flag is set.
            SendData(string.Format("{0}, {1}, {2}",m_commands[(int)CmdType.SETCURRSTEP], m_directions[(int)dir],iSkipSteps.ToString()));
            bStepCmdWasSent = true;
            return 0;
         }
         else
            return -1;
      }
      public void SendHeartBeat()
      {
         SendData(m_commands[(int)CmdType.HEARTBEAT]);
      }
      public int SetXRange (int iX1, int iX2)
      {
         // Sends the two range ends as integers, e.g. "SetXRange,10,200".
         SendData(string.Format("{0},{1},{2}",m_commands[(int)CmdType.SETXRANGE],iX1.ToString(),iX2.ToString()));
         return 0;
      }
    }
}

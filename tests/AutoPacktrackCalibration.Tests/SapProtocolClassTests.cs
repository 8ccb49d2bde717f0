/*
 * Exercises the protocol class with no device connected. OnDataOutAvailable is swapped for a
 * recorder so each command builder's output string can be compared, and the reply, token and
 * text-block parsers get literal strings. The tests pin down the wire format and the parsers'
 * results on unusual input. They also pin the rule that a pending step command blocks further
 * step, skip and cancel commands until bStepCmdWasSent is cleared.
 */
using System.Collections.Generic;
using System.Drawing;
using AutoPacktrackCalibration;
using Xunit;

namespace AutoPacktrackCalibration.Tests
{
    public class SapProtocolClassTests
    {
        /// <summary>
        /// Every string the class would send is added to the list in call order instead of going
        /// onto a connection.
        /// </summary>
        static SapProtocolClass Recording(List<string> sent)
        {
            SapProtocolClass p = new SapProtocolClass();
            p.OnDataOutAvailable = s => sent.Add(s);
            return p;
        }

        [Fact]
        public void CommandsAreBuiltInTheWireFormat()
        {
            List<string> sent = new List<string>();
            SapProtocolClass p = Recording(sent);
            p.StartCalibration(1, 2, 3, 4, 5, 6, 7);
            p.GetCurrStep();
            p.SetXRange(10, 4095);
            p.SendHeartBeat();
            // ExecStep, SetCurrStep and Cancel set bStepCmdWasSent. Clearing it after each one
            // lets the next step command through.
            p.ExecStep(); p.bStepCmdWasSent = false;
            p.SetCurrStep(SapProtocolClass.Direction.prev, 2); p.bStepCmdWasSent = false;
            p.Cancel(); p.bStepCmdWasSent = false;
            p.StopProc();
            // SetCurrStep puts a space after each comma, unlike the other commands, and
            // Direction.prev goes out as "previous".
            Assert.Equal(new[] { "StartProc,Calibration,1,2,3,4,5,6,7", "GetCurrStep", "SetXRange,10,4095", "HB",
                "ExecStep", "SetCurrStep, previous, 2", "Cancel", "StopProc" }, sent);
        }

        [Fact]
        public void PendingStepCommandRefusesStepSkipAndCancelButNotStopOrQueries()
        {
            List<string> sent = new List<string>();
            SapProtocolClass p = Recording(sent);
            // A return of 0 means the command was sent; -1 means it was refused because a step
            // command is still pending.
            Assert.Equal(0, p.ExecStep());
            Assert.True(p.bStepCmdWasSent);
            Assert.Equal(-1, p.ExecStep());
            Assert.Equal(-1, p.SetCurrStep(SapProtocolClass.Direction.next, 1));
            Assert.Equal(-1, p.SetCurrStep(SapProtocolClass.Direction.next, -1));   // no throw while pending
            Assert.Equal(-1, p.Cancel());
            p.GetCurrStep();
            p.SendHeartBeat();
            // StopProc, GetCurrStep and heartbeats still go out while a step is pending, and they
            // leave the flag set.
            Assert.Equal(0, p.StopProc());
            Assert.Equal(new[] { "ExecStep", "GetCurrStep", "HB", "StopProc" }, sent);
            Assert.True(p.bStepCmdWasSent);

            p.bStepCmdWasSent = false;      // what an OK/KO reply does
            // With nothing pending, a step count of -1 throws, and the flag stays clear because
            // nothing was sent.
            Assert.Throws<SapProtocolClass.CProtocolException>(() => p.SetCurrStep(SapProtocolClass.Direction.next, -1));
            Assert.False(p.bStepCmdWasSent);
            Assert.Equal(0, p.ExecStep());
        }

        /// <summary>
        /// Matching ignores case and leading spaces ("ko", " MAXITEXT"), and "Compl" alone gives
        /// PHASECOMPL while "StepCompl" gives STEPCOMPL. The recognised keyword is removed and the
        /// rest is returned with its leading comma. An unknown keyword such as Hello gives UNK and
        /// is removed too.
        /// </summary>
        [Theory]
        [InlineData("OK", SapProtocolClass.RespType.OK, "")]
        [InlineData("ko,S1(B)\"no\"", SapProtocolClass.RespType.KO, ",S1(B)\"no\"")]
        [InlineData("Print,S0(B)\"a\",D(I)5", SapProtocolClass.RespType.PRINT, ",S0(B)\"a\",D(I)5")]
        [InlineData("CurrStep,CAL,2,5", SapProtocolClass.RespType.CURRSTEP, ",CAL,2,5")]
        [InlineData("@", SapProtocolClass.RespType.AT, "")]
        [InlineData("OscilloscopeRequested,1,2", SapProtocolClass.RespType.OSCREQ, ",1,2")]
        [InlineData("StepCompl,40", SapProtocolClass.RespType.STEPCOMPL, ",40")]
        [InlineData("Compl,40", SapProtocolClass.RespType.PHASECOMPL, ",40")]
        [InlineData("Graph,1,t,2.5", SapProtocolClass.RespType.GRAPH, ",1,t,2.5")]
        [InlineData(" MAXITEXT,Big,small", SapProtocolClass.RespType.MAXITXT, ",Big,small")]
        [InlineData("Control,form,window=1", SapProtocolClass.RespType.CONTROL, ",form,window=1")]
        [InlineData("DisconnectRequested", SapProtocolClass.RespType.DISCREQ, "")]
        [InlineData("HB", SapProtocolClass.RespType.HEARTBEAT, "")]
        [InlineData("Hello,1", SapProtocolClass.RespType.UNK, ",1")]
        [InlineData("", SapProtocolClass.RespType.UNK, "")]
        public void RepliesAreRecognisedAndTheRestIsHandedOn(string reply, SapProtocolClass.RespType expected, string rest)
        {
            // r starts as OK, so the UNK cases show that the method writes it.
            SapProtocolClass.RespType r = SapProtocolClass.RespType.OK;
            Assert.Equal(rest, new SapProtocolClass().GetSetupRespType(ref r, reply));
            Assert.Equal(expected, r);
        }

        [Fact]
        public void TokensControlNamesAndFormIndexes()
        {
            SapProtocolClass p = new SapProtocolClass();
            string tok = null;
            // Leading spaces and the comma are skipped and the token ends at the next comma. The
            // remainder keeps that comma, and the last token leaves an empty remainder.
            string rest = p.GetNextToken(ref tok, " ,Button41, text=S0()\"Cancel\",enabled=true");
            Assert.Equal("Button41", tok);
            rest = p.GetNextToken(ref tok, rest);
            Assert.Equal("text=S0()\"Cancel\"", tok);
            Assert.Equal("", p.GetNextToken(ref tok, rest));
            Assert.Equal("enabled=true", tok);
            // A string of separators only gives an empty token and an empty remainder.
            Assert.Equal("", p.GetNextToken(ref tok, " , "));
            Assert.Equal("", tok);

            string name = null;
            // The first token becomes the name, and the rest is returned with its leading comma.
            Assert.Equal(",window=1", p.GetControlName(ref name, ",form,window=1"));
            Assert.Equal("form", name);
            // A "window=" key, matched in any case after a comma or space, must be followed by an
            // integer. Any other key, a value that is not a number, or a missing "=" gives -1.
            Assert.Equal(1, p.GetFormIndex(",window=1"));
            Assert.Equal(3, p.GetFormIndex(" Window=3"));
            Assert.Equal(-1, p.GetFormIndex("form=1"));
            Assert.Equal(-1, p.GetFormIndex("window=x"));
            Assert.Equal(-1, p.GetFormIndex("window"));
        }

        [Fact]
        public void TextBlocksGiveTextStyleAndColour()
        {
            SapProtocolClass p = new SapProtocolClass();
            string text = null;
            FontStyle st = FontStyle.Regular;
            Color col = Color.Empty;

            // A block is a type letter, an optional number, a group of settings in parentheses,
            // then the value. Here B sets bold and RGB(FF8000) gives FF, 80, 00, that is 255, 128,
            // 0.
            Assert.True(p.ParseStringBlock("S12(BRGB(FF8000))\"Belt speed\"", ref text, ref st, ref col));
            Assert.Equal("Belt speed", text);
            Assert.Equal(FontStyle.Bold, st);
            Assert.Equal(Color.FromArgb(255, 128, 0), col);

            // The bold tag is a hex letter, yet not a digit of the colour that follows it.
            Assert.True(p.ParseStringBlock("S0(BFF8000)\"Belt speed\"", ref text, ref st, ref col));
            Assert.Equal(FontStyle.Bold, st);
            Assert.Equal(Color.FromArgb(255, 128, 0), col);

            // L adds "mm" and G adds "°C". Styles combine, so BI gives bold and italic. The colour
            // goes back to Empty instead of keeping the last call's orange.
            Assert.True(p.ParseStringBlock("L(BI)1250", ref text, ref st, ref col));
            Assert.Equal("1250mm", text);
            Assert.Equal(FontStyle.Bold | FontStyle.Italic, st);
            Assert.Equal(Color.Empty, col);

            Assert.True(p.ParseStringBlock("G(I)41", ref text, ref st, ref col));
            Assert.Equal("41°C", text);
            Assert.Equal(FontStyle.Italic, st);

            // N passes its number through with no unit.
            Assert.True(p.ParseStringBlock("N(RGB(12345))7", ref text, ref st, ref col));
            Assert.Equal("7", text);
            Assert.Equal(Color.Empty, col);     // five digits are no colour

            // An unknown type letter fails and clears the text.
            Assert.False(p.ParseStringBlock("X(B)\"what\"", ref text, ref st, ref col));
            Assert.Equal("", text);
            Assert.False(p.ParseStringBlock("L1250", ref text, ref st, ref col));   // no settings group
        }
    }
}

/*
 * Exercises the add-on's SAP text protocol class on its own, with no device attached. Every
 * outgoing command is caught through OnDataOutAvailable into a list, so each test can compare the
 * exact strings sent. Parsing methods are called directly with reply and text-block strings, and
 * their return values and ref results are checked. Several cases pin down edge behaviour:
 * case-insensitive matches, skipped empty fields, a -1 for an unreadable window index, and
 * exceptions thrown rather than a false result for some malformed blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Xunit;
using P = NVSSetup.SapProtocolClass;

namespace NVSSetup.Tests
{
    /// <summary>The SAP text protocol of the add-on: commands it builds, replies and text blocks it parses.</summary>
    public class SapProtocolTests
    {
        /// <summary>
        /// xUnit creates a new instance of this class for each test, so protocol and sent start
        /// fresh every time and no command or step flag carries over between facts.
        /// </summary>
        readonly P protocol = new P();
        readonly List<string> sent = new List<string>();

        public SapProtocolTests()
        {
            // The output delegate is the only place commands are seen here; each command that goes
            // out appends exactly the string handed to it.
            protocol.OnDataOutAvailable = sent.Add;
        }

        [Fact]
        public void Commands_AreBuiltWithEachProceduresParameters()
        {
            // The four trailing arguments are used differently per procedure, as the expected list
            // shows: both autofocus kinds send two of them (1,0 and 0,1), light equalization sends
            // "13", and parallelism and inter-pixel send none.
            protocol.StartSetupProc(P.ProcType.FULLAUTOFOCUS, 1, 0, 1, 1);
            protocol.StartSetupProc(P.ProcType.INSTAUTOFOCUS, 0, 1, 0, 0);
            protocol.StartSetupProc(P.ProcType.LIGHTEQUALIZATION, 1, 0, 1, 1);
            protocol.StartSetupProc(P.ProcType.PARALLELISM, 1, 1, 1, 1);
            protocol.StartSetupProc(P.ProcType.INTERPIXEL, 1, 1, 1, 1);
            protocol.GetCurrStep();
            protocol.SetXRange(300, 3500);
            protocol.SendHeartBeat();
            // Assert.Equal on sequences compares element by element, so the commands must go out
            // in call order with nothing extra; a missing or doubled send fails here.
            Assert.Equal(new[]
            {
                "StartSetupProc,FullAutofocus,1,0", "StartSetupProc,InstAutofocus,0,1", "StartSetupProc,LightEq,13",
                "StartSetupProc,Parallelism", "StartSetupProc,InterPixelEq", "GetCurrStep", "SetXRange,300,3500", "HB",
            }, sent);
        }

        [Fact]
        public void UndefinedProcedure_IsRefused()
        {
            // The undefined procedure throws before anything reaches the output delegate, which
            // the empty sent list then confirms.
            Assert.Throws<P.CProtocolException>(() => protocol.StartSetupProc(P.ProcType.UNDEFPROC, 1, 1, 1, 1));
            Assert.Empty(sent);
        }

        [Fact]
        public void StepCommands_OnlyOneOutstandingUntilAReplyClearsIt()
        {
            // The first ExecStep returns 0 and marks a step command as outstanding; while that
            // mark stands, a second ExecStep and a SetCurrStep both return -1 and send nothing.
            Assert.Equal(0, protocol.ExecStep());
            Assert.Equal(-1, protocol.ExecStep());
            Assert.Equal(-1, protocol.SetCurrStep(P.Direction.next, 1));
            // Clearing bStepCmdWasSent by hand plays the part of the reply that would clear it, so
            // the next step command may be sent.
            protocol.bStepCmdWasSent = false;
            Assert.Equal(0, protocol.SetCurrStep(P.Direction.prev, 1));
            protocol.bStepCmdWasSent = false;
            protocol.SetCurrStep(P.Direction.same, 0);
            protocol.bStepCmdWasSent = false;
            protocol.SetCurrStep(P.Direction.stop, 0);
            protocol.bStepCmdWasSent = false;
            // The flag was cleared just before, so this throw comes from the negative step count;
            // the sent list shows nothing went out for it.
            Assert.Throws<P.CProtocolException>(() => protocol.SetCurrStep(P.Direction.next, -1));
            // The wire words differ from the enum names (prev is sent as "previous"), and
            // SetCurrStep puts a space after each comma, unlike StartSetupProc.
            Assert.Equal(new[] { "ExecStep", "SetCurrStep, previous, 1", "SetCurrStep, same, 0", "SetCurrStep, stop, 0" }, sent);
        }

        /// <summary>
        /// The cases show that "ko" in lower case still gives KO, that short first fields map to
        /// kinds ("Compl" to PHASECOMPL, "@" to AT), and that an unknown or empty first field gives
        /// UNK while the rest is still returned.
        /// </summary>
        [Theory]
        [InlineData("OK", P.RespType.OK, "")]
        [InlineData("ko,S0()\"refused\"", P.RespType.KO, ",S0()\"refused\"")]
        [InlineData("Print,S0()\"a\",L()3", P.RespType.PRINT, ",S0()\"a\",L()3")]
        [InlineData("CurrStep,FullAutofocus,1,4", P.RespType.CURRSTEP, ",FullAutofocus,1,4")]
        [InlineData("@", P.RespType.AT, "")]
        [InlineData("OscilloscopeRequested,200,3800,P=1", P.RespType.OSCREQ, ",200,3800,P=1")]
        [InlineData("StepCompl,50", P.RespType.STEPCOMPL, ",50")]
        [InlineData("Compl,25", P.RespType.PHASECOMPL, ",25")]
        [InlineData("Graph,1,Af,1.5,2", P.RespType.GRAPH, ",1,Af,1.5,2")]
        [InlineData("MaxiText,812,Focus", P.RespType.MAXITXT, ",812,Focus")]
        [InlineData("CONTROL,form,window=1", P.RespType.CONTROL, ",form,window=1")]
        [InlineData("DisconnectRequested", P.RespType.DISCREQ, "")]
        [InlineData("HB", P.RespType.HEARTBEAT, "")]
        [InlineData("Bogus,1", P.RespType.UNK, ",1")]
        [InlineData("", P.RespType.UNK, "")]
        public void Replies_AreRecognisedByTheirFirstField(string reply, P.RespType kind, string rest)
        {
            // found starts as OK so every other expected kind proves the method overwrote it; the
            // return value is the reply minus its first field, keeping the leading comma, e.g.
            // "StepCompl,50" returns ",50".
            P.RespType found = P.RespType.OK;
            Assert.Equal(rest, protocol.GetSetupRespType(ref found, reply));
            Assert.Equal(kind, found);
        }

        [Fact]
        public void Fields_AreWalkedOneByOne()
        {
            // The input has a leading and a trailing space and an empty field between b and c; the
            // expected tokens show spaces are trimmed, the empty field is skipped, and an empty
            // token marks the end.
            string token = null, rest = " Print,a,b,,c ";
            var tokens = new List<string>();
            // A do-while is needed because a token is known only after the first call; the closing
            // empty token is also added, hence the trailing "" in the expected list.
            do
            {
                rest = protocol.GetNextToken(ref token, rest);
                tokens.Add(token);
            } while (token != string.Empty);
            Assert.Equal(new[] { "Print", "a", "b", "c", "" }, tokens);
        }

        /// <summary>
        /// The key matches regardless of case and of a leading comma or trailing space (",Window=0
        /// " gives 0); another key, a non-numeric value or a missing '=' each give -1.
        /// </summary>
        [Theory]
        [InlineData("window=1", 1)]
        [InlineData(",Window=0 ", 0)]
        [InlineData("win=1", -1)]
        [InlineData("window=x", -1)]
        [InlineData("window", -1)]
        public void FormIndex_ComesFromWindowAssignment(string pars, int index)
        {
            Assert.Equal(index, protocol.GetFormIndex(pars));
        }

        [Theory]
        [InlineData("S65(BRGB(ff0000))\"MAT table is empty\"", "MAT table is empty", FontStyle.Bold, "ff0000")]
        [InlineData("S0()\"Next>\"", "Next>", FontStyle.Regular, null)]
        [InlineData("S0(I)\"a,b\"", "a,b", FontStyle.Italic, null)]
        [InlineData("S0(RGB(0000ff))\"x\"", "x", FontStyle.Regular, "0000ff")]
        [InlineData("S0(BRGB(fff))\"short colour\"", "short colour", FontStyle.Bold, null)]
        [InlineData("S0(B)RGB(ff0000)\"two groups\"", "two groups", FontStyle.Bold, "ff0000")]
        [InlineData("S0(BFF8000)\"bold colour\"", "bold colour", FontStyle.Bold, "ff8000")]
        [InlineData("L(I)RGB(0000ff)812", "812mm", FontStyle.Italic, "0000ff")]
        [InlineData("L(B)812", "812mm", FontStyle.Bold, null)]
        [InlineData("G()41", "41°C", FontStyle.Regular, null)]
        [InlineData("D(IRGB(00ff00))7", "7", FontStyle.Italic, "00ff00")]
        [InlineData("N()3", "3", FontStyle.Regular, null)]
        [InlineData("T(BI)ok", "ok", FontStyle.Bold | FontStyle.Italic, null)]
        public void TextBlocks_GiveTextStyleAndColour(string block, string text, FontStyle style, string rgb)
        {
            string got = null;
            FontStyle gotStyle = FontStyle.Regular;
            Color colour = Color.Empty;
            Assert.True(protocol.ParseStringBlock(block, ref got, ref gotStyle, ref colour));
            Assert.Equal(text, got);
            Assert.Equal(style, gotStyle);
            // The expected colour is the hex value with alpha forced to 255, e.g. "ff0000" becomes
            // 0xFFFF0000, opaque red; no colour in the block must leave Color.Empty.
            Assert.Equal(rgb == null ? Color.Empty : Color.FromArgb(Convert.ToInt32(rgb, 16) | unchecked((int)0xff000000)), colour);
        }

        [Fact]
        public void BadTextBlocks_AreRefusedOrThrow()
        {
            string text = null;
            FontStyle style = FontStyle.Regular;
            Color colour = Color.Empty;
            // An unknown type letter gives false and still resets the text to empty.
            Assert.False(protocol.ParseStringBlock("X()1", ref text, ref style, ref colour));
            Assert.Equal(string.Empty, text);
            // A block with no type letter, no parenthesised settings, or a bare value without
            // settings is refused with false rather than an exception.
            Assert.False(protocol.ParseStringBlock("(B)x", ref text, ref style, ref colour));
            Assert.False(protocol.ParseStringBlock("S\"no settings\"", ref text, ref style, ref colour));
            Assert.False(protocol.ParseStringBlock("L812", ref text, ref style, ref colour));
            // A non-numeric number after S throws FormatException and an empty block throws
            // IndexOutOfRangeException, so a caller must keep such input away or catch these
            // instead of relying on a false result.
            Assert.Throws<FormatException>(() => protocol.ParseStringBlock("Sxx()\"t\"", ref text, ref style, ref colour));
            Assert.Throws<IndexOutOfRangeException>(() => protocol.ParseStringBlock("", ref text, ref style, ref colour));
        }
    }
}

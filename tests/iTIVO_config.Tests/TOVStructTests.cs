/*
 * Feeds command lines from memory to one TOVStruct, then checks the parsed fields, the applied and
 * rejected counts, and what generate_config_cmdlines writes back. Load joins lines with CRLF,
 * encodes them as ASCII and returns LoadConfig's applied count. Lines regenerates the output and
 * returns config_sb. xUnit builds a new instance for each test, so each test starts from a fresh
 * struct.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using tov_vista;
using Xunit;

namespace iTIVO_config.Tests
{
    /// <summary>
    /// The rules that loading and writing the command lines rest on.
    /// </summary>
    public class TOVStructTests
    {
        readonly TOVStruct tov = new TOVStruct();

        int Load(params string[] lines)
        {
            byte[] data = Encoding.ASCII.GetBytes(string.Join("\r\n", lines));
            return tov.LoadConfig(new StreamReader(new MemoryStream(data)));
        }

        string Lines()
        {
            tov.generate_config_cmdlines();
            return tov.config_sb.ToString();
        }

        [Fact]
        public void LoadCountsAppliedAndRejectedLines()
        {
            int count = Load(
                "// 1.Display Offset",
                "aa55 02 02 01 02",
                "AA55 02 02 ZZ 03",
                "AA55 A1 00",
                "AA55 11 09 0A 28",
                "Total Config Lines: 5");
            // Only the lowercase display-offset line applies, setting xoff to 1, which shows the
            // prefix is matched regardless of case.
            Assert.Equal(1, count);
            Assert.Equal(2, tov.loadcfg_error_count);
            Assert.Equal(1, tov.DisplayControl.xoff);

            // A second load resets loadcfg_error_count to 0, so the count covers one load only.
            Assert.Equal(1, Load("AA55 04 01 00"));
            Assert.Equal(0, tov.loadcfg_error_count);
        }

        [Fact]
        public void StrayQuoteSkipsOnlyItsLine()
        {
            // The quote inside the comment is ignored, and only the line with an unclosed string
            // is rejected; the lines around it still apply.
            int count = Load(
                "// a \"comment",
                "AA55 12 18 \"open",
                "AA55 12 18 \"MY SHOP 1\"",
                "AA55 02 02 05 06");
            Assert.Equal(2, count);
            Assert.Equal(1, tov.loadcfg_error_count);
            Assert.Equal("MY SHOP 1", tov.TOVInfo.StartupString);
            Assert.Equal(5, tov.DisplayControl.xoff);
        }

        [Fact]
        public void ExceptionSlotsKeepTheirBcdAmounts()
        {
            // Command 27 fills slot index 7 and 2F fills index 15; the four bytes before the
            // string are BCD, so 00 00 12 34 gives 12.34.
            Load("AA55 27 13 01 01 04 00 00 12 34 \"NO-SALE\"", "AA55 2F 13 00 00 00 01 23 45 67 \"\"");
            Assert.Equal(12.34, tov.fExceptionValue[7], 2);
            Assert.Equal(12345.67, tov.fExceptionValue[15], 2);
            Assert.False(tov.Exception[15].Enable);
            Assert.Contains("AA55 27 13 01 01 04 00 00 12 34 \"NO-SALE\"", Lines());
        }

        [Fact]
        public void HeadersNumberEveryWrittenLine()
        {
            // Collects every "// N." header; they must run 1 to 34 with no gap or repeat.
            int[] numbers = Regex.Matches(Lines(), @"^// (\d+)\.", RegexOptions.Multiline)
                .Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
            Assert.Equal(Enumerable.Range(1, 34), numbers);
        }

        [Fact]
        public void Com1AndCom2ByteLayouts()
        {
            Load("AA55 50 02 22 01", "AA55 60 02 13 00");
            Assert.Equal(TOVStruct.POSCom1_Struct.BaudEnum.bps9600, tov.POSCom1.Baud);
            Assert.Equal(TOVStruct.POSCom1_Struct.ParityEnum.OddEven, tov.POSCom1.Parity);
            Assert.Equal(TOVStruct.POSCom1_Struct.DataBitsEnum.bit7, tov.POSCom1.DataBits);
            Assert.Equal(TOVStruct.POSCom1_Struct.SWFlowControlEnum.XOnXOff, tov.POSCom1.SWFlowControl);
            Assert.Equal(TOVStruct.ProgCom2_Struct.BaudEnum.bps14400, tov.ProgCom2.Baud);
            Assert.Equal(TOVStruct.ProgCom2_Struct.ParityEnum.OddEven, tov.ProgCom2.Parity);
            Assert.Equal(TOVStruct.ProgCom2_Struct.SWFlowControlEnum.None, tov.ProgCom2.SWFlowControl);
            string text = Lines();
            // Both port lines are written back unchanged apart from the FF terminator.
            Assert.Contains("AA55 50 02 22 01 FF", text);
            Assert.Contains("AA55 60 02 13 00 FF", text);

            // A line-control nibble of 1 is auto-baud, written back as baud nibble 2.
            Load("AA55 50 02 17 10");
            Assert.Equal(TOVStruct.POSCom1_Struct.BaudEnum.bps9600_auto, tov.POSCom1.Baud);
            Assert.Equal(TOVStruct.POSCom1_Struct.DataBitsEnum.bit8, tov.POSCom1.DataBits);
            Assert.Contains("AA55 50 02 12 10 FF", Lines());
        }

        [Theory]
        [InlineData("00", 0, "00")]
        [InlineData("14", 5, "10")]
        [InlineData("C8", 7, "40")]
        public void BuzzerVolumeSteps(string raw, int index, string written)
        {
            // Raw 00, 14 and C8 map to indexes 0, 5 and 7, which are written back as 00, 10 and
            // 40.
            Load("AA55 70 01 " + raw);
            Assert.Equal(index, tov.TOVInfo.BuzzerVolumeIndex);
            Assert.Contains("AA55 70 01 " + written + " FF", Lines());
        }
    }
}

/*
 * Drives MainForm end to end with temp files and the bundled default config, and checks what the
 * user sees: the text box, the exception rows, the status label and the button images. Controls
 * are found by their designer names through form.Controls. LoadConfigFile and SaveConfigFile are
 * called directly, bypassing the dialogs. The reload and icon checks confirm that saved files load
 * back and that every bundled image has its expected square size.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using iTIVO_config.Properties;
using tov_vista;
using Xunit;

// The forms and TOVStruct share datafiles\tmp_download_n_saveconfig.txt, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace iTIVO_config.Tests
{
    /// <summary>
    /// What the program does, one test each, through MainForm and TOVStruct as the program joins
    /// them. The tests run in the build output folder, where datafiles\cfg_default.txt is copied.
    /// </summary>
    public class ProgramTests
    {
        /// <summary>
        /// Lines are joined with CRLF and no trailing newline, the same form the loader reads
        /// elsewhere.
        /// </summary>
        static string TempFile(params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, string.Join("\r\n", lines));
            return path;
        }

        [Fact]
        public void StartShowsDefaultConfig()
        {
            // Checks first that the default file itself yields 34 applied lines, so a failure
            // below points at the form and not at the file.
            Assert.Equal(34, new TOVStruct().LoadConfigFile(Path.Combine("datafiles", "cfg_default.txt")));
            using (MainForm form = new MainForm())
            {
                // A fresh form's text equals the default file after format_crlf, showing that the
                // starting values regenerate to that file exactly.
                Assert.Equal(Utils.format_crlf(File.ReadAllText(Path.Combine("datafiles", "cfg_default.txt"))),
                    form.Controls["textBoxConfig"].Text);
                ListView list = (ListView)form.Controls["listViewExceptions"];
                Assert.Equal(16, list.Items.Count);
                // Slot 1 is enabled with "VOID" and slot 16 is disabled with "Thank You"; both
                // start at 0.00.
                Assert.Equal(new[] { "1", "Yes", "VOID", "0.00" }, Row(list, 0));
                Assert.Equal(new[] { "16", "No", "Thank You", "0.00" }, Row(list, 15));
            }
        }

        static string[] Row(ListView list, int index)
        {
            string[] row = new string[4];
            for (int i = 0; i < 4; i++)
                row[i] = list.Items[index].SubItems[i].Text;
            return row;
        }

        [Fact]
        public void LoadConfigAppliesFileAndReportsCounts()
        {
            // Five lines give 2 applied and 1 rejected, so not every line counts toward either
            // total.
            string path = TempFile(
                "// 1.Display Offset",
                "AA55 02 02 20 40",
                "AA55 20 13 01 01 04 01 23 45 67 \"VOID\"",
                "AA55 A1 00",
                "AA55 02 02 2G 40");
            using (MainForm form = new MainForm())
            {
                form.LoadConfigFile(path);
                Assert.Equal("2 config lines loaded, 1 rejected", form.Controls["labelStatus"].Text);
                // Written lines carry a trailing FF that the input line lacked.
                Assert.Contains("AA55 02 02 20 40 FF", form.Controls["textBoxConfig"].Text);
                // Exception 1's BCD bytes 01 23 45 67 become 12345.67 in the Value column.
                Assert.Equal("12345.67", ((ListView)form.Controls["listViewExceptions"]).Items[0].SubItems[3].Text);

                // A missing path reaches the -1 branch, which puts the full path in the status
                // text.
                form.LoadConfigFile(path + ".missing");
                Assert.Equal("Config file not found: " + path + ".missing", form.Controls["labelStatus"].Text);
            }
        }

        [Fact]
        public void SaveConfigWritesFileThatLoadsBack()
        {
            string changed = TempFile("AA55 02 02 20 40", "AA55 60 02 13 00", "AA55 2F 13 01 01 02 00 01 50 00 \"THANKS\"");
            string saved = Path.GetTempFileName();
            using (MainForm form = new MainForm())
            {
                form.LoadConfigFile(changed);
                form.SaveConfigFile(saved);
                string text = File.ReadAllText(saved);
                // The saved file matches config_sb exactly, so the copied temp file comes from the
                // same generation.
                Assert.Equal(form.tov.config_sb.ToString(), text);
                Assert.EndsWith("Total Config Lines: 34", text);

                TOVStruct loaded = new TOVStruct();
                // Reloading the saved file gives all 34 lines and regenerates identical text; slot
                // 16's bytes 00 01 50 00 read back as 150.00.
                Assert.Equal(34, loaded.LoadConfigFile(saved));
                loaded.generate_config_cmdlines();
                Assert.Equal(text, loaded.config_sb.ToString());
                Assert.Equal(150.0, loaded.fExceptionValue[15], 2);
            }
        }

        [Fact]
        public void TextHelpers()
        {
            // The blank line is dropped and each remaining line ends with Environment.NewLine,
            // including the last; null passes through unchanged.
            Assert.Equal("a" + Environment.NewLine + "b" + Environment.NewLine, Utils.format_crlf("a\r\n\r\nb\n"));
            Assert.Null(Utils.format_crlf(null));
            // Matches do not overlap, so "aa" occurs twice in "aaaa", not three times, and an
            // empty pattern counts 0.
            Assert.Equal(2, Utils.CountStringOccurrences("aaaa", "aa"));
            Assert.Equal(0, Utils.CountStringOccurrences("abc", ""));
            // Each character becomes two bytes, low byte first: 'A' gives 41 00 and 'é' gives E9
            // 00.
            Assert.Equal(new byte[] { 0x41, 0x00, 0xE9, 0x00 }, new Utils().StringToByte("A\u00E9"));
        }

        [Fact]
        public void IconsLoadAndButtonsShowThem()
        {
            Bitmap[] icons =
            {
                Resources._128_down_icon, Resources._32_down_icon, Resources._32_down_icon1, Resources._32_up_icon,
                Resources._48_button_round_dark_arrow_down_icon, Resources._48_down_icon, Resources._48_up_icon,
                Resources._64_Button_Download_icon, Resources._64_down_icon,
                Resources.orange_32_down_icon, Resources.orange_32_down_icon1, Resources.orange_32_up_icon
            };
            // Sizes run parallel to the icons array, and every icon is square.
            int[] sizes = { 128, 32, 32, 32, 48, 48, 48, 64, 64, 32, 32, 32 };
            for (int i = 0; i < icons.Length; i++)
                Assert.Equal(new Size(sizes[i], sizes[i]), icons[i].Size);

            using (MainForm form = new MainForm())
            {
                Assert.NotNull(((Button)form.Controls["buttonLoadConfig"]).Image);
                Assert.NotNull(((Button)form.Controls["buttonSaveConfig"]).Image);
            }
        }
    }
}

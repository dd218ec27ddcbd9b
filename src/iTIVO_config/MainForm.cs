/*
 * Shows the settings held by one TOVStruct as command-line text and as a 16-row exception table,
 * and loads or saves them through file dialogs. The constructor renders the struct at once; the
 * tests expect a new form to show datafiles\cfg_default.txt. Loading changes values in that struct
 * and then re-renders. Saving regenerates the command lines and copies the file that generation
 * leaves in datafiles. Each load or save reports its outcome in labelStatus.
 */
using System;
using System.IO;
using System.Windows.Forms;
using tov_vista;

namespace iTIVO_config
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Every method here reads or changes this one instance, and the tests read its config_sb
        /// directly.
        /// </summary>
        internal TOVStruct tov = new TOVStruct();

        public MainForm()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because ShowConfig writes into the text box and
            // list view that it creates.
            ShowConfig();
        }

        /* Show the settings as command lines and the 16 exception slots */
        private void ShowConfig()
        {
            // Regenerating first refills config_sb, so the text box reflects the current field
            // values rather than the last file read; the bool result is not needed here.
            tov.generate_config_cmdlines();
            textBoxConfig.Text = Utils.format_crlf(tov.config_sb.ToString());

            // Cleared first so each reload replaces the 16 rows instead of appending another 16.
            listViewExceptions.Items.Clear();
            for (int i = 0; i < 16; i++)
            {
                ListViewItem item = new ListViewItem((i + 1).ToString());
                item.SubItems.Add(tov.Exception[i].Enable ? "Yes" : "No");
                item.SubItems.Add(tov.Exception[i].Str);
                // Two decimals, so BCD bytes 01 23 45 67 appear as "12345.67".
                item.SubItems.Add(tov.fExceptionValue[i].ToString("0.00"));
                listViewExceptions.Items.Add(item);
            }
        }

        internal void LoadConfigFile(string filename)
        {
            int count = tov.LoadConfigFile(filename);
            // -1 marks a missing file; any other value is the count of applied lines, with rejects
            // counted separately in loadcfg_error_count.
            if (count == -1)
                labelStatus.Text = "Config file not found: " + filename;
            else
                labelStatus.Text = count + " config lines loaded, " + tov.loadcfg_error_count + " rejected";
            // Runs even after a failed load, so the view always matches the struct.
            ShowConfig();
        }

        internal void SaveConfigFile(string filename)
        {
            // On false nothing is copied, and any existing file at the target is left as it was.
            if (tov.generate_config_cmdlines() == false)
            {
                labelStatus.Text = "Config not saved to " + filename;
                return;
            }
            // The overwrite flag lets the save dialog's target replace an existing file; the saved
            // text equals config_sb, as the round-trip test checks.
            File.Copy(".\\datafiles\\tmp_download_n_saveconfig.txt", filename, true);
            labelStatus.Text = "Config saved to " + filename;
        }

        private void buttonLoadConfig_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                LoadConfigFile(openFileDialog1.FileName);
            }
        }

        private void buttonSaveConfig_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                SaveConfigFile(saveFileDialog1.FileName);
            }
        }
    }
}

using System;
using System.Windows.Forms;

namespace QuariRen.Plugins.HVACSizingReport
{
    public partial class frmReportOutputSettings : Form
    {
        /// <summary>
        /// Last radio button in the sort group to become checked. Only rbZTSort_CheckedChanged sets
        /// it.
        /// </summary>
        RadioButton SelectedZTSortOrder;
        public frmReportOutputSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Hiding a modal form ends ShowDialog in UpdateReportOptions and keeps the controls
        /// readable. That method closes the form itself.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void rbZTSort_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton r = sender as RadioButton;
            // All three sort buttons share this handler. CheckedChanged fires on the button losing
            // its check as well, so only the newly checked one is kept.
            if (r.Checked) { SelectedZTSortOrder = r; }
        }

        /// <summary>
        /// Maps a stored ZT_SortOrder to a button: 1 is the first button, 2 alphabetical, 3 by
        /// cooling system. Any other value, including 0, leaves the buttons as they are.
        /// </summary>
        private void setSelectedZTSortOrder(int CurrentSortOrder = 1)
        {
            if (CurrentSortOrder == 1) { rbZTSort_DB.Checked = true; return; }
            if (CurrentSortOrder == 2) { rbZTSort_Alpha.Checked = true; return; }
            if (CurrentSortOrder == 3) { rbZTSort_CS.Checked = true; }
        }

        public ReportOutputSettings UpdateReportOptions(ReportOutputSettings CurrentSettings)
        {
            ReportOutputSettings r = new ReportOutputSettings() ;
            setSelectedZTSortOrder(CurrentSettings.ZT_SortOrder);
            chkShowOutsideAirSettings.Checked = CurrentSettings.ShowOutsideAirSettings;
            chkShowZoneGains.Checked = CurrentSettings.ShowZoneGains;
            // The controls are read back however the dialog ends, so closing the window keeps
            // edits just as OK does.
            ShowDialog();
            // Reverse of setSelectedZTSortOrder. The value is 0 only when no button is checked.
            int ZTSortOrder = 0;
            if (rbZTSort_DB.Checked) { ZTSortOrder = 1; }
            else if (rbZTSort_Alpha.Checked) { ZTSortOrder = 2; }
            else if (rbZTSort_CS.Checked) { ZTSortOrder = 3; }
            else { ZTSortOrder = 0; }
            r.ZT_SortOrder = ZTSortOrder;
            r.ShowOutsideAirSettings = chkShowOutsideAirSettings.Checked;
            r.ShowZoneGains = chkShowZoneGains.Checked;
            Close();
            return r;
        
        }
    }

    public class ReportOutputSettings
    {
        /// <summary>
        /// Setting that describes sorting order for the Zone Loads Table
        /// </summary>
        /// <remarks>
        /// 0 -> no sorting
        /// 1 -> as per DesignBuilder default
        /// 2 -> by Zone Name (Alpha)
        /// 3 -> by HVAC Cooling System
        /// </remarks>
        public int ZT_SortOrder { get; set; }

        /// <summary>
        /// Setting that describes if a subtable of settings for each zone's Outside Air is
        /// included in the Zone Sizing Summary table
        /// </summary>
        public bool ShowOutsideAirSettings { get; set; }

        /// <summary>
        /// Setting that describes if a subtable of settings for each zone's Gains is
        /// included in the Zone Sizing Summary table
        /// </summary>
        public bool ShowZoneGains { get; set; }

        /// <summary>
        /// Empty construct method
        /// </summary>
        public ReportOutputSettings()
        {
            ZT_SortOrder = 1;
            ShowOutsideAirSettings = false;
            ShowZoneGains = false;
        }

        /// <summary>
        /// Construct method with options provided
        /// </summary>
        /// <param name="this_ZT_SortOrder">0, 1, 2 or 3</param>
        /// <param name="this_ShowOutsideAirSettings">True or False</param>
        /// <param name="this_ShowZoneGains">True or False</param>
        public ReportOutputSettings(int this_ZT_SortOrder, bool this_ShowOutsideAirSettings, bool this_ShowZoneGains)
        {
            ZT_SortOrder = this_ZT_SortOrder;
            ShowOutsideAirSettings = this_ShowOutsideAirSettings;
            ShowZoneGains = this_ShowZoneGains;
        }

    }
}

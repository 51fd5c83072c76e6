/*
 * Drives the output settings dialog as a user would. The timer answer reads the controls the given
 * settings produced, changes them and clicks OK. The test then checks both what was shown and what
 * UpdateReportOptions returned.
 */
using System.Windows.Forms;
using QuariRen.Plugins.HVACSizingReport;
using Xunit;

namespace QuariRen.Tests
{
    public class ReportOutputSettingsTests
    {
        [Fact]
        public void DialogShowsCurrentSettingsAndReturnsTheChosenOnes()
        {
            bool shownByZoneName = false, shownOutsideAir = false;
            ReportOutputSettings chosen;
            using (Ui.Answer(form =>
            {
                // Every open form reaches the answer, so it acts only on the settings dialog and
                // only once that dialog is visible.
                if (!(form is frmReportOutputSettings) || !form.Visible) return;
                shownByZoneName = Ui.Get<RadioButton>(form, "rbZTSort_Alpha").Checked;
                shownOutsideAir = Ui.Get<CheckBox>(form, "chkShowOutsideAirSettings").Checked;
                Ui.Get<RadioButton>(form, "rbZTSort_CS").Checked = true;
                Ui.Get<CheckBox>(form, "chkShowZoneGains").Checked = true;
                Ui.Click(form, "OK");
            }))
            {
                chosen = new frmReportOutputSettings().UpdateReportOptions(new ReportOutputSettings(2, true, false));
            }

            Assert.True(shownByZoneName);
            Assert.True(shownOutsideAir);
            // Sort order 2 showed as rbZTSort_Alpha, and choosing rbZTSort_CS comes back as 3.
            Assert.Equal(3, chosen.ZT_SortOrder);
            Assert.True(chosen.ShowOutsideAirSettings);
            Assert.True(chosen.ShowZoneGains);
        }
    }
}

/*
 * Drives the device property pages and dialogs as a user would. Each test puts a page on a shown
 * Form, fills it from a project object with dataToView, edits its controls, and calls viewToData,
 * which returns false and leaves the project as it was when it refuses an entry. Editor finds
 * controls by the caption of their row, and Field finds them by private field name. A changed
 * caption key or field name therefore breaks a test even though the behavior stays the same.
 * Numbers are typed in the current culture, so the pages parse them as they would a user's entry.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Khendys.Controls;
using Xunit;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;

namespace ZenraVex.Tests
{
    /// <summary>
    /// The device dialogs and property pages (run under Xvfb).
    /// </summary>
    public class DeviceDialogsTests
    {
        /// <summary>
        /// The editor in the given column of the page row whose caption is the text of key.
        /// </summary>
        private static T Editor<T>(Control page, string key, int column = 1) where T : Control
        {
            // Editor takes the first TableLayoutPanel found depth-first inside page, finds the
            // label whose text equals the caption loaded for key, and returns the control in the
            // given column of that label's row. First throws when no table or label matches, and
            // the cast throws when the control has another type.
            TableLayoutPanel table = (TableLayoutPanel)AllControls(page).OfType<TableLayoutPanel>().First();
            string caption = StringLoader.getInstance().LoadString(key);
            Label label = table.Controls.OfType<Label>().First(l => l.Text == caption);
            return (T)table.GetControlFromPosition(column, table.GetRow(label));
        }

        /// <summary>
        /// Walks the control tree depth-first, returning each control before its children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control inner in AllControls(c))
                    yield return inner;
            }
        }

        private static string Number(double value)
        {
            // Uses the current culture so the decimal separator matches what the pages show and
            // parse; for example, 20.5 becomes "20,5" under a culture with a decimal comma.
            return value.ToString(CultureInfo.CurrentCulture);
        }

        private static T Field<T>(object owner, string name)
        {
            // Reads a private instance field by name through reflection. GetField returns null for
            // an unknown name, and GetValue then throws.
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        [Fact]
        public void SmpProjectPageShowsWritesBackAndRefusesInvalidEntries()
        {
            SMPProjectProperties project = new SMPProjectProperties();
            project.Name = "Line1";
            project.Duration = 10000;
            project.PreTrigger = 2000;
            project.TriggerTypeA = SMPProjectProperties.StartTriggerType.eLevel;
            using (Form form = new Form())
            {
                CtrlDevicePropSMPProject page = new CtrlDevicePropSMPProject();
                form.Controls.Add(page);
                form.Show();
                page.dataToView(project);
                // The caption keys and column numbers must match the page layout; trigger A's
                // condition sits in column 2 of the same row as its type box.
                TextBox duration = Editor<TextBox>(page, "KEY_DLG_DEVICE_PROP_DURATION_S");
                TextBox preTrigger = Editor<TextBox>(page, "KEY_DLG_DEVICE_PROP_PRETRIGGER_S");
                ComboBox triggerA = Editor<ComboBox>(page, "KEY_REC_PROP_TRIGGER_LOGIC_TRIGGERTYP_A");
                TextBox conditionA = Editor<TextBox>(page, "KEY_REC_PROP_TRIGGER_LOGIC_TRIGGERTYP_A", 2);
                Assert.Equal("Line1", Editor<TextBox>(page, "KEY_DLG_DEVICE_PROP_NAME").Text);
                // The page shows Duration 10000 and PreTrigger 2000 as 10 and 2 seconds, so the
                // project keeps milliseconds.
                Assert.Equal(Number(10), duration.Text);
                Assert.Equal(Number(2), preTrigger.Text);
                Assert.Equal(StringLoader.getInstance().LoadEnumString("eLevel"), triggerA.Text);

                // Untouched, nothing changes; edited values are written back in the project's units.
                Assert.True(page.viewToData(project));
                Assert.Equal(10000, project.Duration);
                duration.Text = Number(20.5);
                // The combo box index is the enum value, so its items must follow the order of
                // StartTriggerType.
                triggerA.SelectedIndex = (int)SMPProjectProperties.StartTriggerType.eWindow;
                conditionA.Text = "IN1,?,5,eRising";
                Assert.True(page.viewToData(project));
                // 20.5 seconds in the box is written back as 20500.
                Assert.Equal(20500, project.Duration);
                Assert.Equal(SMPProjectProperties.StartTriggerType.eWindow, project.TriggerTypeA);
                Assert.Equal("IN1,?,5,eRising", project.ConditionA);

                // A duration that is no number, or a pre-trigger beyond the duration, is refused
                // and leaves the project as it was.
                duration.Text = "ten";
                Assert.False(page.viewToData(project));
                duration.Text = Number(20.5);
                preTrigger.Text = Number(30);
                // A pre-trigger of 30 s exceeds the 20.5 s duration. Duration was already 20500,
                // so PreTrigger staying at 2000 is what shows the refusal.
                Assert.False(page.viewToData(project));
                Assert.Equal(20500, project.Duration);
                Assert.Equal(2000, project.PreTrigger);

                // A page change rebuilds the page from the project.
                page.dataToView(project);
                // Editor is called again because the page is rebuilt, so the earlier TextBox
                // reference may not be the one shown now.
                Assert.Equal(Number(20.5), Editor<TextBox>(page, "KEY_DLG_DEVICE_PROP_DURATION_S").Text);
            }
        }

        [Fact]
        public void FcuPageOffersTheRangesOfTheChosenTypeAndRefusesAZeroFactor()
        {
            FCUProjectProperties fcu = new FCUProjectProperties();
            fcu.ProductCode = FCUProjectProperties.ProductCodeType.SCVF_0_100;
            fcu.factor = 1.5f;
            using (Form form = new Form())
            {
                CtrlDevicePropFCUDevice page = new CtrlDevicePropFCUDevice();
                form.Controls.Add(page);
                form.Show();
                page.dataToView(fcu);
                ComboBox type = Editor<ComboBox>(page, "KEY_DLG_DEVICE_PROP_FCU_TYPE");
                ComboBox range = Editor<ComboBox>(page, "KEY_DLG_DEVICE_PROP_FCU_RANGE");
                TextBox factor = Editor<TextBox>(page, "KEY_DLG_DEVICE_PROP_FCU_FACTOR");
                // The range box shows the range of SCVF_0_100 and offers exactly the codes that
                // GetAllProductCodes lists for SCVF.
                Assert.Equal("0 - 100", range.Text);
                Assert.Equal(FCUProjectProperties.GetAllProductCodes(FCUProjectProperties.DeviceType.SCVF).Length, range.Items.Count);

                // Frequency converters have a 0 - 1000 range too: it stays chosen.
                type.SelectedIndex = (int)FCUProjectProperties.DeviceType.SCF;
                Assert.Equal(FCUProjectProperties.GetAllProductCodes(FCUProjectProperties.DeviceType.SCF).Length, range.Items.Count);
                Assert.Equal("0 - 100", range.Text);
                // The last item of the SCF list must map to SCF_0_5000, so the range items follow
                // the order of GetAllProductCodes.
                range.SelectedIndex = range.Items.Count - 1;
                factor.Text = Number(2.5);
                Assert.True(page.viewToData(fcu));
                Assert.Equal(FCUProjectProperties.ProductCodeType.SCF_0_5000, fcu.ProductCode);
                Assert.Equal(2.5f, fcu.factor);

                factor.Text = "0";
                // A factor of zero is refused, and the earlier 2.5 stays.
                Assert.False(page.viewToData(fcu));
                Assert.Equal(2.5f, fcu.factor);
            }
        }

        [Fact]
        public void SmmPagesWriteUnitsAndRangesAndRefuseAnEmptyRange()
        {
            SMProjectProperties project = new SMProjectProperties();
            SMInputDescription input = new SMInputDescription();
            input.inputType = "IN1";
            input.unit = "bar";
            input.lowerRange = 0;
            input.upperRange = 60;
            project.SMInputDescriptions.Add(input);
            using (Form form = new Form())
            {
                // Both SMM pages work on the same project and input description, each through its
                // own viewToData.
                CtrlDevicePropSMMDisplay display = new CtrlDevicePropSMMDisplay(4, 4);
                CtrlDevicePropSMMAuxSensor aux = new CtrlDevicePropSMMAuxSensor();
                form.Controls.Add(display);
                form.Controls.Add(aux);
                form.Show();
                display.dataToView(project);
                aux.dataToView(project);
                // The summary shows each caption and value on a line of its own.
                ExRichTextBox summary = new ExRichTextBox();
                form.Controls.Add(summary);
                display.FillProjectView(summary);
                Assert.Contains("IN1: bar", summary.Lines);
                // The row caption is the input type itself. LoadString returns a key that is
                // missing from the table unchanged, so Editor finds the label "IN1".
                Editor<TextBox>(display, "IN1").Text = "psi";
                // On the aux page the lower limit sits in column 1 of the input's row and the
                // upper limit in column 2.
                TextBox lower = Editor<TextBox>(aux, "IN1", 1);
                TextBox upper = Editor<TextBox>(aux, "IN1", 2);
                Assert.Equal(Number(60), upper.Text);
                upper.Text = Number(100);
                // The && operator stops at the first page that refuses, so aux writes only after
                // the display page has accepted its entries.
                Assert.True(display.viewToData(project) && aux.viewToData(project));
                Assert.Equal("psi", input.unit);
                Assert.Equal(100, input.upperRange);

                lower.Text = Number(100);
                // A lower limit equal to the upper limit of 100 leaves an empty range, which is
                // refused, so lowerRange stays 0.
                Assert.False(aux.viewToData(project));
                Assert.Equal(0, input.lowerRange);
            }
        }

        [Fact]
        public void ReadOutReturnsThePickedIndexes()
        {
            List<string> names = new List<string> { "M1", "M2", "M3", "M4" };
            // The second list fills the first sub-item column of each row, as "d" for M4 shows.
            using (DlgDeviceReadOut dlg = new DlgDeviceReadOut(names, new List<string> { "a", "b", "c", "d" }, false))
            {
                dlg.Show();
                ListView list = Field<ListView>(dlg, "listView");
                // The first entry is already selected when the dialog opens.
                Assert.Equal(new[] { 0 }, dlg.GetSelectedMeasurements());
                list.Items[0].Selected = false;
                list.Items[3].Selected = true;
                list.Items[1].Selected = true;
                // The indexes come back in list order, 1 before 3, whatever order they were
                // selected in.
                Assert.Equal(new[] { 1, 3 }, dlg.GetSelectedMeasurements());
                Assert.Equal("d", list.Items[3].SubItems[1].Text);
            }
            // The project choice of the SMP properties takes one entry only.
            using (DlgDeviceReadOut dlg = new DlgDeviceReadOut(names, null, true))
            {
                dlg.Show();
                ListView list = Field<ListView>(dlg, "listView");
                list.Items[2].Selected = true;
                // Selecting entry 2 drops the first entry's initial selection, so only 2 remains.
                Assert.Equal(new[] { 2 }, dlg.GetSelectedMeasurements());
            }
        }

        [Fact]
        public void StartOnlineReturnsRateFlagsAndTheProject()
        {
            SMPDeviceInfo smp = new SMPDeviceInfo();
            smp.DeviceIDStr = "SMP-1";
            DeviceInfo device = new DeviceInfo(smp);
            string dir = Path.Combine(Path.GetTempPath(), "dlg10_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                SMPProjectProperties project = new SMPProjectProperties();
                project.Name = "Oven";
                string projectFile = Path.Combine(dir, "oven.scpd");
                // The project is saved to a real file because the dialog loads it from the path
                // typed into textBoxProject.
                SerializationHelper.SerializeObject(project, projectFile, true, false);

                using (DlgDeviceStartOnline dlg = new DlgDeviceStartOnline(device))
                {
                    dlg.AsPrjMeasure = DlgDeviceStartOnline.DlgType.OnlineProjectMeasure;
                    dlg.Show();
                    Field<NumericUpDown>(dlg, "numericUpDownRate").Value = 250;
                    Field<CheckBox>(dlg, "checkBoxAutoSave").Checked = true;
                    Field<CheckBox>(dlg, "checkBoxAutoRepeat").Checked = false;
                    Field<TextBox>(dlg, "textBoxProject").Text = projectFile;
                    // PerformClick runs the OK handler, which sets DialogResult and fills the
                    // results checked below, including the project read from the file.
                    Field<Button>(dlg, "buttonOK").PerformClick();
                    Assert.Equal(DialogResult.OK, dlg.DialogResult);
                    Assert.Equal(250, dlg.GetTransmissionRate());
                    Assert.True(dlg.AutoSave);
                    Assert.False(dlg.AutoRepeat);
                    Assert.Equal("Oven", dlg.SMPprojectProperties.Name);
                    // A project measurement returns a project but no measurement list.
                    Assert.Null(dlg.GetMeasurementList());
                }
                // The chosen rate is the next start's default; a point measurement never saves.
                using (DlgDeviceStartOnline dlg = new DlgDeviceStartOnline(device))
                {
                    dlg.AsPrjMeasure = DlgDeviceStartOnline.DlgType.OnlinePointMeasure;
                    Assert.Equal(250, dlg.GetTransmissionRate());
                    Field<CheckBox>(dlg, "checkBoxAutoSave").Checked = true;
                    // The checkbox is checked, yet AutoSave stays false for a point measurement.
                    Assert.False(dlg.AutoSave);
                }
            }
            finally
            {
                // The temporary folder is deleted even when an assertion fails.
                Directory.Delete(dir, true);
            }
        }
    }
}

/*
 * Exercises the axis, sequence, unit and basic settings dialogs as modal forms. Run attaches a
 * Shown handler that performs the steps inside the modal loop. It holds any exception for rethrow
 * after ShowDialog returns, and it cancels a dialog that the steps left visible so that ShowDialog
 * cannot block. ClickOK presses OK and reads DialogResult, which shows whether the dialog's checks
 * let it close. The tests then read the edited values back through the dialogs' properties and
 * check which of the caller's objects changed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;

namespace ZenraVex.Tests
{
    /// <summary>
    /// The view and sequence dialogs, shown modally as the program shows them (needs a display,
    /// e.g. xvfb-run). The test's steps run once the dialog is shown, like a user's input.
    /// </summary>
    public class ViewDialogsTests
    {
        /// <summary>
        /// Shows the dialog, runs the steps when it is shown and returns how it was closed. A
        /// dialog left open by the steps is cancelled.
        /// </summary>
        private static DialogResult Run(Form dialog, Action<Form> steps)
        {
            // An exception from the Shown handler would escape into the modal message loop; it is
            // kept here and thrown after ShowDialog, with the original as the inner exception.
            Exception failure = null;
            dialog.Shown += delegate
            {
                try
                {
                    steps(dialog);
                }
                catch (Exception e)
                {
                    failure = e;
                }
                // Without this Cancel, a dialog the steps did not close would keep ShowDialog
                // waiting and hang the test.
                if (dialog.Visible)
                {
                    dialog.DialogResult = DialogResult.Cancel;
                }
            };
            // Blocks until the dialog closes; the steps run during this call.
            DialogResult result = dialog.ShowDialog();
            if (failure != null)
            {
                throw new Exception("dialog steps failed", failure);
            }
            return result;
        }

        private static T Find<T>(Form dialog, string name) where T : Control
        {
            // Searches nested containers too and takes the first match; a missing name throws
            // IndexOutOfRangeException.
            return (T)dialog.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Clicks OK and tells whether the dialog took it (closed with OK).
        /// </summary>
        private static bool ClickOK(Form dialog)
        {
            Find<Button>(dialog, "buttonOK").PerformClick();
            // When the dialog refuses, its result is not OK, so this returns false and the dialog
            // stays open for more steps.
            return dialog.DialogResult == DialogResult.OK;
        }

        [Fact]
        public void XAxisDialogWritesTheEditedRangeBackAndRefusesAnInvalidOne()
        {
            XAxisProperties original = new XAxisProperties();
            original.autoSkal = false;
            original.from = 0;
            original.to = 10;
            original.split = 1;

            DlgXAxisProperties dialog = new DlgXAxisProperties();
            // The test later checks that original.to is still 10, so the dialog works on its own
            // copy.
            dialog.axisProp = original;
            dialog.isOnline = false;
            bool refused = false;
            DialogResult result = Run(dialog, d =>
            {
                // from above to is refused and leaves the dialog open
                Find<TextBox>(d, "textBoxFrom").Text = "30";
                // A from of 30 against a to of 10 must be refused.
                refused = !ClickOK(d);
                Find<TextBox>(d, "textBoxFrom").Text = "2";
                Find<TextBox>(d, "textBoxTo").Text = "22";
                Find<TextBox>(d, "textBoxSplit").Text = "5";
                // The range 2..22 with split 5 is valid, and taking it sets the mode to eFromTo.
                ClickOK(d);
            });

            Assert.True(refused);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(2.0, dialog.axisProp.from);
            Assert.Equal(22.0, dialog.axisProp.to);
            Assert.Equal(5.0, dialog.axisProp.split);
            Assert.Equal(XAxisProperties.Mode.eFromTo, dialog.axisProp.mode);
            // the caller's object is changed only by taking axisProp back
            Assert.Equal(10.0, original.to);
        }

        [Fact]
        public void YAxisDialogWritesTheSelectedAxisBackAndRefusesAnInvalidSplit()
        {
            List<YAxisProperties> axes = new List<YAxisProperties>();
            foreach (string unit in new string[] { "bar", "°C" })
            {
                YAxisProperties axis = new YAxisProperties();
                axis.unit = unit;
                axis.autoSkal = false;
                axis.from = 0;
                axis.to = 100;
                axis.split = 20;
                axes.Add(axis);
            }

            DlgYAxisProperties dialog = new DlgYAxisProperties();
            dialog.axisProp = axes;
            // Selects the second axis (°C); the combo box must show index 1 when the dialog opens.
            dialog.indexSelAxis = 1;
            bool refused = false;
            DialogResult result = Run(dialog, d =>
            {
                Assert.Equal(1, Find<ComboBox>(d, "comboBoxAxis").SelectedIndex);
                Find<TextBox>(d, "textBoxFrom").Text = "-20";
                Find<TextBox>(d, "textBoxTo").Text = "80";
                // a split larger than the range is refused
                Find<TextBox>(d, "textBoxSplit").Text = "200";
                // A split of 200 is larger than the range -20..80, which spans 100, so OK must be
                // refused.
                refused = !ClickOK(d);
                Find<TextBox>(d, "textBoxSplit").Text = "10";
                ClickOK(d);
            });

            Assert.True(refused);
            Assert.Equal(DialogResult.OK, result);
            // Only axis 1 changes, and axes[1].to stays 100, so the list passed in was not edited
            // in place.
            Assert.Equal(2, dialog.axisProp.Count);
            Assert.Equal(-20.0, dialog.axisProp[1].from);
            Assert.Equal(80.0, dialog.axisProp[1].to);
            Assert.Equal(10.0, dialog.axisProp[1].split);
            Assert.Equal(0.0, dialog.axisProp[0].from);
            Assert.Equal(100.0, dialog.axisProp[0].to);
            Assert.Equal(100.0, axes[1].to);
        }

        [Fact]
        public void SequenceEditedAndSavedLoadsBackEqual()
        {
            DlgSequence dialog = new DlgSequence();
            bool refused = false;
            DialogResult result = Run(dialog, d =>
            {
                // a sequence without a name is refused
                Find<TextBox>(d, "textBoxAutoSaveFile").Text = Path.Combine(Path.GetTempPath(), "night.scmo");
                refused = !ClickOK(d);
                Find<TextBox>(d, "textBoxName").Text = "Night run";
                // The combo box indexes are used as the enum values.
                Find<ComboBox>(d, "comboBoxDevice").SelectedIndex = (int)Sequence.SeqDeviceType.eSM;
                Find<ComboBox>(d, "comboBoxView").SelectedIndex = (int)Sequence.SeqViewingType.eValueView;
                Find<ComboBox>(d, "comboBoxIntervall").SelectedIndex = (int)Sequence.SeqIntervallType.eIntervallMeasure;
                // Day0 and Day4 end up as eMonday and eFriday in IntervallDays, as asserted below.
                Find<CheckBox>(d, "checkBoxDay0").Checked = true;
                Find<CheckBox>(d, "checkBoxDay4").Checked = true;
                Find<NumericUpDown>(d, "numericUpDownStopTime").Value = 90;
                Find<CheckBox>(d, "checkBoxAutoRepeat").Checked = true;
                ClickOK(d);
            });

            Assert.True(refused);
            Assert.Equal(DialogResult.OK, result);
            Sequence sequence = dialog.Sequence;
            Assert.Equal("Night run", sequence.Name);
            Assert.Equal(Sequence.SeqDeviceType.eSM, sequence.DeviceType);
            Assert.Equal(Sequence.SeqViewingType.eValueView, sequence.ViewingType);
            Assert.Equal(Sequence.SeqIntervallType.eIntervallMeasure, sequence.IntervallType);
            Assert.Equal(Sequence.SeqIntervallDaysType.eMonday | Sequence.SeqIntervallDaysType.eFriday, sequence.IntervallDays);
            Assert.Equal(90, sequence.StopTime);

            // saved and loaded as the sequence menu does it
            string file = Path.GetTempFileName();
            // A round trip through a file; comparing the serialized strings compares every
            // serialized field at once.
            SerializationHelper.SerializeObject(sequence, file, true, false);
            Sequence loaded = (Sequence)SerializationHelper.DeserializeObject(typeof(Sequence), file, false, false, false);
            File.Delete(file);
            Assert.Equal(SerializationHelper.SerializeObject(sequence), SerializationHelper.SerializeObject(loaded));

            // opening the loaded sequence and taking it unchanged changes nothing
            DlgSequence edit = new DlgSequence();
            edit.Sequence = loaded;
            // OK without any edit must leave HasChanges false for a loaded sequence.
            Assert.Equal(DialogResult.OK, Run(edit, d => ClickOK(d)));
            Assert.False(edit.HasChanges());
        }

        [Fact]
        public void UnitDialogChangesTheViewingUnitAndConvertsTheAxisRange()
        {
            MeasurementViewingOptions options = new MeasurementViewingOptions();
            YAxisProperties axis = new YAxisProperties();
            axis.unit = "bar";
            axis.from = 0;
            axis.to = 10;
            axis.split = 2;
            options.yAxisProperties.Add(axis);
            // The combo box holds display strings, so psi is selected by the string UnitConverter
            // gives for it.
            string psi = UnitConverter.getPressureUnit(UnitConverter.UnitPressure.psi);

            DlgUnitProperties dialog = new DlgUnitProperties();
            dialog.viewingOptions = options;
            DialogResult result = Run(dialog, d =>
            {
                Find<ComboBox>(d, "comboBoxUnit0").SelectedItem = psi;
                ClickOK(d);
            });

            Assert.Equal(DialogResult.OK, result);
            // Unlike the axis dialogs, this one changes the given axis object itself; to and split
            // are converted with the same convertValue the program uses.
            Assert.Equal("psi", axis.unit);
            Assert.Equal(UnitConverter.convertValue(10, "bar", "psi"), axis.to, 6);
            Assert.Equal(UnitConverter.convertValue(2, "bar", "psi"), axis.split, 6);
        }

        [Fact]
        public void BasicSettingsDialogSavesAChangedValue()
        {
            BasicSettings settings = BasicSettings.getInstance();
            // The opposite of the current value, so the save is a real change.
            bool ignoreMaxTime = !settings.IgnoreMaxMeasureTime;
            BasicSettings.YCombineMode combineMode = settings.yCombineMode;
            try
            {
                DialogResult result = Run(new DlgBasicSettings(), d =>
                {
                    Find<CheckBox>(d, "checkBoxIgnoreMaxMeasureTime").Checked = ignoreMaxTime;
                    Find<ComboBox>(d, "comboBoxYCombineMode").SelectedIndex = (int)BasicSettings.YCombineMode.eSingle;
                    ClickOK(d);
                });

                Assert.Equal(DialogResult.OK, result);
                // Reading set.xml back from SettingsPath shows that the change was written to
                // disk, not only held in memory.
                BasicSettings saved = BasicSettings.LoadSettingsFile(BasicSettings.SettingsPath + "set.xml");
                Assert.Equal(ignoreMaxTime, saved.IgnoreMaxMeasureTime);
                Assert.Equal(BasicSettings.YCombineMode.eSingle, saved.yCombineMode);
            }
            finally
            {
                // other tests rely on the settings as they were
                settings.IgnoreMaxMeasureTime = !ignoreMaxTime;
                settings.yCombineMode = combineMode;
                BasicSettings.SerializeObject(settings);
            }
        }
    }
}

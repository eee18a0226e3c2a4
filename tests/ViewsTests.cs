/*
 * Tests channels added through the main window's Edit > Insert commands, the legend detail dialog,
 * and the bar and value views. The helpers build lists with one measurement of 100 ms channels.
 * WithMainWindow writes a list to a temporary file and opens it as a command line argument, saving
 * and restoring the settings around it. RunInsertCommand clicks a menu item while a timer answers,
 * in order, each modal dialog the command opens, so the click returns once they are all closed.
 * Calculated channels are also checked directly through BuildChannel, with worked formula results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;

// Windows Forms tests share Application.OpenForms and the message loop: no two classes run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZenraVex.Tests
{
    /// <summary>
    /// The view classes on their grid and bar controls (run under Xvfb).
    /// </summary>
    public class ViewsTests
    {
        private static Channel NewChannel(string shortName, string name, string unit, params double[] act)
        {
            Channel ch = new Channel();
            ch.short_name = shortName;
            ch.name = name;
            ch.unit = unit;
            ch.interval = 100;
            // Values are appended in order, one per 100 ms unless a test changes the interval.
            ch.actValues.AddRange(act);
            return ch;
        }

        private static MeasurementList NewList(params Channel[] channels)
        {
            Measurement m = new Measurement();
            m.short_name = "A";
            m.name = "Test";
            m.interval = 100;
            m.channels.AddRange(channels);
            MeasurementList list = new MeasurementList();
            list.measurements.Add(m);
            return list;
        }

        private static SourceGrid.Grid FindGrid(Control parent)
        {
            return (SourceGrid.Grid)parent.Controls.Find("grid", true)[0];
        }

        /// <summary>
        /// A left click on a cell, as the user gives it.
        /// </summary>
        private static void Click(SourceGrid.Grid grid, int row, int col)
        {
            // x adds up the widths of the columns left of col, read from row 3, and y the heights
            // of the rows above; the click lands 5 px inside the cell, so column 1 after an 80 px
            // column 0 gives x 85.
            int x = 0, y = 0;
            for (int c = 0; c < col; c++)
                x += ((SourceGrid.Cells.Cell)grid[3, c]).Column.Width;
            for (int r = 0; r < row; r++)
                y += ((SourceGrid.Cells.Cell)grid[r, 0]).Row.Height;
            MethodInfo onMouseDown = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            onMouseDown.Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x + 5, y + 5, 0) });
        }

        private static void Type(SourceGrid.Grid grid, string text)
        {
            // The click starts editing, which adds one editor text box to the grid; Single throws
            // if there is none or more than one.
            grid.Controls.OfType<DevAge.Windows.Forms.DevAgeTextBox>().Single().Text = text;
        }

        /// <summary>
        /// Opens the list as a file in the main window, as a command line does, runs the steps and
        /// closes the main window again.
        /// </summary>
        private static void WithMainWindow(MeasurementList list, Action<MDIParent, MDIChild> steps)
        {
            // The settings bytes are read before the window opens and written back in finally, so
            // the test leaves the settings as it found them.
            byte[] settings = AppMainTests.ReadSettings();
            // A new name for each call, deleted in finally.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "ViewsTests_" + Guid.NewGuid().ToString("N") + ".scpm");
            // The y axes are made from the first measurement before saving, so the file carries
            // them.
            list.viewingOptions.createYAxis(list.measurements[0]);
            SerializationHelper.SerializeObject(list, file, true, false);
            TemporaryFileHelper.DeleteAllTemporaryFiles();
            MDIParent main = new MDIParent(new string[] { file });
            try
            {
                main.Show();
                // Waits until the file has opened as the only child window.
                AppMainTests.Pump(() => main.MdiChildren.Length == 1);
                steps(main, (MDIChild)main.MdiChildren[0]);
            }
            finally
            {
                AppMainTests.Close(main);
                AppMainTests.RestoreSettings(settings);
                System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// Clicks the main window's Edit > Insert command; the modal dialogs that it opens are
        /// answered, once shown, by the answers in the order they open.
        /// </summary>
        private static void RunInsertCommand(MDIParent main, string item, params Action<Form>[] answers)
        {
            // Answers are used in the order the dialogs appear; a dialog that finds no answer left
            // is closed.
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            // Add is false for a form already seen, so a dialog that stays open after a refused OK
            // is not answered again on the next tick.
            HashSet<Form> answered = new HashSet<Form>();
            Exception failure = null;
            using (Timer timer = new Timer())
            {
                // A Windows Forms timer ticks on the UI thread, and modal dialogs keep pumping
                // messages, so it fires while PerformClick is still blocked in them.
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    // A snapshot, because answers open and close forms while OpenForms is being
                    // walked.
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (form.Modal && form.Visible && answered.Add(form))
                        {
                            Action<Form> answer = queue.Count > 0 ? queue.Dequeue() : f => f.Close();
                            // out of the tick, so that the dialogs the answer opens are answered too
                            form.BeginInvoke((Action)delegate
                            {
                                try
                                {
                                    answer(form);
                                }
                                catch (Exception e)
                                {
                                    // Only the first failure is kept, and the form is closed so
                                    // that the menu command can return.
                                    failure = failure ?? e;
                                    form.Close();
                                }
                            });
                        }
                    }
                };
                timer.Start();
                ToolStripMenuItem insert = (ToolStripMenuItem)((ToolStripMenuItem)main.MainMenuStrip.Items["editMenu"]).DropDownItems["insertToolStripMenuItem"];
                // Returns only after the command's dialogs have closed; the timer is disposed
                // right after.
                insert.DropDownItems[item].PerformClick();
            }
            if (failure != null)
                throw new Exception("dialog answer failed", failure);
            // Every answer given must have been used, so the number of dialogs matched.
            Assert.Empty(queue);
        }

        private static void ClickOK(Form dialog)
        {
            ((Button)dialog.Controls.Find("buttonOK", true)[0]).PerformClick();
        }

        [Fact]
        public void CalculatedChannelIsAddedThroughOKAndFollowsOperatorOrder()
        {
            // A1 is 10, 20; A2 is 4, 6; A3 is 1, 2.
            WithMainWindow(NewList(NewChannel("A1", "p1", "bar", 10, 20), NewChannel("A2", "p2", "bar", 4, 6),
                NewChannel("A3", "p3", "bar", 1, 2)), (main, child) =>
            {
                RunInsertCommand(main, "calcChannelToolStripMenuItem", dlg =>
                {
                    dlg.Controls.Find("textBoxName", true)[0].Text = "Mix";
                    // The expected values are (10-1)/2+4*4 = 20.5 and (20-2)/2+6*4 = 33.
                    dlg.Controls.Find("textBoxFormula", true)[0].Text = "(A1-A3)/2+A2*4";
                    dlg.Controls.Find("comboBoxUnit", true)[0].Text = "bar";
                    ClickOK(dlg);
                }, channelProperties => channelProperties.Close());
                Channel added = child.measurementList.measurements[0].channels.Last();
                // A4 is the next short name after the three channels.
                Assert.Equal("A4", added.short_name);
                Assert.Equal("Mix", added.name);
                Assert.Equal(new double[] { 20.5, 33 }, added.actValues.ToArray());
            });

            // The formula rules: + and - take the following term, *, / and ^ the next operand.
            MeasurementList list = NewList(NewChannel("A1", "p1", "bar", 10, 20), NewChannel("A2", "p2", "bar", 4, 6),
                NewChannel("A3", "p3", "bar", 1, 2));
            Measurement m = list.measurements[0];
            // Traced left to right: A1-A2+A3 = 10-4+1 = 7, A1-A2-A3 = 10-4-1 = 5, A1+A2*A3 =
            // 10+4*1 = 14, and A1/A2*A3 = 10/4*1 = 2.5 in the first sample.
            string[] formulas = { "A1-A2+A3", "A1-A2-A3", "A1+A2*A3", "(A1-A2)*2", "A1/A2*A3", "2*sqrt(A2*A2)+1" };
            double[][] expected =
            {
                new double[] { 7, 16 }, new double[] { 5, 12 }, new double[] { 14, 32 }, new double[] { 12, 28 },
                new double[] { 2.5, 20.0 / 6 * 2 }, new double[] { 9, 13 },
            };
            for (int i = 0; i < formulas.Length; i++)
            {
                Channel calc = new Channel();
                calc.interval = 100;
                calc.formula = formulas[i];
                // The formula is passed as the assertion message, so a failure names it.
                Assert.True(DlgCalcChannelProperties.BuildChannel(m, calc, 2, false, list.viewingOptions), formulas[i]);
                Assert.Equal(expected[i], calc.actValues.ToArray());
            }

            Channel byZero = new Channel();
            byZero.interval = 100;
            byZero.formula = "A1/(A2-A2)";
            // A divisor that is zero in every sample makes BuildChannel return false.
            Assert.False(DlgCalcChannelProperties.BuildChannel(m, byZero, 2, false, list.viewingOptions));

            // Edited onto a channel sampled every 200 ms, a calculated channel takes that interval.
            Channel slow = NewChannel("A2", "p2", "bar", 4);
            slow.interval = 200;
            Channel mix = NewChannel("A3", "Mix", "bar", 10, 20);
            mix.formula = "A1";
            // A3 is edited to A2*2 on a channel with one sample at 200 ms; the result is 4*2 = 8
            // at that interval.
            using (DlgCalcChannelProperties edit = new DlgCalcChannelProperties(NewList(NewChannel("A1", "p1", "bar", 10, 20), slow, mix), mix))
            {
                edit.Shown += delegate
                {
                    edit.Controls.Find("textBoxFormula", true)[0].Text = "A2*2";
                    ClickOK(edit);
                    // If OK was refused, closing here stops ShowDialog from blocking, and the
                    // assertion then fails.
                    if (edit.Visible)
                        edit.Close();
                };
                Assert.Equal(DialogResult.OK, edit.ShowDialog());
            }
            Assert.Equal(200, mix.interval);
            Assert.Equal(new double[] { 8 }, mix.actValues.ToArray());
        }

        [Fact]
        public void LegendDetailViewListsEachChannel()
        {
            MeasurementList list = NewList(NewChannel("A1", "pressure", "bar", 1, 2), NewChannel("A2", "temperature", "°C", 3, 4));
            using (DlgLegendView dlg = new DlgLegendView())
            {
                dlg.measurementList = list;
                dlg.Show();
                SourceGrid.Grid grid = FindGrid(dlg);
                string channelKey = StringLoader.getInstance().LoadString("KEY_CHANNEL");
                // Finds the row whose first cell is the localized channel key; it holds the short
                // names as buttons, and the next row holds the names.
                int row = Enumerable.Range(0, grid.RowsCount).First(r => grid[r, 0] != null && grid[r, 0].DisplayText == channelKey);
                Assert.IsType<SourceGrid.Cells.Button>(grid[row, 1]);
                Assert.Equal("A1", grid[row, 1].DisplayText);
                Assert.Equal("A2", grid[row, 2].DisplayText);
                Assert.Equal("pressure", grid[row + 1, 1].DisplayText);
                Assert.Equal("temperature", grid[row + 1, 2].DisplayText);
                dlg.Close();
            }
        }

        [Fact]
        public void TableChannelIsAddedThroughOKByInterpolationAndGapsAreRefused()
        {
            // A2 is sampled every 200 ms: one value every second row.
            Channel coarse = NewChannel("A2", "p2", "bar", 5, 3, 1);
            coarse.interval = 200;
            WithMainWindow(NewList(NewChannel("A1", "p1", "bar", 1, 2, 3, 4, 5), coarse), (main, child) =>
            {
                bool refused = false;
                RunInsertCommand(main, "insertChannelTabletoolStripMenuItem", dlg =>
                {
                    SourceGrid.Grid grid = FindGrid(dlg);
                    // Column 0 time, 1 the new channel, 2 and 3 the samples of A1 and A2 from row 3.
                    Assert.Equal("A3 " + StringLoader.getInstance().LoadString("KEY_NEW_CHANNEL"), grid[0, 1].DisplayText);
                    Assert.Equal("A1 p1", grid[0, 2].DisplayText);
                    for (int i = 0; i < 5; i++)
                    {
                        Assert.Equal(i + 1.0, double.Parse(grid[3 + i, 2].DisplayText));
                        // Even i shows 5-i, so i = 0, 2 and 4 give 5, 3 and 1; odd rows are empty.
                        Assert.Equal(i % 2 == 0 ? (5.0 - i).ToString() : "", grid[3 + i, 3].DisplayText);
                        Assert.Equal("", grid[3 + i, 1].DisplayText);
                    }

                    // The user types the first and the last sample of the new channel; OK is refused
                    // while samples are missing, then taken after the interpolation.
                    Click(grid, 3, 1);
                    Type(grid, 10.ToString());
                    Click(grid, 7, 1);
                    Type(grid, 30.ToString());
                    // A2's value at 200 ms is its second sample
                    Click(grid, 5, 3);
                    Type(grid, 7.ToString());
                    // Moves to the time column before OK, away from the edited cell.
                    Click(grid, 3, 0);
                    ClickOK(dlg);
                    // The refusal is known only from the message dialog's answer, which ran before
                    // this line.
                    Assert.True(refused);
                    Assert.True(dlg.Visible);
                    ((Button)dlg.Controls.Find("buttonInterpol", true)[0]).PerformClick();
                    Assert.Equal(20.0, double.Parse(FindGrid(dlg)[5, 1].DisplayText));
                    ClickOK(dlg);
                }, message =>
                {
                    // The message dialog is recognized by a private string field that holds the
                    // localized error text.
                    refused = message.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Any(f =>
                        f.FieldType == typeof(string) && (string)f.GetValue(message) == StringLoader.getInstance().LoadString("KEY_DLG_TABLE_VIEW_ERROR_VALUES"));
                    message.Close();
                }, channelProperties => channelProperties.Close());
                Channel added = child.measurementList.measurements[0].channels.Last();
                Assert.Equal("A3", added.short_name);
                Assert.Equal("TABLE", added.inputType);
                Assert.Equal(new double[] { 10, 15, 20, 25, 30 }, added.actValues.ToArray());
                Assert.Equal(new double[] { 5, 7, 1 }, child.measurementList.measurements[0].channels[1].actValues.ToArray());
            });
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        private static Channel ChannelOf(Control view)
        {
            // The view types differ, so their channel is read through a public property named
            // "channel".
            return (Channel)view.GetType().GetProperty("channel").GetValue(view);
        }

        private static double ValueOf(string text, string unit)
        {
            // The label text is the number directly followed by the unit, which is cut off before
            // parsing.
            Assert.EndsWith(unit, text);
            return double.Parse(text.Substring(0, text.Length - unit.Length));
        }

        [Fact]
        public void BarAndValueViewsShowChannelValue()
        {
            Channel inRange = NewChannel("A1", "p1", "bar", 30, 30, 30);
            Channel above = NewChannel("A2", "p2", "bar", 150, 150);
            Channel hidden = NewChannel("A3", "p3", "bar", 1);
            hidden.viewingOptions.visible = false;
            Channel digital = NewChannel("A4", "in", "V", 1);
            digital.inputType = "D-IN";
            // The D-IN input type gives this channel the digital view classes asserted below.
            digital.maxValues.AddRange(new double[] { 0, 1 });
            List<Channel> channels = new List<Channel> { inRange, above, hidden, digital };
            MeasurementList list = NewList(channels.ToArray());
            foreach (Channel ch in channels)
                ch.viewingOptions.statusRange = new double[] { 0, 20, 40, 60, 80, 100 };

            using (CtrlBarGraphView bars = new CtrlBarGraphView())
            using (CtrlValueView values = new CtrlValueView())
            {
                bars.channels = values.channels = channels;
                bars.viewingOptions = values.viewingOptions = list.viewingOptions;
                bars.updateView();
                values.updateView();
                List<Control> barViews = bars.Controls.Find("tableLayoutPanelBarGraph", false)[0].Controls.Cast<Control>().ToList();
                List<Control> valueViews = values.Controls[0].Controls.Cast<Control>().ToList();
                Assert.Equal(new[] { inRange, above, digital }, barViews.Select(ChannelOf));
                Assert.Equal(new[] { inRange, above, digital }, valueViews.Select(ChannelOf));
                Assert.IsType<CtrlChannelDigitalBarGraphView>(barViews[2]);
                Assert.IsType<CtrlChannelDigitalValueView>(valueViews[2]);

                // Status range 0..100 on a bar of 0..1000; a reading above the range fills the bar.
                Assert.Equal(300, Find<ViewClasses.ExtendedControls.ProgressBar>(barViews[0], "progressBarValue").Value);
                Assert.Equal(1000, Find<ViewClasses.ExtendedControls.ProgressBar>(barViews[1], "progressBarValue").Value);
                Assert.Equal(30.0, ValueOf(Find<Label>(barViews[0], "labelUnitValue").Text, "bar"));
                Assert.Equal(30.0, ValueOf(Find<Label>(valueViews[0], "labelUnitValue").Text, "bar"));
                Assert.Equal(150.0, ValueOf(Find<Label>(valueViews[1], "labelUnitValue").Text, "bar"));
                Assert.Equal(1.0, ValueOf(Find<Label>(valueViews[2], "labelUnitValue").Text, "V"));

                // A channel hidden later loses its bar and its number, which are freed.
                above.viewingOptions.visible = false;
                bars.updateView();
                values.updateView();
                // updateView disposes the controls of a channel that became hidden, so the lists
                // taken earlier hold disposed controls.
                Assert.True(barViews[1].IsDisposed);
                Assert.True(valueViews[1].IsDisposed);
            }
        }
    }
}

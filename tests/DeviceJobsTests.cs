/*
 * UI tests that drive the main window's private menu and toolbar handlers through reflection,
 * against the device served by DeviceStandInFixture. They share one xUnit collection, so they
 * never run in parallel with each other. A Windows Forms timer started in the constructor sweeps
 * the open forms every 50 ms. Modal dialogs whose type was registered with Answer get their
 * scripted answer posted; any other modal form is recorded in m_messages and closed, so each
 * handler call returns and unexpected boxes show up in the assertions. The constructor resets
 * settings, the static status event and temporary files before building the main window. Dispose
 * stops online measuring, closes child windows without saving and writes back the settings bytes
 * read at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;

namespace ZenraVex.Tests
{
    /// <summary>
    /// The device jobs (read out, online, sequences, device properties) through the main window's
    /// handlers against the device stand-in (needs a display, e.g. xvfb-run). The dialogs that the
    /// handlers show are answered by a timer, as a user would answer them; message boxes are noted
    /// and closed.
    /// </summary>
    [Collection("DeviceStandIn")]
    public class DeviceJobsTests : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// Built in the constructor and shown; every handler call goes through this window.
        /// </summary>
        private readonly MDIParent m_main;
        /// <summary>
        /// Answers are looked up by a form's exact runtime type, so a subclass needs its own entry.
        /// </summary>
        private readonly Dictionary<Type, Action<Form>> m_answers = new Dictionary<Type, Action<Form>>();
        private readonly List<string> m_messages = new List<string>();
        /// <summary>
        /// A dialog is handled once only, although later ticks still see it open while its answer
        /// runs.
        /// </summary>
        private readonly HashSet<Form> m_answered = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Read as a field initializer, before the constructor changes any settings, so Dispose can
        /// put back what the machine had.
        /// </summary>
        private readonly byte[] m_settings = AppMainTests.ReadSettings();
        private readonly DeviceStandInFixture m_standIn;

        public DeviceJobsTests(DeviceStandInFixture standIn)
        {
            m_standIn = standIn;
            // This must happen before the new MDIParent subscribes; clearing afterwards would drop
            // its own handler too.
            ForgetClosedMainWindows();
            BasicSettings settings = BasicSettings.getInstance();
            // USB only, and no prompt for an Ethernet address; a test that needs Ethernet switches
            // this itself.
            settings.USBActive = true;
            settings.EthernetActive = false;
            settings.EthernetAskAdr = false;
            TemporaryFileHelper.DeleteAllTemporaryFiles();
            m_timer.Interval = 50;
            m_timer.Tick += AnswerDialogs;
            m_timer.Start();
            // Registered before the main window is built, so a splash screen shown during
            // construction is closed with OK.
            Answer<WndSplash>(splash => Close(splash, DialogResult.OK));
            m_main = new MDIParent(new string[0]);
            m_main.Show();
            // The condition is never true, so this pumps messages for the full 300 ms and lets
            // start-up finish.
            Pump(() => false, 300);
        }

        public void Dispose()
        {
            // Online measuring is stopped before the children close, so no recording continues
            // into the next test.
            Invoke("stop_onlineToolStripMenuItem_Click");
            foreach (Form child in m_main.MdiChildren)
            {
                ((MDIChild)child).CloseWithoutSave();
            }
            // The timer keeps running until after the main window closes, so dialogs shown while
            // closing are still answered.
            m_main.Close();
            m_main.Dispose();
            m_timer.Stop();
            ForgetClosedMainWindows();
            AppMainTests.RestoreSettings(m_settings);
        }

        /// <summary>
        /// A main window subscribes to the static status line event for the life of the program;
        /// the windows of earlier tests are taken out, their BeginInvoke would throw on the
        /// device's receive thread.
        /// </summary>
        private static void ForgetClosedMainWindows()
        {
            // Setting the static event's private backing field to null removes every subscriber at
            // once.
            typeof(Connection).GetField("OnOnlineStatusMessage", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        /// <summary>
        /// Answers the open dialogs whose type has an answer; notes the text of any other form
        /// (message boxes) and closes it.
        /// </summary>
        private void AnswerDialogs(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                // Only visible modal dialogs are handled. The main window, MDI children, hidden or
                // modeless forms and forms already seen are left alone.
                if (form == m_main || form is MDIChild || !form.Visible || !form.Modal || m_answered.Contains(form))
                {
                    continue;
                }
                m_answered.Add(form);
                Action<Form> answer;
                if (m_answers.TryGetValue(form.GetType(), out answer))
                {
                    // out of the tick, so the dialogs that the answer opens are answered too
                    form.BeginInvoke((Action)(() =>
                    {
                        try
                        {
                            answer(form);
                        }
                        catch (Exception error)
                        {
                            // The exception text lands in m_messages, so the test's "no messages"
                            // assertion fails with it. Cancel then lets the waiting handler
                            // return.
                            m_messages.Add(form.GetType().Name + " answer failed: " + error);
                            Close(form, DialogResult.Cancel);
                        }
                    }));
                }
                else
                {
                    m_messages.Add(form.GetType().Name + ": " + string.Join(" ", AllTexts(form)));
                    // An unexpected box is accepted with OK so that the code which showed it can
                    // go on.
                    form.DialogResult = DialogResult.OK;
                    form.Close();
                }
            }
        }

        /// <summary>
        /// Walks the control tree depth-first, yielding each control's Text, then its private
        /// string fields, then the same for its children.
        /// </summary>
        private static IEnumerable<string> AllTexts(Control control)
        {
            yield return control.Text;
            // a message box draws its text itself and keeps it in a field
            foreach (FieldInfo field in control.GetType().GetFields(Private).Where(f => f.FieldType == typeof(string)))
            {
                yield return (string)field.GetValue(control);
            }
            foreach (Control child in control.Controls)
            {
                foreach (string text in AllTexts(child))
                {
                    yield return text;
                }
            }
        }

        private void Answer<T>(Action<T> answer) where T : Form
        {
            // A later registration for the same type replaces the earlier one, so a test can give
            // one dialog different answers in turn.
            m_answers[typeof(T)] = form => answer((T)form);
        }

        /// <summary>
        /// The device selection picks the first device of the given family.
        /// </summary>
        private void ChooseDevice(DeviceInfo.DeviceType type)
        {
            Answer<DlgDeviceSelection>(dlg =>
            {
                List<DeviceInfo> devices = Field<List<DeviceInfo>>(dlg, "m_devices");
                // The position in m_devices is used as the combo index, which relies on the combo
                // listing the devices in the same order.
                Field<ComboBox>(dlg, "comboBox1").SelectedIndex = devices.FindIndex(d => d.Device == type);
                Close(dlg, DialogResult.OK);
            });
        }

        private static void Close(Form dlg, DialogResult result)
        {
            dlg.DialogResult = result;
            dlg.Close();
        }

        private static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            FieldInfo field = null;
            // GetField with NonPublic does not return private fields declared on base classes, so
            // the loop climbs the hierarchy. A name found nowhere leaves field null and throws
            // when read.
            while (field == null && type != null)
            {
                field = type.GetField(name, Private);
                type = type.BaseType;
            }
            return (T)field.GetValue(owner);
        }

        private void Invoke(string handler)
        {
            // The handler is called directly with the main window as sender, so the menu item's
            // enabled state is never consulted.
            typeof(MDIParent).GetMethod(handler, Private).Invoke(m_main, new object[] { m_main, EventArgs.Empty });
        }

        private static void Pump(Func<bool> until, int timeoutMs = 15000)
        {
            // Pumps the message loop at least once, then until the condition holds or the time
            // runs out (15 s by default). A timeout returns quietly, so callers assert afterwards.
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (!until() && DateTime.Now < end);
        }

        private MDIChild[] Children
        {
            // The cast assumes that every MDI child is an MDIChild.
            get { return m_main.MdiChildren.Cast<MDIChild>().ToArray(); }
        }

        [Theory]
        [InlineData(DeviceInfo.DeviceType.SMP)]
        [InlineData(DeviceInfo.DeviceType.SME)]
        [InlineData(DeviceInfo.DeviceType.SMM)]
        public void ReadOutOpensAWindowPerChosenMeasurement(DeviceInfo.DeviceType type)
        {
            ChooseDevice(type);
            Answer<DlgDeviceReadOut>(dlg =>
            {
                ListView list = Field<ListView>(dlg, "listView");
                // The first listed measurement is the one read out.
                list.Items[0].Selected = true;
                Close(dlg, DialogResult.OK);
            });
            Invoke("readoutToolStripMenuItem_Click");
            // Waits until the read-out window appears or the default timeout passes.
            Pump(() => Children.Length > 0);

            // Joining the recorded messages into the failure text shows which boxes appeared.
            Assert.True(m_messages.Count == 0, string.Join(Environment.NewLine, m_messages));
            MDIChild child = Assert.Single(Children);
            Measurement measurement = child.measurementList.measurements[0];
            Assert.NotEmpty(measurement.channels[0].actValues);
            // numbered, the measurement's name before the device's file name; no file path yet
            string title = string.IsNullOrEmpty(measurement.name) ? child.measurementList.originalFilename : measurement.name;
            Assert.Equal("1 " + title, child.Text);
            Assert.Equal("", child.filename);
        }

        [Fact]
        public void ReadOutOverEthernetUsesThePortsOfTheSettings()
        {
            // as set in Settings > Communication
            BasicSettings settings = BasicSettings.getInstance();
            settings.USBActive = false;
            settings.EthernetActive = true;
            settings.EthernetIPAdr = "127.0.0.1";
            // The fixture's two ports are PortBase and PortBase + 1.
            settings.EthernetPort1 = (ushort)m_standIn.PortBase;
            settings.EthernetPort2 = (ushort)(m_standIn.PortBase + 1);
            // the library's own default ports, whatever an earlier test set
            Seldelio.Comm.DeviceManager.EthernetCommandPort = 12345;
            Seldelio.Comm.DeviceManager.EthernetDiscoveryPort = 12346;
            // Reuses the read-out test body under the Ethernet settings above.
            ReadOutOpensAWindowPerChosenMeasurement(DeviceInfo.DeviceType.SMP);
        }

        /// <summary>
        /// The start dialog starts at 100 ms without auto save, as a user sets it.
        /// </summary>
        private void AnswerStartOnline(string projectFile = "")
        {
            Answer<DlgDeviceStartOnline>(dlg =>
            {
                Field<NumericUpDown>(dlg, "numericUpDownRate").Value = 100;
                Field<CheckBox>(dlg, "checkBoxAutoSave").Checked = false;
                Field<CheckBox>(dlg, "checkBoxAutoRepeat").Checked = false;
                Field<TextBox>(dlg, "textBoxProject").Text = projectFile;
                // Clicking OK, rather than closing the dialog, runs the dialog's own OK handling,
                // which takes over the values set here.
                Field<Button>(dlg, "buttonOK").PerformClick();
            });
        }

        private OnlineMeasurementHandler Handler
        {
            // Read by reflection on each access, from the main window's private field.
            get { return Field<OnlineMeasurementHandler>(m_main, "m_onlineMeasurementHandler"); }
        }

        private static int ValueCount(MDIChild child)
        {
            // The number of values in the first channel of the first measurement, used to see
            // recording progress.
            return child.measurementList.measurements[0].channels[0].actValues.Count;
        }

        [Theory]
        [InlineData(DeviceInfo.DeviceType.SMP)]
        [InlineData(DeviceInfo.DeviceType.SME)]
        [InlineData(DeviceInfo.DeviceType.SMM)]
        public void OnlineMeasurementRecordsPausesAndStops(DeviceInfo.DeviceType type)
        {
            ChooseDevice(type);
            AnswerStartOnline();
            Invoke("start_onlineToolStripMenuItem_Click");
            Assert.True(m_messages.Count == 0, string.Join(Environment.NewLine, m_messages));
            // Checked straight after the call, so the test requires start to reach RUNNING before
            // the handler returns.
            Assert.Equal(OnlineMeasurementHandler.OnlineState.RUNNING, Handler.onlineState);
            MDIChild child = Assert.Single(Children);
            Assert.True(child.isOnlineMode);
            // At 100 ms, five values take about half a second to arrive.
            Pump(() => ValueCount(child) >= 5);
            Assert.True(ValueCount(child) >= 5);

            Invoke("pause_onlineToolStripMenuItem_Click");
            Assert.Equal(OnlineMeasurementHandler.OnlineState.PAUSED, Handler.onlineState);
            // Start, called while paused, is expected to resume.
            Invoke("start_onlineToolStripMenuItem_Click");
            Assert.Equal(OnlineMeasurementHandler.OnlineState.RUNNING, Handler.onlineState);

            Invoke("stop_onlineToolStripMenuItem_Click");
            // Stop may finish after the handler returns, so the test waits for STOPPED.
            Pump(() => Handler.onlineState == OnlineMeasurementHandler.OnlineState.STOPPED);
            Assert.Equal(OnlineMeasurementHandler.OnlineState.STOPPED, Handler.onlineState);
            Assert.False(child.isOnlineMode);
            Assert.True(m_messages.Count == 0, string.Join(Environment.NewLine, m_messages));
        }

        [Fact]
        public void SequenceOnAToolbarButtonStartsAndEndsByTime()
        {
            // A two-second single online measurement on an SMP at 100 ms that starts by itself.
            Sequence sequence = new Sequence();
            sequence.Name = "Two seconds";
            sequence.DeviceType = Sequence.SeqDeviceType.eSMP;
            sequence.ProjectType = Sequence.SeqProjectType.eOnlineMeasure;
            sequence.IntervallType = Sequence.SeqIntervallType.eSingleMeasure;
            sequence.AutoStart = true;
            sequence.StopTime = 2;
            sequence.TransmissionRate = 100;
            string file = Path.Combine(Path.GetTempPath(), "DeviceJobsTests_" + Guid.NewGuid().ToString("N") + ".scsq");
            SerializationHelper.SerializeObject(sequence, file, true, false);
            // The connected sequences decide the toolbar buttons; this file becomes the first one.
            BasicSettings.getInstance().connectedSequences = new List<string> { file };
            ChooseDevice(DeviceInfo.DeviceType.SMP);
            try
            {
                // Rebuilds the sequence buttons from connectedSequences, putting this file's name
                // on toolStripButtonSeq1.
                typeof(MDIParent).GetMethod("UpdateSeqButtons", Private).Invoke(m_main, null);
                ToolStripButton button = Field<ToolStripButton>(m_main, "toolStripButtonSeq1");
                Assert.Equal("Two seconds", button.Text);
                button.PerformClick();
                Pump(() => Children.Length > 0);
                Assert.Equal(OnlineMeasurementHandler.OnlineState.RUNNING, Handler.onlineState);
                // The sequence is over when the active sequence is cleared and online measuring
                // has stopped.
                Pump(() => Field<Sequence>(m_main, "m_ActiveSequence") == null
                    && Handler.onlineState == OnlineMeasurementHandler.OnlineState.STOPPED);

                Assert.Null(Field<Sequence>(m_main, "m_ActiveSequence"));
                Assert.Equal(OnlineMeasurementHandler.OnlineState.STOPPED, Handler.onlineState);
                MDIChild child = Assert.Single(Children);
                Assert.False(child.isOnlineMode);
                // Two seconds at 100 ms is about 20 values; 15 to 40 leaves room for start and
                // stop timing.
                Assert.InRange(ValueCount(child), 15, 40);
                Assert.True(m_messages.Count == 0, string.Join(Environment.NewLine, m_messages));

                // A project sequence whose project file is missing says so once and ends.
                sequence.ProjectType = Sequence.SeqProjectType.eProjectMeasure;
                sequence.ProjectFile = file + ".missing.scpd";
                // The same file is saved again, and the next click is expected to act on the
                // changed content.
                SerializationHelper.SerializeObject(sequence, file, true, false);
                button.PerformClick();
                Pump(() => Field<Sequence>(m_main, "m_ActiveSequence") == null);
                Assert.Null(Field<Sequence>(m_main, "m_ActiveSequence"));
                // The message about the missing project may appear after the active sequence is
                // cleared, so the test waits for it.
                Pump(() => m_messages.Count > 0);
                Assert.Single(m_messages);
                Assert.Contains(".missing.scpd", m_messages[0]);
            }
            finally
            {
                BasicSettings.getInstance().connectedSequences = new List<string>();
                File.Delete(file);
            }
        }

        [Fact]
        public void SequenceSavedWithTheDesktopLinkThenWithoutLeavesNoLink()
        {
            // A temporary folder serves as the desktop; XDG_DESKTOP_DIR points link creation
            // there.
            string desktop = Path.Combine(Path.GetTempPath(), "DeviceJobsTests_" + Guid.NewGuid().ToString("N"));
            string file = desktop + ".scsq";
            Directory.CreateDirectory(desktop);
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
            try
            {
                // The save dialog that follows the sequence dialog is answered with this file.
                AnswerFileDialog(file);
                Answer<DlgSequence>(dlg =>
                {
                    Field<TextBox>(dlg, "textBoxName").Text = "Night";
                    Field<TextBox>(dlg, "textBoxAutoSaveFile").Text = Path.Combine(desktop, "night.scpo");
                    Field<CheckBox>(dlg, "checkBoxDesktopLink").Checked = true;
                    // the stop time typed into the number box, then a click elsewhere
                    TextBox stopTime = Field<TextBox>(Field<NumericUpDown>(dlg, "numericUpDownStopTime"), "txtView");
                    stopTime.Focus();
                    stopTime.Text = "5";
                    Field<TextBox>(dlg, "textBoxName").Focus();
                    Field<Button>(dlg, "buttonOK").PerformClick();
                });
                // Creates a new sequence through the dialog, then saves it under file.
                Invoke("SeqNewMenuItem_Click");
                Sequence saved = (Sequence)SerializationHelper.DeserializeObject(typeof(Sequence), file, false, false, false);
                Assert.Equal(5, saved.StopTime);
                // Exactly one link file must exist after saving with the link option on.
                Assert.Single(Directory.GetFiles(desktop, "*.lnk"));

                Answer<DlgSequence>(dlg =>
                {
                    Field<CheckBox>(dlg, "checkBoxDesktopLink").Checked = false;
                    Field<Button>(dlg, "buttonOK").PerformClick();
                });
                // Editing saves to the same file, which makes the save dialog ask about
                // overwriting.
                Invoke("SeqEditMenuItem_Click");
                saved = (Sequence)SerializationHelper.DeserializeObject(typeof(Sequence), file, false, false, false);
                Assert.False(saved.DesktopLink);
                Assert.Empty(Directory.GetFiles(desktop, "*.lnk"));
                // the save dialog asks before it overwrites the file, answered OK
                Assert.Contains(file, Assert.Single(m_messages));
            }
            finally
            {
                // The variable is cleared so later tests use the normal desktop again.
                Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
                Directory.Delete(desktop, true);
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData(DeviceInfo.DeviceType.SMP, "LangResource_de.xml")]
        [InlineData(DeviceInfo.DeviceType.SMM, "LanguageResourceSM_de.xml")]
        [InlineData(DeviceInfo.DeviceType.SME, "de.s19")]
        public void LanguageFileNextToTheProgramGoesToTheDevice(DeviceInfo.DeviceType type, string name)
        {
            // the device language files are looked for next to the program
            string file = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), name);
            // Every device gets this XML first; the SME's file is then overwritten with an S19
            // image below.
            File.WriteAllText(file, "<language name=\"Deutsch\" locale=\"de\"><string id=\"KEY_START\">Start</string></language>");
            if (type == DeviceInfo.DeviceType.SME)
            {
                // an S19 image for the SME's bootloader: 16 data bytes a record from 0x1080
                List<string> lines = new List<string> { "S00600004844521B" };
                // 1920 bytes at 16 bytes a record make 120 records, from 0x1080 up to 0x17F0.
                for (int address = 0x1080; address < 0x1080 + 1920; address += 16)
                {
                    // The count byte 19 covers two address bytes, 16 data bytes and one checksum
                    // byte.
                    List<byte> record = new List<byte> { 19, (byte)(address >> 8), (byte)address };
                    record.AddRange(Enumerable.Range(0, 16).Select(i => (byte)(address + 7 * i)));
                    // The S-record checksum is the one's complement of the low byte of the sum of
                    // the count, address and data bytes; the cast to byte keeps those 8 bits.
                    record.Add((byte)~record.Aggregate(0, (sum, b) => sum + b));
                    lines.Add("S1" + string.Concat(record.Select(b => b.ToString("X2"))));
                }
                // Closes the image with an S9 termination record.
                lines.Add("S9030000FC");
                File.WriteAllLines(file, lines);
            }
            ChooseDevice(type);
            string chosen = null;
            Answer<DlgDeviceLanguage>(dlg =>
            {
                chosen = Field<ComboBox>(dlg, "comboBox").Text;
                Close(dlg, DialogResult.OK);
            });
            try
            {
                Invoke("changelangToolStripMenuItem_Click");
            }
            finally
            {
                // Deleted in finally so the file never stays next to the program, even if the
                // handler throws.
                File.Delete(file);
            }
            // Language files read as XML are listed with their name attribute in parentheses; the
            // SME's image is listed by file name only.
            Assert.Equal(type == DeviceInfo.DeviceType.SME ? name : name + " (Deutsch)", chosen);
            // The only box expected is the confirmation that the file was transferred.
            string message = Assert.Single(m_messages);
            Assert.True(message.Contains(StringLoader.getInstance().LoadString("KEY_LANGUAGE_FILE_TRANSFERRED")), message);
        }

        /// <summary>
        /// The editor in the given column of the page row whose caption is the text of key.
        /// </summary>
        private static TextBox Editor(Control page, string caption, int column)
        {
            // Reads the page's private table, finds the row whose label shows the caption, and
            // takes the control in the given column of that row.
            TableLayoutPanel table = Field<TableLayoutPanel>(page, "table");
            Label label = table.Controls.OfType<Label>().First(l => l.Text == caption);
            return (TextBox)table.GetControlFromPosition(column, table.GetRow(label));
        }

        /// <summary>
        /// The file dialog (Mono's form of it) takes the file as typed into its name box, then
        /// Open or Save; it opens in the folder of the settings, here an existing one.
        /// </summary>
        private void AnswerFileDialog(string file)
        {
            // The dialog opens in measureDir, so it is set to a folder that exists.
            BasicSettings.getInstance().measureDir = Path.GetTempPath();
            // The platform's file dialogs run as a private nested DialogForm of CommonDialog. Its
            // owner field leads back to the FileDialog with the name box and button.
            m_answers[typeof(CommonDialog).GetNestedType("DialogForm", BindingFlags.NonPublic)] = form =>
            {
                FileDialog dialog = Field<FileDialog>(form, "owner");
                Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
                Field<Button>(dialog, "openSaveButton").PerformClick();
                // If the button did not end the dialog with OK, for example because the name was
                // refused, it is cancelled so the waiting handler returns.
                if (form.DialogResult != DialogResult.OK)
                {
                    Close(form, DialogResult.Cancel);
                }
            };
        }

        [Fact]
        public void SmmDevicePropertiesAreLoadedFromAMeasurementFile()
        {
            // tests/bin/<Configuration>/net48 -> stubs/DeviceStandIn/data
            string file = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../stubs/DeviceStandIn/data/smm/measurements/M0001.scmm"));
            AnswerFileDialog(file);
            string[] range = null;
            Answer<DlgDevicePropertiesSMM>(dlg =>
            {
                // With source entry 0, the load goes through the file dialog answered above, and
                // m_srcText then shows that file.
                Field<ComboBox>(dlg, "m_srcCombo").SelectedIndex = 0;
                Field<Button>(dlg, "m_loadButton").PerformClick();
                Control page = Field<Control>(dlg, "m_CtrlDevicePropSMMAuxSensor");
                range = new[] { Editor(page, "IN2", 1).Text, Editor(page, "IN1", 2).Text, Field<TextBox>(dlg, "m_srcText").Text };
                Field<Button>(dlg, "m_closeButton").PerformClick();
            });
            Invoke("devicepropSMMToolStrip_Click");

            Assert.True(m_messages.Count == 0, string.Join(Environment.NewLine, m_messages));
            // Expects IN2 in column 1 to be "-1", IN1 in column 2 to be "400", and the source text
            // to be the chosen file.
            Assert.Equal(new[] { "-1", "400", file }, range);
        }

        [Fact]
        public void SmpDevicePropertiesAreSentTwiceUnderTheTypedName()
        {
            ChooseDevice(DeviceInfo.DeviceType.SMP);
            Answer<DlgDevicePropertiesSMP>(dlg =>
            {
                // The editor is looked up again each time because a load or send rebuilds the
                // rows.
                Func<TextBox> duration = () => Editor(Field<Control>(dlg, "m_CtrlDevicePropSMPProject"),
                    StringLoader.getInstance().LoadString("KEY_DLG_DEVICE_PROP_DURATION_S"), 1);
                // source: the device's current project; destination: its SD card folder
                Field<Button>(dlg, "m_loadButton").PerformClick();
                Field<ComboBox>(dlg, "m_destCombo").SelectedIndex = 2;
                Field<TextBox>(dlg, "m_destText").Text = "GSet2";
                // The second send, with 13, writes over the first one's 12 in the same destination
                // file.
                duration().Text = "12";
                Field<Button>(dlg, "m_sendButton").PerformClick();
                duration().Text = "13";
                Field<Button>(dlg, "m_sendButton").PerformClick();
                Field<Button>(dlg, "m_closeButton").PerformClick();
            });
            Invoke("devicepropSMPToolStrip_Click");

            Assert.True(m_messages.Count == 0, string.Join(Environment.NewLine, m_messages));
            List<DeviceInfo> devices;
            // Opens its own connection to the first SMP found, to read back what the dialog sent.
            Assert.True(Devices.Enumerate(out devices, DeviceInfo.DeviceType.SMP, DeviceInfo.DeviceType.unkown));
            SMPConnection connection = new SMPConnection();
            Assert.Equal(ConnectionStatus.OK, connection.Open(devices[0]));
            string xml;
            // The destination name typed into the dialog comes back as GSet2.scpd in the SD card's
            // project folder.
            ConnectionStatus read = connection.ReceiveFile("Projects/SD/GSet2.scpd", out xml);
            connection.Close();
            Assert.Equal(ConnectionStatus.OK, read);
            // The 13 s typed into the duration field is stored as 13000.
            Assert.Equal(13000, ((SMPProjectProperties)SerializationHelper.DeserializeObject(typeof(SMPProjectProperties), xml, true)).Duration);
        }

        [Fact]
        public void SmmDevicePropertiesAreReadEditedWrittenAndReadBack()
        {
            string upperRead = null;
            string upperReadBack = null;
            string upperSetBack = null;
            Answer<DlgDevicePropertiesSMM>(dlg =>
            {
                // a load or send builds the rows anew
                Func<TextBox> upper = () => Editor(Field<Control>(dlg, "m_CtrlDevicePropSMMAuxSensor"), "IN2", 2);
                // source and destination are the device by default
                Field<Button>(dlg, "m_loadButton").PerformClick();
                // The device's initial upper value is expected to be "60".
                upperRead = upper().Text;
                upper().Text = "75";
                Field<Button>(dlg, "m_sendButton").PerformClick();
                // Loading again after the send shows whether the device kept the new value.
                Field<Button>(dlg, "m_loadButton").PerformClick();
                upperReadBack = upper().Text;
                // sent once more, then set back to the loaded value and sent again
                upper().Text = "80";
                Field<Button>(dlg, "m_sendButton").PerformClick();
                upper().Text = "75";
                Field<Button>(dlg, "m_sendButton").PerformClick();
                Field<Button>(dlg, "m_loadButton").PerformClick();
                upperSetBack = upper().Text;
                Field<Button>(dlg, "m_closeButton").PerformClick();
            });
            Invoke("devicepropSMMToolStrip_Click");

            Assert.True(m_messages.Count == 0, string.Join(Environment.NewLine, m_messages));
            Assert.Equal("60", upperRead);
            Assert.Equal("75", upperReadBack);
            Assert.Equal("75", upperSetBack);
        }
    }
}

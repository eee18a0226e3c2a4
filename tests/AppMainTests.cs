/*
 * Tests drive the main window MDIParent the way a user would: through its menu items, and by
 * reflection through its non-public handlers for CSV export, printing and graph export. Most tests
 * write a small measurement file into a temporary folder that belongs to the test. Start opens the
 * window with those files as its command line and pumps the message loop until their windows
 * appear. The constructor captures set.xml and clears temporary files. Dispose closes the windows
 * without saving, puts set.xml back and deletes the folder, so each test leaves the machine's
 * settings as it found them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZenraVex.Communication;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;

namespace ZenraVex.Tests
{
    /// <summary>
    /// The main window as Program.Main starts it (needs a display, e.g. xvfb-run): start, open,
    /// recent files, save, CSV export, print pages, bars and window commands.
    /// </summary>
    [Collection("WinForms")]
    public class AppMainTests : IDisposable
    {
        /// <summary>
        /// Used to find the non-public instance handlers. If one of them is renamed, GetMethod
        /// returns null and the Invoke that follows throws a NullReferenceException.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private readonly string m_dir;
        /// <summary>
        /// A field initializer runs before the constructor body, so the settings are captured
        /// before any window of the test can change them.
        /// </summary>
        private readonly byte[] m_settings = ReadSettings();
        /// <summary>
        /// Only Start sets this field; Close accepts null, so a test that never starts the window
        /// still disposes cleanly.
        /// </summary>
        private MDIParent m_main;

        public AppMainTests()
        {
            // The GUID gives each test instance a folder of its own, so files written by different
            // tests never collide.
            m_dir = Path.Combine(Path.GetTempPath(), "AppMainTests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            // no recovery question at the start
            TemporaryFileHelper.DeleteAllTemporaryFiles();
        }

        public void Dispose()
        {
            // Windows are closed before set.xml is restored, so whatever they write while closing
            // is overwritten by the captured copy.
            Close(m_main);
            RestoreSettings(m_settings);
            try
            {
                // Deletes recursively; an IOException, such as a file still held open, is
                // swallowed so that cleanup never fails a test.
                Directory.Delete(m_dir, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// The machine's set.xml (the main window saves its settings, e.g. the folder of a saved
        /// file and the recent files); put back after the test.
        /// </summary>
        internal static byte[] ReadSettings()
        {
            // SettingsPath is concatenated directly, so it has to end with a path separator.
            string file = BasicSettings.SettingsPath + "set.xml";
            // Null records that no set.xml existed, which RestoreSettings turns into a delete.
            return File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        internal static void RestoreSettings(byte[] settings)
        {
            string file = BasicSettings.SettingsPath + "set.xml";
            if (settings != null)
            {
                File.WriteAllBytes(file, settings);
            }
            else
            {
                // File.Delete does not throw when the file is already absent.
                File.Delete(file);
            }
        }

        /// <summary>
        /// Closes a main window and its windows without questions.
        /// </summary>
        internal static void Close(MDIParent main)
        {
            if (main == null)
            {
                return;
            }
            // Children are closed with CloseWithoutSave before the main window, so changed windows
            // raise no save question. The cast throws InvalidCastException for any child that is
            // not an MDIChild.
            foreach (Form child in main.MdiChildren)
            {
                ((MDIChild)child).CloseWithoutSave();
            }
            main.Close();
            main.Dispose();
        }

        /// <summary>
        /// An SMP measurement with one pressure channel of five values, saved as an edited file.
        /// </summary>
        private string WriteMeasurement(string name)
        {
            MeasurementList list = new MeasurementList();
            Measurement measurement = new Measurement();
            measurement.SMType = Measurement.ServiceMasterType.SMP;
            measurement.name = "Test";
            measurement.short_name = "A";
            measurement.interval = 100;
            Channel channel = new Channel();
            channel.name = "Pressure";
            channel.short_name = "A1";
            channel.unit = "bar";
            channel.interval = 100;
            // Five values, 1.25 apart; the CSV test expects the first at row 8 and the last at row
            // 12.
            foreach (double value in new double[] { 1.25, 2.5, 3.75, 5.0, 6.25 })
            {
                channel.actValues.Add(value);
            }
            measurement.channels.Add(channel);
            list.measurements.Add(measurement);
            list.viewingOptions.createYAxis(measurement);
            string path = Path.Combine(m_dir, name);
            // The returned path is what Start passes as a command-line argument.
            SerializationHelper.SerializeObject(list, path, true, false);
            return path;
        }

        /// <summary>
        /// Starts the main window with a command line. Show runs Load and Shown (files, splash).
        /// </summary>
        private MDIParent Start(params string[] args)
        {
            m_main = new MDIParent(args);
            m_main.Show();
            // Waits for one child window per argument. If a file fails to open, the wait ends
            // after the timeout and the test's own assertions report the failure.
            Pump(() => m_main.MdiChildren.Length >= args.Length);
            return m_main;
        }

        internal static void Pump(Func<bool> until)
        {
            // The do-while pumps at least once even when the condition already holds. After 10
            // seconds it gives up without failing.
            DateTime end = DateTime.Now.AddSeconds(10);
            do
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            while (!until() && DateTime.Now < end);
        }

        private ToolStripMenuItem Menu(string name)
        {
            // The lookup is by Name; an unknown name yields null, which the cast lets through, so
            // the failure shows up at first use.
            return (ToolStripMenuItem)m_main.MainMenuStrip.Items[name];
        }

        private static ToolStripMenuItem Item(ToolStripMenuItem menu, string name)
        {
            return (ToolStripMenuItem)menu.DropDownItems[name];
        }

        [Fact]
        public void StartsWithLocalizedMenusAndOpensTheCommandLineFileIntoAGraphWindow()
        {
            string file = WriteMeasurement("start.scpm");
            Start(file);

            // The expected "&File" ties the test to a culture in which the menus resolve to their
            // English texts.
            Assert.Equal("ZenraVex", m_main.Text);
            Assert.Equal("&File", Menu("fileMenu").Text);
            Assert.DoesNotContain("KEY_", Item(Menu("fileMenu"), "saveToolStripMenuItem").Text);
            MDIChild child = Assert.IsType<MDIChild>(Assert.Single(m_main.MdiChildren));
            Assert.Equal(file, child.filename);
            Assert.Equal(MDIChild.ViewType.eGraph, child.GetCurrentViewType());
            Assert.NotEmpty(child.graph.Graph.GraphPane.CurveList);
            // the commands follow the open window
            Assert.True(Item(Menu("fileMenu"), "saveToolStripMenuItem").Enabled);
            Assert.True(Item(Menu("fileMenu"), "printPreviewToolStripMenuItem").Enabled);
        }

        [Fact]
        public void ClosedFileIsOfferedInTheRecentListAndReopensFromIt()
        {
            string file = WriteMeasurement("recent.scpm");
            Start(file);
            ((MDIChild)m_main.MdiChildren[0]).CloseWithoutSave();
            Pump(() => m_main.MdiChildren.Length == 0);
            Assert.False(Item(Menu("fileMenu"), "saveToolStripMenuItem").Enabled);

            ToolStripItem recent = null;
            foreach (ToolStripItem item in Menu("fileMenu").DropDownItems)
            {
                // Entries are numbered from 1 with a mnemonic and carry the full path; the file
                // just closed is expected to be entry 1.
                if (item.Text == "&1 " + file)
                {
                    recent = item;
                }
            }
            Assert.NotNull(recent);
            // the list is rebuilt without taking the fixed entries
            Assert.NotNull(Menu("fileMenu").DropDownItems["printPreviewToolStripMenuItem"]);
            Assert.NotNull(Menu("fileMenu").DropDownItems["exitToolStripMenuItem"]);

            // Clicking the entry must reopen the same path in a single new window.
            recent.PerformClick();
            Pump(() => m_main.MdiChildren.Length == 1);
            Assert.Equal(file, ((MDIChild)Assert.Single(m_main.MdiChildren)).filename);
        }

        [Fact]
        public void ChangedWindowIsSavedAndLoadsBackEqual()
        {
            // a device's file: its values are stored as scaled counts, which must come back to the same count
            string file = Path.Combine(m_dir, "save.scpm");
            // The path is relative to the test binary folder, four levels up, so it depends on the
            // build output layout.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                "../../../../stubs/DeviceStandIn/data/smp/measurements_sd/M0002.scpm"), file);
            Start(file);
            MDIChild child = (MDIChild)m_main.MdiChildren[0];
            child.measurementList.comment = "changed";
            List<double> values = child.measurementList.measurements[0].channels[0].actValues;
            // Copying one stored value onto another keeps every value a valid scaled count, so the
            // reload has to match exactly.
            values[2] = values[0];
            Assert.True(child.HasChanges());

            Item(Menu("fileMenu"), "saveToolStripMenuItem").PerformClick();

            Assert.False(child.HasChanges());
            MeasurementList loaded;
            // FileShare.ReadWrite lets the file be read even while the application still holds it
            // open.
            using (FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                loaded = (MeasurementList)new System.Xml.Serialization.XmlSerializer(typeof(MeasurementList)).Deserialize(stream);
            }
            Assert.Equal("changed", loaded.comment);
            for (int i = 0; i < loaded.measurements[0].channels.Count; i++)
            {
                Assert.Equal(child.measurementList.measurements[0].channels[i].actValues, loaded.measurements[0].channels[i].actValues);
            }
            Assert.False(loaded.original);
        }

        [Fact]
        public void CsvExportWritesTheChannelValues()
        {
            string file = WriteMeasurement("export.scpm");
            Start(file);
            // The StreamWriter is disposed before ToArray, which flushes its buffer;
            // MemoryStream.ToArray still works after the stream is closed. RemoveEmptyEntries
            // drops blank lines, so the indexes below count only lines that have text.
            Func<string[]> export = () =>
            {
                MemoryStream memory = new MemoryStream();
                using (StreamWriter writer = new StreamWriter(memory))
                {
                    typeof(MDIParent).GetMethod("WriteCSVData", Private).Invoke(m_main, new object[] { writer, m_main.MdiChildren[0] });
                }
                return Encoding.UTF8.GetString(memory.ToArray()).Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            };
            string[] lines = export();

            Assert.EndsWith("export.scpm", lines[0]);
            // a header line, seven property lines, then one line per value
            Assert.Equal(1 + 7 + 5, lines.Length);
            // The current culture's list separator is read so that the expectations hold in any
            // culture.
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            // the channel row names each channel (three columns per channel)
            Assert.Equal("Channel no." + separator + "Channel A1" + separator + separator, lines[6]);
            // Header plus seven property lines take indexes 0 to 7, so the five values sit at rows
            // 8 to 12: 1.25 at row 8 and 6.25 at row 12, each formatted with three decimals.
            Assert.EndsWith(separator + 1.25.ToString("f3"), lines[8]);
            Assert.EndsWith(separator + 6.25.ToString("f3"), lines[12]);

            // a channel sampled five times slower has a value every fifth row, also when it has
            // as many steps as the measurement has rows
            Channel slow = new Channel();
            slow.unit = "bar";
            slow.interval = 500;
            slow.actValues.Add(7.5);
            ((MDIChild)m_main.MdiChildren[0]).measurementList.measurements[0].channels.Add(slow);
            lines = export();
            Assert.EndsWith(separator + 7.5.ToString("f3"), lines[8]);
            Assert.EndsWith(separator + separator, lines[9]);
        }

        [Fact]
        public void PrintGivesGraphLegendAndCommentPagesWithHeader()
        {
            string file = WriteMeasurement("print.scpm");
            Start(file);
            MDIChild child = (MDIChild)m_main.MdiChildren[0];
            // About 3000 words of RTF is more than one page can hold, so the comment has to
            // continue onto following pages.
            StringBuilder comment = new StringBuilder(@"{\rtf1\ansi ");
            for (int i = 0; i < 3000; i++)
            {
                comment.Append("word ");
            }
            child.measurementList.comment = comment.Append(@"\par}").ToString();
            child.measurementList.header = @"{\rtf1\ansi Header\par}";

            // No printer is involved: BeginPrint is invoked directly, and each page is drawn onto
            // a bitmap.
            PrintDocument doc = new PrintDocument();
            doc.PrinterSettings.PrintRange = PrintRange.AllPages;
            typeof(MDIParent).GetMethod("document_BeginPrint", Private).Invoke(m_main, new object[] { doc, new PrintEventArgs() });
            int pages = 0;
            bool more = true;
            Bitmap lastPage = null;
            // The cap of 20 pages stops an endless HasMorePages loop; the assertion after the loop
            // shows the cap was not reached.
            while (more && pages < 20)
            {
                // 827 × 1169 hundredths of an inch is an A4 page, and the margin rectangle leaves
                // 50 on each side.
                lastPage = new Bitmap(827, 1169);
                Graphics g = Graphics.FromImage(lastPage);
                g.Clear(Color.White);
                PrintPageEventArgs e = new PrintPageEventArgs(g, new Rectangle(50, 50, 727, 1069), new Rectangle(0, 0, 827, 1169), null);
                typeof(MDIParent).GetMethod("document_PrintPage", Private).Invoke(m_main, new object[] { doc, e });
                more = e.HasMorePages;
                pages++;
            }

            // graph, at least one legend page and the comment on more than one page
            Assert.True(pages >= 4, "pages: " + pages);
            Assert.True(pages < 20);
            // the header is drawn at the top of the page, the comment below it
            Assert.True(HasInk(lastPage, new Rectangle(50, 50, 200, 20)));
            Assert.True(HasInk(lastPage, new Rectangle(50, 100, 700, 200)));
        }

        /// <summary>
        /// The bitmap was cleared to white, so any pixel with a brightness below 0.5 counts as
        /// printed. The scan returns at the first one found.
        /// </summary>
        private static bool HasInk(Bitmap bitmap, Rectangle area)
        {
            for (int x = area.Left; x < area.Right; x++)
            {
                for (int y = area.Top; y < area.Bottom; y++)
                {
                    if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        [Fact]
        public void GraphExportPutsAnImageOnTheClipboard()
        {
            Start(WriteMeasurement("one.scpm"));
            // Putting text on the clipboard first means a true ContainsImage can only come from
            // the export.
            Clipboard.SetText("before");
            typeof(MDIParent).GetMethod("exgraphToolStripMenuItem_Click", Private).Invoke(m_main, new object[] { null, EventArgs.Empty });
            Assert.True(Clipboard.ContainsImage());
        }

        [Fact]
        public void BarsAndWindowCommands()
        {
            // The saved visibility is read first, so the toggling can be checked whatever state
            // the settings start in.
            bool symbolBar = BasicSettings.getInstance().SymbolBarVisible;
            Start(WriteMeasurement("one.scpm"), WriteMeasurement("two.scpm"));
            ToolStripMenuItem view = Menu("viewMenu");
            ToolStrip toolStrip = null;
            // The exact type comparison skips MenuStrip, which derives from ToolStrip. If there
            // are several matches, the last one is kept.
            foreach (Control control in m_main.Controls)
            {
                if (control.GetType() == typeof(ToolStrip))
                {
                    toolStrip = (ToolStrip)control;
                }
            }

            Item(view, "toolBarToolStripMenuItem").PerformClick();
            Assert.Equal(!symbolBar, toolStrip.Visible);
            Assert.Equal(!symbolBar, BasicSettings.getInstance().SymbolBarVisible);
            // A second click puts the bar and the setting back as they were.
            Item(view, "toolBarToolStripMenuItem").PerformClick();
            Assert.Equal(symbolBar, toolStrip.Visible);

            ToolStripMenuItem windows = Menu("windowsMenu");
            Item(windows, "tileVerticalToolStripMenuItem").PerformClick();
            Form first = m_main.MdiChildren[0];
            Form second = m_main.MdiChildren[1];
            // After a vertical tile the two windows stand side by side: same top, different left.
            Assert.Equal(first.Top, second.Top);
            Assert.NotEqual(first.Left, second.Left);

            // a window chosen from the Window list gets the commands of its own state
            ToolStripMenuItem titleVisible = Item(Menu("editMenu"), "visibleTitelToolStripMenuItem");
            Form shown = m_main.ActiveMdiChild;
            Action<Form> choose = form =>
            {
                // Showing the drop-down first lets the menu fill in its list of open windows,
                // which the loop then searches by file name.
                windows.ShowDropDown();
                foreach (ToolStripItem item in windows.DropDownItems)
                {
                    if (item.Text.EndsWith(((MDIChild)form).filename))
                    {
                        item.PerformClick();
                    }
                }
                windows.HideDropDown();
                Pump(() => m_main.ActiveMdiChild == form);
            };
            // The title starts out visible (checked), and the click hides it only for the active
            // window. The other window therefore shows the item checked, and returning to the
            // first shows it unchecked.
            titleVisible.PerformClick();
            choose(shown == first ? second : first);
            Assert.True(titleVisible.Checked);
            choose(shown);
            Assert.False(titleVisible.Checked);
            // The second click restores the title, so the window is unchanged again before the
            // close-all at the end.
            titleVisible.PerformClick();

            // the window that stays keeps its commands when the other one closes
            second.Close();
            // Pumps until Save is enabled again, that is, until the remaining window has taken
            // over the commands.
            Pump(() => Item(Menu("fileMenu"), "saveToolStripMenuItem").Enabled);
            Assert.Same(first, Assert.Single(m_main.MdiChildren));
            Assert.True(Item(Menu("fileMenu"), "saveToolStripMenuItem").Enabled);
            Assert.True(Item(windows, "closeAllToolStripMenuItem").Enabled);

            // unchanged windows close without a question
            Item(windows, "closeAllToolStripMenuItem").PerformClick();
            // Waits until both windows are gone; a save question would keep a window open and fail
            // the assertion after the timeout.
            Pump(() => m_main.MdiChildren.Length == 0);
            Assert.Empty(m_main.MdiChildren);
        }
    }
}

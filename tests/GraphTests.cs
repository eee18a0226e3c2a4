/*
 * Drives a measurement window's graph and its record panel with simulated input and checks what
 * changes. GraphTests builds a one-channel window in its constructor, which xUnit runs again for
 * each test, and puts the shared cursorVisible setting back in Dispose. Its helpers call Control's
 * protected mouse handlers through reflection, and they render the printed page so that pixels of
 * the analysis area can be compared. PointMeasurementTests runs in the DeviceStandIn collection.
 * It enumerates devices, starts a point measurement through the main window's private handler,
 * clicks the record button, and stops through the Device menu, pumping messages while it waits.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZenraVex.DataClasses;
using ZenraVex.Utilities;
using ZenraVex.ViewClasses;

namespace ZenraVex.Tests
{
    /// <summary>
    /// The graph of a measurement window (runs under Xvfb): zoom, zoom back and the cursors, whose
    /// move changes the cursor analysis beside the legend.
    /// </summary>
    public class GraphTests : IDisposable
    {
        /// <summary>
        /// Each test gets a new window, because xUnit constructs the class for every test; Dispose
        /// closes and disposes it.
        /// </summary>
        private readonly MDIChild m_child = new MDIChild();
        /// <summary>
        /// Read before any test changes it, so that Dispose can put the singleton's value back for
        /// the tests that follow.
        /// </summary>
        private readonly bool m_cursorVisible = BasicSettings.getInstance().cursorVisible;

        public GraphTests()
        {
            // one channel, 10 s at 100 ms: a ramp from 0 to 99 bar
            MeasurementList list = new MeasurementList();
            Measurement measurement = new Measurement();
            Channel channel = new Channel();
            channel.short_name = "A1";
            channel.unit = "bar";
            channel.interval = 100;
            channel.viewingOptions.yAxis = 0;
            channel.viewingOptions.color = Color.Red;
            // 100 samples at 100 ms put the last sample at 9.9, which is the lower bound the zoom
            // test checks for the x scale maximum.
            for (int i = 0; i < 100; i++)
                channel.actValues.Add(i);
            measurement.channels.Add(channel);
            list.measurements.Add(measurement);
            YAxisProperties axis = new YAxisProperties();
            axis.unit = "bar";
            list.viewingOptions.yAxisProperties.Add(axis);
            // With one analysis function switched on, the analysis area has something to draw, and
            // the cursor test compares that drawing.
            list.viewingOptions.analyseFncVisible[(int)Analyse.Type.eMean] = true;

            m_child.Size = new Size(800, 600);
            m_child.measurementList = list;
            m_child.Show();
            // Handles the pending messages from Show so that the window exists on screen before
            // the tests read chart rectangles.
            Application.DoEvents();
        }

        public void Dispose()
        {
            BasicSettings.getInstance().cursorVisible = m_cursorVisible;
            m_child.CloseWithoutSave();
            m_child.Dispose();
        }

        /// <summary>
        /// Mouse events as the ZedGraph control gets them from the window system.
        /// </summary>
        private void Mouse(string method, PointF pt)
        {
            // OnMouseDown, OnMouseMove and OnMouseUp are protected on Control, so they are looked
            // up as non-public; invoking them on the graph control runs its overrides.
            MethodInfo on = typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic);
            // Coordinates are truncated to whole pixels; the event is a single left click with no
            // wheel delta.
            on.Invoke(m_child.graph.Graph, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)pt.X, (int)pt.Y, 0) });
        }

        private void Drag(float fromFraction, float toFraction)
        {
            // Chart.Rect is the plot area in control pixels, so fractions map onto axis positions;
            // for example, with Left 50 and Width 600, fraction 0.25 gives x 200.
            RectangleF chart = m_child.graph.Graph.GraphPane.Chart.Rect;
            // The drag also runs from 20% to 80% of the height, so a zoom rectangle has both a
            // width and a height.
            PointF from = new PointF(chart.Left + chart.Width * fromFraction, chart.Top + chart.Height * 0.2f);
            PointF to = new PointF(chart.Left + chart.Width * toFraction, chart.Top + chart.Height * 0.8f);
            Mouse("OnMouseDown", from);
            Mouse("OnMouseMove", to);
            Mouse("OnMouseUp", to);
        }

        /// <summary>
        /// The analysis part of the window's printed page (right of the legend, below the graph),
        /// as a picture.
        /// </summary>
        private string AnalysisPicture()
        {
            // The page is cleared to white, so any pixel nothing draws on reads as '.'.
            using (Bitmap bmp = new Bitmap(600, 800))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                Rectangle page = new Rectangle(0, 0, 600, 800);
                // The same rectangle serves as page and margin bounds, so the print layout fills
                // the bitmap.
                m_child.PrintView(new PrintPageEventArgs(g, page, page, null), 0);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Samples every second pixel of the bottom-right 30%: x from 420 to 598 and y from
                // 560 to 798 give 90 × 120 characters, with '#' where red is at most 128.
                for (int y = 800 * 7 / 10; y < 800; y += 2)
                    for (int x = 600 * 7 / 10; x < 600; x += 2)
                        sb.Append(bmp.GetPixel(x, y).R > 128 ? '.' : '#');
                return sb.ToString();
            }
        }

        [Fact]
        public void ZoomNarrowsTheViewAndZoomBackRestoresIt()
        {
            // The zoom behaviour is checked with cursors hidden; Dispose restores the earlier
            // value.
            BasicSettings.getInstance().cursorVisible = false;
            m_child.updateView();
            ZedGraph.Scale x = m_child.graph.Graph.GraphPane.XAxis.Scale;
            // The full range is kept so that the zoom back can be compared with it exactly.
            double min = x.Min, max = x.Max;
            Assert.True(max >= 9.9);

            // without zoom mode a drag zooms nothing
            Drag(0.25f, 0.75f);
            Assert.Equal(max, x.Max);

            m_child.graph.mode = CtrlGraph.UIMode.eZoom;
            Drag(0.25f, 0.75f);
            // A drag over the middle half must leave less than 60% of the span; with a span of
            // 9.9, that is under 5.94.
            Assert.True(x.Max - x.Min < (max - min) * 0.6);
            Assert.True(x.Min > min);

            // the zoom stays when the window redraws
            double zoomedMax = x.Max;
            m_child.updateView();
            // A redraw through updateView must keep a zoomed scale as it is.
            Assert.Equal(zoomedMax, x.Max);

            // as the menu's zoom back does it
            m_child.graph.zoomBack();
            // The mode goes back to none before the redraw that must show the original min and
            // max.
            m_child.graph.mode = CtrlGraph.UIMode.eNone;
            m_child.updateView();
            Assert.Equal(min, x.Min);
            Assert.Equal(max, x.Max);
        }

        [Fact]
        public void CursorMoveChangesTheAnalysis()
        {
            BasicSettings.getInstance().cursorVisible = true;
            m_child.updateView();
            Analyse analyse = m_child.graph.analyseObj;
            // Both cursors start inside the data with A before B; only A is expected to move.
            double a = analyse.cursorA, b = analyse.cursorB;
            Assert.True(a < b);
            string before = AnalysisPicture();

            // a click near the left edge takes cursor A there, on a sample of the channel
            Drag(0.05f, 0.05f);
            Assert.Equal(b, analyse.cursorB);
            Assert.True(analyse.cursorA < a);
            // cursorA times 10 is whole to six digits, so A sits on a sample time on the 0.1 grid;
            // for example, 0.5 gives 5.
            Assert.Equal(Math.Round(analyse.cursorA * 10), analyse.cursorA * 10, 6);
            Assert.NotEqual(before, AnalysisPicture());
        }
    }
}

namespace ZenraVex.Tests
{
    /// <summary>
    /// Online point measurement from the SMM device of the device stand-in: the record panel of
    /// the window takes the points, Stop leaves the window with them as its curve.
    /// </summary>
    [Collection("DeviceStandIn")]
    public class PointMeasurementTests : IDisposable
    {
        /// <summary>
        /// Created inside the test, so Dispose checks for null when the test fails before the
        /// window exists.
        /// </summary>
        private MDIParent m_main;

        public void Dispose()
        {
            if (m_main != null)
            {
                // Children are closed before the main window; the cast expects every child to be
                // an MDIChild.
                foreach (Form child in m_main.MdiChildren)
                    ((MDIChild)child).CloseWithoutSave();
                m_main.Close();
                m_main.Dispose();
            }
        }

        /// <summary>
        /// Runs the message loop in 10 ms steps until the condition holds or 15 s pass; a timeout
        /// does not fail, so callers assert afterwards.
        /// </summary>
        private static void Pump(Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(15);
            do
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            while (!until() && DateTime.Now < end);
        }

        private static object Field(object obj, string name)
        {
            // GetField returns null for an unknown name, so a renamed field shows up as a
            // NullReferenceException here.
            return obj.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(obj);
        }

        [Fact]
        public void RecordPanelTakesPointsUntilStop()
        {
            System.Collections.Generic.List<Communication.DeviceInfo> devices;
            // Both settings are set before Enumerate, which must find at least one SMM device,
            // since devices[0] is used below.
            BasicSettings.getInstance().USBActive = true;
            BasicSettings.getInstance().EthernetAskAdr = false;
            Assert.True(Communication.Devices.Enumerate(out devices, Communication.DeviceInfo.DeviceType.SMM, Communication.DeviceInfo.DeviceType.unkown));
            TemporaryFileHelper.DeleteAllTemporaryFiles();
            m_main = new MDIParent(new string[0]);
            m_main.Show();
            Communication.OnlineMeasurementHandler handler = (Communication.OnlineMeasurementHandler)Field(m_main, "m_onlineMeasurementHandler");

            // what the point measurement command does after its dialog
            Assert.Equal(Communication.ConnectionStatus.OK, handler.Start(devices[0], 100, null, false, "", false,
                MDIChild.OnlineModeType.eOnlinePointMeasure, Sequence.SeqViewingType.eGraphView, null, m_main));
            m_main.updateActionItems();
            // Starting the point measurement must open exactly one child window.
            MDIChild child = (MDIChild)Assert.Single(m_main.MdiChildren);
            CtrlRec rec = (CtrlRec)Field(child, "ctrlRec");
            Assert.True(rec.Visible);
            Button record = (Button)Field(rec, "buttonRec");
            Measurement measurement = child.measurementList.measurements[0];
            // the first point is asked for before the first sample interval has passed
            for (int i = 0; i < 3; i++)
            {
                // The pump waits until the record button is enabled again, so each click's point
                // is in before the next click.
                record.PerformClick();
                Pump(() => record.Enabled);
                Assert.True(record.Enabled);
            }
            Assert.Equal(3, measurement.point_channels[0].actValues.Count);

            ToolStripMenuItem device = (ToolStripMenuItem)m_main.MainMenuStrip.Items["deviceToolStripMenuItem"];
            device.DropDownItems["stop_onlineToolStripMenuItem"].PerformClick();
            // Waits for the handler's STOPPED state before checking what the window kept.
            Pump(() => handler.onlineState == Communication.OnlineMeasurementHandler.OnlineState.STOPPED);
            Assert.False(child.isOnlineMode);
            // After Stop, the three points appear as the first channel's values and as the graph's
            // first curve.
            Assert.Equal(3, measurement.channels[0].actValues.Count);
            Assert.Equal(3, child.graph.Graph.GraphPane.CurveList[0].Points.Count);
        }
    }
}

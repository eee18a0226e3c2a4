/*
 * Shows a measurement window's channels as curves in a hosted ZedGraph control and keeps text,
 * line and cursor overlays matched to them. updateView rebuilds axes, curves and the x scale,
 * while updateViewData replaces only curves and overlays. Both call AxisChange before
 * BuildObjects, because overlays are placed as fractions of the finished scales. Text and line
 * items live in the shared viewing options and cursor positions in the shared Analyse object.
 * Mouse handlers return true to stop ZedGraph from also handling an event they have taken.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using ZedGraph;
    using ZenraVex.DataClasses;
    using ZenraVex.Utilities;

    /// <summary>
    /// The graph of a measurement window, drawn by ZedGraph. One curve per visible channel on the
    /// y axis of its viewing options (x in seconds since the start, as Channel's maths uses it, or
    /// the values of the measurement's x base channel), the texts and lines of the viewing options,
    /// and the two cursors A and B of the shared Analyse object. In UIMode.eZoom a drag with the
    /// left button zooms (drawn here: ZedGraph's own zoom frame calls gdi32, which Mono lacks);
    /// otherwise it moves the nearer cursor.
    /// </summary>
    public class CtrlGraph : UserControl
    {
        /// <summary>
        /// eZoom turns a left drag into a zoom frame; in eNone a left click drags a free text or
        /// the nearer cursor.
        /// </summary>
        public enum UIMode { eNone, eZoom }

        private ZedGraphControl m_graph;
        /// <summary>
        /// cursorA and cursorB hold x values in axis units and are both read and written here.
        /// </summary>
        private Analyse m_analyseObj;
        /// <summary>
        /// Receives graphCursorMoved after each cursor move, and its ContextMenuStrip is shown on a
        /// right click.
        /// </summary>
        private MDIChild m_mdiChild;
        private List<Channel> m_channels;
        private MeasurementViewingOptions m_viewingOptions;
        private string m_title = "";
        private bool m_asScope;
        private UIMode m_mode = UIMode.eNone;

        /// <summary>
        /// Set on the first placement of the default cursors; after that BuildObjects keeps the
        /// Analyse object's positions.
        /// </summary>
        private bool m_cursorsPlaced;
        // cursor being dragged: 0 = A, 1 = B, -1 none
        private int m_dragCursor = -1;
        // y of each cursor as chart fraction, used when the y direction is free
        private double[] m_cursorYFree = new double[] { 0.5, 0.5 };
        /// <summary>
        /// Free text being dragged; set on mouse down and cleared on mouse up.
        /// </summary>
        private TextItem m_dragText;
        // zoom frame while dragging in UIMode.eZoom
        private BoxObj m_zoomBox;
        /// <summary>
        /// Pixel point where the zoom drag started; ZoomTo uses it as one corner.
        /// </summary>
        private PointF m_zoomStart;
        private ToolTip m_mouseViewTip = new ToolTip();
        /// <summary>
        /// Copy of the BasicSettings flag, refreshed only by updateMouseViewActivation.
        /// </summary>
        private bool m_mouseViewActive;

        public CtrlGraph()
        {
            m_graph = new ZedGraphControl();
            m_graph.Dock = DockStyle.Fill;
            m_graph.Name = "zedGraph";
            // ZedGraph's own menu and zoom are off, so the mouse handlers below decide what a
            // click or drag does.
            m_graph.IsShowContextMenu = false;
            m_graph.IsEnableWheelZoom = false;
            m_graph.IsEnableHZoom = false;
            m_graph.IsEnableVZoom = false;
            m_graph.MouseDownEvent += new ZedGraphControl.ZedMouseEventHandler(this.Graph_MouseDownEvent);
            m_graph.MouseMoveEvent += new ZedGraphControl.ZedMouseEventHandler(this.Graph_MouseMoveEvent);
            m_graph.MouseUpEvent += new ZedGraphControl.ZedMouseEventHandler(this.Graph_MouseUpEvent);
            m_graph.DoubleClickEvent += new ZedGraphControl.ZedMouseEventHandler(this.Graph_DoubleClickEvent);
            m_graph.ZoomEvent += new ZedGraphControl.ZoomEventHandler(this.Graph_ZoomEvent);
            GraphPane pane = m_graph.GraphPane;
            // Fonts keep their point size instead of scaling with the pane size.
            pane.IsFontsScaled = false;
            pane.Legend.IsVisible = false;
            pane.Title.Text = "";
            // Supplies clock-time labels on an absolute time axis; returning null leaves
            // ZedGraph's default label.
            pane.XAxis.ScaleFormatEvent += new Axis.ScaleFormatHandler(this.XAxis_ScaleFormatEvent);
            this.Controls.Add(m_graph);
            this.Name = "CtrlGraph";
            m_mouseViewActive = BasicSettings.getInstance().mouseViewActive;
        }

        #region Properties

        public ZedGraphControl Graph
        {
            get { return m_graph; }
        }

        public Analyse analyseObj
        {
            get { return m_analyseObj; }
            set { m_analyseObj = value; }
        }

        public MDIChild mdiChild
        {
            get { return m_mdiChild; }
            set { m_mdiChild = value; }
        }

        public List<Channel> channels
        {
            get { return m_channels; }
            set { m_channels = value; }
        }

        public MeasurementViewingOptions viewingOptions
        {
            get { return m_viewingOptions; }
            set { m_viewingOptions = value; }
        }

        public string title
        {
            get { return m_title; }
            // null is stored as "", so updateTitle can read Length without a check.
            set { m_title = (value == null) ? "" : value; }
        }

        /// <summary>
        /// Scope view: the x axis spans the stored scope curves (channels "S.."), so the live curves
        /// run over them.
        /// </summary>
        public bool AsScope
        {
            get { return m_asScope; }
            set { m_asScope = value; }
        }

        public UIMode mode
        {
            get { return m_mode; }
            set
            {
                m_mode = value;
                m_graph.Cursor = (value == UIMode.eZoom) ? Cursors.Cross : Cursors.Default;
            }
        }

        #endregion

        #region View update

        /// <summary>
        /// Builds axes, curves, texts, lines and cursors from the channels and viewing options. A
        /// zoomed view keeps its scales.
        /// </summary>
        public void updateView()
        {
            // Both lists must be set, since every builder below reads them.
            if (m_channels == null || m_viewingOptions == null)
                return;

            GraphPane pane = m_graph.GraphPane;
            // BuildYAxes and ApplyXScale reset the scales from the options, so a zoomed view saves
            // its ranges first: entry 0 is x, then one entry per y axis in order.
            bool zoomed = !pane.ZoomStack.IsEmpty;
            List<double[]> savedScales = new List<double[]>();
            if (zoomed)
            {
                savedScales.Add(new double[] { pane.XAxis.Scale.Min, pane.XAxis.Scale.Max });
                foreach (YAxis axis in pane.YAxisList)
                    savedScales.Add(new double[] { axis.Scale.Min, axis.Scale.Max });
            }

            // ZedGraph's point-value tooltips appear only in expert mode.
            m_graph.IsShowPointValues = BasicSettings.getInstance().expertMode;
            pane.CurveList.Clear();
            BuildYAxes(pane);
            BuildCurves(pane);
            ApplyXScale(pane);
            if (zoomed)
            {
                RestoreScale(pane.XAxis.Scale, savedScales[0]);
                // The i + 1 bound covers y axes added since the zoom; those keep the scales from
                // the options.
                for (int i = 0; i < pane.YAxisList.Count && i + 1 < savedScales.Count; i++)
                    RestoreScale(pane.YAxisList[i].Scale, savedScales[i + 1]);
            }
            // AxisChange computes auto scales before BuildObjects, whose fractions and default
            // cursor positions read Scale.Min and Max.
            m_graph.AxisChange();
            BuildObjects(pane);
            updateTitle();
        }

        /// <summary>
        /// New values (online): curves and objects again; the axes stay as they are.
        /// </summary>
        public void updateViewData()
        {
            if (m_channels == null || m_viewingOptions == null)
                return;
            GraphPane pane = m_graph.GraphPane;
            pane.CurveList.Clear();
            BuildCurves(pane);
            // A zoomed view stays frozen while new values arrive; otherwise a moving window
            // follows the data.
            if (pane.ZoomStack.IsEmpty)
                ApplyXScale(pane);
            m_graph.AxisChange();
            BuildObjects(pane);
            m_graph.Invalidate();
        }

        public void updateTitle()
        {
            GraphPane pane = m_graph.GraphPane;
            pane.Title.Text = m_title;
            // The title shows when it is non-empty and the options allow it, or when no options
            // are set.
            pane.Title.IsVisible = (m_viewingOptions == null || m_viewingOptions.titleVisible) && m_title.Length > 0;
            m_graph.AxisChange();
            m_graph.Invalidate();
        }

        public void updateMouseViewActivation()
        {
            m_mouseViewActive = BasicSettings.getInstance().mouseViewActive;
            if (!m_mouseViewActive)
                m_mouseViewTip.Hide(m_graph);
        }

        /// <summary>
        /// Back to the scales of the viewing options.
        /// </summary>
        public void zoomReset()
        {
            // Clearing the stack after ZoomOutAll makes updateView treat the view as unzoomed and
            // apply the option scales.
            m_graph.ZoomOutAll(m_graph.GraphPane);
            m_graph.GraphPane.ZoomStack.Clear();
            updateView();
        }

        /// <summary>
        /// Back to the scales before the last zoom.
        /// </summary>
        public void zoomBack()
        {
            // If zoom states remain on the stack, updateView keeps the ranges ZoomOut restored.
            m_graph.ZoomOut(m_graph.GraphPane);
            updateView();
        }

        private static void RestoreScale(Scale scale, double[] minMax)
        {
            // Auto must be off, or the next AxisChange would replace the range.
            scale.MinAuto = scale.MaxAuto = false;
            scale.Min = minMax[0];
            scale.Max = minMax[1];
        }

        private void BuildYAxes(GraphPane pane)
        {
            List<YAxisProperties> props = m_viewingOptions.yAxisProperties;
            // At least one y axis is always kept. Axes are removed or added until the list length
            // matches the properties, so a channel's yAxis index refers to the same entry.
            int count = Math.Max(1, props.Count);
            while (pane.YAxisList.Count > count)
                pane.YAxisList.RemoveAt(pane.YAxisList.Count - 1);
            while (pane.YAxisList.Count < count)
                pane.AddYAxis("");
            pane.Y2Axis.IsVisible = false;

            for (int i = 0; i < count; i++)
            {
                YAxis axis = pane.YAxisList[i];
                Color color = Color.Black;
                // Each axis takes the colour of the first visible channel on it, in list order, or
                // black.
                foreach (Channel ch in m_channels)
                {
                    if (ch.viewingOptions.yAxis == i && ch.viewingOptions.visible)
                    {
                        color = Color.FromArgb(255, ch.viewingOptions.color);
                        break;
                    }
                }
                axis.Color = color;
                axis.Scale.FontSpec.FontColor = color;
                axis.Title.FontSpec.FontColor = color;
                axis.MajorGrid.PenWidth = m_viewingOptions.gridWidth;
                axis.MajorGrid.IsZeroLine = false;
                axis.MajorTic.IsOpposite = false;
                axis.MinorTic.IsOpposite = false;
                // Only reached when there are no properties (count forced to 1); that axis is
                // fully automatic.
                if (i >= props.Count)
                {
                    axis.Title.Text = "";
                    axis.Scale.MinAuto = axis.Scale.MaxAuto = axis.Scale.MajorStepAuto = true;
                    continue;
                }
                YAxisProperties p = props[i];
                axis.Title.Text = p.unit;
                axis.MajorGrid.IsVisible = p.grid;
                axis.Scale.MinAuto = axis.Scale.MaxAuto = p.autoSkal;
                // A fixed range needs to > from. A major step is set only with fixed scaling and
                // split > 0.
                if (!p.autoSkal && p.to > p.from)
                {
                    axis.Scale.Min = p.from;
                    axis.Scale.Max = p.to;
                }
                axis.Scale.MajorStepAuto = p.autoSkal || p.split <= 0;
                if (!axis.Scale.MajorStepAuto)
                    axis.Scale.MajorStep = p.split;
            }
        }

        /// <summary>
        /// The x base channel of the measurement a channel belongs to (its short name starts with
        /// the measurement's letter A, B or C), or null on a time axis.
        /// </summary>
        private Channel GetXBaseChannel(Channel ch)
        {
            XAxisProperties x = m_viewingOptions.xAxisProperties;
            if (x.baseMode != XAxisProperties.BaseMode.eChannel || ch.short_name.Length == 0)
                return null;
            // The first letter selects the entry: "B3" gives index 1, so xBaseChannels[1]. Letters
            // outside the array give null.
            int index = ch.short_name[0] - 'A';
            if (index < 0 || index >= x.xBaseChannels.Length)
                return null;
            return FindChannel(x.xBaseChannels[index]);
        }

        private Channel FindChannel(string shortName)
        {
            if (String.IsNullOrEmpty(shortName))
                return null;
            foreach (Channel ch in m_channels)
            {
                // The first channel with that short name wins.
                if (ch.short_name == shortName)
                    return ch;
            }
            return null;
        }

        private static List<double> ViewedValues(Channel ch, ChannelViewingOptions.ViewingType type)
        {
            switch (type)
            {
                case ChannelViewingOptions.ViewingType.MIN:
                case ChannelViewingOptions.ViewingType.MIN_MAX:
                    // For MIN_MAX this is the lower curve; BuildCurves adds the maxValues curve
                    // separately.
                    return ch.minValues;
                case ChannelViewingOptions.ViewingType.MAX:
                    return ch.maxValues;
                case ChannelViewingOptions.ViewingType.MIDDLE:
                    List<double> mid = new List<double>();
                    // Pairs run up to the shorter list. Example: min 2 and max 6 give 4.
                    for (int i = 0; i < ch.minValues.Count && i < ch.maxValues.Count; i++)
                        mid.Add((ch.minValues[i] + ch.maxValues[i]) / 2);
                    return mid;
                default:
                    return ch.actValues;
            }
        }

        /// <summary>
        /// x value of sample i: time in seconds, or the x base channel's value.
        /// </summary>
        private double XValue(Channel ch, Channel xBase, List<double> xValues, int i)
        {
            if (xBase == null)
                return i * (ch.interval / 1000) + ch.viewingOptions.timeOffset.TotalSeconds;
            if (i >= xValues.Count)
                return double.NaN;
            // The x base value gets its own yOffset and viewing unit, matching how it would be
            // shown as a curve.
            return UnitConverter.convertValue(xValues[i] + xBase.viewingOptions.yOffset, xBase.unit, m_viewingOptions.getViewingUnit(xBase));
        }

        private PointPairList BuildPoints(Channel ch, Channel xBase, List<double> values)
        {
            List<double> xValues = (xBase == null) ? null : ViewedValues(xBase, xBase.viewingOptions.viwingType);
            string unit = m_viewingOptions.getViewingUnit(ch);
            PointPairList list = new PointPairList();
            for (int i = 0; i < values.Count; i++)
            {
                double x = XValue(ch, xBase, xValues, i);
                if (double.IsNaN(x))
                    break;
                // y is the value plus the channel's yOffset, converted from the channel unit to
                // its viewing unit.
                list.Add(x, UnitConverter.convertValue(values[i] + ch.viewingOptions.yOffset, ch.unit, unit));
            }
            return list;
        }

        private void BuildCurves(GraphPane pane)
        {
            // ZedGraph draws the first curve on top: higher priority first
            List<Channel> sorted = new List<Channel>(m_channels);
            // Descending priority; the index comparison keeps list order among equal priorities,
            // because List.Sort does not keep it by itself.
            sorted.Sort(delegate(Channel a, Channel b)
            {
                int c = b.viewingOptions.priority.CompareTo(a.viewingOptions.priority);
                return (c != 0) ? c : m_channels.IndexOf(a).CompareTo(m_channels.IndexOf(b));
            });
            // onXAxis is cleared and then set for every channel that serves as x base for any
            // channel, visible or not. Such channels get no curve here and are left out of the
            // mouse view.
            foreach (Channel ch in m_channels)
                ch.onXAxis = false;
            foreach (Channel ch in m_channels)
            {
                Channel xBase = GetXBaseChannel(ch);
                if (xBase != null)
                    xBase.onXAxis = true;
            }

            foreach (Channel ch in sorted)
            {
                if (!ch.viewingOptions.visible || ch.onXAxis)
                    continue;
                Channel xBase = GetXBaseChannel(ch);
                ChannelViewingOptions.ViewingType type = ch.viewingOptions.viwingType;
                AddCurve(pane, ch, BuildPoints(ch, xBase, ViewedValues(ch, type)), ch.short_name);
                if (type == ChannelViewingOptions.ViewingType.MIN_MAX)
                    AddCurve(pane, ch, BuildPoints(ch, xBase, ch.maxValues), "");
            }
        }

        private void AddCurve(GraphPane pane, Channel ch, PointPairList points, string label)
        {
            ZedGraph.LineItem curve = pane.AddCurve(label, points, ch.viewingOptions.color, SymbolType.None);
            curve.Line.Width = ch.viewingOptions.width;
            int axis = ch.viewingOptions.yAxis;
            // An out-of-range axis index falls back to the first y axis, as YFraction does.
            curve.YAxisIndex = (axis >= 0 && axis < pane.YAxisList.Count) ? axis : 0;
            if (!m_viewingOptions.pointsConnected)
            {
                curve.Line.IsVisible = false;
                curve.Symbol.Type = SymbolType.Circle;
                // Unconnected points are drawn as filled circles 3 pixels larger than the line
                // width.
                curve.Symbol.Size = 3 + ch.viewingOptions.width;
                curve.Symbol.Fill = new Fill(ch.viewingOptions.color);
            }
        }

        /// <summary>
        /// Largest x of the curves (only the scope curves in scope view), NaN without points.
        /// </summary>
        private double MaxX(GraphPane pane, bool scopeOnly)
        {
            double max = double.NaN;
            foreach (CurveItem curve in pane.CurveList)
            {
                // Scope curves are recognised only by a label starting with "S", which is the
                // channel's short name.
                if (scopeOnly && !curve.Label.Text.StartsWith("S"))
                    continue;
                if (curve.Points.Count > 0)
                {
                    // Uses each curve's last point, which is the largest x only while x rises
                    // along the curve.
                    double x = curve.Points[curve.Points.Count - 1].X;
                    if (double.IsNaN(max) || x > max)
                        max = x;
                }
            }
            return max;
        }

        private void ApplyXScale(GraphPane pane)
        {
            XAxisProperties x = m_viewingOptions.xAxisProperties;
            StringLoader sl = StringLoader.getInstance();
            Scale scale = pane.XAxis.Scale;
            if (x.baseMode == XAxisProperties.BaseMode.eChannel)
            {
                // The axis title shows the unit of the first entry's x base channel, even when
                // several measurements are shown.
                Channel xBase = FindChannel(x.xBaseChannels[0]);
                pane.XAxis.Title.Text = (xBase != null) ? m_viewingOptions.getViewingUnit(xBase) : "";
            }
            else
            {
                // On an absolute time axis the labels are clock times, so the seconds unit is left
                // out.
                pane.XAxis.Title.Text = sl.LoadString("KEY_TIME") + (x.TimeScalAbsolute ? "" : " [" + sl.LoadString("KEY_UNIT_TIME_S") + "]");
            }
            pane.XAxis.MajorGrid.IsVisible = x.grid;
            pane.XAxis.MajorGrid.PenWidth = m_viewingOptions.gridWidth;

            scale.MinAuto = scale.MaxAuto = scale.MajorStepAuto = true;
            double scopeMax = m_asScope ? MaxX(pane, true) : double.NaN;
            // In scope view with auto scaling, x runs from 0 to the end of the stored scope
            // curves, so live curves draw over them.
            if (!double.IsNaN(scopeMax) && x.autoSkal)
            {
                scale.MinAuto = scale.MaxAuto = false;
                scale.Min = 0;
                scale.Max = scopeMax;
            }
            else if (!x.autoSkal && x.to > x.from)
            {
                scale.MinAuto = scale.MaxAuto = false;
                scale.Min = x.from;
                scale.Max = x.to;
                if (x.mode == XAxisProperties.Mode.eWindow)
                {
                    // moving window: the last (to - from) seconds
                    double max = MaxX(pane, false);
                    // Example: from 0 to 10 with data up to x = 25 gives a window of 15..25; until
                    // data passes to, the window stays at from..to.
                    if (!double.IsNaN(max) && max > x.to)
                    {
                        scale.Max = max;
                        scale.Min = max - (x.to - x.from);
                    }
                }
                if (x.split > 0)
                {
                    scale.MajorStepAuto = false;
                    scale.MajorStep = x.split;
                }
            }
        }

        private string XAxis_ScaleFormatEvent(GraphPane pane, Axis axis, double val, int index)
        {
            if (m_viewingOptions != null && m_analyseObj != null
                && m_viewingOptions.xAxisProperties.baseMode == XAxisProperties.BaseMode.eTime
                && m_viewingOptions.xAxisProperties.TimeScalAbsolute)
            {
                // Axis values are seconds from the start, added to the Analyse object's start
                // time.
                return m_analyseObj.StartTime.AddSeconds(val).ToLongTimeString();
            }
            return null;
        }

        #endregion

        #region Texts, lines and cursors

        /// <summary>
        /// Adds a text made in DlgTextPropertiesEx: a free text starts in the middle of the chart,
        /// an assigned one at the cursors (or at a third and two thirds of the x range).
        /// </summary>
        public void NewText(TextItem item)
        {
            if (item.Anchor == TextItem.AnchorType.eFree)
            {
                // Coordinates are chart fractions, so a free text starts in the middle of the
                // chart.
                item.startPoint = new PointF(0.5f, 0.5f);
            }
            else if (item.assignedPoint < 0)
            {
                double a, b;
                DefaultCursorPositions(out a, out b);
                // The cursors are used only when they are visible and already placed; otherwise
                // the thirds of the x range are used.
                if (m_analyseObj != null && BasicSettings.getInstance().cursorVisible && m_cursorsPlaced)
                {
                    a = m_analyseObj.cursorA;
                    b = m_analyseObj.cursorB;
                }
                // Sorting keeps assignedPoint ≤ assignedPoint2, so the time difference and the
                // ranged analysis use a forward range.
                item.assignedPoint = Math.Min(a, b);
                item.assignedPoint2 = Math.Max(a, b);
                // In reference-line mode, startPoint.Y is the text's vertical chart fraction.
                item.startPoint = new PointF(0, 0.1f);
            }
            m_viewingOptions.textItems.Add(item);
            updateView();
        }

        /// <summary>
        /// Adds a line made in DlgLineProperties; a line without length gets a diagonal over the
        /// middle of the visible range.
        /// </summary>
        public void NewLine(DataClasses.LineItem item)
        {
            // Points are in axis units, the default frame of the LineObj built in BuildObjects,
            // and use the primary y axis. Example: x 0..100 and y 0..8 give (25,2) to (75,6).
            if (item.startPoint == item.endPoint)
            {
                Scale xs = m_graph.GraphPane.XAxis.Scale;
                Scale ys = m_graph.GraphPane.YAxis.Scale;
                item.startPoint = new PointF((float)(xs.Min + (xs.Max - xs.Min) / 4), (float)(ys.Min + (ys.Max - ys.Min) / 4));
                item.endPoint = new PointF((float)(xs.Min + (xs.Max - xs.Min) * 3 / 4), (float)(ys.Min + (ys.Max - ys.Min) * 3 / 4));
            }
            m_viewingOptions.lineItems.Add(item);
            updateView();
        }

        private void DefaultCursorPositions(out double a, out double b)
        {
            Scale xs = m_graph.GraphPane.XAxis.Scale;
            a = xs.Min + (xs.Max - xs.Min) / 3;
            // Example: x scale 0..90 gives 30 and 60.
            b = xs.Min + (xs.Max - xs.Min) * 2 / 3;
        }

        /// <summary>
        /// Channel the cursors follow (viewing options' cursor channel), or null.
        /// </summary>
        private Channel CursorChannel()
        {
            int index = m_viewingOptions.cursorProperties.channel;
            // An out-of-range index falls back to the first channel, and an empty list gives null.
            if (index >= 0 && index < m_channels.Count)
                return m_channels[index];
            return (m_channels.Count > 0) ? m_channels[0] : null;
        }

        private double XFraction(double x)
        {
            Scale s = m_graph.GraphPane.XAxis.Scale;
            // 0 is the left edge and 1 the right. Example: scale 10..30 and x = 15 give 0.25. A
            // degenerate scale gives 0.
            return (s.Max > s.Min) ? (x - s.Min) / (s.Max - s.Min) : 0;
        }

        /// <summary>
        /// y of a channel value as chart fraction (0 = top), using the channel's y axis.
        /// </summary>
        private double YFraction(Channel ch, double value)
        {
            GraphPane pane = m_graph.GraphPane;
            int axis = ch.viewingOptions.yAxis;
            Scale s = pane.YAxisList[(axis >= 0 && axis < pane.YAxisList.Count) ? axis : 0].Scale;
            // Example: scale 0..100 and value 75 give 0.25 from the top. A degenerate scale gives
            // mid-height.
            return (s.Max > s.Min) ? (s.Max - value) / (s.Max - s.Min) : 0.5;
        }

        private void BuildObjects(GraphPane pane)
        {
            // All overlays are rebuilt from the items every time, so their positions follow the
            // current scales.
            pane.GraphObjList.Clear();
            BasicSettings bs = BasicSettings.getInstance();
            bool cursors = bs.cursorVisible && m_analyseObj != null;
            // the cursors are placed first: texts may show the analysis between them
            if (cursors && !m_cursorsPlaced)
            {
                double a, b;
                DefaultCursorPositions(out a, out b);
                Channel ch = CursorChannel();
                // Default positions snap to the nearest sample x of the cursor channel.
                m_analyseObj.cursorA = (ch != null) ? ch.GetNearestX(a) : a;
                m_analyseObj.cursorB = (ch != null) ? ch.GetNearestX(b) : b;
                m_cursorsPlaced = true;
            }
            foreach (TextItem item in m_viewingOptions.textItems)
                AddText(pane, item);
            foreach (DataClasses.LineItem item in m_viewingOptions.lineItems)
            {
                LineObj line = new LineObj(item.color, item.startPoint.X, item.startPoint.Y, item.endPoint.X, item.endPoint.Y);
                line.Line.Width = item.width;
                line.IsClippedToChartRect = true;
                line.Tag = item;
                pane.GraphObjList.Add(line);
            }
            if (cursors)
            {
                AddCursor(pane, 0, m_analyseObj.cursorA, bs);
                AddCursor(pane, 1, m_analyseObj.cursorB, bs);
            }
        }

        private void AddCursor(GraphPane pane, int index, double x, BasicSettings bs)
        {
            double fx = XFraction(x);
            // A cursor outside the visible x range is not drawn.
            if (fx < 0 || fx > 1)
                return;
            Channel ch = CursorChannel();
            double fy = m_cursorYFree[index];
            if (!bs.cursorYDirFree && ch != null)
            {
                double y = ch.GetValueAt(x, m_viewingOptions.getViewingUnit(ch));
                // GetValueAt returns double.MinValue when there is no value; the stored free y is
                // then used.
                if (y != double.MinValue)
                    fy = YFraction(ch, y);
            }
            // A half-length of 2 fractions, clamped to 0..1, gives lines across the whole chart;
            // otherwise the cross is small.
            double half = bs.cursorBigCross ? 2 : 0.03;
            AddCursorLine(pane, fx, Math.Max(0, fy - half), fx, Math.Min(1, fy + half), bs);
            AddCursorLine(pane, Math.Max(0, fx - half), fy, Math.Min(1, fx + half), fy, bs);
            // Placed at the top edge and aligned to its bottom, so the letter sits just above the
            // chart.
            TextObj label = new TextObj(index == 0 ? "A" : "B", fx, 0, CoordType.ChartFraction, AlignH.Center, AlignV.Bottom);
            label.FontSpec.FontColor = bs.cursorColor;
            label.FontSpec.Border.IsVisible = false;
            label.FontSpec.Fill.IsVisible = false;
            pane.GraphObjList.Add(label);
        }

        private void AddCursorLine(GraphPane pane, double x1, double y1, double x2, double y2, BasicSettings bs)
        {
            LineObj line = new LineObj(bs.cursorColor, x1, y1, x2, y2);
            line.Location.CoordinateFrame = CoordType.ChartFraction;
            line.Line.Width = bs.cursorWidth;
            line.IsClippedToChartRect = true;
            line.ZOrder = ZOrder.A_InFront;
            pane.GraphObjList.Add(line);
        }

        /// <summary>
        /// Text of a text item with the values it is to show.
        /// </summary>
        private string TextOf(TextItem item, Channel ch)
        {
            string text = (item.text == null) ? "" : item.text;
            bool ranged = item.Anchor == TextItem.AnchorType.eTwiceRefLine;
            if (item.showTime && item.Anchor != TextItem.AnchorType.eFree)
                text += "\n" + ValFormat.StdTimeFormat(item.assignedPoint * 1000);
            if (item.showTimeDiff && ranged)
                text += "\n" + ValFormat.StdTimeFormat(Math.Abs(item.assignedPoint2 - item.assignedPoint) * 1000);
            if (ch != null && item.showMeasureData && item.Anchor != TextItem.AnchorType.eFree)
            {
                string unit = m_viewingOptions.getViewingUnit(ch);
                double y = ch.GetValueAt(item.assignedPoint, unit);
                if (y != double.MinValue)
                    text += "\n" + ch.short_name + ": " + ValFormat.StdFormat(y) + " " + unit;
            }
            if (ch != null && item.showAnalyse && m_analyseObj != null)
            {
                Analyse analyse = m_analyseObj;
                // A two-reference-line text analyses its own range in a fresh Analyse object, not
                // the shared cursors.
                if (ranged)
                {
                    analyse = new Analyse();
                    analyse.cursorA = item.assignedPoint;
                    analyse.cursorB = item.assignedPoint2;
                }
                text += "\n" + CtrlChannelAnalyse.FormatResult(analyse, item.analyseType, ch, m_viewingOptions);
            }
            return text;
        }

        private void AddText(GraphPane pane, TextItem item)
        {
            Channel ch = FindChannel(item.channel);
            TextObj obj;
            // Free texts and texts without an assigned point are placed at startPoint in chart
            // fractions.
            if (item.Anchor == TextItem.AnchorType.eFree || item.assignedPoint < 0)
            {
                obj = new TextObj(TextOf(item, ch), item.startPoint.X, item.startPoint.Y, CoordType.ChartFraction, AlignH.Left, AlignV.Top);
            }
            else if (item.Anchor == TextItem.AnchorType.eChannel && ch != null)
            {
                double y = ch.GetValueAt(item.assignedPoint, m_viewingOptions.getViewingUnit(ch));
                // Bottom alignment puts the text above the curve point; with no value it goes to
                // mid-height.
                double fy = (y == double.MinValue) ? 0.5 : YFraction(ch, y);
                obj = new TextObj(TextOf(item, ch), XFraction(item.assignedPoint), fy, CoordType.ChartFraction, AlignH.Left, AlignV.Bottom);
            }
            else
            {
                // reference lines at the assigned points, the text beside (or between) them
                double fx = XFraction(item.assignedPoint);
                // This branch also takes eChannel texts whose channel is not found.
                AddRefLine(pane, item, fx);
                if (item.Anchor == TextItem.AnchorType.eTwiceRefLine)
                {
                    double fx2 = XFraction(item.assignedPoint2);
                    AddRefLine(pane, item, fx2);
                    fx = (fx + fx2) / 2;
                }
                obj = new TextObj(TextOf(item, ch), fx, item.startPoint.Y, CoordType.ChartFraction,
                    item.Anchor == TextItem.AnchorType.eTwiceRefLine ? AlignH.Center : AlignH.Left, AlignV.Top);
            }
            obj.FontSpec = new FontSpec(item.font.FontFamily.Name, item.font.Size, item.color,
                item.font.Bold, item.font.Italic, item.font.Underline);
            // A transparent text has neither border nor fill.
            obj.FontSpec.Border.IsVisible = !item.transparent;
            obj.FontSpec.Border.Color = item.color;
            obj.FontSpec.Fill = item.transparent ? new Fill() : new Fill(Color.White);
            obj.FontSpec.Fill.IsVisible = !item.transparent;
            obj.IsClippedToChartRect = true;
            // The Tag links the drawn object back to its item for dragging and the double-click
            // dialogs.
            obj.Tag = item;
            pane.GraphObjList.Add(obj);
        }

        private void AddRefLine(GraphPane pane, TextItem item, double fx)
        {
            LineObj line = new LineObj(item.color, fx, 0, fx, 1);
            line.Location.CoordinateFrame = CoordType.ChartFraction;
            line.Line.Style = System.Drawing.Drawing2D.DashStyle.Dash;
            line.IsClippedToChartRect = true;
            pane.GraphObjList.Add(line);
        }

        #endregion

        #region Mouse

        /// <summary>
        /// Moves cursor A or B (the nearer) to x and tells the window, which updates the analysis.
        /// </summary>
        private void MoveCursor(int index, PointF pt)
        {
            GraphPane pane = m_graph.GraphPane;
            double x, y;
            // Pixels are turned into axis values, and x is snapped to a sample of the cursor
            // channel.
            pane.ReverseTransform(pt, out x, out y);
            Channel ch = CursorChannel();
            if (ch != null)
                x = ch.GetNearestX(x);
            RectangleF rect = pane.Chart.Rect;
            // The free y is stored as a chart fraction clamped to 0..1, and AddCursor uses it when
            // the y direction is free.
            if (rect.Height > 0)
                m_cursorYFree[index] = Math.Max(0, Math.Min(1, (pt.Y - rect.Top) / rect.Height));
            if (index == 0)
                m_analyseObj.cursorA = x;
            else
                m_analyseObj.cursorB = x;
            // Only overlays are rebuilt; curves and scales stay unchanged while dragging.
            BuildObjects(pane);
            m_graph.Invalidate();
            if (m_mdiChild != null)
                m_mdiChild.graphCursorMoved();
        }

        private TextItem FindFreeText(PointF pt)
        {
            RectangleF rect = m_graph.GraphPane.Chart.Rect;
            TextItem found = null;
            using (Graphics g = m_graph.CreateGraphics())
            {
                foreach (GraphObj obj in m_graph.GraphPane.GraphObjList)
                {
                    TextObj text = obj as TextObj;
                    // Later list entries overwrite earlier ones, so the last-drawn free text under
                    // the point wins.
                    if (text != null && text.Tag is TextItem && ((TextItem)text.Tag).Anchor == TextItem.AnchorType.eFree
                        && text.PointInBox(pt, m_graph.GraphPane, g, 1f))
                        found = (TextItem)text.Tag;
                }
            }
            return found;
        }

        private bool Graph_MouseDownEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (m_viewingOptions == null)
                return false;
            if (m_mode == UIMode.eZoom)
            {
                // A zoom frame starts only with the left button inside the chart rectangle.
                if (e.Button != MouseButtons.Left || !m_graph.GraphPane.Chart.Rect.Contains(e.Location))
                    return false;
                m_zoomStart = e.Location;
                m_zoomBox = new BoxObj(0, 0, 0, 0, Color.Black, Color.Empty);
                m_zoomBox.Location.CoordinateFrame = CoordType.ChartFraction;
                m_zoomBox.Fill.IsVisible = false;
                m_zoomBox.Border.Style = System.Drawing.Drawing2D.DashStyle.Dash;
                m_zoomBox.ZOrder = ZOrder.A_InFront;
                m_graph.GraphPane.GraphObjList.Add(m_zoomBox);
                return true;
            }
            if (e.Button == MouseButtons.Right)
            {
                if (m_mdiChild != null && m_mdiChild.ContextMenuStrip != null)
                    m_mdiChild.ContextMenuStrip.Show(m_graph, e.Location);
                return true;
            }
            if (e.Button != MouseButtons.Left || !m_graph.GraphPane.Chart.Rect.Contains(e.Location))
                return false;
            m_dragText = FindFreeText(e.Location);
            if (m_dragText != null)
                return true;
            if (!BasicSettings.getInstance().cursorVisible || m_analyseObj == null)
                return false;
            RectangleF rect = m_graph.GraphPane.Chart.Rect;
            float pxA = rect.Left + (float)(XFraction(m_analyseObj.cursorA) * rect.Width);
            float pxB = rect.Left + (float)(XFraction(m_analyseObj.cursorB) * rect.Width);
            // Compares pixel distances; ties go to A. Example: A at 100, B at 300 and a click at
            // 180 pick A (80 against 120).
            m_dragCursor = (Math.Abs(e.X - pxA) <= Math.Abs(e.X - pxB)) ? 0 : 1;
            MoveCursor(m_dragCursor, e.Location);
            return true;
        }

        private bool Graph_MouseMoveEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (m_zoomBox != null)
            {
                RectangleF rect = m_graph.GraphPane.Chart.Rect;
                m_zoomBox.Location.X = (Math.Min(m_zoomStart.X, e.X) - rect.Left) / rect.Width;
                m_zoomBox.Location.Y = (Math.Min(m_zoomStart.Y, e.Y) - rect.Top) / rect.Height;
                m_zoomBox.Location.Width = Math.Abs(e.X - m_zoomStart.X) / rect.Width;
                m_zoomBox.Location.Height = Math.Abs(e.Y - m_zoomStart.Y) / rect.Height;
                m_graph.Invalidate();
                return true;
            }
            if (m_dragCursor >= 0)
            {
                MoveCursor(m_dragCursor, e.Location);
                return true;
            }
            if (m_dragText != null)
            {
                RectangleF rect = m_graph.GraphPane.Chart.Rect;
                // startPoint becomes the pointer's chart fraction with no clamping.
                m_dragText.startPoint = new PointF((e.X - rect.Left) / rect.Width, (e.Y - rect.Top) / rect.Height);
                BuildObjects(m_graph.GraphPane);
                m_graph.Invalidate();
                return true;
            }
            if (m_mouseViewActive && m_channels != null && m_viewingOptions != null)
                ShowMouseView(e.Location);
            // Returning false lets ZedGraph continue its own handling, such as point-value
            // tooltips.
            return false;
        }

        private bool Graph_MouseUpEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            if (m_zoomBox != null)
            {
                m_graph.GraphPane.GraphObjList.Remove(m_zoomBox);
                m_zoomBox = null;
                // The frame is removed before zooming, so a too-small drag only repaints.
                ZoomTo(m_zoomStart, e.Location);
                return true;
            }
            bool handled = m_dragCursor >= 0 || m_dragText != null;
            m_dragCursor = -1;
            m_dragText = null;
            return handled;
        }

        /// <summary>
        /// Double click on a text or line opens its dialog again; there it can also be deleted.
        /// </summary>
        private bool Graph_DoubleClickEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            object nearest;
            int index;
            using (Graphics g = m_graph.CreateGraphics())
            {
                // Only graph objects count; a hit on a curve is ignored.
                if (!m_graph.GraphPane.FindNearestObject(e.Location, g, out nearest, out index) || !(nearest is GraphObj))
                    return false;
            }
            object tag = ((GraphObj)nearest).Tag;
            if (tag is TextItem)
            {
                // The dialog edits the same item object, so its changes apply directly; an Abort
                // result means the item was deleted.
                DlgTextPropertiesEx dlg = new DlgTextPropertiesEx(true, this);
                dlg.textItem = (TextItem)tag;
                // Assigning texts to x points is offered only on a time axis.
                dlg.assignPossible = m_viewingOptions.xAxisProperties.baseMode == XAxisProperties.BaseMode.eTime;
                foreach (Channel ch in m_channels)
                    dlg.channels.Add(ch.short_name + " [" + ch.unit + "]");
                DialogResult result = dlg.ShowDialog(this);
                if (result == DialogResult.Abort)
                    m_viewingOptions.textItems.Remove((TextItem)tag);
            }
            else if (tag is DataClasses.LineItem)
            {
                DlgLineProperties dlg = new DlgLineProperties(true, this);
                dlg.lineItem = (DataClasses.LineItem)tag;
                if (dlg.ShowDialog(this) == DialogResult.Abort)
                    m_viewingOptions.lineItems.Remove((DataClasses.LineItem)tag);
            }
            else
                return false;
            updateView();
            return true;
        }

        /// <summary>
        /// Zooms all axes to the frame between the two points (pixels); the previous scales go
        /// onto the zoom stack for zoomBack.
        /// </summary>
        private void ZoomTo(PointF p1, PointF p2)
        {
            // A drag under 4 pixels in either direction counts as a click and does not zoom.
            if (Math.Abs(p1.X - p2.X) < 4 || Math.Abs(p1.Y - p2.Y) < 4)
            {
                m_graph.Invalidate();
                return;
            }
            GraphPane pane = m_graph.GraphPane;
            double x1, x2, x21, x22;
            double[] y1, y2, y21, y22;
            // Gives x for the X and X2 axes and arrays with one y per Y and Y2 axis, so each y
            // axis is zoomed in its own units.
            pane.ReverseTransform(p1, out x1, out x21, out y1, out y21);
            pane.ReverseTransform(p2, out x2, out x22, out y2, out y22);
            // The state is pushed before the scales change, so zoomBack returns to it.
            pane.ZoomStack.Push(pane, ZoomState.StateType.Zoom);
            RestoreScale(pane.XAxis.Scale, new double[] { Math.Min(x1, x2), Math.Max(x1, x2) });
            for (int i = 0; i < pane.YAxisList.Count; i++)
                RestoreScale(pane.YAxisList[i].Scale, new double[] { Math.Min(y1[i], y2[i]), Math.Max(y1[i], y2[i]) });
            m_graph.AxisChange();
            BuildObjects(pane);
            m_graph.Invalidate();
        }

        private void Graph_ZoomEvent(ZedGraphControl sender, ZoomState oldState, ZoomState newState)
        {
            // Scales changed by ZedGraph's own zoom steps move the overlays, which are placed by
            // fraction.
            BuildObjects(m_graph.GraphPane);
            m_graph.Invalidate();
        }

        /// <summary>
        /// Mouse view: the values of all visible channels at the mouse's x.
        /// </summary>
        private void ShowMouseView(Point pt)
        {
            GraphPane pane = m_graph.GraphPane;
            if (!pane.Chart.Rect.Contains(pt))
            {
                m_mouseViewTip.Hide(m_graph);
                return;
            }
            double x, y;
            pane.ReverseTransform(pt, out x, out y);
            string text = (m_viewingOptions.xAxisProperties.baseMode == XAxisProperties.BaseMode.eTime)
                ? ValFormat.StdTimeFormat(Math.Round(x * 1000)) : ValFormat.StdFormat(x);
            foreach (Channel ch in m_channels)
            {
                if (!ch.viewingOptions.visible || ch.onXAxis)
                    continue;
                string unit = m_viewingOptions.getViewingUnit(ch);
                double value = ch.GetValueAt(x, unit);
                if (value != double.MinValue)
                    text += "\n" + ch.short_name + ": " + ValFormat.StdFormat(value) + " " + unit;
            }
            // The tip is shown 16 pixels right of and below the pointer.
            m_mouseViewTip.Show(text, m_graph, pt.X + 16, pt.Y + 16);
        }

        #endregion
    }
}

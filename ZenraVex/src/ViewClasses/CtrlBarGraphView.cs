/*
 * Keeps a single-column table of per-channel bar views in step with a channel list and shared
 * viewing options. Callers set channels and viewingOptions, then call updateView to reconcile the
 * child controls, or updateViewData to reconcile and then refresh each view's data. If either
 * property is null, both calls return without changing anything. Reconciling disposes views whose
 * channel left the list or became hidden, creates a digital or analog view for each visible
 * channel that lacks one, and pushes the options to every visible view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZenraVex.DataClasses;

namespace ZenraVex.ViewClasses
{
    public partial class CtrlBarGraphView : UserControl, IChannelListView
    {
        private List<Channel> m_channels;
        private MeasurementViewingOptions m_viewingOptions;

        public CtrlBarGraphView()
        {
            InitializeComponent();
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

        public void updateView()
        {
            if ((m_channels == null) || (m_viewingOptions == null))
                return;
            //Remove all channels that sould not be showed
            foreach (Control c in tableLayoutPanelBarGraph.Controls.Cast<Control>().ToList())
            {
                // The outer loop walks a copied list, so removing and disposing controls here does
                // not disturb enumeration of the panel's live collection.
                if (c is IChannelView)
                {
                    if (!m_channels.Contains(((IChannelView)c).channel) ||
                        !((IChannelView)c).channel.viewingOptions.visible)
                    {
                        tableLayoutPanelBarGraph.Controls.Remove(c);
                        c.Dispose();
                    }
                }
            }

            //Show the proper channels
            Control control;
            foreach (Channel ch in m_channels)
            {
                // Hidden channels get no bar, as the removal above expects.
                if (!ch.viewingOptions.visible)
                    continue;
                control = null;
                // A view is matched to its channel with the == comparison on the channel objects,
                // so the first matching view is reused rather than recreated.
                foreach (Control c in tableLayoutPanelBarGraph.Controls)
                {
                    if ((c is IChannelView) && (ch == ((IChannelView)c).channel))
                    {
                        control = c;
                        break;
                    }
                }

                if (control == null)
                {
                    if (SMPInputDescription.IsDigital(ch.inputType))
                        control = new CtrlChannelDigitalBarGraphView();
                    else
                        control = new CtrlChannelBarGraphView();
                    // Setting Parent appends the new view to the panel's Controls, placing it
                    // after the existing views.
                    control.Parent = tableLayoutPanelBarGraph;
                    control.Dock = DockStyle.Fill;
                    ((IChannelView)control).channel = ch;
                }
                ((IChannelView)control).viewingOptions = m_viewingOptions;
                ((IChannelView)control).updateView();
            }

            //Make sure only the first visible channel view has the header visible
            {
                // Views are walked in panel order, so three analog views end up with headers
                // shown, hidden, hidden; controls of other types are skipped.
                bool first = false;
                foreach (Control c in tableLayoutPanelBarGraph.Controls)
                {
                    if (c is CtrlChannelBarGraphView)
                    {
                        ((CtrlChannelBarGraphView)c).HeaderVisible = !first;
                        first = true;
                    }
                }
            }

        }

        public void updateViewData()
        {
            if ((m_channels == null) || (m_viewingOptions == null))
                return;
            
            // Reconciling first ensures new channels have views and removed ones are gone before
            // the data refresh runs.
            updateView();

            Channel ch = null;
            foreach (Control control in tableLayoutPanelBarGraph.Controls)
            {
                if (control is IChannelView)
                {
                    ch = ((IChannelView)control).channel;
                    if(m_channels.Contains(ch))
                        ((IChannelView)control).updateViewData();
                }
            }
        }

    }
}

/*
 * Shows one value tile per visible channel in a scrolling flow panel, keeping the panel's child
 * controls in step with an assigned channel list and shared viewing options. Callers set channels
 * and viewingOptions and then call updateView to rebuild the tiles, or updateViewData to rebuild
 * them and refresh their values; both calls do nothing until both properties are set.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using ZenraVex.DataClasses;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Summary description for CtrlValueView.
    /// </summary>
    public class CtrlValueView : System.Windows.Forms.UserControl, IChannelListView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelValues;

        /// <summary>
        /// Channels to display; tile membership is decided with List.Contains, so Channel equality
        /// determines which tiles are kept.
        /// </summary>
        private List<Channel> m_channels;
        private MeasurementViewingOptions m_viewingOptions;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Wird für die Unterstützung des Designers benötigt.
        /// Der Inhalt der Methode darf mit dem Code-Editor nicht geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanelValues = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // flowLayoutPanelValues
            // 
            this.flowLayoutPanelValues.AutoScroll = true;
            this.flowLayoutPanelValues.BackColor = System.Drawing.SystemColors.Control;
            this.flowLayoutPanelValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelValues.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanelValues.Name = "flowLayoutPanelValues";
            this.flowLayoutPanelValues.Size = new System.Drawing.Size(613, 304);
            this.flowLayoutPanelValues.TabIndex = 0;
            // 
            // CtrlValueView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanelValues);
            this.Name = "CtrlValueView";
            this.Size = new System.Drawing.Size(613, 304);
            this.ResumeLayout(false);

        }
        #endregion

        public CtrlValueView()
        {
            InitializeComponent();
        }

        public void updateView()
        {
            // With no channel list or no options there is nothing to reconcile, so the panel is
            // left unchanged.
            if (m_channels == null || m_viewingOptions == null)
                return;

            // The controls are copied to an array first because removing from the live collection
            // while enumerating it would break the loop.
            Control[] existingCtrls = new Control[flowLayoutPanelValues.Controls.Count];
            flowLayoutPanelValues.Controls.CopyTo(existingCtrls, 0);
            foreach (Control ctrl in existingCtrls)
            {
                if (ctrl is IChannelView)
                {
                    // A tile is dropped when its channel left the list or was hidden, and it is
                    // disposed because nothing references it after removal.
                    if (!m_channels.Contains(((IChannelView)ctrl).channel) || !((IChannelView)ctrl).channel.viewingOptions.visible)
                    {
                        flowLayoutPanelValues.Controls.Remove(ctrl);
                        ctrl.Dispose();
                    }

                }
            }

            Control ctrl1;

            foreach (Channel channel in m_channels)
            {
                if (channel.viewingOptions.visible)
                {
                    ctrl1 = null;
                    // Looks for an existing tile whose channel matches by ==, so each visible
                    // channel gets at most one tile.
                    foreach (Control ctrl in flowLayoutPanelValues.Controls)
                    {
                        if (ctrl is IChannelView && channel == ((IChannelView)ctrl).channel)
                        {
                            ctrl1 = ctrl;
                            break;
                        }
                    }

                    if (ctrl1 == null)
                    {
                        // Digital inputs get the digital tile type; every other input type gets
                        // the standard value tile.
                        if (DataClasses.SMPInputDescription.IsDigital(channel.inputType))
                            ctrl1 = new CtrlChannelDigitalValueView();
                        else
                            ctrl1 = new CtrlChannelValueView();
                        ((IChannelView)ctrl1).channel = channel;
                        // New tiles are appended at the end, so existing tiles keep their position
                        // regardless of their order in the list.
                        flowLayoutPanelValues.Controls.Add(ctrl1);
                    }

                    ((IChannelView)ctrl1).viewingOptions = m_viewingOptions;
                    ((IChannelView)ctrl1).updateView();
                }
            }
        }

        public void updateViewData()
        {
            if (m_channels == null || m_viewingOptions == null)
                return;

            Channel channel = null;
            // Reconciles tiles first so every visible channel has a tile before its data is
            // refreshed.
            updateView();
            foreach (Control ctrl in flowLayoutPanelValues.Controls)
            {
                if (ctrl is IChannelView)
                {
                    channel = ((IChannelView)ctrl).channel;
                    if (m_channels.Contains(channel))
                    {
                        ((IChannelView)ctrl).updateViewData();
                    }
                }
            }
        }
        #region IChannelListView Members

        public List<Channel> channels
        {
            get { return m_channels; }
            // Assigning only stores the list; the panel changes after the next updateView or
            // updateViewData call.
            set { m_channels = value; }
        }

        public MeasurementViewingOptions viewingOptions
        {
            get { return m_viewingOptions; }
            set { m_viewingOptions = value; }
        }

        #endregion
    }
}

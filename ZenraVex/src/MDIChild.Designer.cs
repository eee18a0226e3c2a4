namespace ZenraVex
{
    partial class MDIChild
    {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung. 
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MDIChild));
            this.splitContainerBase = new System.Windows.Forms.SplitContainer();
            this.splitContainerLegend = new System.Windows.Forms.SplitContainer();
            this.ctrlLegend = new ZenraVex.ViewClasses.CtrlLegend();
            this.ctrlRec = new ZenraVex.ViewClasses.CtrlRec();
            this.ctrlChannelAnalyse = new ZenraVex.ViewClasses.CtrlChannelAnalyse();
            this.splitContainerBase.Panel2.SuspendLayout();
            this.splitContainerBase.SuspendLayout();
            this.splitContainerLegend.Panel1.SuspendLayout();
            this.splitContainerLegend.Panel2.SuspendLayout();
            this.splitContainerLegend.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainerBase
            // 
            this.splitContainerBase.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerBase.Location = new System.Drawing.Point(0, 0);
            this.splitContainerBase.Name = "splitContainerBase";
            this.splitContainerBase.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainerBase.Panel2
            // 
            this.splitContainerBase.Panel2.Controls.Add(this.splitContainerLegend);
            this.splitContainerBase.Size = new System.Drawing.Size(792, 566);
            this.splitContainerBase.SplitterDistance = 416;
            this.splitContainerBase.TabIndex = 0;
            // 
            // splitContainerLegend
            // 
            this.splitContainerLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerLegend.Location = new System.Drawing.Point(0, 0);
            this.splitContainerLegend.Name = "splitContainerLegend";
            // 
            // splitContainerLegend.Panel1
            // 
            this.splitContainerLegend.Panel1.Controls.Add(this.ctrlLegend);
            // 
            // splitContainerLegend.Panel2
            // 
            this.splitContainerLegend.Panel2.Controls.Add(this.ctrlRec);
            this.splitContainerLegend.Panel2.Controls.Add(this.ctrlChannelAnalyse);
            this.splitContainerLegend.Size = new System.Drawing.Size(792, 146);
            this.splitContainerLegend.SplitterDistance = 556;
            this.splitContainerLegend.TabIndex = 0;
            // 
            // ctrlLegend
            // 
            this.ctrlLegend.AutoScroll = true;
            this.ctrlLegend.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ctrlLegend.channels = null;
            this.ctrlLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlLegend.isOnlineMode = false;
            this.ctrlLegend.Location = new System.Drawing.Point(0, 0);
            this.ctrlLegend.mdiChild = null;
            this.ctrlLegend.measurement = null;
            this.ctrlLegend.Name = "ctrlLegend";
            this.ctrlLegend.Size = new System.Drawing.Size(556, 146);
            this.ctrlLegend.TabIndex = 0;
            this.ctrlLegend.viewingOptions = null;
            // 
            // ctrlRec
            // 
            this.ctrlRec.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ctrlRec.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctrlRec.Location = new System.Drawing.Point(193, 0);
            this.ctrlRec.measurement = null;
            this.ctrlRec.Name = "ctrlRec";
            this.ctrlRec.Size = new System.Drawing.Size(39, 146);
            this.ctrlRec.TabIndex = 1;
            // 
            // ctrlChannelAnalyse
            // 
            this.ctrlChannelAnalyse.analyseObj = null;
            this.ctrlChannelAnalyse.AutoScroll = true;
            this.ctrlChannelAnalyse.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.ctrlChannelAnalyse.channels = null;
            this.ctrlChannelAnalyse.Dock = System.Windows.Forms.DockStyle.Left;
            this.ctrlChannelAnalyse.Location = new System.Drawing.Point(0, 0);
            this.ctrlChannelAnalyse.mdiChild = null;
            this.ctrlChannelAnalyse.Name = "ctrlChannelAnalyse";
            this.ctrlChannelAnalyse.Size = new System.Drawing.Size(193, 146);
            this.ctrlChannelAnalyse.TabIndex = 0;
            this.ctrlChannelAnalyse.viewingOptions = null;
            // 
            // MDIChild
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(792, 566);
            this.Controls.Add(this.splitContainerBase);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MDIChild";
            this.ShowInTaskbar = false;
            this.Text = "MDIChild";
            this.Load += new System.EventHandler(this.MDIChild_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MDIChild_FormClosed);
            this.MdiChildActivate += new System.EventHandler(this.MDIChild_MdiChildActivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MDIChild_FormClosing);
            this.splitContainerBase.Panel2.ResumeLayout(false);
            this.splitContainerBase.ResumeLayout(false);
            this.splitContainerLegend.Panel1.ResumeLayout(false);
            this.splitContainerLegend.Panel2.ResumeLayout(false);
            this.splitContainerLegend.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainerBase;
        private System.Windows.Forms.SplitContainer splitContainerLegend;
        private ZenraVex.ViewClasses.CtrlLegend ctrlLegend;
        private ZenraVex.ViewClasses.CtrlChannelAnalyse ctrlChannelAnalyse;
        private ZenraVex.ViewClasses.CtrlRec ctrlRec;
    }
}

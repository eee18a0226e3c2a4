namespace ZenraVex.ViewClasses
{
    partial class CtrlBarGraphView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanelBarGraph = new System.Windows.Forms.TableLayoutPanel();
            this.SuspendLayout();
            // 
            // tableLayoutPanelBarGraph
            // 
            this.tableLayoutPanelBarGraph.AutoScroll = true;
            this.tableLayoutPanelBarGraph.ColumnCount = 1;
            this.tableLayoutPanelBarGraph.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelBarGraph.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelBarGraph.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableLayoutPanelBarGraph.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelBarGraph.Name = "tableLayoutPanelBarGraph";
            this.tableLayoutPanelBarGraph.RowCount = 2;
            this.tableLayoutPanelBarGraph.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBarGraph.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelBarGraph.Size = new System.Drawing.Size(613, 304);
            this.tableLayoutPanelBarGraph.TabIndex = 0;
            // 
            // CtrlBarGraphView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelBarGraph);
            this.Name = "CtrlBarGraphView";
            this.Size = new System.Drawing.Size(613, 304);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelBarGraph;
    }
}

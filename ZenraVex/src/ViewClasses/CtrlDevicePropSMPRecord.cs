/*
 * Shows the recording settings of an SMP project as a read-only panel: a group box that holds one
 * table layout. dataToView clears the table and rebuilds it for the project's recording type.
 * Point and start/stop recording get a single info label. Trigger recording gets a grid of
 * captions and values with a trigger picture beside it. Trigger-logic recording gets two
 * caption/value pairs per row. The group box caption and all captions are localized through the
 * shared StringLoader instance. The properties object is stored only after the rebuild has
 * finished.
 */
#region Using directives

using System;
using System.Drawing;
using System.Windows.Forms;
using Khendys.Controls;

using ZenraVex.Utilities;
using ZenraVex.DataClasses;

#endregion

namespace ZenraVex.ViewClasses
{
    public class CtrlDevicePropSMPRecord : UserControl
    {
        #region Constants

        private const String CRLF = "\r\n";

        #endregion
        #region Member Variables

        /// <summary>
        /// Designer container for non-control components; InitializeComponent never assigns it, so
        /// it can stay null, which is why Dispose checks it before use.
        /// </summary>
        private System.ComponentModel.IContainer components;	// Required designer variable.
        /// <summary>
        /// Host for the table; dataToView overwrites its caption on every call, and the designer
        /// text is only a placeholder until then.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxSMPRec;
        /// <summary>
        /// Single grid whose children, column styles and row styles are all replaced by dataToView;
        /// the designer's one-cell layout only matters before the first call.
        /// </summary>
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelSMPRec;

        /// <summary>
        /// Cleared at the start of dataToView and set again only at its end. If the rebuild throws,
        /// for example on a null argument at the first RecProject read, it stays null rather than
        /// pointing at data the view does not show.
        /// </summary>
        private SMPProjectProperties m_projectProperties = null;

        #endregion
        #region - Constructor - destructor

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // disposing is true only for an explicit Dispose call, not for finalization, so
            // managed components are released only then.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Always called, so the base control still frees its handle and child controls,
            // including the labels and text boxes added at runtime.
            base.Dispose(disposing);
        }
        #endregion    
        #region - Windows Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            groupBoxSMPRec = new System.Windows.Forms.GroupBox();
            tableLayoutPanelSMPRec = new System.Windows.Forms.TableLayoutPanel();
            groupBoxSMPRec.SuspendLayout();
            SuspendLayout();
            // 
            // groupBoxSMPRec
            // 
            groupBoxSMPRec.Controls.Add(tableLayoutPanelSMPRec);
            groupBoxSMPRec.Dock = System.Windows.Forms.DockStyle.Fill;
            groupBoxSMPRec.Location = new System.Drawing.Point(0, 0);
            groupBoxSMPRec.Name = "groupBoxSMPRec";
            groupBoxSMPRec.Size = new System.Drawing.Size(768, 454);
            groupBoxSMPRec.TabIndex = 1;
            groupBoxSMPRec.TabStop = false;
            groupBoxSMPRec.Text = "groupBox2";
            // 
            // tableLayoutPanelSMPRec
            // 
            tableLayoutPanelSMPRec.ColumnCount = 1;
            tableLayoutPanelSMPRec.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanelSMPRec.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanelSMPRec.Location = new System.Drawing.Point(3, 16);
            tableLayoutPanelSMPRec.Name = "tableLayoutPanelSMPRec";
            tableLayoutPanelSMPRec.Padding = new System.Windows.Forms.Padding(20, 5, 20, 5);
            tableLayoutPanelSMPRec.RowCount = 1;
            tableLayoutPanelSMPRec.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanelSMPRec.Size = new System.Drawing.Size(762, 435);
            tableLayoutPanelSMPRec.TabIndex = 0;
            // 
            // CtrlDevicePropSMPRecord
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            AutoSize = true;
            Controls.Add(groupBoxSMPRec);
            Name = "CtrlDevicePropSMPRecord";
            Size = new System.Drawing.Size(768, 454);
            groupBoxSMPRec.ResumeLayout(false);
            ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Builds the empty group box and table; nothing is shown until dataToView fills the table.
        /// </summary>
        public CtrlDevicePropSMPRecord()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        #region Events
        private void CtrlDevicePropSMPRecord_Load(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region Methods

        // data -> view
        public void dataToView(SMPProjectProperties projectProperties)
        {
            // Cleared first so the stored reference never outlives a half-finished rebuild.
            m_projectProperties = null;
            // One shared loader serves the caption keys and the enum-name lookups used below.
            StringLoader xStrLoader = StringLoader.getInstance();

            //reset table layouts
            tableLayoutPanelSMPRec.Controls.Clear();
            // Styles are cleared so ones from an earlier layout do not carry over. ColumnCount and
            // RowCount are not reset here, so the label-only branches keep the counts the previous
            // call set.
            tableLayoutPanelSMPRec.ColumnStyles.Clear();
            tableLayoutPanelSMPRec.RowStyles.Clear();

            // Only these four recording types are handled. Any other value leaves the table empty
            // and the caption as the previous call left it.
            if (projectProperties.RecProject == SMPProjectProperties.RecProjectType.ePoint)
            {
                groupBoxSMPRec.Text = xStrLoader.LoadString("KEY_REC_PROP_POINTS");
                // AutoSize sizes the label to its text. Adding it without a cell position places
                // it in the first free cell, which is the top-left one after the Clear above.
                Control l = new Label();
                ((Label)l).AutoSize = true;
                l.Text = xStrLoader.LoadString("KEY_REC_PROP_POINTS_INFO");
                l.Dock = DockStyle.Left;
                tableLayoutPanelSMPRec.Controls.Add(l);
                
            }
            else if (projectProperties.RecProject == SMPProjectProperties.RecProjectType.eStartStop)
            {
                groupBoxSMPRec.Text = xStrLoader.LoadString("KEY_REC_PROP_START_STOP");
                Control l = new Label();
                ((Label)l).AutoSize = true;
                l.Text = xStrLoader.LoadString("KEY_REC_PROP_START_STOP_INFO");
                l.Dock = DockStyle.Left;
                tableLayoutPanelSMPRec.Controls.Add(l);
            }
            else if (projectProperties.RecProject == SMPProjectProperties.RecProjectType.eTrigger)
            {
                groupBoxSMPRec.Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER");
                // TriggerTypeA.ToString() yields the enum member name, for example eLevel, which
                // LoadEnumString turns into display text. The caption then reads the trigger
                // heading, a space, and that name.
                groupBoxSMPRec.Text += " " + xStrLoader.LoadEnumString(projectProperties.TriggerTypeA.ToString());
                tableLayoutPanelSMPRec.Controls.Clear();
                // Four columns: 0 sizes to the widest caption, 1 and 3 split the remaining width
                // 50/50 for values and the picture, and 2 is a fixed 50-pixel gap.
                tableLayoutPanelSMPRec.ColumnCount = 4;
                tableLayoutPanelSMPRec.ColumnStyles.Clear();
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                tableLayoutPanelSMPRec.RowCount = 7;
                tableLayoutPanelSMPRec.RowStyles.Clear();
                // Six fixed 27-pixel rows. Each row gets a left-docked caption in column 0 and a
                // read-only, fill-docked text box in column 1, and the switch then sets both texts
                // by row index.
                for (int i = 0; i < 6; ++i)
                {
                    tableLayoutPanelSMPRec.RowStyles.Add(new RowStyle(SizeType.Absolute, 27));
                    Control l = new Label();
                    ((Label)l).AutoSize = true;
                    ((Label)l).TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    l.Dock = DockStyle.Left;
                    // Controls.Add takes the column first and the row second, so the caption goes
                    // to column 0 of row i.
                    tableLayoutPanelSMPRec.Controls.Add(l, 0, i);
                    Control textBox = new TextBox();
                    textBox.Dock = DockStyle.Fill;
                    ((TextBox)textBox).ReadOnly = true;
                    tableLayoutPanelSMPRec.Controls.Add(textBox, 1, i);
                    Control l2;
                    // Row order: 0 duration, 1 pre-trigger, 2 auto start, 3 name, 4 start
                    // condition, 5 comment. Both time values are formatted by
                    // ValFormat.StdTimeFormat.
                    switch (i)
                    {
                        case 0:
                            ((Label)l).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_DURATION");
                            ((TextBox)textBox).Text = ValFormat.StdTimeFormat(projectProperties.Duration);
                            l2 = new TextBox();
                            l2.Dock = DockStyle.Fill;
                            ((TextBox)l2).ReadOnly = true;
                            break;
                        case 1:
                            ((Label)l).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_PRETRIGGER");
                            ((TextBox)textBox).Text = ValFormat.StdTimeFormat(projectProperties.PreTrigger);
                            break;
                        case 2:
                            ((Label)l).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_AUTOSTART");
                            ((TextBox)textBox).Text = (projectProperties.AutoRepeat == true) ? xStrLoader.LoadString("KEY_YES") : xStrLoader.LoadString("KEY_NO");
                            break;
                        case 3:
                            ((Label)l).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_NAME");
                            ((TextBox)textBox).Text = projectProperties.ProjectName;
                            break;
                        case 4:
                            ((Label)l).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_START_COND");
                            ((TextBox)textBox).Text = projectProperties.ConditionA;
                            break;
                        case 5:
                            ((Label)l).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_COMMENT");
                            ((TextBox)textBox).Text = projectProperties.Comment;
                            break;
                    }
                }
                // The picture starts in column 3, row 0, and SetRowSpan stretches it over all six
                // value rows. With SizeMode Normal the image is drawn at its own size from the
                // top-left corner and clipped, not scaled.
                Control pictureBox = new PictureBox();
                pictureBox.Dock = DockStyle.Fill;
                ((PictureBox)pictureBox).SizeMode = PictureBoxSizeMode.Normal;
                tableLayoutPanelSMPRec.Controls.Add(pictureBox, 3, 0);
                tableLayoutPanelSMPRec.SetRowSpan(pictureBox, 6);
                // Picks the sketch for the start trigger type. A type other than these four leaves
                // the picture box empty.
                switch (projectProperties.TriggerTypeA)
                {
                    case SMPProjectProperties.StartTriggerType.eLevel:
                        ((PictureBox)pictureBox).Image = global::ZenraVex.Properties.Resources.TriggerLevel;
                        break;
                    case SMPProjectProperties.StartTriggerType.eClock:
                        ((PictureBox)pictureBox).Image = global::ZenraVex.Properties.Resources.TriggerClock;
                        break;
                    case SMPProjectProperties.StartTriggerType.eWindow:
                        ((PictureBox)pictureBox).Image = global::ZenraVex.Properties.Resources.TriggerWindow;
                        break;
                    case SMPProjectProperties.StartTriggerType.eExtern:
                        ((PictureBox)pictureBox).Image = global::ZenraVex.Properties.Resources.TriggerExtern;
                        break;
                }
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            }
            else if (projectProperties.RecProject == SMPProjectProperties.RecProjectType.eTriggerLogic)
            {
                groupBoxSMPRec.Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC");
                tableLayoutPanelSMPRec.Controls.Clear();
                // Six columns form two caption/value pairs: 0 and 3 auto-size to their captions, 1
                // and 4 split the free width 50/50, and 2 and 5 are fixed 50-pixel gaps that hold
                // no control.
                tableLayoutPanelSMPRec.ColumnCount = 6;
                tableLayoutPanelSMPRec.ColumnStyles.Clear();
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 50F));
                tableLayoutPanelSMPRec.RowCount = 6;
                tableLayoutPanelSMPRec.RowStyles.Clear();

                // Five fixed 27-pixel rows, each with a left pair in columns 0/1 and a right pair
                // in columns 3/4, all value boxes read-only.
                for (int i = 0; i < 5; ++i)
                {
                    tableLayoutPanelSMPRec.RowStyles.Add(new RowStyle(SizeType.Absolute, 27));

                    Control l1 = new Label();
                    ((Label)l1).AutoSize = true;
                    ((Label)l1).TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    l1.Dock = DockStyle.Left;
                    tableLayoutPanelSMPRec.Controls.Add(l1, 0, i);
                    Control textBox1 = new TextBox();
                    textBox1.Dock = DockStyle.Fill;
                    ((TextBox)textBox1).ReadOnly = true;
                    tableLayoutPanelSMPRec.Controls.Add(textBox1, 1, i);

                    Control l2 = new Label();
                    ((Label)l2).AutoSize = true;
                    ((Label)l2).TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                    l2.Dock = DockStyle.Left;
                    tableLayoutPanelSMPRec.Controls.Add(l2, 3, i);
                    Control textBox2 = new TextBox();
                    textBox2.Dock = DockStyle.Fill;
                    ((TextBox)textBox2).ReadOnly = true;
                    tableLayoutPanelSMPRec.Controls.Add(textBox2, 4, i);

                    // Rows pair left and right entries: 0 start/stop operation, 1 trigger types
                    // A/C, 2 conditions A/C, 3 trigger types B/D, 4 conditions B/D. For example, i
                    // = 2 puts ConditionA at the left and ConditionC at the right.
                    switch (i)
                    {
                        case 0:
                            ((Label)l1).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_START_COND");
                            ((TextBox)textBox1).Text = xStrLoader.LoadEnumString(projectProperties.LogicalStartOperation.ToString());
                            ((Label)l2).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_STOP_COND");
                            ((TextBox)textBox2).Text = xStrLoader.LoadEnumString(projectProperties.LogicalStopOperation.ToString());
                            break;
                        case 1:
                            ((Label)l1).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_TRIGGERTYP_A");
                            ((TextBox)textBox1).Text = xStrLoader.LoadEnumString(projectProperties.TriggerTypeA.ToString());
                            ((Label)l2).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_TRIGGERTYP_C");
                            ((TextBox)textBox2).Text = xStrLoader.LoadEnumString(projectProperties.TriggerTypeC.ToString());
                            break;
                        case 2:
                            ((Label)l1).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_CONDITION_A");
                            ((TextBox)textBox1).Text = projectProperties.ConditionA;
                            ((Label)l2).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_CONDITION_C");
                            ((TextBox)textBox2).Text = projectProperties.ConditionC;
                            break;
                        case 3:
                            ((Label)l1).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_TRIGGERTYP_B");
                            ((TextBox)textBox1).Text = xStrLoader.LoadEnumString(projectProperties.TriggerTypeB.ToString());
                            ((Label)l2).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_TRIGGERTYP_D");
                            ((TextBox)textBox2).Text = xStrLoader.LoadEnumString(projectProperties.TriggerTypeD.ToString());
                            break;
                        case 4:
                            ((Label)l1).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_CONDITION_B");
                            ((TextBox)textBox1).Text = projectProperties.ConditionB;
                            ((Label)l2).Text = xStrLoader.LoadString("KEY_REC_PROP_TRIGGER_LOGIC_CONDITION_D");
                            ((TextBox)textBox2).Text = projectProperties.ConditionD;
                            break;
                    }
                }
                tableLayoutPanelSMPRec.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            }

            // Save the reference to the project properties
            m_projectProperties = projectProperties;
        } //dataToView
        // view -> data
        public bool viewToData(SMPProjectProperties projectProperties)
        {
            bool success = true;

            return success;
        }

        public void FillProjectView(ExRichTextBox exRichTextBox)
        {
            StringLoader xStrLoader = StringLoader.getInstance();
            Font headFont = new Font("Arial", 14, FontStyle.Bold);
            Font stdFont = new Font("Arial", 12);
            Font subHeadFont = new Font("Arial", 10, FontStyle.Bold);
            Font stdFontSmall = new Font("Arial", 10);
        }

        #endregion //Methods
    }
}

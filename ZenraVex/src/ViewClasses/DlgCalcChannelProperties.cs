/*
 * Provides a modal dialog where the user builds an arithmetic formula over the channels of one
 * measurement, checks it as it is typed and, on OK, computes a new calculated channel or
 * recomputes an edited one. The constructor decides between edit and add mode by finding the given
 * channel's measurement, and UserLoad fills the measurement, channel and unit lists from that
 * state. Operator and function buttons and the channel list insert text into the formula box. Each
 * text change runs CheckFormula, which enables OK only for a valid formula. OK sets a flag and
 * DialogResult, and the FormClosing handler then evaluates the formula for every value index
 * through BuildChannel and the recursive CalculateValue, and adds or updates the channel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Configuration dialog for calculated channels.
    /// </summary>
    public class DlgCalcChannelProperties : Form
    {
        #region inner classes

        /// <summary>
        /// Processing instructions
        /// </summary>
        private enum CalcOperator
        {
            /// <summary>
            /// NUMBER also means "no operator pending" in CalculateValue, where the next operand is
            /// stored as the left operand.
            /// </summary>
            NUMBER = 0,
            ADD = 1,
            SUBTRACT = 2,
            MULTIPLY = 3,
            DIVIDE = 4,
            SINE = 5,
            COSINE = 6,
            TANGENT = 7,
            LOG_N = 8,
            LOG_10 = 9,
            /// <summary>
            /// EXPONENT is the operator for '^' and raises the left operand to the right one; it is
            /// not the e-function.
            /// </summary>
            EXPONENT = 10,
            SQRT = 11
        }

        /// <summary>
        /// Calculation variants
        /// </summary>
        private enum CalcType
        {
            /// <summary>
            /// Selects which value list of a source channel CalculateValue reads: minValues,
            /// maxValues or actValues.
            /// </summary>
            MIN = 0,
            MAX = 1,
            ACT = 2
        }
        #endregion
        #region forms

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label labelChannel;
        private System.Windows.Forms.Button buttonDiv;
        private System.Windows.Forms.Button buttonLogN;
        private System.Windows.Forms.Button buttonSqrt;
        private System.Windows.Forms.Button buttonLog10;
        private System.Windows.Forms.Button buttonBrackets;
        private System.Windows.Forms.Button buttonTan;
        private System.Windows.Forms.Button buttonCos;
        private System.Windows.Forms.Button buttonSin;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonSub;
        private System.Windows.Forms.Button buttonMul;
        private System.Windows.Forms.Button buttonPow;
        private System.Windows.Forms.ComboBox comboBoxChannel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.TextBox textBoxFormula;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private System.Windows.Forms.Label labelFormula;
        private System.Windows.Forms.Label labelUnit;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.Label labelMeasure;
        private System.Windows.Forms.Label labelName;
        private System.Windows.Forms.ComboBox comboBoxMeasure;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.ComboBox comboBoxUnit;

        /// <summary>
        /// Used for cleaning up resources.
        /// </summary>
        /// <param name="disposing">true to release managed resources as well.</param>
        protected override void Dispose(bool disposing)
        {
            // The component container is released only when disposing is true, that is, on an
            // explicit Dispose and not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for supporting the designer
        /// - do not change the content of this method
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.buttonLogN = new System.Windows.Forms.Button();
            this.buttonSqrt = new System.Windows.Forms.Button();
            this.buttonLog10 = new System.Windows.Forms.Button();
            this.buttonBrackets = new System.Windows.Forms.Button();
            this.buttonTan = new System.Windows.Forms.Button();
            this.buttonCos = new System.Windows.Forms.Button();
            this.buttonSin = new System.Windows.Forms.Button();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonSub = new System.Windows.Forms.Button();
            this.buttonMul = new System.Windows.Forms.Button();
            this.buttonDiv = new System.Windows.Forms.Button();
            this.labelChannel = new System.Windows.Forms.Label();
            this.buttonPow = new System.Windows.Forms.Button();
            this.comboBoxChannel = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxFormula = new System.Windows.Forms.TextBox();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.labelFormula = new System.Windows.Forms.Label();
            this.labelUnit = new System.Windows.Forms.Label();
            this.comboBoxUnit = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.labelMeasure = new System.Windows.Forms.Label();
            this.labelName = new System.Windows.Forms.Label();
            this.comboBoxMeasure = new System.Windows.Forms.ComboBox();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.buttonOK.AutoSize = true;
            this.buttonOK.Location = new System.Drawing.Point(3, 8);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(80, 27);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "KEY_OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.ColumnCount = 1;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 49.06667F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.93333F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel3, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel4, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 150F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 119F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(282, 313);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.AutoSize = true;
            this.tableLayoutPanel2.ColumnCount = 3;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.Controls.Add(this.buttonHelp, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonOK, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.buttonCancel, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 272);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 1;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(276, 38);
            this.tableLayoutPanel2.TabIndex = 2;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.buttonHelp.AutoSize = true;
            this.buttonHelp.Location = new System.Drawing.Point(193, 8);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(80, 27);
            this.buttonHelp.TabIndex = 2;
            this.buttonHelp.Text = "KEY_HELP";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonCancel.AutoSize = true;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(103, 8);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(70, 27);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "KEY_CANCEL";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.AutoSize = true;
            this.tableLayoutPanel3.ColumnCount = 5;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel3.Controls.Add(this.buttonLogN, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.buttonSqrt, 1, 2);
            this.tableLayoutPanel3.Controls.Add(this.buttonLog10, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.buttonBrackets, 3, 1);
            this.tableLayoutPanel3.Controls.Add(this.buttonTan, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this.buttonCos, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this.buttonSin, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.buttonAdd, 3, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonSub, 2, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonMul, 1, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonDiv, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.labelChannel, 4, 0);
            this.tableLayoutPanel3.Controls.Add(this.buttonPow, 3, 2);
            this.tableLayoutPanel3.Controls.Add(this.comboBoxChannel, 4, 1);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 153);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 3;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(276, 113);
            this.tableLayoutPanel3.TabIndex = 1;
            // 
            // buttonLogN
            // 
            this.buttonLogN.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLogN.AutoSize = true;
            this.buttonLogN.Location = new System.Drawing.Point(3, 79);
            this.buttonLogN.Name = "buttonLogN";
            this.buttonLogN.Size = new System.Drawing.Size(43, 23);
            this.buttonLogN.TabIndex = 8;
            this.buttonLogN.Text = "log n";
            this.buttonLogN.UseVisualStyleBackColor = true;
            this.buttonLogN.Click += new System.EventHandler(this.buttonLogN_Click);
            // 
            // buttonSqrt
            // 
            this.buttonSqrt.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonSqrt.AutoSize = true;
            this.buttonSqrt.Location = new System.Drawing.Point(101, 79);
            this.buttonSqrt.Name = "buttonSqrt";
            this.buttonSqrt.Size = new System.Drawing.Size(43, 23);
            this.buttonSqrt.TabIndex = 10;
            this.buttonSqrt.Text = "sqrt";
            this.buttonSqrt.UseVisualStyleBackColor = true;
            this.buttonSqrt.Click += new System.EventHandler(this.buttonSqrt_Click);
            // 
            // buttonLog10
            // 
            this.buttonLog10.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonLog10.AutoSize = true;
            this.buttonLog10.Location = new System.Drawing.Point(52, 79);
            this.buttonLog10.Name = "buttonLog10";
            this.buttonLog10.Size = new System.Drawing.Size(43, 23);
            this.buttonLog10.TabIndex = 9;
            this.buttonLog10.Text = "log 10";
            this.buttonLog10.UseVisualStyleBackColor = true;
            this.buttonLog10.Click += new System.EventHandler(this.buttonLog10_Click);
            // 
            // buttonBrackets
            // 
            this.buttonBrackets.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonBrackets.AutoSize = true;
            this.buttonBrackets.Location = new System.Drawing.Point(150, 39);
            this.buttonBrackets.Name = "buttonBrackets";
            this.buttonBrackets.Size = new System.Drawing.Size(43, 23);
            this.buttonBrackets.TabIndex = 7;
            this.buttonBrackets.Text = "(...)";
            this.buttonBrackets.UseVisualStyleBackColor = true;
            this.buttonBrackets.Click += new System.EventHandler(this.buttonBrackets_Click);
            // 
            // buttonTan
            // 
            this.buttonTan.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonTan.AutoSize = true;
            this.buttonTan.Location = new System.Drawing.Point(101, 39);
            this.buttonTan.Name = "buttonTan";
            this.buttonTan.Size = new System.Drawing.Size(43, 23);
            this.buttonTan.TabIndex = 6;
            this.buttonTan.Text = "tan";
            this.buttonTan.UseVisualStyleBackColor = true;
            this.buttonTan.Click += new System.EventHandler(this.buttonTan_Click);
            // 
            // buttonCos
            // 
            this.buttonCos.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonCos.AutoSize = true;
            this.buttonCos.Location = new System.Drawing.Point(52, 39);
            this.buttonCos.Name = "buttonCos";
            this.buttonCos.Size = new System.Drawing.Size(43, 23);
            this.buttonCos.TabIndex = 5;
            this.buttonCos.Text = "cos";
            this.buttonCos.UseVisualStyleBackColor = true;
            this.buttonCos.Click += new System.EventHandler(this.buttonCos_Click);
            // 
            // buttonSin
            // 
            this.buttonSin.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonSin.AutoSize = true;
            this.buttonSin.Location = new System.Drawing.Point(3, 39);
            this.buttonSin.Name = "buttonSin";
            this.buttonSin.Size = new System.Drawing.Size(43, 23);
            this.buttonSin.TabIndex = 4;
            this.buttonSin.Text = "sin";
            this.buttonSin.UseVisualStyleBackColor = true;
            this.buttonSin.Click += new System.EventHandler(this.buttonSin_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonAdd.AutoSize = true;
            this.buttonAdd.Location = new System.Drawing.Point(150, 5);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(43, 23);
            this.buttonAdd.TabIndex = 3;
            this.buttonAdd.Text = "+";
            this.buttonAdd.UseVisualStyleBackColor = true;
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonSub
            // 
            this.buttonSub.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonSub.AutoSize = true;
            this.buttonSub.Location = new System.Drawing.Point(101, 5);
            this.buttonSub.Name = "buttonSub";
            this.buttonSub.Size = new System.Drawing.Size(43, 23);
            this.buttonSub.TabIndex = 2;
            this.buttonSub.Text = "-";
            this.buttonSub.UseVisualStyleBackColor = true;
            this.buttonSub.Click += new System.EventHandler(this.buttonSub_Click);
            // 
            // buttonMul
            // 
            this.buttonMul.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonMul.AutoSize = true;
            this.buttonMul.Location = new System.Drawing.Point(52, 5);
            this.buttonMul.Name = "buttonMul";
            this.buttonMul.Size = new System.Drawing.Size(43, 23);
            this.buttonMul.TabIndex = 1;
            this.buttonMul.Text = "*";
            this.buttonMul.UseVisualStyleBackColor = true;
            this.buttonMul.Click += new System.EventHandler(this.buttonMul_Click);
            // 
            // buttonDiv
            // 
            this.buttonDiv.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonDiv.AutoSize = true;
            this.buttonDiv.Location = new System.Drawing.Point(3, 5);
            this.buttonDiv.Name = "buttonDiv";
            this.buttonDiv.Size = new System.Drawing.Size(43, 23);
            this.buttonDiv.TabIndex = 0;
            this.buttonDiv.Text = "/";
            this.buttonDiv.UseVisualStyleBackColor = true;
            this.buttonDiv.Click += new System.EventHandler(this.buttonDiv_Click);
            // 
            // labelChannel
            // 
            this.labelChannel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelChannel.AutoSize = true;
            this.labelChannel.Location = new System.Drawing.Point(199, 21);
            this.labelChannel.Name = "labelChannel";
            this.labelChannel.Size = new System.Drawing.Size(35, 13);
            this.labelChannel.TabIndex = 12;
            this.labelChannel.Text = "label1";
            // 
            // buttonPow
            // 
            this.buttonPow.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.buttonPow.AutoSize = true;
            this.buttonPow.Location = new System.Drawing.Point(150, 79);
            this.buttonPow.Name = "buttonPow";
            this.buttonPow.Size = new System.Drawing.Size(43, 23);
            this.buttonPow.TabIndex = 11;
            this.buttonPow.Text = "x^y";
            this.buttonPow.UseVisualStyleBackColor = true;
            this.buttonPow.Click += new System.EventHandler(this.buttonPow_Click);
            // 
            // comboBoxChannel
            // 
            this.comboBoxChannel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxChannel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxChannel.FormattingEnabled = true;
            this.comboBoxChannel.Location = new System.Drawing.Point(199, 40);
            this.comboBoxChannel.Name = "comboBoxChannel";
            this.comboBoxChannel.Size = new System.Drawing.Size(74, 21);
            this.comboBoxChannel.TabIndex = 13;
            this.comboBoxChannel.SelectedIndexChanged += new System.EventHandler(this.comboBoxChannel_SelectedIndexChanged);
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 1;
            this.tableLayoutPanel4.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel4.Controls.Add(this.textBoxFormula, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel5, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.tableLayoutPanel6, 0, 0);
            this.tableLayoutPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 61F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 8F));
            this.tableLayoutPanel4.Size = new System.Drawing.Size(276, 144);
            this.tableLayoutPanel4.TabIndex = 0;
            // 
            // textBoxFormula
            // 
            this.textBoxFormula.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBoxFormula.Location = new System.Drawing.Point(3, 96);
            this.textBoxFormula.Multiline = true;
            this.textBoxFormula.Name = "textBoxFormula";
            this.textBoxFormula.Size = new System.Drawing.Size(270, 45);
            this.textBoxFormula.TabIndex = 2;
            this.textBoxFormula.TextChanged += new System.EventHandler(this.textBoxFormula_TextChanged);
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.AutoSize = true;
            this.tableLayoutPanel5.ColumnCount = 3;
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel5.Controls.Add(this.labelFormula, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.labelUnit, 1, 0);
            this.tableLayoutPanel5.Controls.Add(this.comboBoxUnit, 2, 0);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(3, 64);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 1;
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel5.Size = new System.Drawing.Size(270, 26);
            this.tableLayoutPanel5.TabIndex = 1;
            // 
            // labelFormula
            // 
            this.labelFormula.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelFormula.AutoSize = true;
            this.labelFormula.Location = new System.Drawing.Point(3, 13);
            this.labelFormula.Name = "labelFormula";
            this.labelFormula.Size = new System.Drawing.Size(35, 13);
            this.labelFormula.TabIndex = 0;
            this.labelFormula.Text = "label2";
            this.labelFormula.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelUnit
            // 
            this.labelUnit.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.labelUnit.AutoSize = true;
            this.labelUnit.Location = new System.Drawing.Point(152, 6);
            this.labelUnit.Name = "labelUnit";
            this.labelUnit.Size = new System.Drawing.Size(35, 13);
            this.labelUnit.TabIndex = 1;
            this.labelUnit.Text = "label3";
            this.labelUnit.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // comboBoxUnit
            // 
            this.comboBoxUnit.FormattingEnabled = true;
            this.comboBoxUnit.Location = new System.Drawing.Point(193, 3);
            this.comboBoxUnit.Name = "comboBoxUnit";
            this.comboBoxUnit.Size = new System.Drawing.Size(74, 21);
            this.comboBoxUnit.TabIndex = 2;
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.AutoSize = true;
            this.tableLayoutPanel6.ColumnCount = 2;
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
            this.tableLayoutPanel6.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Controls.Add(this.labelMeasure, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.labelName, 1, 0);
            this.tableLayoutPanel6.Controls.Add(this.comboBoxMeasure, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.textBoxName, 1, 1);
            this.tableLayoutPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel6.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 2;
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel6.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(270, 55);
            this.tableLayoutPanel6.TabIndex = 0;
            // 
            // labelMeasure
            // 
            this.labelMeasure.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelMeasure.AutoSize = true;
            this.labelMeasure.Location = new System.Drawing.Point(3, 7);
            this.labelMeasure.Name = "labelMeasure";
            this.labelMeasure.Size = new System.Drawing.Size(35, 13);
            this.labelMeasure.TabIndex = 0;
            this.labelMeasure.Text = "label2";
            // 
            // labelName
            // 
            this.labelName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.labelName.AutoSize = true;
            this.labelName.Location = new System.Drawing.Point(83, 7);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(35, 13);
            this.labelName.TabIndex = 2;
            this.labelName.Text = "label3";
            // 
            // comboBoxMeasure
            // 
            this.comboBoxMeasure.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxMeasure.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMeasure.FormattingEnabled = true;
            this.comboBoxMeasure.Location = new System.Drawing.Point(3, 23);
            this.comboBoxMeasure.Name = "comboBoxMeasure";
            this.comboBoxMeasure.Size = new System.Drawing.Size(74, 21);
            this.comboBoxMeasure.TabIndex = 1;
            this.comboBoxMeasure.SelectedIndexChanged += new System.EventHandler(this.comboBoxMeasure_SelectedIndexChanged);
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxName.Location = new System.Drawing.Point(83, 23);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(184, 20);
            this.textBoxName.TabIndex = 3;
            // 
            // DlgCalcChannelProperties
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(282, 313);
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgCalcChannelProperties";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "KEY_DLG_CALC_CHANNEL_PROP_TITEL";
            this.Load += new System.EventHandler(this.UserLoad);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DlgCalcChannelProperties_FormClosing);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel6.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region user members

        /// <summary>
        /// Measurement list the dialog reads measurements from and whose viewing options receive
        /// new Y axes.
        /// </summary>
        private ZenraVex.DataClasses.MeasurementList m_measurementList;			// measurement list to add the new channel
        private ZenraVex.DataClasses.Measurement m_calcMeasurement;				// selected measurement
        private ZenraVex.DataClasses.Channel m_calcChannel;						// new or changed channel
        /// <summary>
        /// Number after the one-letter prefix of the edited channel's short name, e.g. 12 for
        /// "B12"; 0 in add mode, which switches off the self-reference check in CheckFormula.
        /// </summary>
        private int m_calcChannelIndex;											// channel index for parsing
        /// <summary>
        /// Set in the OK click handler, which then closes the dialog (the button has no DialogResult
        /// of its own, as Mono raises FormClosing before Click for such a button). Closing by Cancel
        /// or the window frame therefore skips the calculation.
        /// </summary>
        private bool m_isClosingWithOK;											// OK click

        /// <summary>
        /// Short name of the calculated channel after closing with OK.
        /// </summary>
        public string calculatedChannelName {
			get {
				return m_calculatedChannelName;
			}
		}
		/// <summary>
		/// Starts empty and is filled only by a successful OK close.
		/// </summary>
		private string m_calculatedChannelName = "";

        /// <summary>
        /// Constructs a new dialog object to modify a calculated channel, that is contained in an existing MeasurementList.
        /// </summary>
        /// <param name="measurementList">List of measurements. At least one of these measurements must contain the calculated channel.</param>
        /// <param name="calcChannel">The calculated channel to be modified.</param>
        public DlgCalcChannelProperties(ZenraVex.DataClasses.MeasurementList measurementList, ZenraVex.DataClasses.Channel calcChannel)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// init fields
			m_measurementList = measurementList;
			// Searches every measurement for the given channel by reference; the first measurement
			// holding it becomes the fixed measurement for the dialog.
			m_calcChannel = calcChannel;
			foreach(ZenraVex.DataClasses.Measurement measurement in m_measurementList.measurements){
				for(int i = 0; i < measurement.channels.Count; ++i){
					if(measurement.channels[i] == m_calcChannel){
						m_calcMeasurement = measurement;
						// Position 1 skips the one-letter measurement prefix, so "A7" yields 7. If
						// the name has no positive number the index stays 0 and self-references
						// are not checked.
						int pos = 1;
						ParseInteger(measurement.channels[i].short_name, ref pos, out m_calcChannelIndex);
						return;
					}
				}
			}
			// The channel was not found in any measurement, so the dialog falls back to add mode
			// with all three fields cleared.
			m_calcMeasurement = null;
			m_calcChannel = null;
			m_calcChannelIndex = 0;
		}

        /// <summary>
        /// Constructs a new dialog object to add a new calculated channel to an existing MeasurementList.
        /// </summary>
        /// <param name="measurementList">List of measurements. At least one of these measurements must have raw channels to calculate the new channel.</param>
        public DlgCalcChannelProperties(ZenraVex.DataClasses.MeasurementList measurementList)
		{
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

			// init fields
			m_measurementList = measurementList;
			m_calcMeasurement = null;
			m_calcChannel = null;
			m_calcChannelIndex = 0;
		}
		
		/// <summary>
		/// Called after whole dialog ist constructed.
		/// </summary>
		/// <param name="sender">Originating object.</param>
		/// <param name="e">Event args.</param>
		private void UserLoad(object sender, EventArgs e)
		{
			// The designer texts of the title and buttons are resource keys, and each is replaced
			// by its translation here.
			ZenraVex.Utilities.StringLoader stringLoader = ZenraVex.Utilities.StringLoader.getInstance();
			
			// init string resources
			this.Text = stringLoader.LoadString(this.Text);
			buttonOK.Text = stringLoader.LoadString(buttonOK.Text);
			buttonCancel.Text = stringLoader.LoadString(buttonCancel.Text);
			buttonHelp.Text = stringLoader.LoadString(buttonHelp.Text);

			// Labels get fixed keys, since their designer texts are only placeholders.
			labelChannel.Text = stringLoader.LoadString("KEY_CHANNEL");
			labelFormula.Text = stringLoader.LoadString("KEY_DLG_CALC_CHANNEL_PROP_FORMULA");
			labelMeasure.Text = stringLoader.LoadString("KEY_MEASURE");
			labelName.Text = stringLoader.LoadString("KEY_NAME");
			labelUnit.Text = stringLoader.LoadString("KEY_UNIT");

			// set help file settings
			ZenraVex.Utilities.BasicSettings basicSettings = ZenraVex.Utilities.BasicSettings.getInstance();
			// The help file set here is also used by the Help button, so F1 and the button open
			// the same topic.
			helpProvider.HelpNamespace = basicSettings.helpFile;

			// set help filter for user guide
			helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
			helpProvider.SetHelpKeyword(this, "BEARBEITEN_EINFUEGEN_RECHENKANAL.htm");

			// fill the unit combobox
			comboBoxUnit.Items.Clear();
			// The unit list is a fixed set of pressure, temperature, flow, revolution and power
			// units. The combo box keeps the default editable style, so an edited channel's unit
			// can be shown even if it is not in this list.
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getPressureUnit(ZenraVex.Utilities.UnitConverter.UnitPressure.bar));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getPressureUnit(ZenraVex.Utilities.UnitConverter.UnitPressure.kg_cm2));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getPressureUnit(ZenraVex.Utilities.UnitConverter.UnitPressure.kPa));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getPressureUnit(ZenraVex.Utilities.UnitConverter.UnitPressure.mbar));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getPressureUnit(ZenraVex.Utilities.UnitConverter.UnitPressure.MPa));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getPressureUnit(ZenraVex.Utilities.UnitConverter.UnitPressure.psi));

			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getTemperatureUnit(ZenraVex.Utilities.UnitConverter.UnitTemp.C));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getTemperatureUnit(ZenraVex.Utilities.UnitConverter.UnitTemp.K));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getTemperatureUnit(ZenraVex.Utilities.UnitConverter.UnitTemp.F));

			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getFlowUnit(ZenraVex.Utilities.UnitConverter.UnitFlow.l_per_min));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getFlowUnit(ZenraVex.Utilities.UnitConverter.UnitFlow.cm3_per_min));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getFlowUnit(ZenraVex.Utilities.UnitConverter.UnitFlow.g_per_min));

			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getRevolutionUnit(ZenraVex.Utilities.UnitConverter.UnitRevolution._1_min));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getRevolutionUnit(ZenraVex.Utilities.UnitConverter.UnitRevolution.U_min));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getRevolutionUnit(ZenraVex.Utilities.UnitConverter.UnitRevolution.T_min));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getRevolutionUnit(ZenraVex.Utilities.UnitConverter.UnitRevolution.RPM));

			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getPowerUnit(ZenraVex.Utilities.UnitConverter.UnitPower.HP));
			comboBoxUnit.Items.Add(ZenraVex.Utilities.UnitConverter.getPowerUnit(ZenraVex.Utilities.UnitConverter.UnitPower.KW));
			
			// fill comboboxes
			comboBoxMeasure.Items.Clear();
			comboBoxChannel.Items.Clear();
			// Becomes true only when the chosen measurement has at least one channel to offer.
			bool isOkEnabled = false;
			List<ZenraVex.DataClasses.Channel> channelList = null;
			// In edit mode only the channel's own measurement is listed, and the list is locked.
			if(m_calcMeasurement != null){
				comboBoxMeasure.Items.Add(m_calcMeasurement.short_name);
				comboBoxMeasure.Enabled = false;
				channelList = m_calcMeasurement.channels;
			} else {
				// Measurements are added in list order, so a combo index equals the index into
				// m_measurementList.measurements, which CheckFormula and the closing handler rely
				// on.
				foreach(ZenraVex.DataClasses.Measurement measurement in m_measurementList.measurements){
					comboBoxMeasure.Items.Add(measurement.short_name);
				}
			}
			// In edit mode there is always exactly one item here; zero items happens only for an
			// empty measurement list in add mode.
			if(0 < comboBoxMeasure.Items.Count){
				// set combo box to first element and enable combo box if more than one measurement obtained, else fill channel part
				if(channelList == null){
					// if no calculated channel is given initialize with first measurement
					channelList = m_measurementList.measurements[0].channels;
				}
				// The loop body runs only when channels exist, which makes isOkEnabled true.
				foreach(ZenraVex.DataClasses.Channel channel in channelList){
					comboBoxChannel.Items.Add(channel.short_name);
					isOkEnabled = true;
				}
				// Moving from no selection to index 0 raises comboBoxMeasure_SelectedIndexChanged,
				// which rebuilds the channel list and clears the formula again.
				comboBoxMeasure.SelectedIndex = 0;

				if(m_calcMeasurement == null){
					// no calculated channel is given so enable measurement combo box
					comboBoxMeasure.Enabled = true;
				}
			} else {
				// disble combo box if measurement list is empty
				comboBoxMeasure.Enabled = false;
			}

			// Without channels no formula can pass CheckFormula, so both the channel list and OK
			// are disabled.
			if(isOkEnabled){
				comboBoxChannel.SelectedIndex = 0;
				comboBoxChannel.Enabled = true;
				buttonOK.Enabled = true;
			} else {
				comboBoxChannel.Enabled = false;
				buttonOK.Enabled = false;
			}

			// clear formula
			textBoxFormula.Clear();
			// OK stays off until a formula passes CheckFormula through the TextChanged handler,
			// whatever was set just above.
			buttonOK.Enabled = false;

			// set data of given calculated channel
			if(m_calcChannel != null){
				// Setting the formula text raises TextChanged, so the stored formula of an edited
				// channel is checked at once and OK is enabled if it is valid.
				textBoxName.Text = m_calcChannel.name;
				comboBoxUnit.Text = m_calcChannel.unit;
				textBoxFormula.Text = m_calcChannel.formula;
			}
		}

        /// <summary>
        /// Set flag, that OK is pressed.
        /// </summary>
        /// <param name="sender">Originating object.</param>
        /// <param name="e">Event args.</param>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			// The flag must be set before DialogResult, because setting DialogResult closes the
			// modal dialog and the closing handler reads the flag.
			m_isClosingWithOK = true;
			DialogResult = DialogResult.OK;
		}

        /// <summary>
        /// Update channel list if another measurement is selected.
        /// </summary>
        /// <param name="sender">Originating object.</param>
        /// <param name="e">Event args.</param>
		private void comboBoxMeasure_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The old channel names belong to the previous measurement, which the formula may no
			// longer reference.
			comboBoxChannel.Items.Clear();
			List<ZenraVex.DataClasses.Channel> channelList;
			// In edit mode the measurement is fixed. In add mode the combo index is used directly
			// as the list index.
			if(m_calcMeasurement != null){
				channelList = m_calcMeasurement.channels;
			} else {
				channelList = m_measurementList.measurements[comboBoxMeasure.SelectedIndex].channels;
			}
			bool isOkEnabled = false;
			foreach(ZenraVex.DataClasses.Channel channel in channelList){
				comboBoxChannel.Items.Add(channel.short_name);
				isOkEnabled = true;
			}
			if(isOkEnabled){
				// Selecting the first channel raises comboBoxChannel_SelectedIndexChanged, which
				// inserts its name into the formula. The clear below removes it again, so the
				// formula starts empty.
				comboBoxChannel.SelectedIndex = 0;
				comboBoxChannel.Enabled = true;
				buttonOK.Enabled = true;
			} else {
				comboBoxChannel.Enabled = false;
				buttonOK.Enabled = false;
			}
			// clear formula
			textBoxFormula.Clear();
			// An empty formula never passes CheckFormula, so OK is switched off regardless of the
			// branch above.
			buttonOK.Enabled = false;
		}

        /// <summary>
        /// Adds a short name to the formula text box.
        /// </summary>
        /// <param name="sender">Originating object.</param>
        /// <param name="e">Event args.</param>
		private void comboBoxChannel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// add channel to formula
			textBoxFormula.SelectedText = (string)comboBoxChannel.Items[comboBoxChannel.SelectedIndex];
			// Focus goes back to the formula box, so the user can keep typing at the caret after
			// choosing from the list.
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a '/' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonDiv_Click(object sender, EventArgs e)
		{
			// Setting SelectedText inserts at the caret or replaces the current selection. The
			// same pattern is used by every insert button below.
			textBoxFormula.SelectedText = "/";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a '*' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonMul_Click(object sender, EventArgs e)
		{
			textBoxFormula.SelectedText = "*";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a '-' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonSub_Click(object sender, EventArgs e)
		{
			textBoxFormula.SelectedText = "-";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a '+' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonAdd_Click(object sender, EventArgs e)
		{
			textBoxFormula.SelectedText = "+";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a 'sin(x)' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonSin_Click(object sender, EventArgs e)
		{
			// The function buttons insert a placeholder space inside the brackets. As inserted,
			// "sin( )" fails CheckFormula because ')' follows no operand, so OK stays disabled
			// until an operand is typed in.
			textBoxFormula.SelectedText = "sin( )";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a 'cos(x)' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonCos_Click(object sender, EventArgs e)
		{
			textBoxFormula.SelectedText = "cos( )";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a 'tan(x)' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonTan_Click(object sender, EventArgs e)
		{
			textBoxFormula.SelectedText = "tan( )";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a '()' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonBrackets_Click(object sender, EventArgs e)
		{
			// The inserted "( )" is rejected after a channel, number or ')', because CheckFormula
			// forbids '(' directly after an operand.
			textBoxFormula.SelectedText = "( )";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a 'logn(x)' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonLogN_Click(object sender, EventArgs e)
		{
			// CheckFormula accepts only "logn" and "log10", and CalculateValue picks the base from
			// the character after "log".
			textBoxFormula.SelectedText = "logn( )";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a 'log10(x)' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonLog10_Click(object sender, EventArgs e)
		{
			textBoxFormula.SelectedText = "log10( )";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a 'sqrt(x)' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonSqrt_Click(object sender, EventArgs e)
		{
			textBoxFormula.SelectedText = "sqrt( )";
			textBoxFormula.Focus();
		}
		
		/// <summary>
		/// Add a '^' to the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void buttonPow_Click(object sender, EventArgs e)
		{
			// '^' is evaluated in CalculateValue as Math.Pow of the left operand and the next
			// single operand.
			textBoxFormula.SelectedText = "^";
			textBoxFormula.Focus();
		}

        /// <summary>
        /// Checks the validity of the formula.
        /// </summary>
        /// <param name="smallestChannelIndex">returns the index of the channel which has the smallest number of values.</param>
        /// <returns>true if the formula is valid</returns>
		private bool CheckFormula(out int smallestChannelIndex)
		{
			ZenraVex.DataClasses.Measurement measurement;
			// The measurement comes from the fixed edit target or from the combo selection, just
			// as in the closing handler.
			if(m_calcMeasurement != null){
				measurement = m_calcMeasurement;
			} else {
				measurement = m_measurementList.measurements[comboBoxMeasure.SelectedIndex];
			}
			// Stays -1 when no channel is referenced. The final check then rejects the formula, so
			// a formula made only of numbers, such as "2*3", is invalid.
			smallestChannelIndex = -1;
			string formula = textBoxFormula.Text.Trim();
			// Counts open brackets; it must never go negative and must be 0 at the end.
			int bracketLevel = 0;
			bool expectOperand = true;		// an operator or function has been passed last
			bool hasOperand = false;		// a channel, number or closing bracket has been passed last
			int pos = 0;
			// A single left-to-right scan tracks only whether an operand or an operator was seen
			// last. It does not build an expression tree.
			while(pos < formula.Length){
				switch(formula[pos]){
				case ' ' :
					++pos;
					break;
				case '(' :
					// hasOperand stays set after ')' and after any operand, so '(' right after
					// "A1" or ")" is rejected, e.g. "A1(A2)".
					if(hasOperand){
						return false;
					}
					expectOperand = false;
					++bracketLevel;
					++pos;
					break;
				case ')' :
					// The check requires an operand before the ')', so "()" and "( )" fail, and a
					// ')' without a matching '(' drives the level below zero.
					expectOperand = false;
					--bracketLevel;
					if(bracketLevel < 0 || !hasOperand){
						return false;
					}
					++pos;
					break;
				// A binary operator needs an operand or ')' before it, so "+A1", "A1**A2" and
				// "sin+A1" fail.
				case '*' :	case '+' :	case '-' :	case '/' :	case '^' :
					if(expectOperand){
						return false;
					}
					hasOperand = false;
					expectOperand = true;
					++pos;
					break;
				case 'A' :	case 'B' :	case 'C' :	case 'D' :	case 'E' :	case 'F' :	case 'G' :
				case 'H' :	case 'I' :	case 'J' :	case 'K' :	case 'L' :	case 'M' :	case 'N' :
				case 'O' :	case 'P' :	case 'Q' :	case 'R' :	case 'S' :	case 'T' :	case 'U' :
				case 'V' :	case 'W' :	case 'X' :	case 'Y' :	case 'Z' : {
					// Two operands in a row, such as "A1 A2", are rejected.
					if(hasOperand){
						return false;
					}
					expectOperand = false;
					hasOperand = true;
					// the channel must belong to the selected measurement
					string curShort = formula[pos].ToString();
					if(curShort != measurement.short_name){
						return false;
					}
					++pos;
					int curIndex;
					// The channel number must be positive. "A" alone or "A0" fail.
					if(!ParseInteger(formula, ref pos, out curIndex)){
						return false;
					}
					// the calculated channel must not refer to itself
					if(m_calcChannelIndex > 0 && curIndex == m_calcChannelIndex){
						return false;
					}
					// The lookup rebuilds the name from the parsed number, so "A01" parses to 1
					// and matches a channel named "A1".
					int searchIndex = -1;
					for(int meass = 0; meass < measurement.channels.Count; ++meass){
						if(measurement.channels[meass].short_name == (curShort + curIndex.ToString())){
							searchIndex = meass;
							break;
						}
					}
					if(-1 == searchIndex){
						return false;
					}
					// Channels used in ACT-type measurements must have actual values, and channels
					// in MIN_MAX-type measurements must have both min and max values. Otherwise
					// BuildChannel would have nothing to read.
					if(ZenraVex.DataClasses.Measurement.DataType.ACT == measurement.dataType
						|| ZenraVex.DataClasses.Measurement.DataType.ACT_MIN_MAX == measurement.dataType){
						if(measurement.channels[searchIndex].actValues.Count == 0){
							return false;
						}
					}
					if(ZenraVex.DataClasses.Measurement.DataType.MIN_MAX == measurement.dataType
						|| ZenraVex.DataClasses.Measurement.DataType.ACT_MIN_MAX == measurement.dataType){
						if(measurement.channels[searchIndex].minValues.Count == 0 || measurement.channels[searchIndex].maxValues.Count == 0){
							return false;
						}
					}
					// Remembers the referenced channel with the fewest values: minValues counts
					// for MIN_MAX, actValues counts otherwise. With A1 holding 100 values and A2
					// holding 80, "A1+A2" ends with A2's index.
					if(smallestChannelIndex < 0
						|| (ZenraVex.DataClasses.Measurement.DataType.MIN_MAX == measurement.dataType
							&& measurement.channels[searchIndex].minValues.Count < measurement.channels[smallestChannelIndex].minValues.Count)){
						smallestChannelIndex = searchIndex;
					} else if(ZenraVex.DataClasses.Measurement.DataType.MIN_MAX != measurement.dataType
						&& measurement.channels[searchIndex].actValues.Count < measurement.channels[smallestChannelIndex].actValues.Count){
						smallestChannelIndex = searchIndex;
					}
					break;
				}
				case '0' :	case '1' :	case '2' :	case '3' :	case '4' :
				case '5' :	case '6' :	case '7' :	case '8' :	case '9' : {
					// Numbers start only with a digit, so ".5" fails at the default case.
					// ParseDouble cannot fail here, because the first character is already a
					// digit.
					expectOperand = false;
					if(hasOperand){
						return false;
					}
					hasOperand = true;
					double val;
					if(!ParseDouble(formula, ref pos, out val)){
						return false;
					}
					break;
				}
				// Function names are matched letter by letter and leave expectOperand set, so an
				// operator directly after a name fails. Brackets are not required: "cos A1"
				// passes.
				case 'c' :
					// cos
					if(hasOperand){
						return false;
					}
					expectOperand = true;
					++pos;
					if(pos >= formula.Length || 'o' != formula[pos]){
						return false;
					}
					++pos;
					if(pos >= formula.Length || 's' != formula[pos]){
						return false;
					}
					++pos;
					break;
				case 't' :
					// tan
					if(hasOperand){
						return false;
					}
					expectOperand = true;
					++pos;
					if(pos >= formula.Length || 'a' != formula[pos]){
						return false;
					}
					++pos;
					if(pos >= formula.Length || 'n' != formula[pos]){
						return false;
					}
					++pos;
					break;
				// After 's' only "sin" and "sqrt" are accepted. Any other letter, or the end of
				// the text, fails.
				case 's' :
					// sin or sqrt
					if(hasOperand){
						return false;
					}
					expectOperand = true;
					++pos;
					if(pos >= formula.Length){
						return false;
					}
					if('i' == formula[pos]){
						++pos;
						if(pos >= formula.Length || 'n' != formula[pos]){
							return false;
						}
					} else if('q' == formula[pos]){
						++pos;
						if(pos >= formula.Length || 'r' != formula[pos]){
							return false;
						}
						++pos;
						if(pos >= formula.Length || 't' != formula[pos]){
							return false;
						}
					} else {
						return false;
					}
					++pos;
					break;
				// After "log" only "n" or "10" are accepted, matching the names the LogN and Log10
				// buttons insert.
				case 'l' :
					// logn or log10
					if(hasOperand){
						return false;
					}
					expectOperand = true;
					++pos;
					if(pos >= formula.Length || 'o' != formula[pos]){
						return false;
					}
					++pos;
					if(pos >= formula.Length || 'g' != formula[pos]){
						return false;
					}
					++pos;
					if(pos >= formula.Length){
						return false;
					}
					if('1' == formula[pos]){
						++pos;
						if(pos >= formula.Length || '0' != formula[pos]){
							return false;
						}
					} else if('n' != formula[pos]){
						return false;
					}
					++pos;
					break;
				default :
					return false;
				}
			}
			// Valid only if the formula does not end after an operator or function name, all
			// brackets are closed, and at least one channel was referenced. "A1+", "(A1" and "2+3"
			// all fail.
			return !expectOperand && bracketLevel == 0 && !(smallestChannelIndex < 0);
		}

        /// <summary>
        /// Parse a string to integer.
        /// </summary>
        /// <param name="parseString">The string to parse.</param>
        /// <param name="index">The index to start parsing.</param>
        /// <param name="result">Parsing result.</param>
        /// <returns>true if a positive number has been parsed.</returns>
		private static bool ParseInteger(string parseString, ref int index, out int result)
		{
			// Digits are accumulated in decimal and index is left on the first non-digit, so the
			// caller continues from there.
			result = 0;
			while(index < parseString.Length && parseString[index] >= '0' && parseString[index] <= '9'){
				result = (result * 10) + (parseString[index] - '0');
				++index;
			}
			// A result of 0 counts as failure, whether there were no digits or only zeros.
			return result > 0;
		}

        /// <summary>
        /// Parse a string to a double.
        /// </summary>
        /// <param name="parseString">The string to parse.</param>
        /// <param name="index">The index to start parsing.</param>
        /// <param name="result">Parsing result.</param>
        /// <returns>true if at least one digit or decimal separator has been parsed.</returns>
		private static bool ParseDouble(string parseString, ref int index, out double result)
		{
			// Either '.' or ',' is taken as the decimal separator, whatever the culture.
			bool hasValue = false;
			double exp = 10.0;
			bool hasPoint = false;
			
			result = 0;
			// Example "3,25": 3 gives 3, ',' switches to fraction mode, 2 adds 2/10, and 5 adds
			// 5/100, giving 3.25.
			while(index < parseString.Length
				&& (((parseString[index] >= '0' && parseString[index] <= '9')
					|| (parseString[index] == '.' || parseString[index] == ',')))){
				hasValue = true;
				if(parseString[index] >= '0' && parseString[index] <= '9'){
					if(hasPoint){
						result = result + ((parseString[index] - '0') / exp);
						exp *= 10.0;
					} else {
						result = (result * 10.0) + (parseString[index] - '0');
					}
				} else if(parseString[index] == '.' || parseString[index] == ','){
					// A later separator only keeps fraction mode on, so "1.2.3" reads as 1.23.
					hasPoint = true;
				} else {
					// Should never occur, because of checks made before!
					return false;
				}
				++index;
			}
			return hasValue;
		}
		
		/// <summary>
		/// Set button OK enabled/disabled according to the correctness of the formula.
		/// </summary>
		/// <param name="sender">Originating item.</param>
		/// <param name="e">Event args.</param>
		private void textBoxFormula_TextChanged(object sender, EventArgs e)
		{
			int tmp;
			// Every edit re-validates the whole formula. The index of the smallest channel is not
			// needed here.
			buttonOK.Enabled = CheckFormula(out tmp);
		}

        /// <summary>
        /// Builds a Channel.
        /// </summary>
        /// <param name="measurement">Measurement containing the needed channel.</param>
        /// <param name="channel">channel to build.</param>
        /// <param name="valueCount">number of new value pairs to calculate.</param>
        /// <param name="update">update building existing channel values.</param>
        /// <param name="viewingOptions">viewing options for min/max range calculation.</param>
        /// <returns>true parsing success, false parsing failed.</returns>
		public static bool BuildChannel(ZenraVex.DataClasses.Measurement measurement, ZenraVex.DataClasses.Channel channel, int valueCount, bool update, 
			ZenraVex.DataClasses.MeasurementViewingOptions viewingOptions)
		{
			// With update set, new values are appended after the existing ones. The same
			// valueIndex is used to read the source channels, so value n of the calculated channel
			// always comes from source position n.
			int offset = 0;
			if(update){
				if(ZenraVex.DataClasses.Measurement.DataType.MIN_MAX == measurement.dataType){
					offset = channel.minValues.Count;
				} else {
					offset = channel.actValues.Count;
				}
			}
			// valueIndex runs from offset to offset+valueCount-1. With update false that is 0 to
			// valueCount-1.
			for(int valueIndex = offset; valueIndex < offset + valueCount; ++valueIndex){
				if(ZenraVex.DataClasses.Measurement.DataType.MIN_MAX == measurement.dataType
					|| ZenraVex.DataClasses.Measurement.DataType.ACT_MIN_MAX == measurement.dataType){
					// calculate min- and max-value
					int strIndex = 0;
					// The formula is evaluated twice, once over all minimum values and once over
					// all maximum values. The two results are then ordered.
					double result1 = 0.0;
					if(!CalculateValue(measurement, valueIndex, channel.interval, channel.formula, ref strIndex, DlgCalcChannelProperties.CalcType.MIN, 
						false, out result1, viewingOptions)){
						return false;
					}
					strIndex = 0;
					double result2 = 0.0;
					if(!CalculateValue(measurement, valueIndex, channel.interval, channel.formula, ref strIndex, DlgCalcChannelProperties.CalcType.MAX, 
						false, out result2, viewingOptions)){
						return false;
					}
					// Ordering is needed because a formula can swap extremes. For "10-A1" with A1
					// min 2 and max 5, the MIN pass gives 8 and the MAX pass 5, so 5 is stored as
					// min and 8 as max.
					if(result1 <= result2){
						channel.minValues.Add(result1);
						channel.maxValues.Add(result2);
					} else {
						channel.minValues.Add(result2);
						channel.maxValues.Add(result1);
					}
					// The status range for the first value uses the unordered pass results.
					if(valueIndex == 0){
						// use first value also as default status range for the channel
						channel.viewingOptions.setDefaultStatusRange(result1, result2 * 2.0);
					}
				}
				// ACT_MIN_MAX runs both blocks, so its status range is finally taken from the
				// actual value.
				if(ZenraVex.DataClasses.Measurement.DataType.ACT == measurement.dataType
					|| ZenraVex.DataClasses.Measurement.DataType.ACT_MIN_MAX == measurement.dataType){
					// calculate center-value
					int strIndex = 0;
					double result = 0.0;
					// On the first failing evaluation the method returns false, and values already
					// appended in this call stay in the channel's lists.
					if(CalculateValue(measurement, valueIndex, channel.interval, channel.formula, ref strIndex, DlgCalcChannelProperties.CalcType.ACT, 
						false, out result, viewingOptions)){
						channel.actValues.Add(result);
						if(valueIndex == 0){
							// use first value also as default status range for the channel
							channel.viewingOptions.setDefaultStatusRange(0.0, result * 2.0);
						}
					} else {
						return false;
					}
				}
			}
			return true;
		}
		
		/// <summary>
		/// Calculates a value according to the parse string and the rpm factor.
		/// </summary>
		/// <param name="measurement">Measurement containing the needed channels.</param>
		/// <param name="valueIndex">Index of the value to calculate.</param>
		/// <param name="largestInterval">Measures the largest interval.</param>
		/// <param name="parseString">Parse string with arithmetic function.</param>
		/// <param name="strIndex">Index of the first character of the parse string.</param>
		/// <param name="calcType">Calculation type for bounding channels.</param>
		/// <param name="hasBracket">True means that at least one open bracket has been passed.</param>
		/// <param name="result">Calculation result.</param>
		/// <param name="viewingOptions">viewing options for min/max range calculation.</param>
		/// <returns>Falls das Berechnen erfolgreich ist wird true sonst false geliefert</returns>
		private static bool CalculateValue(ZenraVex.DataClasses.Measurement measurement, int valueIndex, double largestInterval, 
			string parseString, ref int strIndex, DlgCalcChannelProperties.CalcType calcType, bool hasBracket, out double result, 
			ZenraVex.DataClasses.MeasurementViewingOptions viewingOptions, bool term = false)
		{
			// Evaluates parseString from strIndex up to the end or the next unmatched ')', and
			// leaves strIndex after what it consumed. '+' and '-' take the following term (a term
			// call stops before the next '+' or '-') as their right operand through a recursive
			// call. '*', '/' and '^' combine with the next single operand only. So 2+3*4 gives 14,
			// 2*3+4 gives 10 and 5-2+1 gives 4.
			DlgCalcChannelProperties.CalcOperator oper = DlgCalcChannelProperties.CalcOperator.NUMBER;
			// opLeft holds the running result, and opRight the operand waiting for the pending
			// operator in oper.
			bool isSuccess = false;
			double opLeft = 0.0;
			double opRight = 0.0;
			bool hasRightOp = false;
			
			while(strIndex < parseString.Length){
				// The stop applies only while no operator is pending, so inside a term a product
				// such as 3*4 is finished before a following '+' or '-' ends the term.
				if(term && oper == DlgCalcChannelProperties.CalcOperator.NUMBER && (parseString[strIndex] == '+' || parseString[strIndex] == '-')){
					break;
				}
				switch(parseString[strIndex]){
				case ' ' :
					++strIndex;
					break;
				case '(' :
					++strIndex;
					// calculate whole expression inside the bracket
					if(oper == DlgCalcChannelProperties.CalcOperator.NUMBER){
						// With no operator pending, the bracket's value becomes the left operand,
						// as in "(A1+1)*2". Otherwise it becomes the right operand of the pending
						// operator or function, as in "2*(A1+1)" or "sqrt(A1)".
						isSuccess = CalculateValue(measurement, valueIndex, largestInterval, parseString, ref strIndex, calcType, true, 
							out opLeft, viewingOptions);
					} else {
						isSuccess = CalculateValue(measurement, valueIndex, largestInterval, parseString, ref strIndex, calcType, true, 
							out opRight, viewingOptions);
						hasRightOp = true;
					}
					if(!isSuccess){
						result = 0.0;
						return false;
					}
					break;
				// Only a call opened by '(' consumes the ')'. Term and operand calls stop in front
				// of it, so the enclosing bracket call still sees it and returns.
				case ')' :
					// return result if calculation needs to be done in bracket
					if(hasBracket){
						++strIndex;
					}
					result = opLeft;
					return true;
				case '+' :
					// perform '+'
					++strIndex;
					// The term call reads up to the next '+' or '-' outside brackets, a ')' or the
					// end, and the compute step below adds its value at once.
					oper = DlgCalcChannelProperties.CalcOperator.ADD;
					if(!CalculateValue(measurement, valueIndex, largestInterval, parseString, ref strIndex, calcType,
						false, out opRight, viewingOptions, true)){
						result = 0.0;
						return false;
					}
					hasRightOp = true;
					break;
				case '-' :
					// perform '-'
					++strIndex;
					oper = DlgCalcChannelProperties.CalcOperator.SUBTRACT;
					if(!CalculateValue(measurement, valueIndex, largestInterval, parseString, ref strIndex, calcType, false, 
						out opRight, viewingOptions, true)){
						result = 0.0;
						return false;
					}
					hasRightOp = true;
					break;
				// '*', '/' and '^' only set the operator. The next operand case supplies opRight
				// and triggers the compute step.
				case '*' :
					++strIndex;
					oper = DlgCalcChannelProperties.CalcOperator.MULTIPLY;
					break;
				case '/' :
					++strIndex;
					oper = DlgCalcChannelProperties.CalcOperator.DIVIDE;
					break;
				case '^' :
					++strIndex;
					oper = DlgCalcChannelProperties.CalcOperator.EXPONENT;
					break;
				case 's' :
					// The name is read here only at the start of an expression. After an operator,
					// the else branch starts a nested evaluation at the function name, and its
					// result becomes the right operand. That nested call runs to the next '+'
					// or '-' outside brackets, the next unmatched ')' or the end of the formula.
					if(oper == DlgCalcChannelProperties.CalcOperator.NUMBER){
						// parse sin or sqrt
						++strIndex;
						if('i' == parseString[strIndex]){
							// sin
							strIndex += 2;
							// strIndex already points after 's', so skipping 2 passes "in", and
							// skipping 3 in the other branch passes "qrt".
							oper = DlgCalcChannelProperties.CalcOperator.SINE;
						} else if('q' == parseString[strIndex]){
							// sqrt
							strIndex += 3;
							oper = DlgCalcChannelProperties.CalcOperator.SQRT;
						} else {
							// if not 'sin' or 'sqrt' return false
							result = 0.0;
							return false;
						}
					} else {
						// if not at the beginning of an expression, parse it as channel
						if(!CalculateValue(measurement, valueIndex, largestInterval, parseString, ref strIndex, calcType, false, 
							out opRight, viewingOptions, true)){
							result = 0.0;
							return false;
						}
						hasRightOp = true;
					}
					break;
				case 'c' :
					// At the start, "cos" is skipped as a whole and the following operand or
					// bracket becomes the function's argument.
					if(oper == DlgCalcChannelProperties.CalcOperator.NUMBER){
						oper = DlgCalcChannelProperties.CalcOperator.COSINE;
						strIndex += 3;
					} else {
						// if not at the beginning of an expression, parse it as channel
						if(!CalculateValue(measurement, valueIndex, largestInterval, parseString, ref strIndex, calcType, false, 
							out opRight, viewingOptions, true)){
							result = 0.0;
							return false;
						}
						hasRightOp = true;
					}
					break;
				case 't' :
					if(oper == DlgCalcChannelProperties.CalcOperator.NUMBER){
						oper = DlgCalcChannelProperties.CalcOperator.TANGENT;
						strIndex += 3;
					} else {
						// if not at the beginning of an expression, parse it as channel
						if(!CalculateValue(measurement, valueIndex, largestInterval, parseString, ref strIndex, calcType, false, 
							out opRight, viewingOptions, true)){
							result = 0.0;
							return false;
						}
						hasRightOp = true;
					}
					break;
				case 'l':
					if(oper == DlgCalcChannelProperties.CalcOperator.NUMBER){
						// parse log
						strIndex += 3;
						// strIndex now points after "log". 'n' selects the natural log, and '1'
						// selects log10, skipping "10".
						if('n' == parseString[strIndex]){
							++strIndex;
							oper = DlgCalcChannelProperties.CalcOperator.LOG_N;
						} else if('1' == parseString[strIndex]){
							strIndex += 2;
							oper = DlgCalcChannelProperties.CalcOperator.LOG_10;
						} else {
							// Unknow expression starting with "log..."
							result = 0.0;
							return false;
						}
					} else {
						// if not at the beginning of an expression, parse it as channel
						if(!CalculateValue(measurement, valueIndex, largestInterval, parseString, ref strIndex, calcType, false, 
							out opRight, viewingOptions, true)){
							result = 0.0;
							return false;
						}
						hasRightOp = true;
					}
					break;
				case 'A' :	case 'B' :	case 'C' :	case 'D' :	case 'E' :	case 'F' :	case 'G' :
				case 'H' :	case 'I' :	case 'J' :	case 'K' :	case 'L' :	case 'M' :	case 'N' :
				case 'O' :	case 'P' :	case 'Q' :	case 'R' :	case 'S' :	case 'T' :	case 'U' :
				case 'V' :	case 'W' :	case 'X' :	case 'Y' :	case 'Z' : {
					// parse one of the measurement channels starting with one of the above upper case characters
					// parse channel of measurement list
					string curShort = parseString[strIndex].ToString();
					// The parsed number is not checked here. A name that matches no channel fails
					// the lookup below.
					++strIndex;
					int curIndex;
					ParseInteger(parseString, ref strIndex, out curIndex);
					int searchIndex = -1;
					for(int meass = 0; meass < measurement.channels.Count; ++meass){
						if(measurement.channels[meass].short_name == (curShort + curIndex.ToString())){
							searchIndex = meass;
							break;
						}
					}
					if(-1 == searchIndex){
						result = 0.0;
						return false;
					}
					// Maps the index of the calculated channel onto the source channel through the
					// ratio of their intervals, truncated. With a calculated interval of 10 and a
					// source interval of 5, value 3 reads source index 6.
					int i = (int)(valueIndex * (largestInterval / measurement.channels[searchIndex].interval));
					if(DlgCalcChannelProperties.CalcType.ACT == calcType){
						result = measurement.channels[searchIndex].actValues[i];
					} else if(DlgCalcChannelProperties.CalcType.MIN == calcType){
						result = measurement.channels[searchIndex].minValues[i];
					} else if(DlgCalcChannelProperties.CalcType.MAX == calcType){
						result = measurement.channels[searchIndex].maxValues[i];
					} else {
						// invalid calcType
						result = 0.0;
						return false;
					}
					// Each source value is converted from its recorded unit into the unit it is
					// viewed in, so the formula works in the displayed units.
					result = ZenraVex.Utilities.UnitConverter.convertValue(result, measurement.channels[searchIndex].unit, 
						viewingOptions.getViewingUnit(measurement.channels[searchIndex]));
					// A channel at the start becomes the left operand, and after an operator or
					// function it becomes the right operand.
					if(oper == DlgCalcChannelProperties.CalcOperator.NUMBER){
						opLeft = result;
					} else {
						opRight = result;
						hasRightOp = true;
					}
					break;
				}
				case '0' :	case '1' :	case '2' :	case '3' :	case '4' :
				case '5' :	case '6' :	case '7' :	case '8' :	case '9' : {
					// parse a double value
					double val;
					// The return value can be ignored, because the current character is a digit
					// and ParseDouble always consumes it.
					ParseDouble(parseString, ref strIndex, out val);
					if(oper == DlgCalcChannelProperties.CalcOperator.NUMBER){
						opLeft = val;
					} else {
						opRight = val;
						hasRightOp = true;
					}
					break;
				}
				default :
					// Should never occur too, due to check before!
					result = 0.0;
					return false;
				}
			
				// compute the expression if possible and necessary
				if(hasRightOp){
					// Runs as soon as a right operand is present, so operators of one level apply
					// strictly left to right. "2^3*2" is (2^3)*2 = 16.
					switch(oper){
					case DlgCalcChannelProperties.CalcOperator.ADD :
						opLeft += opRight;
						break;
					case DlgCalcChannelProperties.CalcOperator.SUBTRACT :
						opLeft -= opRight;
						break;
					case DlgCalcChannelProperties.CalcOperator.MULTIPLY :
						opLeft *= opRight;
						break;
					case DlgCalcChannelProperties.CalcOperator.DIVIDE :
						// Division by exactly zero ends the whole evaluation with false.
						if(opRight == 0.0){
							result = 0.0;
							return false;
						}
						opLeft /= opRight;
						break;
					case DlgCalcChannelProperties.CalcOperator.SINE :
						opLeft = Math.Sin(opRight);
						break;
					case DlgCalcChannelProperties.CalcOperator.COSINE :
						opLeft = Math.Cos(opRight);
						break;
					case DlgCalcChannelProperties.CalcOperator.TANGENT :
						opLeft = Math.Tan(opRight);
						break;
					case DlgCalcChannelProperties.CalcOperator.LOG_N :
						// Only negative arguments fail. A zero argument is passed on, and Math.Log
						// of 0 yields negative infinity.
						if(opRight < 0.0){
							result = 0.0;
							return false;
						}
						opLeft = Math.Log(opRight);
						break;
					case DlgCalcChannelProperties.CalcOperator.LOG_10 :
						if(opRight < 0.0){
							result = 0.0;
							return false;
						}
						opLeft = Math.Log10(opRight);
						break;
					// This is the only operator that reads the existing left operand as its base.
					// The function cases overwrite opLeft with their result.
					case DlgCalcChannelProperties.CalcOperator.EXPONENT :
						opLeft = Math.Pow(opLeft, opRight);
						break;
					case DlgCalcChannelProperties.CalcOperator.SQRT :
						if(opRight < 0.0){
							result = 0.0;
							return false;
						}
						opLeft = Math.Sqrt(opRight);
						break;
					default :
						result = 0.0;
						return false;
					}
					// Resetting to NUMBER marks that the next operand starts a fresh step against
					// opLeft.
					hasRightOp = false;
					oper = DlgCalcChannelProperties.CalcOperator.NUMBER;
				}
			}
			// Reached at the end of the formula. A bracket call ends here only when its ')' is
			// missing, which CheckFormula rejects.
			result = opLeft;
			return true;
		}

        /// <summary>
        /// Checks before closing, if the correct values are set and updates the measurement.
        /// </summary>
        /// <param name="sender">The closing dialog.</param>
        /// <param name="e">Closing event args.</param>
		private void DlgCalcChannelProperties_FormClosing(object sender, FormClosingEventArgs e)
		{
			// don't do anything if no OK is pressed
			if(!m_isClosingWithOK)
				return;
			
			// gather required and available data
			ZenraVex.DataClasses.Measurement curMeasurement;
			// Uses the same measurement choice as CheckFormula, so index2 below refers to this
			// measurement's channels.
			if(m_calcMeasurement != null){
				curMeasurement = m_calcMeasurement;
			} else {
				curMeasurement = m_measurementList.measurements[comboBoxMeasure.SelectedIndex];
			}
			// A fresh channel collects the new values in both modes. In edit mode its lists are
			// handed to the edited channel at the end.
			ZenraVex.DataClasses.Channel calcChannel = new ZenraVex.DataClasses.Channel();
			
			
			// init channel
			if(m_calcChannel == null){
				// set short_name of new channel
				if(curMeasurement.channels.Count > 0){
					// The new number is one more than the number of the last channel in the list.
					// After "A7" the new channel is "A8", and in an empty measurement it is "A1".
					int pos = 1;
					int index;
					if(!ParseInteger(
						curMeasurement.channels[curMeasurement.channels.Count-1].short_name,
						ref pos, out index)){
						// Cancelling keeps the dialog open. Resetting the flag makes a later close
						// by Cancel or the frame skip the calculation.
						e.Cancel = true;
						MessageBox.Show(ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_DLG_CALC_CHANNEL_ERROR"), 
							ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
						m_isClosingWithOK = false;
						return;
					}
					calcChannel.short_name = curMeasurement.short_name + string.Format("{0}", index+1);
				} else {
					calcChannel.short_name = curMeasurement.short_name + "1";
				}
				// change viewing options
				calcChannel.viewingOptions.color = curMeasurement.nextColor;
			}
			// init channel
			calcChannel.name = textBoxName.Text;
			// Whatever text is in the editable unit box is taken as the unit, including text that
			// is not in the list.
			calcChannel.unit = comboBoxUnit.Text;
			calcChannel.formula = textBoxFormula.Text;
			// Every channel built here is marked with input type "CALC".
			calcChannel.inputType = "CALC";
			calcChannel.clearFormulaCalculatedValues();

			// calculate values
			int index2;
			// OK is enabled only while this check passes, so it is run again here just for the
			// index of the referenced channel with the fewest values.
			CheckFormula(out index2);

			int numberOfChannels;
			// That channel's count limits how many values are built, and its interval becomes the
			// interval of the calculated channel, which CalculateValue uses to map indexes.
			if(ZenraVex.DataClasses.Measurement.DataType.MIN_MAX == curMeasurement.dataType){
				numberOfChannels = curMeasurement.channels[index2].minValues.Count;
			} else {
				numberOfChannels = curMeasurement.channels[index2].actValues.Count;
			}
			calcChannel.interval = curMeasurement.channels[index2].interval;
			// update is false, so values are built from index 0 into the cleared lists.
			if(!BuildChannel(curMeasurement, calcChannel, numberOfChannels, false, m_measurementList.viewingOptions)){
				e.Cancel = true;
				MessageBox.Show(ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_DLG_CALC_CHANNEL_ERROR"), 
					ZenraVex.Utilities.StringLoader.getInstance().LoadString("KEY_APPLICATION_TITLE"), MessageBoxButtons.OK, MessageBoxIcon.Error);
				m_isClosingWithOK = false;
				return;
			}

			// add or update channel in measurement and update y-axes
			if(m_calcChannel == null)
			{
				// update viewing type
				if(calcChannel.actValues.Count > 0){
					// A channel with actual values is shown by its actual value, and a pure
					// min/max channel by its middle.
					calcChannel.viewingOptions.viwingType = ZenraVex.DataClasses.ChannelViewingOptions.ViewingType.ACT;
				} else {
					calcChannel.viewingOptions.viwingType = ZenraVex.DataClasses.ChannelViewingOptions.ViewingType.MIDDLE;
				}
				// add new channel
				curMeasurement.channels.Add(calcChannel);
				// The channel is added to the measurement before its Y axis is created, which
				// receives both the channel and the measurement.
				m_measurementList.viewingOptions.createYAxis(calcChannel, curMeasurement);
			} else {
				// check if unit is changed -> update y-axis
				m_calcChannel.name = calcChannel.name;
				// A new axis is only needed when the unit changes. yAxis is reset to -1 before
				// createYAxis assigns one again.
				if(m_calcChannel.unit != calcChannel.unit){
					m_calcChannel.unit = calcChannel.unit;
					m_calcChannel.viewingOptions.yAxis = -1;
					m_measurementList.viewingOptions.createYAxis(m_calcChannel, curMeasurement);
				}
				// update channel values
				m_calcChannel.formula = calcChannel.formula;
				// The edited channel takes over the newly built lists and the interval they were
				// built for; no values are copied.
				m_calcChannel.interval = calcChannel.interval;
				m_calcChannel.actValues = calcChannel.actValues;
				m_calcChannel.minValues = calcChannel.minValues;
				m_calcChannel.maxValues = calcChannel.maxValues;
			}
			m_calculatedChannelName = calcChannel.short_name;
			m_isClosingWithOK = false;
		}
		
		/// <summary>
		/// Show help.
		/// </summary>
		/// <param name="sender">Originating item.</param>
        /// <param name="e">Event args.</param>
		private void buttonHelp_Click(object sender, EventArgs e)
		{
			// Uses the namespace, navigator and keyword set in UserLoad, so the button opens the
			// same page as F1.
			Help.ShowHelp(this, helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}
        #endregion
        #region public functions

        /// <summary>
        /// Returns the calculated channel.
        /// </summary>
        /// <returns>the current calculated channel.</returns>
        public ZenraVex.DataClasses.Channel GetNewChannel()
		{
			// This is the channel given to the edit constructor, or null in add mode and when that
			// channel was not found. A newly added channel can be identified by
			// calculatedChannelName.
			return m_calcChannel;
		}
		#endregion
	}
}

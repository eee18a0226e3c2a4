/*
 * Reads the Y axes of the options set through viewingOptions, groups their units by physical
 * quantity and, on load, adds one labeled combo box per quantity found. UnitsOfSameQuantity does
 * the grouping both at load and on OK, so both passes sort units into quantities the same way. On
 * OK, each combo whose choice moved converts every axis of its quantity that is not already in the
 * chosen unit: split, start and end of the range are converted and the unit string is replaced,
 * all on the options object itself. Cancel leaves the options as they were. viewingOptions must be
 * set before the form loads, because the load handler reads its axes.
 */
namespace ZenraVex.ViewClasses
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DataClasses;
    using Utilities;

    /// <summary>
    /// Converts the view to other units: one choice per physical quantity that the Y axes show.
    /// A channel is shown in the unit of its Y axis, so on OK every axis of a changed quantity
    /// gets the new unit, with its range converted. The channel data stay in their own units.
    /// </summary>
    public class DlgUnitProperties : Form
    {
        private MeasurementViewingOptions m_viewingOptions;
        /// <summary>
        /// One combo box per quantity shown, with the units of that quantity.
        /// </summary>
        private List<ComboBox> m_unitCombos = new List<ComboBox>();
        /// <summary>
        /// Unit index each combo box showed at the start; a quantity left at it is not touched.
        /// </summary>
        private List<int> m_initialIndexes = new List<int>();

        private TableLayoutPanel tableLayoutPanelMain;
        private FlowLayoutPanel flowLayoutPanelButtons;
        private Button buttonOK;
        private Button buttonCancel;

        public DlgUnitProperties()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The options are changed in place on OK.
        /// </summary>
        public MeasurementViewingOptions viewingOptions
        {
            // The same object that was set is returned, so after OK the caller sees the converted
            // axes without copying anything back.
            get { return m_viewingOptions; }
            set { m_viewingOptions = value; }
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanelMain = new TableLayoutPanel();
            this.flowLayoutPanelButtons = new FlowLayoutPanel();
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.tableLayoutPanelMain.SuspendLayout();
            base.SuspendLayout();
            this.tableLayoutPanelMain.AutoSize = true;
            this.tableLayoutPanelMain.ColumnCount = 2;
            this.tableLayoutPanelMain.Dock = DockStyle.Fill;
            this.tableLayoutPanelMain.Padding = new Padding(10);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Text = "KEY_OK";
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Text = "KEY_CANCEL";
            this.flowLayoutPanelButtons.AutoSize = true;
            this.flowLayoutPanelButtons.Dock = DockStyle.Fill;
            this.flowLayoutPanelButtons.FlowDirection = FlowDirection.RightToLeft;
            this.flowLayoutPanelButtons.Controls.Add(this.buttonCancel);
            this.flowLayoutPanelButtons.Controls.Add(this.buttonOK);
            base.AcceptButton = this.buttonOK;
            base.CancelButton = this.buttonCancel;
            base.AutoScaleMode = AutoScaleMode.Font;
            base.AutoSize = true;
            base.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            base.Controls.Add(this.tableLayoutPanelMain);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "DlgUnitProperties";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "KEY_DLG_UNIT_TITEL";
            base.Load += new EventHandler(this.UserLoad);
            this.tableLayoutPanelMain.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The units of the quantity that the unit belongs to, in the order of their enum, or null
        /// for a unit that cannot be converted; index is the unit's place in that list.
        /// </summary>
        private static string[] UnitsOfSameQuantity(string unit, out string quantityKey, out int index)
        {
            // The start values are needed only because the checks take ref parameters, which C#
            // requires to be assigned before the call.
            UnitConverter.UnitPressure pressure = UnitConverter.UnitPressure.bar;
            UnitConverter.UnitTemp temp = UnitConverter.UnitTemp.C;
            UnitConverter.UnitFlow flow = UnitConverter.UnitFlow.l_per_min;
            UnitConverter.UnitPower power = UnitConverter.UnitPower.KW;
            UnitConverter.UnitRevolution revolution = UnitConverter.UnitRevolution.RPM;
            List<string> units = new List<string>();
            quantityKey = null;
            index = -1;
            // The checks run in this order and the first match decides; index is the matched enum
            // value cast to int, and it is then used as the unit's position in the list.
            if (UnitConverter.isPressure(unit, ref pressure))
            {
                quantityKey = "KEY_DLG_UNIT_PRESSURE";
                index = (int)pressure;
                foreach (UnitConverter.UnitPressure u in Enum.GetValues(typeof(UnitConverter.UnitPressure)))
                    units.Add(UnitConverter.getPressureUnit(u));
            }
            else if (UnitConverter.isTemperature(unit, ref temp))
            {
                quantityKey = "KEY_DLG_UNIT_TEMPERATURE";
                index = (int)temp;
                foreach (UnitConverter.UnitTemp u in Enum.GetValues(typeof(UnitConverter.UnitTemp)))
                    units.Add(UnitConverter.getTemperatureUnit(u));
            }
            else if (UnitConverter.isFlow(unit, ref flow))
            {
                quantityKey = "KEY_DLG_UNIT_FLOW";
                index = (int)flow;
                foreach (UnitConverter.UnitFlow u in Enum.GetValues(typeof(UnitConverter.UnitFlow)))
                    units.Add(UnitConverter.getFlowUnit(u));
            }
            else if (UnitConverter.isPower(unit, ref power))
            {
                quantityKey = "KEY_DLG_UNIT_POWER";
                index = (int)power;
                foreach (UnitConverter.UnitPower u in Enum.GetValues(typeof(UnitConverter.UnitPower)))
                    units.Add(UnitConverter.getPowerUnit(u));
            }
            else if (UnitConverter.isRevolution(unit, ref revolution))
            {
                quantityKey = "KEY_DLG_UNIT_REVOLUTION";
                index = (int)revolution;
                foreach (UnitConverter.UnitRevolution u in Enum.GetValues(typeof(UnitConverter.UnitRevolution)))
                    units.Add(UnitConverter.getRevolutionUnit(u));
            }
            // A unit no check matches gives null with index -1, and both callers skip that axis.
            return (quantityKey == null) ? null : units.ToArray();
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            this.Text = loader.LoadString(this.Text);
            this.buttonOK.Text = loader.LoadString(this.buttonOK.Text);
            this.buttonCancel.Text = loader.LoadString(this.buttonCancel.Text);
            List<string> quantities = new List<string>();
            foreach (YAxisProperties axis in m_viewingOptions.yAxisProperties)
            {
                string quantityKey;
                int index;
                string[] units = UnitsOfSameQuantity(axis.unit, out quantityKey, out index);
                // The first axis of a quantity gives the unit that its combo box shows.
                if (units == null || quantities.Contains(quantityKey))
                {
                    continue;
                }
                // quantities remembers which quantities already have a row; two pressure axes, for
                // example, give one pressure row, set to the unit of the first of them.
                quantities.Add(quantityKey);
                Label label = new Label();
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                label.Text = loader.LoadString(quantityKey);
                ComboBox combo = new ComboBox();
                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                combo.Name = "comboBoxUnit" + m_unitCombos.Count;
                combo.Items.AddRange(units);
                combo.SelectedIndex = index;
                combo.Tag = quantityKey;
                m_unitCombos.Add(combo);
                // m_initialIndexes stays parallel to m_unitCombos, so buttonOK_Click can use the
                // same i for both lists.
                m_initialIndexes.Add(index);
                // The row is the combo's position, so the rows run from 0 to count-1 and the
                // buttons fit into row count below.
                this.tableLayoutPanelMain.Controls.Add(label, 0, m_unitCombos.Count - 1);
                this.tableLayoutPanelMain.Controls.Add(combo, 1, m_unitCombos.Count - 1);
            }
            // With no convertible axis the buttons land alone in row 0.
            this.tableLayoutPanelMain.Controls.Add(this.flowLayoutPanelButtons, 0, m_unitCombos.Count);
            this.tableLayoutPanelMain.SetColumnSpan(this.flowLayoutPanelButtons, 2);
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_unitCombos.Count; i++)
            {
                ComboBox combo = m_unitCombos[i];
                // A combo changed and then set back to its first unit counts as unchanged, and its
                // axes are not touched.
                if (combo.SelectedIndex == m_initialIndexes[i])
                {
                    continue;
                }
                // The new unit is the list's display string, compared below with the axis's unit
                // string.
                string newUnit = (string)combo.SelectedItem;
                foreach (YAxisProperties axis in m_viewingOptions.yAxisProperties)
                {
                    string quantityKey;
                    int index;
                    string oldUnit = axis.unit;
                    // Every axis of the combo's quantity is converted, also one whose unit
                    // differed from the one the combo showed at the start; an axis already in the
                    // new unit is skipped.
                    if (UnitsOfSameQuantity(oldUnit, out quantityKey, out index) == null || quantityKey != (string)combo.Tag || oldUnit == newUnit)
                    {
                        continue;
                    }
                    // The split is converted as a difference, so an offset between the units
                    // (as for temperatures) does not change it.
                    axis.split = Math.Abs(UnitConverter.convertValue(axis.from + axis.split, oldUnit, newUnit)
                        - UnitConverter.convertValue(axis.from, oldUnit, newUnit));
                    // from is converted only after split, because the split conversion above still
                    // needs the old start value.
                    axis.from = UnitConverter.convertValue(axis.from, oldUnit, newUnit);
                    axis.to = UnitConverter.convertValue(axis.to, oldUnit, newUnit);
                    // The unit is replaced last: every conversion above uses oldUnit, which was
                    // read before the change.
                    axis.unit = newUnit;
                }
            }
            // DialogResult is set here because the OK button has none of its own, unlike Cancel.
            base.DialogResult = DialogResult.OK;
            base.Close();
        }
    }
}

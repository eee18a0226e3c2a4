/*
 * Shows entries from a device in a modal form and reports which ones the user picked, as positions
 * in the names list passed in. The constructor fills one row per name, adds a description column
 * when descriptions are given, and pre-selects the first row. singleChoice turns off multi-select
 * and hides the select-all button. Texts hold string keys until UserLoad replaces them on Load.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// Lists what a device holds (measurements, or with singleChoice the projects and
    /// measurements of which one is loaded) and returns the indexes of the picked entries into the
    /// list of names. A description, where given, is shown beside its name.
    /// </summary>
    public class DlgDeviceReadOut : Form
    {
        private ListView listView;
        private Button buttonOK, buttonCancel, buttonAll;
        private Label label;
        private readonly bool m_singleChoice;

        public DlgDeviceReadOut(List<string> names, List<string> descriptions, bool singleChoice)
        {
            m_singleChoice = singleChoice;
            InitializeComponent(descriptions != null);
            for (int i = 0; i < names.Count; i++)
            {
                ListViewItem item = new ListViewItem(names[i]);
                if (descriptions != null)
                    item.SubItems.Add(i < descriptions.Count ? descriptions[i] : "");
                listView.Items.Add(item);
            }
            // The first entry is picked at the start, so OK always has something to return.
            if (listView.Items.Count > 0)
                listView.Items[0].Selected = true;
        }

        private void InitializeComponent(bool withDescriptions)
        {
            label = new Label();
            label.Dock = DockStyle.Top;
            label.Height = 24;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Text = m_singleChoice ? "KEY_DLG_DEVICE_READOUT_LABEL_ONE" : "KEY_DLG_DEVICE_READOUT_LABEL";
            listView = new ListView();
            listView.Dock = DockStyle.Fill;
            listView.View = View.Details;
            listView.FullRowSelect = true;
            listView.HideSelection = false;
            listView.MultiSelect = !m_singleChoice;
            listView.Columns.Add("KEY_DLG_DEVICE_PROP_NAME", 260);
            if (withDescriptions)
                listView.Columns.Add("KEY_DLG_DEVICE_READOUT_DESCRIPTION", 300);
            listView.DoubleClick += delegate { if (listView.SelectedIndices.Count > 0) { DialogResult = DialogResult.OK; Close(); } };

            buttonOK = new Button();
            buttonOK.Text = "KEY_OK";
            buttonOK.DialogResult = DialogResult.OK;
            buttonCancel = new Button();
            buttonCancel.Text = "KEY_CANCEL";
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonAll = new Button();
            buttonAll.Text = "KEY_DLG_DEVICE_READOUT_SELECT_ALL";
            buttonAll.Visible = !m_singleChoice;
            buttonAll.Click += delegate
            {
                foreach (ListViewItem item in listView.Items)
                    item.Selected = true;
                listView.Focus();
            };
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            foreach (Button b in new Button[] { buttonCancel, buttonOK, buttonAll })
            {
                b.AutoSize = true;
                buttons.Controls.Add(b);
            }

            Controls.Add(listView);
            Controls.Add(label);
            Controls.Add(buttons);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            ClientSize = new Size(600, 400);
            MinimizeBox = false;
            MaximizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = m_singleChoice ? "KEY_DLG_DEVICE_READOUT_TITLE_ONE" : "KEY_DLG_DEVICE_READOUT_TITLE";
            Load += new EventHandler(UserLoad);
        }

        private void UserLoad(object sender, EventArgs e)
        {
            StringLoader loader = StringLoader.getInstance();
            // Keys become texts only here, so every text set in InitializeComponent must be a key.
            Text = loader.LoadString(Text);
            label.Text = loader.LoadString(label.Text);
            foreach (Button b in new Button[] { buttonOK, buttonCancel, buttonAll })
                b.Text = loader.LoadString(b.Text);
            foreach (ColumnHeader column in listView.Columns)
                column.Text = loader.LoadString(column.Text);
        }

        /// <summary>
        /// The indexes of the picked entries into the list of names, in list order.
        /// </summary>
        public int[] GetSelectedMeasurements()
        {
            List<int> selected = new List<int>();
            // Index matches the position in names, because rows were added in that order and are
            // never sorted.
            foreach (ListViewItem item in listView.Items)
            {
                if (item.Selected)
                    selected.Add(item.Index);
            }
            return selected.ToArray();
        }
    }
}

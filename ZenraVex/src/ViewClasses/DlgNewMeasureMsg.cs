using System;
using System.Drawing;
using System.Windows.Forms;
using ZenraVex.Utilities;

namespace ZenraVex.ViewClasses
{
    /// <summary>
    /// A small window that lists the files an online measurement with auto save and auto repeat
    /// has written, one more at each repeat. It stays open beside the measurement until closed.
    /// </summary>
    public class DlgNewMeasureMsg : Form
    {
        private static DlgNewMeasureMsg s_instance;
        private ListBox listBox;

        private DlgNewMeasureMsg()
        {
            listBox = new ListBox();
            listBox.Dock = DockStyle.Fill;
            listBox.HorizontalScrollbar = true;
            Button buttonClose = new Button();
            buttonClose.Text = StringLoader.getInstance().LoadString("KEY_CLOSE");
            buttonClose.Dock = DockStyle.Bottom;
            buttonClose.Click += delegate { Close(); };
            Controls.Add(listBox);
            Controls.Add(buttonClose);
            ClientSize = new Size(480, 200);
            ShowInTaskbar = false;
            ShowIcon = false;
            MinimizeBox = false;
            MaximizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringLoader.getInstance().LoadString("KEY_DLG_NEW_MEASURE_MSG_TITLE");
            FormClosed += delegate { s_instance = null; };
        }

        /// <summary>
        /// Adds a written file to the window, opening it if needed. It may be called from the
        /// measurement's data thread: the window lives on the thread of the program's first form.
        /// </summary>
        public static void AddMeasureFile(string fileName)
        {
            Form owner = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
            if (owner != null && owner.InvokeRequired)
            {
                owner.BeginInvoke(new Action<string>(AddMeasureFile), fileName);
                return;
            }
            if (s_instance == null)
            {
                s_instance = new DlgNewMeasureMsg();
                if (owner != null && !(owner is DlgNewMeasureMsg))
                    s_instance.Owner = owner;
                s_instance.Show();
            }
            s_instance.listBox.Items.Add(DateTime.Now.ToLongTimeString() + "  " + fileName);
            s_instance.listBox.TopIndex = s_instance.listBox.Items.Count - 1;
        }
    }
}

namespace obdenor.toolbar
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// Holds one tool bar: docked on a border of the manager's dock area, or floating in its own
	/// small tool window (FloatForm). A double click on the bar switches between the two.
	/// Closing the tool window hides the bar; ToolBarManager.ShowControl shows it again.
	/// </summary>
	public class ToolBarDockHolder
	{
		private ToolBarManager m_manager;
		private Control m_control;
		private DockStyle m_dockStyle;
		private Form m_floatForm;
		private AllowedBorders m_allowedBorders = AllowedBorders.All;

		internal ToolBarDockHolder(ToolBarManager manager, Control control, DockStyle dockStyle)
		{
			m_manager = manager;
			m_control = control;
			m_dockStyle = dockStyle;

			m_floatForm = new Form();
			m_floatForm.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			m_floatForm.ShowInTaskbar = false;
			m_floatForm.StartPosition = FormStartPosition.Manual;
			m_floatForm.Text = control.Text;
			m_floatForm.FormClosing += new FormClosingEventHandler(FloatForm_FormClosing);

			control.MouseDown += new MouseEventHandler(Control_MouseDown);
		}

		/// <summary>The borders the bar may be docked on.</summary>
		public AllowedBorders AllowedBorders
		{
			get { return m_allowedBorders; }
			set { m_allowedBorders = value; }
		}

		/// <summary>The tool window the bar floats in (hidden while the bar is docked).</summary>
		public Form FloatForm
		{
			get { return m_floatForm; }
		}

		public Control Control
		{
			get { return m_control; }
		}

		public bool Floating
		{
			get { return m_control.Parent == m_floatForm; }
		}

		internal void Dock()
		{
			if (!IsAllowed(m_dockStyle))
			{
				return;
			}
			bool wasFloating = Floating;
			m_control.Dock = m_dockStyle;
			m_manager.DockStation.Controls.Add(m_control);
			// docked inside the bars that are already there (menu, tool bar, status bar)
			m_manager.DockStation.Controls.SetChildIndex(m_control, 0);
			if (wasFloating)
			{
				m_floatForm.Hide();
			}
		}

		internal void Float()
		{
			Size size = m_control.Size;
			Point location = m_control.PointToScreen(Point.Empty);
			m_control.Dock = DockStyle.Fill;
			m_floatForm.Controls.Add(m_control);
			m_floatForm.ClientSize = size;
			m_floatForm.Location = location;
			if (m_floatForm.Owner == null)
			{
				m_floatForm.Owner = m_manager.MainForm;
			}
			m_control.Visible = true;
			m_floatForm.Show();
		}

		private bool IsAllowed(DockStyle style)
		{
			switch (style)
			{
				case DockStyle.Top: return (m_allowedBorders & AllowedBorders.Top) != 0;
				case DockStyle.Bottom: return (m_allowedBorders & AllowedBorders.Bottom) != 0;
				case DockStyle.Left: return (m_allowedBorders & AllowedBorders.Left) != 0;
				case DockStyle.Right: return (m_allowedBorders & AllowedBorders.Right) != 0;
			}
			return false;
		}

		private void Control_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && e.Clicks == 2)
			{
				if (Floating)
				{
					Dock();
				}
				else
				{
					Float();
				}
			}
		}

		private void FloatForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// closing the tool window only hides the bar
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				m_floatForm.Hide();
			}
		}
	}
}

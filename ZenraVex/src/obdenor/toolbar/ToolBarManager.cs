namespace obdenor.toolbar
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;

	/// <summary>
	/// Manages the tool bars of a main window: each added control is docked on a border of the
	/// dock area or floats in a tool window owned by the main form (see ToolBarDockHolder).
	/// </summary>
	public class ToolBarManager
	{
		private ScrollableControl m_dockStation;
		private Form m_mainForm;
		private List<ToolBarDockHolder> m_holders = new List<ToolBarDockHolder>();

		public ToolBarManager(ScrollableControl dockStation, Form mainForm)
		{
			m_dockStation = dockStation;
			m_mainForm = mainForm;
		}

		public ScrollableControl DockStation
		{
			get { return m_dockStation; }
		}

		public Form MainForm
		{
			get { return m_mainForm; }
		}

		/// <summary>Docks the control on the given border and returns its holder.</summary>
		public ToolBarDockHolder AddControl(Control control, DockStyle dockStyle)
		{
			ToolBarDockHolder holder = new ToolBarDockHolder(this, control, dockStyle);
			m_holders.Add(holder);
			holder.Dock();
			return holder;
		}

		/// <summary>Shows or hides a bar where it is: docked, or in its tool window.</summary>
		public void ShowControl(Control control, bool visible)
		{
			foreach (ToolBarDockHolder holder in m_holders)
			{
				if (holder.Control == control)
				{
					if (holder.Floating)
					{
						control.Visible = true;
						holder.FloatForm.Visible = visible;
					}
					else
					{
						control.Visible = visible;
					}
					return;
				}
			}
		}
	}
}

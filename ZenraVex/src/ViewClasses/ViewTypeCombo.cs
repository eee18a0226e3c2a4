/*
 * Combo box cell editor for SourceGrid whose choices are rebuilt each time editing starts,
 * offering only the value views that the given channels hold data for.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZenraVex.ViewClasses
{
	class ViewTypeCombo : SourceGrid.Cells.Editors.ComboBox
	{
        List<ZenraVex.DataClasses.Channel> m_channels;

        public ViewTypeCombo(System.Type type, List<ZenraVex.DataClasses.Channel> channels)
			: base(type)
		{
            m_channels = channels;
		}

		/// <summary>
		/// The list is cleared first so entries from a previous edit do not pile up; with a null
		/// channel list it stays empty.
		/// </summary>
		protected override void OnStartingEdit(SourceGrid.CellContext cellContext, Control editorControl)
		{
			//Clear the list
			Control.Items.Clear();
            if (m_channels != null)
            {
                Utilities.StringLoader sl = Utilities.StringLoader.getInstance();
                bool bAct = false;
                bool bMin = false;
                bool bMax = false;

                // A flag is set as soon as any one channel has entries of that kind, not only when
                // all of them do.
                foreach (ZenraVex.DataClasses.Channel ch in m_channels)
                {
                    if (ch.actValues.Count > 0)
                        bAct = true;
                    if (ch.minValues.Count > 0)
                        bMin = true;
                    if (ch.maxValues.Count > 0)
                        bMax = true;
                }

                if (bAct)
                    Control.Items.Add(sl.LoadString("KEY_DATA_VIEW_TYPE_ACT"));
                if (bMin)
                    Control.Items.Add(sl.LoadString("KEY_DATA_VIEW_TYPE_MIN"));
                if (bMax)
                    Control.Items.Add(sl.LoadString("KEY_DATA_VIEW_TYPE_MAX"));
                // The combined min/max entry and the mid entry appear only when both min and max
                // data exist.
                if (bMin)
                {
                    if (bMax)
                    {
                        Control.Items.Add(sl.LoadString("KEY_DATA_VIEW_TYPE_MIN_MAX"));
                        Control.Items.Add(sl.LoadString("KEY_DATA_VIEW_TYPE_MID"));
                    }
                }
            }

			// Runs after the items are filled, so the base editor starts with the current list.
			base.OnStartingEdit(cellContext, editorControl);
		}
	}
}

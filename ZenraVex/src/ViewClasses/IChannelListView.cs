/*
 * Defines a view bound to a list of channels and to measurement viewing options, with one call
 * that refreshes the view and another that refreshes its data.
 */
#region Using Directives

using System.Collections.Generic;
using ZenraVex.DataClasses;
using System.Windows.Forms;

#endregion

namespace ZenraVex.ViewClasses
{
    interface IChannelListView
    {
        #region Properties

        List<Channel> channels
        {
            get;
            set;
        }

        MeasurementViewingOptions viewingOptions
        {
            get;
            set;
        }

        #endregion
        #region Methoden

        void updateView();

        void updateViewData();

        #endregion
    }
}

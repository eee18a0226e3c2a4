/*
 * Defines a view bound to one channel and to measurement viewing options, with separate calls to
 * refresh the view and its data.
 */
#region Using Directives

using ZenraVex.DataClasses;

#endregion

namespace ZenraVex.ViewClasses
{
    interface IChannelView
    {
        #region Properties

        Channel channel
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

/*
 * Defines the kinds of notice an online measurement can send and the callback receiving one.
 */
#region Using Directives


#endregion

namespace ZenraVex.Communication
{
    public enum OnlineMeasurementResponse
    {
        OMR_UPDATE = 0,
        OMR_COMPLETE,
        OMR_WRITE_TEMP_FILE,
        OMR_MAX_SAVE_TIME,
        OMR_ERROR
    }

    public delegate void OnlineMeasurementResponseHandler(
        OnlineMeasurementResponse response);
}

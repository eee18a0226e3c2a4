/*
 * Lists communication outcomes, with OK as zero and each failure kind numbered after it.
 */
#region Using Directives


#endregion

namespace ZenraVex.Communication
{
    public enum ConnectionStatus
    {
        OK = 0,
        CONNECTION_ERROR,
        PROTOCOL_ERROR,
        NO_SENSOR_ERROR,
        BUSY_ERROR,
        UNKNOWN_ERROR,
        CONNECTION_ERROR_FCU_NO_ANSWER,
        WRONG_SM_TYPE_ERROR
    }
}

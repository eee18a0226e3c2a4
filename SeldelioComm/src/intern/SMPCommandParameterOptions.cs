/*
 * Maps channel positions to channel names. SMPChannelMap holds 54 names, so index 0 gives "IN1"
 * and index 53 gives "D-OUT".
 */
namespace Seldelio.Comm.intern
{

    class SMPCommandParameterOptions
    {
        /// <summary>
        /// Lookups go by position, so order matters: inserting or removing a name shifts every
        /// later index. Most names are followed directly by a partner with a "T" suffix.
        /// </summary>
        public static readonly string[] SMPChannelMap = 
												{"IN1", "IN1T", "IN2", "IN2T", "IN3", "IN3T",
                                                 "IN4", "IN5", "IN6", "IN6T", "IN7", "IN7T", "IN8",
                                                 "IN8T", "IN9", "IN10", "CANX1", "CANX1T",  "CANX2",
                                                 "CANX2T", "CANX3", "CANX3T", "CANX4", "CANX4T", "CANX5",
                                                 "CANX5T", "CANX6", "CANX6T", "CANX7", "CANX7T",
                                                 "CANX8", "CANX8T", "CANY1", "CANY1T", "CANY2", "CANY2T",
                                                 "CANY3", "CANY3T", "CANY4", "CANY4T", "CANY5", "CANY5T",
                                                 "CANY6", "CANY6T", "CANY7", "CANY7T", "CANY8", "CANY8T",
                                                 "CALC1", "CALC2", "CALC3", "CALC4", "D-IN", "D-OUT"};

    }

}

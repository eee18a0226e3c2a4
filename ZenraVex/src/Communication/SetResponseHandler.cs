/*
 * Checks a reply's first sequence: fewer than four bytes gives UNKNOWN_ERROR, a mismatch with the
 * fixed four-byte pattern gives CONNECTION_ERROR, and only an exact match gives OK.
 */
namespace ZenraVex.Communication
{
    public class SetResponseHandler : SMEResponseHandler
    {
        public SetResponseHandler()
            : base(4)
        {

        }
        public override ConnectionStatus HandleFirstSeq(byte[] seq)
        {
            if (seq.Length < 4)
            {
                return ConnectionStatus.UNKNOWN_ERROR;
            }
            else if ((seq[0] != 0x4A) || (seq[1] != 0x2E) || (seq[2] != '\r') || (seq[3] != '\n'))
            {
                return ConnectionStatus.CONNECTION_ERROR;
            }
            return ConnectionStatus.OK;
        }
    }
}

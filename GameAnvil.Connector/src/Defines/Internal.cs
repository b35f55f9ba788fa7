/*
 * Holds internal protocol constants under GameAnvil.Defines and GameAnvil.Internal, plus a second
 * LogLevel whose levels are spaced 1000 apart.
 */
namespace GameAnvil.Defines
{
    internal enum Protocol
    {
        FIXED_FIELD_SIZE = 3
    }
}

namespace GameAnvil.Internal
{
    internal static class Defines
    {
        internal const int BASE_PROTOCOL_VERSION = 1;
        internal const int UNDEFINED_PROTOCOL_ID = -1;
        internal const int BASE_PROTOCOL_ID = -2;
        internal const int INTERNAL_PROTOCOL_ID = -3;
        internal const int SYNCHRONIZE_PROTOCOL_ID = -7;

        /// <summary>
        /// (1 &lt;&lt; 9) - 1 is 511, so this evaluates to -511.
        /// </summary>
        internal const int INVALID_PROTOCOL_ID = -((1 << 9) - 1);
        internal const int CONNECTION_SERVICE_ID = 0;

        internal const int INVALID_MSG_ID = -1;
        /// <summary>
        /// 511 keeps the low nine bits of a value.
        /// </summary>
        internal const int MASK_DESC_ID = ((1 << 9) - 1);
        /// <summary>
        /// (1 &lt;&lt; 11) - 1 is 2047, which is eleven bits, two wider than MASK_DESC_ID.
        /// </summary>
        internal const int MASK_MSG_INDEX = ((1 << (9 + 2)) - 1);
    }
}

namespace GameAnvil.Internal
{
    public enum LogLevel
    {
        Debug = 1000,
        Info = 2000,
        Warn = 3000,
        Error = 4000
    }
}

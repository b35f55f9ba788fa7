/*
 * Public log severities, with Trace lowest at 0, and network log verbosity levels from NONE to
 * LV4.
 */
namespace GameAnvil.Defines
{
    public enum LogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error
    }

    public enum NetLogLevel
    {
        NONE,
        LV1,
        LV2,
        LV3,
        LV4
    }
}

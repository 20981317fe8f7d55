/*
 * Debug switches: Enable shows the debug UI (fps, debug pages); Enabletype names the log types.
 */

namespace EvtaLio.Framework
{
    public static class CatDebug
    {
        public static bool Enable;
        public static DbgMask Enabletype;

        // Nothing here logs by type, so a label has nowhere to show.
        public static void RegistLogTypeLabel(DbgMask type, string label)
        {
        }
    }
}

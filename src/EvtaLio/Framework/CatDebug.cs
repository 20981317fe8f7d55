/*
 * Debug switches: Enable shows the debug UI (fps, debug pages); Enabletype and the labels name the
 * log types.
 */
using System.Collections.Generic;

namespace EvtaLio.Framework
{
    public static class CatDebug
    {
        public static bool Enable;
        public static DbgMask Enabletype;

        private static Dictionary<DbgMask, string> _labels = new Dictionary<DbgMask, string>();

        public static void RegistLogTypeLabel(DbgMask type, string label)
        {
            _labels[type] = label;
        }
    }
}

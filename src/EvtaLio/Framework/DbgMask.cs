/*
 * Debug log categories as bit flags, so Timer | Event is 3.
 */
using System;

namespace EvtaLio.Framework
{
    [Flags]
    public enum DbgMask
    {
        Timer = 1,
        Event = 2,
    }
}

/*
 * Bit flags for license state, combined with OR, e.g. Demo | Timed = 0x10100.
 */
using System;

namespace Briverix.Easylabel.Features
{
    [Flags]
    public enum LicenseAttributes : uint
    {
        None = 0,
        Super = (1 << 0),
        Reseller = (1 << 1),
        Demo = (1 << 8),
        Timed = (1 << 16),
        Activated = (1 << 17),
        Expired = (1 << 18)
    }
}

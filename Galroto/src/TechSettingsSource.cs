/*
 * Flags for the technician settings origin; Mixed equals File | Db (3).
 */
using System;

namespace Galroto
{
    [Flags]
    public enum TechSettingsSource
    {
        File = 0b_0000_0001,
        Db = 0b_0000_0010,
        Mixed = 0b_0000_0011,
    }
}

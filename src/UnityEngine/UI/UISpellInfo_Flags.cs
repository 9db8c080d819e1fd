/*
 * Combinable bit flags; the values 1, 2 and 4 each use a separate bit.
 */
using System;

namespace UnityEngine.UI
{
    [Flags]
    public enum UISpellInfo_Flags
    {
        Passive = 1,
        InstantCast = 2,
        PowerCostInPct = 4
    }
}

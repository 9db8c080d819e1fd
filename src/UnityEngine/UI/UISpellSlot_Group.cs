/*
 * Serializable spell slot groups: none, the main action bar and the extra action bar.
 */
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public enum UISpellSlot_Group
    {
        None = 0,
        ActionBar_Main = 1,
        ActionBar_Extra = 2
    }
}

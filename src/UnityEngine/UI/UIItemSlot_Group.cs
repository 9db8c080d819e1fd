/*
 * Serializable slot group ids: None is zero and Inventory is one.
 */
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public enum UIItemSlot_Group
    {
        None = 0,
        Inventory = 1
    }
}

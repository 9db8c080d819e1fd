/*
 * Window identifiers, with None as the zero default value.
 */
namespace UnityEngine.UI
{
    public enum UIWindowID
    {
        None = 0,
        Custom = 1,
        Settings = 2,
        GameMenu = 3
    }
}

/*
 * Layout element contract that adds a read-only RectOffset margin.
 */
namespace UnityEngine.UI
{
    public interface ILayoutElementExtended
    {
        RectOffset margin { get; }
    }
}

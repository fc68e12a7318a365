using System.Windows;
using System.Windows.Media.Animation;

using LANVITOR.BaseWPFComponents.FrameworkControls;

namespace LANVITOR.BaseWPFComponents.FrameworkControls.Transitions
{
    /// <summary>
    /// Specifies the how the Vertical reveal should be done.
    /// </summary>
    public enum VerticalRevealMode
    {
        /// <summary>
        /// None is 0 and is therefore the default value of an unset mode field.
        /// </summary>
        None,
        FromTopToBottom,
        FromBottomToTop,
        /// <summary>
        /// Reveals from the middle outwards toward both the top and bottom edges.
        /// </summary>
        FromCenterToEdge
    }
}

using System.Windows;
using System.Windows.Media.Animation;

using LANVITOR.BaseWPFComponents.FrameworkControls;

namespace LANVITOR.BaseWPFComponents.FrameworkControls.Transitions
{
    /// <summary>
    /// Specifies the how the horizontal reveal should be done.
    /// </summary>
    public enum HorizontalRevealMode
    {
        /// <summary>
        /// None is 0 and is therefore the default value of an unset mode field.
        /// </summary>
        None,
        FromLeftToRight,
        FromRightToLeft,
        /// <summary>
        /// Reveals from the middle outwards toward both the left and right edges.
        /// </summary>
        FromCenterToEdge
    }
}

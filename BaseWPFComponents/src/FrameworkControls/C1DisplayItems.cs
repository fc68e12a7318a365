using System.Windows.Media;
using System.Windows;

namespace LANVITOR.BaseWPFComponents.FrameworkControls
{
    /// <summary>
    /// An enum used to describe the various animation states.
    /// </summary>
    public enum AnimationState
    {
        /// <summary>
        /// Members take the implicit values 0, 1 and 2, so Playing is the default value of an unset
        /// AnimationState.
        /// </summary>
        Playing,
        Paused,
        Stopped
    }

    /// <summary>
    /// Represents the method that will create the content in an asynchronous manner.
    /// </summary>
    public delegate Visual CreateContentFunction();
}

using System;
using System.Windows;
namespace LANVITOR.BaseWPFComponents
{
    /// <summary>
    /// This interface needs to be implemented by any class that needs to be notified of the Scheduler Events
    /// </summary>
    public interface ISchedulerNotificationHandler
    {
        /// <summary>
        /// The OnSchedulerMouseDoubleClick is called on mouse double click
        /// </summary>
        /// <param name="clickedDate">The DateTime is passed</param>
        void OnSchedulerMouseDoubleClick(DateTime clickedDate);

        /// <summary>
        /// The OnSchedulerMouseRightClick is called on mouse right click
        /// </summary>
        /// <param name="mousePosition">The mouse position is passed</param>
        void OnSchedulerMouseRightClick(Point mousePosition);

        /// <summary>
        /// The OnSchedulerSelectedDateChanged is called on selected date change
        /// </summary>
        /// <param name="newSelectedDate">The DateTime is passed</param>
        void OnSchedulerSelectedDateChanged(DateTime newSelectedDate);

        /// <summary>
        /// The OnBeforeViewChanged is called before view changed
        /// </summary>
        /// <param name="newDate">The DateTime is passed</param>
        /// <returns>If it should be rendered or not is returned</returns>
        bool OnSchedulerBeforeViewChanged(DateTime newDate);
    }

    /// <summary>
    /// Enum defining the C1scheduler themes available for use.
    /// </summary>
    public enum SchedulerThemeTypes
    {
        /// <summary>
        /// The order of these members fixes their underlying integer values (0 to 7), so inserting
        /// or reordering them changes any value stored or compared as a number.
        /// </summary>
        SCHEDULERTHEME_OFFICE2007BLUE
        , SCHEDULERTHEME_OFFICE2007BLACK
        , SCHEDULERTHEME_OFFICE2007SILVER
        , SCHEDULERTHEME_OFFICE2007AQUA
        , SCHEDULERTHEME_OFFICE2003
        , SCHEDULERTHEME_OFFICEXP
        , SCHEDULERTHEME_WINDOWSXP
        , SCHEDULERTHEME_JDADEFAULT
    }
}

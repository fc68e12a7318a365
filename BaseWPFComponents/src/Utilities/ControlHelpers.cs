/*
 * Helpers that search WPF visual trees: one climbs from an element to the nearest ancestor of a
 * type, one searches descendants depth first for an element by name, and the title helpers use
 * that name search to read or write the Title of a TitleBar named ControlTitle.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using LANVITOR.BaseWPFComponents.DashboardControls;

namespace LANVITOR.BaseWPFComponents.Utilities
{
    /// <summary>
    /// Control Helper Methods
    /// </summary>
	public sealed class ControlHelpers
    {
        /// <summary>
        /// The search starts at the visual parent, so forObject itself is never returned;
        /// IsAssignableFrom lets derived types match.
        /// </summary>
        public static DependencyObject FindParentOfType(DependencyObject forObject, Type type)
        {
            if (forObject==null || type==null)
            {
                return null;
            }
            //Default forObject to the VisualTreeHelper parent object.
            for (DependencyObject item = VisualTreeHelper.GetParent(forObject); item != null; item = VisualTreeHelper.GetParent(item))
            {
                if (type.IsAssignableFrom(item.GetType()))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first and pre-order: each child's name is checked before its own descendants, so
        /// the first match in that order wins and parentObject itself is never checked.
        /// </summary>
        public static object FindFrameworkElementByName(object parentObject, string controlName)
        {
            if (!(parentObject is DependencyObject))
            {
                return null; ;
            }

            for (var i = 0; i <VisualTreeHelper.GetChildrenCount(parentObject as DependencyObject); i++)
            {
                object child = VisualTreeHelper.GetChild(parentObject as DependencyObject, i);
                if (child is FrameworkElement)
                {
                    if ((child as FrameworkElement).Name == controlName)
                    {
                        return child;
                    }
                }
                object retObject = FindFrameworkElementByName(child, controlName);
                if (retObject != null)
                {
                    return retObject;
                }
            }
            return null;
        }
        /// <summary>
        /// Utility Class to set the window title (title Bar) for a control
        /// </summary>
        /// <param name="childControl"></param>
        /// <param name="titleText"></param>
        public static void SetWindowTitle(UserControl childControl, string titleText)
        {
            TitleBar windowTitleBar = FindFrameworkElementByName(childControl, "ControlTitle") as TitleBar;
            if (windowTitleBar != null)
            {
                windowTitleBar.Title = titleText;
            }
        }

        public static string GetWindowTitle(UserControl childControl)
        {
            // Unlike SetWindowTitle, this searches from the control's logical parent, so it finds
            // a ControlTitle placed beside the control as well as one inside it.
            TitleBar windowTitleBar = FindFrameworkElementByName(childControl.Parent, "ControlTitle") as TitleBar;
            if (windowTitleBar != null)
            {
                return windowTitleBar.Title;
            }
            return string.Empty;
        }
    }
}

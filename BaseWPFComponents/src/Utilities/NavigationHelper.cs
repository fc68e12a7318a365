using System;
using System.Reflection;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Windows;


namespace LANVITOR.BaseWPFComponents.Utilities
{
	public static class NavigationHelper
	{
		public static FrameworkElement GetParentOfType(FrameworkElement childElement, Type parentElementType)
		{
			//Validate parameters
			if (null == childElement)
			{
				throw new ArgumentNullException("childElement");
			}
			if (null == parentElementType)
			{
				throw new ArgumentNullException("parentElementType");
			}
			// This follows the logical Parent chain and stops at the first parent that is not a
			// FrameworkElement.
			FrameworkElement parentElement = childElement.Parent as FrameworkElement;
			while (null != parentElement)
			{
				if (parentElementType.IsInstanceOfType(parentElement))
				{
					return parentElement;
				}
				parentElement = parentElement.Parent as FrameworkElement;
			}
			return null;
		}
        /// <summary>
        /// Collects all elements of the given type below the parent element, walking borders, content,
        /// panel children, visual children and items.
        /// </summary>
        /// <param name="parentElement">Element to start from</param>
        /// <param name="childElementType">Exact type of the elements to collect</param>
        /// <param name="childList">List receiving the found elements</param>
		public static void GetChildrenOfType(object parentElement, Type childElementType, ref List<object> childList)
		{
			if (parentElement == null)
			{
				return;
			}
			// Strings are skipped because Content and Items may hold plain text that has no
			// children.
			if (parentElement is string)
			{
				return;
			}
            if (childList == null)
            {
                childList = new List<object>();
            }
			// Matching is by exact type, so derived types are not collected. An element reached
			// again (through Border, Content or Panel and then as a visual child) is listed once.
			if (parentElement.GetType() == childElementType && !childList.Contains(parentElement))
			{
				childList.Add(parentElement);
			}
			if (parentElement is Border)
			{
				GetChildrenOfType((parentElement as Border).Child, childElementType, ref childList);
			}
			else if (parentElement is ContentControl)
			{
				if ((parentElement as ContentControl).Content != null)
				{
					GetChildrenOfType((parentElement as ContentControl).Content, childElementType, ref childList);
				}
			}
			else if (parentElement is Panel)
			{
				foreach (UIElement uiElement in (parentElement as Panel).Children)
				{
                    // A matching child is added by the recursive call.
                    GetChildrenOfType(uiElement, childElementType, ref childList);
				}
			}
			if (parentElement is FrameworkElement)
			{
				FrameworkElement parentElementFramework = parentElement as FrameworkElement;
				// VisualChildrenCount and GetVisualChild are protected, so they are reached
				// through reflection; this also revisits children already walked through Border,
				// Content or Panel, which the check above lists only once.
				int visualChildrenCount = (int)ReflectionHelper.GetProperty(parentElementFramework, "VisualChildrenCount");
				object[] visualChildParam = new object[1];
				for (int visualChildIndex = 0; visualChildIndex < visualChildrenCount; ++visualChildIndex)
				{
					visualChildParam[0] = visualChildIndex;
					object visualChild = ReflectionHelper.CallMethod(parentElementFramework, "GetVisualChild", visualChildParam);
					if (visualChild != null)
					{
						GetChildrenOfType(visualChild, childElementType, ref childList);
					}
				}
			}
			if (parentElement is ItemsControl)
			{
				foreach (object obj in (parentElement as ItemsControl).Items)
				{
					GetChildrenOfType(obj, childElementType, ref childList);
				}
			}
		}

		public static UIElement GetChildOfType(object parentElement, Type childElementType,string controlName)
		{
			if(parentElement==null)
			{
				return null;
			}
			//Validate parameters
			if (null == childElementType)
			{
				throw new ArgumentNullException("childElementType");
			}
			// With a name given, a type match counts only when the name also equals; a
			// non-FrameworkElement of the right type then matches without a name check.
			if (parentElement.GetType() == childElementType)
			{
				if (controlName!=null && parentElement is FrameworkElement)
				{
					if (controlName == (parentElement as FrameworkElement).Name)
						return parentElement as UIElement;
				}
				else
				{
					return parentElement as UIElement;
				}
			}
		
			if (parentElement is Border)
			{
				// Border and ContentControl return their single branch's result directly, so the
				// visual-child search below is not reached for them.
				return GetChildOfType((parentElement as Border).Child, childElementType,controlName);
			}
			else if (parentElement is ContentControl)
			{
				if ((parentElement as ContentControl).Content != null)
				{
					return GetChildOfType((parentElement as ContentControl).Content, childElementType,controlName);
				}
				return null;
			}
			else if (parentElement is Panel)
			{
				foreach (UIElement uiElement in (parentElement as Panel).Children)
				{
					if (uiElement.GetType() == childElementType)
					{
						if (controlName != null && uiElement is FrameworkElement)
						{
							if (controlName == (uiElement as FrameworkElement).Name)
								return uiElement;
						}
						else
						{
							return uiElement;
						}
					}
					UIElement retObject = GetChildOfType(uiElement, childElementType,controlName);
					if (retObject != null)
					{
						return retObject;
					}
				}
			}

			if (parentElement is FrameworkElement)
			{
				FrameworkElement parentElementFramework = parentElement as FrameworkElement;
				int visualChildrenCount = (int)ReflectionHelper.GetProperty(parentElementFramework, "VisualChildrenCount");
				object[] visualChildParam = new object[1];
				for (int visualChildIndex = 0; visualChildIndex < visualChildrenCount; ++visualChildIndex)
				{
					visualChildParam[0] = visualChildIndex;
					object visualChild = ReflectionHelper.CallMethod(parentElementFramework, "GetVisualChild", visualChildParam);
					if (visualChild != null)
					{
						UIElement retItem = GetChildOfType(visualChild, childElementType, controlName);
						if (retItem != null)
						{
							return retItem;
						}
					}
				}
			}
			return null;
		}
        /// <summary>
        /// Search For Resource based on hierarchy.  Control resources, then application resources.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <param name="ownerControl"></param>
        /// <returns></returns>
        public static object FindResource(string resourceName, UserControl ownerControl)
        {
            if (ownerControl != null)
            {
                object resource = ownerControl.Resources[resourceName];
                if (resource != null)
                    return resource;
                // Lookup climbs to the nearest enclosing UserControl and falls back to application
                // resources only when no parent holds the key.
                UserControl parentControl = NavigationHelper.GetParentOfType(ownerControl, typeof(UserControl)) as UserControl;
                if (parentControl != null)
                    return NavigationHelper.FindResource(resourceName, parentControl);
            }
            // Application.Current must exist here.
            if (!Application.Current.Resources.Contains(resourceName))
                return null;
            return Application.Current.Resources[resourceName];
        }
    }
}

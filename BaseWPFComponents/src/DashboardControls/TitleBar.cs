using System.Windows;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Title bar element that ControlHelpers finds by the name ControlTitle and whose Title it reads
    /// and sets.
    /// </summary>
    public class TitleBar : FrameworkElement
    {
        public string Title { get; set; }
    }
}

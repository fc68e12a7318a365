using System;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Event data of OnGraphCopy. Nothing raises that event yet, so it carries no members.
    /// </summary>
    public class ChartInfoEventArgs : EventArgs
    {
    }
}

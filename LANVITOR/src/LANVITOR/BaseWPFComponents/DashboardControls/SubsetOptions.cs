namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Chooses whether a subset size is an actual count or a percentage.
    /// </summary>
    public enum SubsetOptions
    {
        ActualCount,
        Percentage
    }
}

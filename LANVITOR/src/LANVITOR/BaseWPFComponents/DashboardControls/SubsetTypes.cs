namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Chooses whether a subset is the first or the last portion.
    /// </summary>
    public enum SubsetTypes
    {
        First,
        Last
    }
}

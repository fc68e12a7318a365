namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Lists the units in which a list's values can be expressed.
    /// </summary>
    public enum ListUnitTypes
    {
        Units,
        Dollars,
        Percentage,
        String,
        DateTime,
        Integer,
        PercentageNoStopLight
    }
}

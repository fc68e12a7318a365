namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Lists the units for a graph series, numbered explicitly from 0.
    /// </summary>
    public enum SeriesUnitTypes
    {
        Default = 0,
        Units = 1,
        Dollars = 2,
        Percentage = 3
    }
}

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Lists the kinds of value a dashboard filter can compare against.
    /// </summary>
    public enum FilterValueTypes
    {
        FilterValueTypeString,
        FilterValueTypeDate,
        FilterValueTypeInt,
        FilterValueTypeDouble,
        FilterValueTypeBool
    }
}

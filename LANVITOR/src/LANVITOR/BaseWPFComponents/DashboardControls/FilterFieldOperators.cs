namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Lists the comparisons a dashboard filter can make between a field and a value.
    /// </summary>
    public enum FilterFieldOperators
    {
        /// <summary>
        /// Values are implicit, so LessThan is 0.
        /// </summary>
        FilterOperatorLessThan,
        FilterOperatorEqualTo,
        FilterOperatorGreaterThan,
        FilterOperatorGreaterOrEqualTo,
        FilterOperatorNotEqualTo,
        FilterOperatorLessOrEqualTo
    }
}

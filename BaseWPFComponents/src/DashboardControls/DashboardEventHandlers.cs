using LANVITOR.BaseWPFComponents.DashboardControls;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// This routed event is raised when user chooses to add a graph to favorites
    /// </summary>
    /// <param name="sender">Chart control</param>
    /// <param name="graphID">GraphID</param>
    /// <param name="graphName">GraphName</param>
    /// <param name="companyID">Company ID</param>
    public delegate void OnGraphAddedToFavorites(object sender, int graphID, string graphName, string companyID);

    /// <summary>
    /// This routed event is raised when user chooses to copy a graph
    /// </summary>
    /// <param name="sender">Chart control</param>
    /// <param name="e">GraphInformation with all chart properties for instantiating a new chart</param>
    public delegate void OnGraphCopy(object sender, ChartInfoEventArgs e);

    /// <summary>
    /// This routed event is raised when user selects Actuals/Forecast/Plan icon
    /// </summary>
    /// <param name="sender">Scorecard graph</param>
    /// <param name="navigationSelection">selection could be Actuals/Forecast/Plan</param>
    public delegate void OnNavigationChanged(object sender, int navigationSelection);
}

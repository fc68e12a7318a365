using LANVITOR.BaseWPFComponents.DashboardControls;

namespace LANVITOR.BaseWPFComponents.DashboardControls.ChartRendering
{
    /// <summary>
    /// Handles graph series rendering for Service Level In Units chart. Extends the BaseChartRenderer class.
    /// </summary>
    public class ServiceLevelInUnitsRenderer : BaseChartRenderer
    {
        public ServiceLevelInUnitsRenderer(GraphDefinition graphDefinition)
            : base(graphDefinition)
        {
        }

        /// <summary>
        /// Rotates the horizontal axis labels to 315 degrees, a slant that keeps long category
        /// labels from overlapping.
        /// </summary>
        public override void BindToChart(ChartContainer chartContainer, C1.WPF.C1Chart.C1Chart chartControl)
        {
            // The angle is set before calling the base so it is already in place when the base
            // binds the container to the chart.
            chartContainer.HorizontalAxis.AnnoAngle = 315;
            base.BindToChart(chartContainer, chartControl);
        }
    }
}

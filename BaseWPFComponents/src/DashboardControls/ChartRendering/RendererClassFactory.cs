using LANVITOR.BaseWPFComponents.DashboardControls;

namespace LANVITOR.BaseWPFComponents.DashboardControls.ChartRendering
{
    /// <summary>
    /// Provides the renderer class to be used to render the series of a graph.
    /// </summary>
    public class RendererClassFactory
    {
        /// <summary>
        /// Every graph definition currently gets a BaseChartRenderer, so subclasses such as
        /// ServiceLevelInUnitsRenderer are never returned from here.
        /// </summary>
        public static IChartRenderer GetRendererForGraph(GraphDefinition graphDefinition)
        {
            return new BaseChartRenderer(graphDefinition);
        }
    }
}

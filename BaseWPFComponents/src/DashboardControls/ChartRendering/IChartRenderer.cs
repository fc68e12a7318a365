using System.Collections.Generic;
using C1.WPF.C1Chart;

namespace LANVITOR.BaseWPFComponents.DashboardControls.ChartRendering
{
    /// <summary>
    /// Handles graph series rendering for various charts. This is the renderer interface.
    /// Implementations of this interface need to be returned by the RendererClassFactory.
    /// </summary>
    public interface IChartRenderer
    {
        /// <summary>
        /// Updates the chart container with configuration from graph definition.
        /// </summary>
        /// <param name="chartContainer">The chart container to update</param>
        /// <param name="chartControl">The chart control to update</param>
        void BindToChart(ChartContainer chartContainer, C1Chart chartControl);
        
        /// <summary>
        /// Binds the given series data to the specified chart container.
        /// </summary>
        /// <param name="chartContainer">Chart container that will receive and manage the series.</param>
        /// <param name="seriesCollection">The collection of series definitions to bind.</param>
        void BindGraphSeriesData(ChartContainer chartContainer, List<GraphSeriesDefinition> seriesCollection);

        /// <summary>
        /// Gets the series display name for a given data point object.
        /// </summary>
        /// <param name="dataPoint">Data point to get the display name for.</param>
        /// <returns>The name of the series being displayed in the chart.</returns>
        string GetSeriesDisplayName(DataPoint dataPoint);
    }
}

using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.C1Chart;
using LANVITOR.BaseWPFComponents.DashboardControls.ChartRendering;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// One chart tile of the favourites page: the chart, its title, drill-down path, axis labels and
    /// 3D settings, filled by the graph's renderer.
    /// </summary>
    public partial class ChartContainer : UserControl
    {
        /// <summary>
        /// Category names of the horizontal (or, for bar charts, vertical) axis, without the '='
        /// marker the renderer puts in front of them.
        /// </summary>
        public ObservableCollection<string> lstItemNames = new ObservableCollection<string>();

        /// <summary>
        /// Raised when the user picks "remove from favourites" on this tile.
        /// </summary>
        public event EventHandler RemoveFromFavoritesClick;

        public ChartContainer(GraphDefinition graphDefinition)
        {
            InitializeComponent();

            GraphDefinition = graphDefinition;
            Renderer = RendererClassFactory.GetRendererForGraph(graphDefinition);
            menuRemoveFromFavorites.Header = DashboardUserControl.GetLocalizedString(LocalizedStringIds.MenuRemoveGraphFromFavorites);
        }

        public GraphDefinition GraphDefinition { get; private set; }

        public IChartRenderer Renderer { get; private set; }

        public string ChartTitle
        {
            get { return txtChartTitle.Text; }
            set { txtChartTitle.Text = value; }
        }

        public Axis HorizontalAxis
        {
            get { return chartControl.View.AxisX; }
        }

        public Axis VerticalAxis
        {
            get { return chartControl.View.AxisY; }
        }

        private void menuRemoveFromFavorites_Click(object sender, RoutedEventArgs e)
        {
            if (RemoveFromFavoritesClick != null)
            {
                RemoveFromFavoritesClick(this, EventArgs.Empty);
            }
        }
    }
}

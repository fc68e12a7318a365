using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// The favourites page: one chart tile per favourite graph, a page at a time. The page asks the
    /// host for a page of favourites; the host answers with one BindGraph per graph (its flag says
    /// whether a further page exists) and BindGraphSeriesData for further series values.
    /// </summary>
    public partial class DashboardRightPaneControl : Page
    {
        private IDashboardNativeAPI _notificationHandler;
        private DashboardThemeTypes _dashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE;

        private Dictionary<int, ChartContainer> _charts = new Dictionary<int, ChartContainer>();
        private int _virtualOffset = 0;
        private bool _moreDataAvailable = false;

        public event EventHandler StartedLoadingGraphs;
        public event EventHandler FinishedLoadingGraphs;
        public event EventHandler FavoritesModified;

        public DashboardRightPaneControl()
        {
            InitializeComponent();

            PagerControl.PreviousPageClick += new RoutedEventHandler(PagerControl_PreviousPageClick);
            PagerControl.NextPageClick += new RoutedEventHandler(PagerControl_NextPageClick);

            // The first display loads the first page; later displays keep the page unless it is
            // dirty, which the dashboard checks on navigation.
            this.Loaded += (s, e) =>
            {
                txtEmptyFolder.Text = DashboardUserControl.GetLocalizedString(LocalizedStringIds.EmptyFavoritesFolder);
                if (_charts.Count == 0)
                {
                    RefreshCurrentView();
                }
            };
        }

        public void SetCallbackInterface(IDashboardNativeAPI callbackHandler)
        {
            _notificationHandler = callbackHandler;
        }

        public DashboardBusObj DashboardObject { get; set; }

        public bool IsDirty { get; set; }

        /// <summary>
        /// The dashboard's theme dictionary in slot 0, as DashboardUserControl.DashboardTheme does;
        /// the chart tiles take their chart resources from ChartContainer.xaml.
        /// </summary>
        public DashboardThemeTypes DashboardTheme
        {
            get { return _dashboardTheme; }
            set
            {
                _dashboardTheme = value;

                ResourceDictionary dic = new ResourceDictionary();
                dic.Source = new Uri(DashboardUserControl.ThemeDictionaryLocation(_dashboardTheme), UriKind.Relative);
                this.Resources.MergedDictionaries[0] = dic;
            }
        }

        /// <summary>
        /// Back to the first page and reload it.
        /// </summary>
        public void RefreshCurrentView()
        {
            _virtualOffset = 0;
            LoadGraphs(true);
            IsDirty = false;
        }

        /// <summary>
        /// Clears the tiles and asks the host for the page at the current offset; the host binds
        /// each graph through BindGraph before the call returns.
        /// </summary>
        private void LoadGraphs(bool bMoveForward)
        {
            if (_notificationHandler == null)
            {
                return;
            }

            if (StartedLoadingGraphs != null)
            {
                StartedLoadingGraphs(this, EventArgs.Empty);
            }
            try
            {
                chartsPanel.Children.Clear();
                _charts.Clear();
                _moreDataAvailable = false;

                int pageSize = _notificationHandler.GetFavoritesPageSize();
                _notificationHandler.OnGetFavoriteGraphDefinitions(DashboardObject.CompanyID, _virtualOffset, bMoveForward, pageSize);

                PagerControl.EnableNextPage(_moreDataAvailable);
                PagerControl.EnablePreviousPage(_virtualOffset > 0);
                txtEmptyFolder.Visibility = _charts.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            }
            finally
            {
                if (FinishedLoadingGraphs != null)
                {
                    FinishedLoadingGraphs(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Adds the graph's tile, or rebinds it if the graph is already on the page, through the
        /// renderer RendererClassFactory picks for it.
        /// </summary>
        public void BindGraph(GraphDefinition graphDefinition, bool bMoreDataAvailable)
        {
            _moreDataAvailable = bMoreDataAvailable;

            ChartContainer chartContainer;
            if (_charts.TryGetValue(graphDefinition.GraphDefinitionID, out chartContainer))
            {
                chartsPanel.Children.Remove(chartContainer);
            }

            chartContainer = new ChartContainer(graphDefinition);
            chartContainer.RemoveFromFavoritesClick += new EventHandler(chartContainer_RemoveFromFavoritesClick);
            _charts[graphDefinition.GraphDefinitionID] = chartContainer;
            chartsPanel.Children.Add(chartContainer);

            chartContainer.Renderer.BindToChart(chartContainer, chartContainer.chartControl);
        }

        /// <summary>
        /// Appends the values to the series of the graph's tile; a graph not on this page is
        /// ignored.
        /// </summary>
        public void BindGraphSeriesData(int graphID, List<GraphSeriesDefinition> seriesCollection)
        {
            ChartContainer chartContainer;
            if (_charts.TryGetValue(graphID, out chartContainer))
            {
                chartContainer.Renderer.BindGraphSeriesData(chartContainer, seriesCollection);
            }
        }

        private void chartContainer_RemoveFromFavoritesClick(object sender, EventArgs e)
        {
            GraphDefinition graphDefinition = ((ChartContainer)sender).GraphDefinition;

            if (_notificationHandler.RemoveGraphFromFavorites(graphDefinition.GraphDefinitionID, graphDefinition.GraphName, graphDefinition.CompanyID))
            {
                if (FavoritesModified != null)
                {
                    FavoritesModified(this, EventArgs.Empty);
                }
                // The rest of the favourites move up, so the same page is asked for again.
                LoadGraphs(true);
            }
        }

        private void PagerControl_NextPageClick(object sender, RoutedEventArgs e)
        {
            _virtualOffset += _notificationHandler.GetFavoritesPageSize();
            LoadGraphs(true);
        }

        private void PagerControl_PreviousPageClick(object sender, RoutedEventArgs e)
        {
            _virtualOffset = Math.Max(0, _virtualOffset - _notificationHandler.GetFavoritesPageSize());
            LoadGraphs(false);
        }
    }
}

/*
 * Hosts a dashboard made of a navigation tree on the left and a frame on the right, and the frame
 * shows one of three pages: favourite graphs, the user's graphs or shared graphs.
 * OnNavigationChange takes a tree index from 0 to 2, creates the matching page the first time,
 * applies the theme and navigates the frame to it. The frame's Navigated handler then refreshes a
 * dirty page, moves the tree selection to match and reports the index to the native callback. Data
 * pushed in through the interface methods goes to whichever page _currentPage holds. Favourites
 * and the two lists mark each other dirty so that each reloads on its next visit.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Documents;

using System.Data.Common;

using C1.WPF;
using C1.WPF.C1Chart;
using System.Runtime.InteropServices;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using LANVITOR.BaseWPFComponents.FrameworkControls;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    public partial class DashboardUserControl : UserControl, IDashboardControlInterface
    {
        /// <summary>
        /// A class with sequential layout goes to native code by reference, and [In, Out] lets
        /// ClientToScreen write the converted coordinates back into x and y.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class POINT
        {
            public int x = 0;
            public int y = 0;
        }

        /// <summary>
        /// Converts a client-area point of a window, in device pixels, to screen coordinates;
        /// TransformToScreen is its only caller here.
        /// </summary>
        [DllImport("User32", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int ClientToScreen(IntPtr hWnd, [In, Out] POINT pt);

        /// <summary>
        /// Kept in a field so that hideNavigationPane can detach the same delegate the constructor
        /// attached.
        /// </summary>
        MouseButtonEventHandler mbEventHandler = null;
        DependencyPropertyChangedEventHandler visibilityEventHandler = null;

        /// <summary>
        /// Besides the calls made here, each page receives this handler once, when it is created,
        /// so replacing it later does not reach pages that already exist.
        /// </summary>
        private IDashboardNativeAPI _notificationHandler;
        DashboardThemeTypes _dashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE;

        /// <summary>
        /// The three pages are created lazily in OnNavigationChange and then kept, so returning to
        /// a page reuses it with its state.
        /// </summary>
        protected DashboardRightPaneControl _favoritesView;
        protected GraphDefinitionListControl _myGraphsView;
        protected GraphDefinitionListControl _sharedGraphsView;

        /// <summary>
        /// Null until the first navigation; identity comparisons with the three page fields decide
        /// where bound data, refresh, delete and copy requests go.
        /// </summary>
        protected Page _currentPage;

        /// <summary>
        /// Holds at most one window; DisplayWaitIndicator closes any previous one before opening
        /// another.
        /// </summary>
        WaitAnimationWindow _waitIndicator;

        /// <summary>
        /// Static, so it is shared by every instance and read by FoldersExpanderControl through
        /// GetLocalizedString.
        /// </summary>
        private static Dictionary<LocalizedStringIds, string> _localizedStrings = new Dictionary<LocalizedStringIds, string>();

        /// <summary>
        /// An id that was never loaded gives an empty string rather than an exception.
        /// </summary>
        public static string GetLocalizedString(LocalizedStringIds stringId)
        {
            if(_localizedStrings.ContainsKey(stringId))
            {
                return _localizedStrings[stringId];
            }

            return string.Empty;
        }

        /// <summary>
        /// Replaces the whole shared table; Add throws ArgumentException on a repeated StringId,
        /// leaving the table only partly filled.
        /// </summary>
        public void SetLocalizedStrings(List<LocalizedString> localizedStrings)
        {
            _localizedStrings.Clear();
            foreach (LocalizedString s in localizedStrings)
            {
                _localizedStrings.Add(s.StringId, s.StringText);
            }

            // The indexer throws KeyNotFoundException if the list has no LabelLeftNavigationPane
            // entry, unlike GetLocalizedString.
            labelSidebarDashboard.Text = labelDashboard.Text = _localizedStrings[LocalizedStringIds.LabelLeftNavigationPane];
        }

        /// <summary>
        /// Runs when a graph row is dropped on Favorites: the native side stores it, and the
        /// favourites page is flagged so that it reloads on its next visit.
        /// </summary>
        private void folderNavigationControl_GraphAddedToFavorites(object sender, int graphID, string graphName, string companyID)
        {
            _notificationHandler.AddGraphToFavorites(graphID, graphName, companyID);
            _favoritesView.IsDirty = true;
        }

        public void SetCallbackInterface(IDashboardNativeAPI callbackHandler)
        {
            _notificationHandler = callbackHandler;
        }

        public void SetDashboardInfo(DashboardBusObj dashboardInfo)
        {
            // DashboardObject is static, so the value set here is also what FoldersExpanderControl
            // reads for its read-only check.
            DashboardObject = dashboardInfo;
        }

        public static DashboardBusObj DashboardObject { get; set; }

        /// <summary>
        /// The setter pushes the theme to the favourites page if it exists and to both navigation
        /// controls; the list pages get it only when OnNavigationChange shows them.
        /// </summary>
        public DashboardThemeTypes DashboardTheme
        {
            get { return _dashboardTheme; }
            set 
            {
                _dashboardTheme = value;

                System.Windows.ResourceDictionary dic = new System.Windows.ResourceDictionary();
                dic.Source = new Uri(ThemeDictionaryLocation(_dashboardTheme), UriKind.Relative);
                // Replacing slot 0 instead of adding keeps a single theme dictionary active; the
                // indexer throws if the XAML declares no merged dictionary.
                this.Resources.MergedDictionaries[0] = dic;

                // Before the favourites page exists there is nothing to update; OnNavigationChange
                // gives it the current theme each time it is shown.
                if (_favoritesView != null)
                {
                    _favoritesView.DashboardTheme = value;
                }

                myNavigationPaneControl.DashboardTheme = value;
                folderNavigationControl.DashboardTheme = value;
            }
        }

        /// <summary>
        /// The pack URI of the theme's resource dictionary; any unlisted value gives Office2007Blue.
        /// The other dashboard controls and the favourites page map their themes through it as well.
        /// </summary>
        internal static string ThemeDictionaryLocation(DashboardThemeTypes dashboardTheme)
        {
            string resourceDictionaryLocation;
            switch (dashboardTheme)
            {
                case DashboardThemeTypes.DASHBOARDTHEME_JDADEFAULT:
                    resourceDictionaryLocation = "/BaseWPFComponents;component/themes/Dashboard/PELDAVIKDefault.xaml";
                    break;
                case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2003:
                    resourceDictionaryLocation = "/BaseWPFComponents;component/themes/Dashboard/Office2003.xaml";
                    break;
                case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007AQUA:
                    resourceDictionaryLocation = "/BaseWPFComponents;component/themes/Dashboard/Office2007Aqua.xaml";
                    break;
                case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLACK:
                    resourceDictionaryLocation = "/BaseWPFComponents;component/themes/Dashboard/Office2007Black.xaml";
                    break;
                case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007SILVER:
                    resourceDictionaryLocation = "/BaseWPFComponents;component/themes/Dashboard/Office2007Silver.xaml";
                    break;
                case DashboardThemeTypes.DASHBOARDTHEME_OFFICEXP:
                    resourceDictionaryLocation = "/BaseWPFComponents;component/themes/Dashboard/OfficeXP.xaml";
                    break;
                case DashboardThemeTypes.DASHBOARDTHEME_WINDOWSXP:
                    resourceDictionaryLocation = "/BaseWPFComponents;component/themes/Dashboard/WindowsXP.xaml";
                    break;
                case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE:
                default:
                    resourceDictionaryLocation = "/BaseWPFComponents;component/themes/Dashboard/Office2007Blue.xaml";
                    break;
            }

            return resourceDictionaryLocation;
        }

        public DashboardUserControl()
        {
            InitializeComponent();

            // Navigated fires for every frame navigation, including NavigateTo, and the handler
            // works out the view from the page itself rather than from the tree.
            theNavigationFrame.Navigated += new System.Windows.Navigation.NavigatedEventHandler(theNavigationFrame_Navigated);
            folderNavigationControl.GraphAddedToFavorites += new OnGraphAddedToFavorites(folderNavigationControl_GraphAddedToFavorites);
            mbEventHandler = new MouseButtonEventHandler(LayoutRoot_PreviewMouseLeftButtonUp);
            // A left-button release anywhere under LayoutRoot can close the pop-out navigation
            // pane; hideNavigationPane detaches this again.
            LayoutRoot.PreviewMouseLeftButtonUp += mbEventHandler;

            // Set a callback upon load, to set initialization that does not work in the constructor.
            this.Loaded += (s, e) =>
            {
                InitDashboard();
            };
        }

        /// <summary>
        /// Example: arriving at _sharedGraphsView gives index 2, a dirty list is refreshed, the
        /// tree is set to item 2 and OnSwitchViews(2) is called. Any other page, including one
        /// passed to NavigateTo, is treated as favourites with index 0.
        /// </summary>
        void theNavigationFrame_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {
            Page currentView = e.Content as Page;

            int currentViewIndex = 0;
            if (currentView == _myGraphsView)
            {
                currentViewIndex = 1;

                if (_myGraphsView.IsDirty)
                    _myGraphsView.RefreshCurrentView();
            }
            else if (currentView == _sharedGraphsView)
            {
                currentViewIndex = 2;

                if (_sharedGraphsView.IsDirty)
                    _sharedGraphsView.RefreshCurrentView();
            }
            else
            {
                if (_favoritesView.IsDirty)
                    _favoritesView.RefreshCurrentView();
            }

            // SetSelectedNavigationItem does nothing when the item is already selected, so a
            // navigation that the tree started does not raise a second selection change.
            folderNavigationControl.SetSelectedNavigationItem(currentViewIndex);
            _notificationHandler.OnSwitchViews(currentViewIndex);
        }

        /// <summary>
        /// Index 0, 1 or 2 picks a page; -1 or any other value leaves newView null and nothing
        /// navigates. On creation, the favourites page is hooked to the wait indicator and to the
        /// list pages' dirty flags, and each list page is hooked to the favourites dirty flag.
        /// </summary>
        void OnNavigationChange(object sender, int treeSelection)
        {
            Page newView = null;

            switch (treeSelection)
            {
                case 0:
                    if (_favoritesView == null)
                    {
                        _favoritesView = new DashboardRightPaneControl();
                        _favoritesView.SetCallbackInterface(_notificationHandler);
                        _favoritesView.DashboardObject = DashboardObject;

                        _favoritesView.StartedLoadingGraphs += new EventHandler(_favoritesView_StartedLoadingGraphs);
                        _favoritesView.FinishedLoadingGraphs += new EventHandler(_favoritesView_FinishedLoadingGraphs);
                        _favoritesView.FavoritesModified += new EventHandler(_favoritesView_FavoritesModified);
                    }
                    _favoritesView.DashboardTheme = this.DashboardTheme;
                    newView = _favoritesView;
                    break;

                case 1:
                    if (_myGraphsView == null)
                    {
                        _myGraphsView = new GraphDefinitionListControl();
                        
                        _myGraphsView.SetCallbackInterface(_notificationHandler);
                        _myGraphsView.ViewType = GraphDefinitionListControl.DashboardViewTypes.MyGraphs;
                        _myGraphsView.FavoritesDirtyStateChanged += new EventHandler(FavoritesDirtyStateChanged);
                    }
                    newView = _myGraphsView;
                    newView.Title = "My Graphs";
                    // The DashboardTheme setter does not reach the list pages, so their grid takes
                    // the current theme each time the page is shown.
                    _myGraphsView.theDataGrid.DashboardTheme = DashboardTheme;
                    break;

                case 2:
                    if (_sharedGraphsView == null)
                    {
                        _sharedGraphsView = new GraphDefinitionListControl();

                        _sharedGraphsView.SetCallbackInterface(_notificationHandler);
                        _sharedGraphsView.ViewType = GraphDefinitionListControl.DashboardViewTypes.Shared;
                        _sharedGraphsView.FavoritesDirtyStateChanged += new EventHandler(FavoritesDirtyStateChanged);
                    }
                    _sharedGraphsView.theDataGrid.DashboardTheme = DashboardTheme;
                    newView = _sharedGraphsView;
                    newView.Title = "Shared Graphs";
                    break;

                default:
                    break;
            }

            if (newView != null)
            {
                _currentPage = newView;
                // The index goes along as the navigation's extra state; the Navigated handler
                // ignores it and compares the page instead.
                theNavigationFrame.Navigate(newView, treeSelection);
            }
        }

        /// <summary>
        /// A change to favourites can alter what both lists show, so every list that exists is
        /// flagged and refreshes on its next visit; a list not yet created loads fresh anyway.
        /// </summary>
        void _favoritesView_FavoritesModified(object sender, EventArgs e)
        {
            if (_myGraphsView != null)
            {
                _myGraphsView.IsDirty = true;
            }

            if (_sharedGraphsView != null)
            {
                _sharedGraphsView.IsDirty = true;
            }
        }

        /// <summary>
        /// This is the opposite direction: a list page reports a change that affects favourites.
        /// </summary>
        void FavoritesDirtyStateChanged(object sender, EventArgs e)
        {
            if (_favoritesView != null)
            {
                _favoritesView.IsDirty = true;
            }
        }

        #region Navigation pane auto-hide functionality
        /// <summary>
        /// Collapses the navigation column to its MinWidth and shows the narrow sidebar in place of
        /// the folder tree.
        /// </summary>
        private void myMainGridToggleButton_Checked(object sender, RoutedEventArgs e)
        {
            myMainGridFirstColumn.Width = new GridLength(myMainGridFirstColumn.MinWidth);
            folderNavigationControl.Visibility = Visibility.Hidden;
            mySidebarControl.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// During a splitter drag the width is left to the drag; otherwise the column returns to a
        /// fixed 100.
        /// </summary>
        private void myMainGridToggleButton_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!myMainGridFirstColumnSplitter.IsDragging)
            {
                myMainGridFirstColumn.Width = new GridLength(100);
            }
            folderNavigationControl.Visibility = Visibility.Visible;
            mySidebarControl.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Calls the layout handler directly, so the layout switches even when IsChecked already
        /// holds the new value.
        /// </summary>
        private void myNavigationPaneButton_Click(object sender, RoutedEventArgs e)
        {
            if (folderNavigationControl.Visibility == System.Windows.Visibility.Visible)
            {
                myMainGridToggleButton_Checked(this, null);
                myMainGridToggleButton.IsChecked = true;
            }
            else
            {
                myMainGridToggleButton_Unchecked(this, null);
                myMainGridToggleButton.IsChecked = false;
            }
        }

        /// <summary>
        /// Example: with a MinWidth of 30, dragging down to an ActualWidth of 30 checks the toggle,
        /// and any wider width unchecks it.
        /// </summary>
        private void myMainGridFirstColumnSplitter_DragDelta(object sender, DragDeltaEventArgs e)
        {
            if (myMainGridFirstColumn.ActualWidth <= myMainGridFirstColumn.MinWidth)
            {
                myMainGridToggleButton.IsChecked = true;
            }
            else
            {
                myMainGridToggleButton.IsChecked = false;
            }
        }
        
        /// <summary>
        /// IsVisibleChanged fires both when the pane appears and when it disappears; only Hidden
        /// leads to the cleanup, and Collapsed does not.
        /// </summary>
        private void myNavigationPaneControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (myNavigationPaneControl.Visibility == System.Windows.Visibility.Hidden)
            {
                hideNavigationPane();
            }
        }

        private void LayoutRoot_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicks whose OriginalSource is the pane button itself, or whose Source is the pane,
            // are left alone, so opening the pane or clicking inside it does not close it again.
            if (e.OriginalSource != myNavigationPaneButton && e.Source != myNavigationPaneControl)
            {
                if (myNavigationPaneControl.Visibility == System.Windows.Visibility.Visible)
                {
                    hideNavigationPane();
                }
            }
        }

        /// <summary>
        /// Removes the click handler that the constructor put on LayoutRoot; visibilityEventHandler
        /// is never set, so its -= removes nothing (removing a null delegate is allowed).
        /// </summary>
        private void hideNavigationPane()
        {
            // The button's background is reset to the MyBrightBlueSolidBrush2 brush from this
            // control's resources.
            myNavigationPaneButton.SetValue(Control.BackgroundProperty, (System.Windows.Media.Brush) Resources["MyBrightBlueSolidBrush2"]);
            myNavigationPaneControl.Visibility = System.Windows.Visibility.Hidden;
            
            // Clean event handlers
            LayoutRoot.PreviewMouseLeftButtonUp -= mbEventHandler;
            myNavigationPaneControl.IsVisibleChanged -= visibilityEventHandler;
        }
        #endregion

        /// <summary>
        /// _currentPage is not changed here, so interface calls keep going to the page last chosen
        /// through the tree.
        /// </summary>
        public void NavigateTo(Page destinationPage)
        {
            theNavigationFrame.Navigate(destinationPage);
        }

        #region IDashboardControlInterface Members

        /// <summary>
        /// Runs on Loaded; selecting tree item 0 starts the first navigation to favourites through
        /// the tree's selection event.
        /// </summary>
        public void InitDashboard()
        {
            folderNavigationControl.SetSelectedNavigationItem(0);
        }

        public void DeInitDashboard()
        {
            HideWaitIndicator();
        }

        /// <summary>
        /// Only list pages that already exist receive the definition.
        /// </summary>
        public void SetGraphDefinition(GraphDefinition graphDefinition)
        {
            if (_myGraphsView != null)
            {
                _myGraphsView.SetGraphDefinition(graphDefinition);
            }

            if (_sharedGraphsView != null)
            {
                _sharedGraphsView.SetGraphDefinition(graphDefinition);
            }
        }
        /// <summary>
        /// On the favourites page, or before any navigation, no data is bound here; the method only
        /// records favourites as current. The wait window and the cursor are restored in finally,
        /// even if binding throws.
        /// </summary>
        public void BindGraphDefinitions(List<GraphDefinitionListColumnDefinition> columnDefinitions, List<GraphDefinition> graphDefinitions)
        {
            Cursor saveCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                if ((_currentPage == null) || (_favoritesView == _currentPage))
                {
                    _currentPage = _favoritesView;
                }
                else if (_currentPage == _myGraphsView)
                {
                    DisplayWaitIndicator();
                    _myGraphsView.BindGraphDefinitions(columnDefinitions, graphDefinitions);
                }
                else if (_currentPage == _sharedGraphsView)
                {
                    DisplayWaitIndicator();
                    _sharedGraphsView.BindGraphDefinitions(columnDefinitions, graphDefinitions);
                }
            }
            finally
            {
                HideWaitIndicator();
                Mouse.OverrideCursor = saveCursor;
            }
        }

        /// <summary>
        /// A new window is created on each call. Example: a dashboard of 800×600 at screen point
        /// (100,50) and an indicator of 200×100 give Left = 100 + 300 = 400 and Top = 50 + 250 =
        /// 300.
        /// </summary>
        public void DisplayWaitIndicator()
        {
            if (_waitIndicator != null)
            {
                HideWaitIndicator();
            }

            _waitIndicator = new WaitAnimationWindow();

            double dashboardHeight = this.ActualHeight;
            double dashboardWidth = this.ActualWidth;
            // Top and Left are screen coordinates, so the centre is offset by the dashboard's own
            // place on the screen.
            Point dashboardOrigin = TransformToScreen(new Point(0, 0), this);

            _waitIndicator.Top = dashboardOrigin.Y + (dashboardHeight - _waitIndicator.ActualHeight) / 2;
            _waitIndicator.Left = dashboardOrigin.X + (dashboardWidth - _waitIndicator.ActualWidth) / 2;

            _waitIndicator.Show();
        }

        /// <summary>Hides the window waiting indicator if it is shown.</summary>
        public void HideWaitIndicator()
        {
            if (_waitIndicator == null)
            { }
            else
            {
                // Clearing the field is what lets the next DisplayWaitIndicator call create a
                // fresh window and lets repeated hides do nothing.
                _waitIndicator.Hide();
                _waitIndicator.Exit();
                _waitIndicator = null;
            }
        }

        /// <summary>
        /// The favourites page raises its started and finished loading events around its own loads,
        /// and these two handlers show and hide the shared indicator.
        /// </summary>
        void _favoritesView_FinishedLoadingGraphs(object sender, EventArgs e)
        {
            HideWaitIndicator();
        }

        void _favoritesView_StartedLoadingGraphs(object sender, EventArgs e)
        {
            DisplayWaitIndicator();
        }

        /// <summary>
        /// Series data and whole graphs always go to the favourites page, whatever page is current;
        /// the saved cursor, possibly null, is restored even on an exception.
        /// </summary>
        public void BindGraphSeriesData(int graphID, List<GraphSeriesDefinition> seriesCollection)
        {

            Cursor saveCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                _favoritesView.BindGraphSeriesData(graphID, seriesCollection);
            }
            finally
            {
                Mouse.OverrideCursor = saveCursor;
            }
        }

        public void BindGraph(GraphDefinition graphDefinition, bool bMoreDataAvailable)
        {
            Cursor saveCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                _favoritesView.BindGraph(graphDefinition, bMoreDataAvailable);
            }
            finally
            {
                Mouse.OverrideCursor = saveCursor;
            }
        }

        /// <summary>
        /// Refreshes only the page that OnNavigationChange or BindGraphDefinitions last recorded.
        /// </summary>
        public void RefreshCurrentView()
        {
            Cursor saveCursor = Mouse.OverrideCursor;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                if (_currentPage == _myGraphsView)
                {
                    _myGraphsView.RefreshCurrentView();
                }
                else if (_currentPage == _sharedGraphsView)
                {
                    _sharedGraphsView.RefreshCurrentView();
                }
                else if (_currentPage == _favoritesView)
                {
                    _favoritesView.RefreshCurrentView();
                }
            }
            finally
            {
                Mouse.OverrideCursor = saveCursor;
            }
        }

        /// <summary>
        /// Delete and copy apply only to the two list pages; on favourites these calls do nothing.
        /// </summary>
        public void DeleteCurrentGraph()
        {
            if (_currentPage == _sharedGraphsView)
            {
                _sharedGraphsView.DeleteCurrentGraph();
            }
            else if (_currentPage == _myGraphsView)
            {
                _myGraphsView.DeleteCurrentGraph();
            }
        }

        public void CopyCurrentGraph()
        {
            if (_currentPage == _sharedGraphsView)
            {
                _sharedGraphsView.CopyCurrentGraph();
            }
            else if (_currentPage == _myGraphsView)
            {
                _myGraphsView.CopyCurrentGraph();
            }
        }

        /// <summary>
        /// Maps the point to the root visual, applies the root's own transform and offset, scales
        /// to device pixels (at a factor of 1.5, 100 becomes 150), rounds, and lets ClientToScreen
        /// add the window's screen origin. The visual must be in a window, because FromVisual gives
        /// null otherwise.
        /// </summary>
        private static Point TransformToScreen(Point point, Visual relativeTo)
        {
            System.Windows.Interop.HwndSource hwndSource = System.Windows.PresentationSource.FromVisual(relativeTo) as System.Windows.Interop.HwndSource;
            System.Windows.Media.Visual root = hwndSource.RootVisual;

            System.Windows.Media.GeneralTransform transformToRoot = relativeTo.TransformToAncestor(root);
            Point transformedPoint = transformToRoot.Transform(point);

            // Calculate the sum of any visual transforms that the root might have.
            System.Windows.Media.Matrix rootTransformMatrix = System.Windows.Media.Matrix.Identity;
            System.Windows.Media.Transform rootTransform = System.Windows.Media.VisualTreeHelper.GetTransform(root);
            if (rootTransform != null)
            {
                rootTransformMatrix = System.Windows.Media.Matrix.Multiply(rootTransformMatrix, rootTransform.Value);
            }

            // Add the visual offset of the root itself.
            System.Windows.Vector offsetToRoot = System.Windows.Media.VisualTreeHelper.GetOffset(root);
            rootTransformMatrix.Translate(offsetToRoot.X, offsetToRoot.Y);

            transformedPoint = rootTransformMatrix.Transform(transformedPoint);
            transformedPoint = hwndSource.CompositionTarget.TransformToDevice.Transform(transformedPoint);

            POINT trans = new POINT();
            // Rounds half away from zero: 12.5 gives 13, -12.5 gives -13 and 12.4 gives 12.
            trans.x = (0 < transformedPoint.X) ? (int)(transformedPoint.X + 0.5) : (int)(transformedPoint.X - 0.5);
            trans.y = (0 < transformedPoint.Y) ? (int)(transformedPoint.Y + 0.5) : (int)(transformedPoint.Y - 0.5);

            ClientToScreen(hwndSource.Handle, trans);

            return new Point(trans.x, trans.y);
        }

        #endregion

        #region IDashboardUnusedButRequiredControlInterface Members
        /// <summary>
        /// These interface members accept their data and ignore it.
        /// </summary>
        public void SetHierarchyList(List<GraphHierarchyDefinition> hierarchyCollection)
        {
        }

        public void SetProjectionArchiveList(List<ProjectionArchiveDefinition> projectionArchiveCollection)
        {
        }

        public void SetGraphArchiveList(List<GraphArchiveDefinition> graphArchiveCollection)
        {
        }

        public void SetKeyValueStringCollection(List<KeyValueString> keyValuePairs)
        {
        }

        public void SetTextMessage(string textMessage)
        {
        }
        #endregion
    }
}

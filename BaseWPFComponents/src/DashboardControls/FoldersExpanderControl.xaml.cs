/*
 * Shows a three-item navigation tree (favourites, my graphs, shared graphs) and reports the
 * selected item as index 0, 1 or 2, or -1, through NavigationChanged. Grid rows dropped on
 * Favorites raise GraphAddedToFavorites with the row's graph id, name and company. Labels and the
 * read-only flag come from DashboardUserControl's static members, so DashboardObject and the
 * strings must be set before this control loads. SetSelectedNavigationItem lets the host bring the
 * tree back in line with the frame.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    public partial class FoldersExpanderControl : UserControl
    {
        /// <summary>
        /// The default matches the fallback theme in ThemeDictionaryLocation.
        /// </summary>
        DashboardThemeTypes _dashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE;

        public FoldersExpanderControl()
        {
            // Drops are enabled here, and the Loaded handler switches them off again for a
            // read-only dashboard.
            InitializeComponent();

            this.SizeChanged += new SizeChangedEventHandler(FoldersExpanderControl_SizeChanged);
            
            navFavorites.DragEnter += new DragEventHandler(FoldersExpanderControl_DragEnter);
            navFavorites.AllowDrop = true;
            navFavorites.Drop +=new DragEventHandler(navFavorites_Drop);

            // Set a callback upon load, to set initialization that does not work 
            // in the constructor.
            this.Loaded += (s, e) =>
            {
                LoadLocalizedStrings();

                // The Loaded handler reads DashboardObject, which throws if it is still null.
                if (DashboardUserControl.DashboardObject.IsReadOnly)
                {
                    navFavorites.AllowDrop = false;
                }
            };
        }

        void LoadLocalizedStrings()
        {
            txtFavorites.Text = DashboardUserControl.GetLocalizedString(LocalizedStringIds.LabelNavigationFavorites);
            txtMyGraphs.Text = DashboardUserControl.GetLocalizedString(LocalizedStringIds.LabelNavigationMyGraphs);
            txtSharedGraphs.Text = DashboardUserControl.GetLocalizedString(LocalizedStringIds.LabelNavigationSharedGraphs);
        }

        public DashboardThemeTypes DashboardTheme
        {
            get 
            { 
                return _dashboardTheme; 
            }
            set 
            { 
                _dashboardTheme = value;

                // This is the same slot-0 dictionary swap as in DashboardUserControl, and the path
                // is shared through ThemeDictionaryLocation.
                string resourceDictionaryLocation = DashboardUserControl.ThemeDictionaryLocation(_dashboardTheme);

                ResourceDictionary dic = new ResourceDictionary();
                dic.Source = new Uri(resourceDictionaryLocation, UriKind.Relative);
                this.Resources.MergedDictionaries[0] = dic;
            }
        }
        
        void navFavorites_Drop(object sender, DragEventArgs e)
        {
            // Read-only is checked again at drop time, because AllowDrop is only cleared on
            // Loaded.
            if (DashboardUserControl.DashboardObject.IsReadOnly)
            {
                return;
            }


            IDataObject obj = e.Data;

            if (obj == null)
            {
                return;
            }

            // Expects a DataRowView with GraphDescription, CompanyID and GraphID columns. Any
            // other payload is ignored.
            System.Data.DataRowView rowView = obj.GetData("System.Data.DataRowView") as System.Data.DataRowView;
            if (rowView == null)
            {
                return;
            }
            string graphName = rowView["GraphDescription"].ToString();

            if (GraphAddedToFavorites != null)
            {
                string companyID = rowView["CompanyID"].ToString();
                string graphIDString = rowView["GraphID"].ToString();
                // Convert.ToInt32 turns "42" into 42 but throws FormatException on text that is
                // not an integer.
                GraphAddedToFavorites(this, Convert.ToInt32(graphIDString), graphName, companyID);
            }
        }

        void FoldersExpanderControl_DragEnter(object sender, DragEventArgs e)
        {
            if (DashboardUserControl.DashboardObject.IsReadOnly)
            {
                e.Effects = DragDropEffects.None;
                return;
            }

            IDataObject obj = e.Data;
            // Only grid row drags (a DataRowView) offer Copy. Everything else shows no drop effect.
            if (obj != null && obj.GetDataPresent("System.Data.DataRowView"))
            {
                e.Effects = DragDropEffects.Copy;
            }
            else
                e.Effects = DragDropEffects.None;
        }

        /// <summary>
        /// Each column gets the full control width: a control 180 wide sets all three columns to
        /// 180.
        /// </summary>
        void FoldersExpanderControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            GridLength currentWidth = new GridLength(this.ActualWidth);
            columnFavorites.Width = currentWidth;
            columnMyGraphs.Width = currentWidth;
            columnSharedGraphs.Width = currentWidth;
        }

        /// <summary>
        /// Selecting only when not already selected avoids raising SelectedItemChanged again; any
        /// index outside 0 to 2 is ignored.
        /// </summary>
        public void SetSelectedNavigationItem(int selectedIndex)
        {
            switch (selectedIndex)
            {
                case 0:
                    if (!navFavorites.IsSelected)
                    {
                        navFavorites.IsSelected = true;
                    }
                    break;
                case 1:
                    if (!navMyGraphs.IsSelected)
                    {
                        navMyGraphs.IsSelected = true;
                    }
                    break;
                case 2:
                    if (!navSharedGraphs.IsSelected)
                    {
                        navSharedGraphs.IsSelected = true;
                    }
                    break;
                default:
                    break;
            }
        }
        public event OnNavigationChanged NavigationChanged;
        public event OnGraphAddedToFavorites GraphAddedToFavorites;

        /// <summary>
        /// A selection that is none of the three items, including none at all, still raises
        /// NavigationChanged with -1, which OnNavigationChange treats as no navigation.
        /// </summary>
        void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            int treeSelection = -1;
            TreeViewItem tvItem = navigationTree.SelectedItem as TreeViewItem;
            if (tvItem == navFavorites)
            {
                treeSelection = 0;
            }
            else if (tvItem == navMyGraphs)
            {
                treeSelection = 1;
            }
            else if (tvItem == navSharedGraphs)
            {
                treeSelection = 2;
            }

            if (NavigationChanged != null)
            {
                NavigationChanged(this, treeSelection);
            }
        }
    }
}

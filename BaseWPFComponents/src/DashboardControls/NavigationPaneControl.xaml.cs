/*
 * Hides itself when a text or image element inside it is clicked, and lets callers switch its look
 * by swapping in a theme resource dictionary through the DashboardTheme property. The theme setter
 * resolves the dictionary location with DashboardUserControl.ThemeDictionaryLocation and replaces
 * the first merged dictionary.
 */
using System.Windows.Controls;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Interaction logic for NavigationPaneControl.xaml
    /// </summary>
    public partial class NavigationPaneControl : UserControl
    {
        private DashboardThemeTypes _dashboardTheme;

        public NavigationPaneControl()
        {
            InitializeComponent();
            this.PreviewMouseLeftButtonUp += NavigationPaneControl_PreviewMouseLeftButtonUp;
            // The field is assigned directly, so the setter's dictionary swap does not run during
            // construction.
            _dashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE;
        }

        /// <summary>
        /// Being a preview (tunnelling) handler, it sees the release before child elements handle
        /// the bubbling event.
        /// </summary>
        void NavigationPaneControl_PreviewMouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (e.OriginalSource is System.Windows.Controls.TextBlock || e.OriginalSource is System.Windows.Controls.Image)
            {
                Visibility = System.Windows.Visibility.Hidden;
            }
        }

        public DashboardThemeTypes DashboardTheme
        {
            get { return _dashboardTheme; }
            set 
            {
                _dashboardTheme = value;
                string uriResourse = DashboardUserControl.ThemeDictionaryLocation(_dashboardTheme);
                System.Windows.ResourceDictionary resourceDictionary = new System.Windows.ResourceDictionary();
                resourceDictionary.Source = new System.Uri(uriResourse, System.UriKind.Relative);
                // Replaces slot 0 rather than adding, so repeated theme changes never stack
                // dictionaries; the XAML must already supply at least one merged dictionary or
                // this indexer throws.
                this.Resources.MergedDictionaries[0] = resourceDictionary;
            }
        }
    }
}

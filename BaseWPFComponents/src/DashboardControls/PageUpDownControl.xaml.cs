/*
 * Provides previous/next page buttons whose enabled state is set by callers through
 * EnablePreviousPage and EnableNextPage. Each change of a button's IsEnabled triggers a handler
 * that shows either its enabled or its disabled image. Clicks are re-raised as PreviousPageClick
 * or NextPageClick with the control as sender, and tooltips are filled with localized text once
 * the control has loaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Interaction logic for PageUpDownControl.xaml
    /// </summary>
    public partial class PageUpDownControl : UserControl
    {
        public event RoutedEventHandler PreviousPageClick;
        public event RoutedEventHandler NextPageClick;
        
        public PageUpDownControl()
        {
            InitializeComponent();
            // These handlers keep each button's enabled/disabled image pair in step with the
            // button's IsEnabled value.
            btnNextEnabled.IsEnabledChanged += new DependencyPropertyChangedEventHandler(btnNextEnabled_IsEnabledChanged);
            btnPreviousEnabled.IsEnabledChanged += new DependencyPropertyChangedEventHandler(btnPreviousEnabled_IsEnabledChanged);
            // Tooltips are set on Loaded rather than in the constructor, so the localized lookup
            // runs only once the control is placed in a visual tree.
            this.Loaded += new RoutedEventHandler(
                (s, e) =>
                {
                    LoadLocalizedStrings();
                });

        }

        private void LoadLocalizedStrings()
        {
            btnNextEnabled.ToolTip = DashboardUserControl.GetLocalizedString(LocalizedStringIds.TooltipNextPage);
            btnPreviousEnabled.ToolTip = DashboardUserControl.GetLocalizedString(LocalizedStringIds.TooltipPreviousPage);
        }
        
        /// <summary>
        /// Exactly one of the two images is visible at a time; Hidden keeps the layout slot, so the
        /// button does not change size.
        /// </summary>
        void  btnPreviousEnabled_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (btnPreviousEnabled.IsEnabled == true)
            {
                imgPreviousPageEnabled.Visibility = System.Windows.Visibility.Visible;
                imgPreviousPageDisabled.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                imgPreviousPageEnabled.Visibility = System.Windows.Visibility.Hidden;
                imgPreviousPageDisabled.Visibility = System.Windows.Visibility.Visible;
            }

        }

        void  btnNextEnabled_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (btnNextEnabled.IsEnabled == true)
            {
                imgNextPageEnabled.Visibility = System.Windows.Visibility.Visible;
                imgNextPageDisabled.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                imgNextPageEnabled.Visibility = System.Windows.Visibility.Hidden;
                imgNextPageDisabled.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Raises PreviousPageClick with this control as sender and the button's own event
        /// arguments; with no subscribers the click does nothing.
        /// </summary>
        private void btnPreviousEnabled_Click(object sender, RoutedEventArgs e)
       {
       
           if (PreviousPageClick != null)
           {
               PreviousPageClick(this, e);
           }

       }

        private void btnNextEnabled_Click(object sender, RoutedEventArgs e)
        {
            if (NextPageClick != null)
            {
                NextPageClick(this, e);
            }
        }

        /// <summary>
        /// IsEnabledChanged fires only on an actual change, so passing the current value leaves the
        /// images as they are.
        /// </summary>
        public void EnablePreviousPage( bool bEnabled) 
        {
           btnPreviousEnabled.IsEnabled = bEnabled;
        }

        public void EnableNextPage( bool bEnabled)
        {
           btnNextEnabled.IsEnabled = bEnabled;
        }
    }
}

using System.Windows;

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Busy window the dashboard shows while graphs are being bound.
    /// </summary>
    public partial class WaitAnimationWindow : Window
    {
        public WaitAnimationWindow()
        {
            InitializeComponent();
            txtWaitMessage.Text = DashboardUserControl.GetLocalizedString(LocalizedStringIds.LabelWaitAnimation);
        }

        /// <summary>
        /// Closes the window for good; a closed window cannot be shown again.
        /// </summary>
        public void Exit()
        {
            Close();
        }
    }
}

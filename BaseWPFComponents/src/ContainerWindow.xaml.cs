using System.Windows.Controls;

namespace LANVITOR.BaseWPFComponents
{
	/// <summary>
	/// Interaction logic for ContainerWindow.xaml
	/// </summary>
	public partial class ContainerWindow : UserControl
	{
		public ContainerWindow()
		{
			this.InitializeComponent();
			this.SizeChanged += ContainerWindow_SizeChanged;
		}

		void ContainerWindow_SizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
		{
			// Resizing applies only once a control has been loaded; before that the container just
			// resizes itself.
			if(WPFControlInstance!=null)
			{
				WPFControlInstance.Width = e.NewSize.Width;
				WPFControlInstance.Height = e.NewSize.Height;
			}
		}

		/// <summary>
		/// Load User Control Dynamically
		/// </summary>
		/// <param name="userControlName">Name of User Control to Load</param>
		public void LoadUserControl(string userControlName)
		{
			try
			{
				// CreateInstance with a null assembly name looks the type up in the calling
				// assembly, so the name must be a full type name from there; any failure is
				// swallowed and nothing is added.
				System.Runtime.Remoting.ObjectHandle obj = System.Activator.CreateInstance(null, userControlName);
				this.RootContainer.Children.Add(obj.Unwrap() as UserControl);
			}
			catch (System.Exception)
			{
			}
		}
		/// <summary>
		/// Get the User Control which was loaded by this child container
		/// </summary>
		public UserControl WPFControlInstance
		{
			get
			{
				// Only the first child counts as the loaded control, so a second LoadUserControl
				// call adds a control that this property never returns.
				if(this.RootContainer.Children.Count == 0)
				{
					return null;
				}
				return RootContainer.Children[0] as UserControl;
			}
		}
	}
}

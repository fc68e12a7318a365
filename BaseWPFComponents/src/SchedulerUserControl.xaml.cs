/*
 * Wraps a C1 scheduler as a month calendar with a title and previous and next buttons, and
 * forwards its mouse, selection and view-change events to one ISchedulerNotificationHandler set
 * through SetCallbackInterface. DisplayMonth decides what is shown: it moves the value to day 1,
 * starts the week on that weekday and sizes the visible span to the month. Appointments are added
 * as all-day entries, unless the date's first appointment already has the same text. Theme
 * dictionaries are loaded once per path into a static cache shared by every instance, merged into
 * application resources, and used as the scheduler theme and header background.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using C1.C1Schedule;
using C1.WPF.Schedule;

namespace LANVITOR.BaseWPFComponents
{
	/// <summary>
	/// Interaction logic for SchedulerUserControl.xaml
	/// </summary>
	public partial class SchedulerUserControl : UserControl
	{
		/// <summary>
		/// Receives the forwarded events; while it is null, every scheduler event handler below
		/// does nothing.
		/// </summary>
		protected ISchedulerNotificationHandler _notificationHandler = null;

		public SchedulerUserControl()
		{
			// Runs before InitializeComponent so the scheduler resource dictionary is already in
			// application resources when the XAML is loaded.
			EnsureApplicationResources();
			InitializeComponent();

			this.SizeChanged += SchedulerUserControl_SizeChanged;

			// Setup Double Click ...
			this.Scheduler.MouseDoubleClick += new MouseButtonEventHandler(Scheduler_MouseDoubleClick);
			this.Scheduler.MouseRightButtonDown += new MouseButtonEventHandler(Scheduler_MouseRightButtonDown);
            this.Scheduler.SelectedDateTimeChanged+=new EventHandler<DateTimePropertyChangeEventArgs>(Scheduler_SelectedDateTimeChanged);
            this.Scheduler.BeforeViewChange += new EventHandler<BeforeViewChangeEventArgs>(Scheduler_BeforeViewChange);

			// These bounds limit the dates the scheduler will accept.
			this.Scheduler.Start = new DateTime(1900, 01, 01);
			this.Scheduler.End = new DateTime(2200, 01, 01);
			this.Scheduler.IsInPlaceEditingDisabled = true;
			// Starts on the current month, so previous and next work before a host sets one.
			this.DisplayMonth = DateTime.Today;
		}


		void SchedulerUserControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The scheduler fills whatever height the top panel leaves, e.g. 600 - 40 = 560 for a
			// 600-high control with a 40-high header.
			this.Scheduler.Height = e.NewSize.Height - TopPanel.ActualHeight;
		}

		public void SetCallbackInterface(ISchedulerNotificationHandler callbackHandler)
		{
			_notificationHandler = callbackHandler;
		}

        void Scheduler_BeforeViewChange(object sender, BeforeViewChangeEventArgs e)
        {
            if (_notificationHandler!=null)
            {
                // The handler gets the first date of the requested view, and its return value
                // becomes Handled.
                e.Handled = _notificationHandler.OnSchedulerBeforeViewChanged(e.Dates[0]);
            }
        }

        void Scheduler_SelectedDateTimeChanged(object sender, DateTimePropertyChangeEventArgs e)
        {
            if (_notificationHandler != null)
            {
                _notificationHandler.OnSchedulerSelectedDateChanged(e.NewValue);
            }
        }

		void Scheduler_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (_notificationHandler != null)
			{
				// The position is measured relative to this whole control, header included, not to
				// the scheduler alone.
				_notificationHandler.OnSchedulerMouseRightClick(e.GetPosition(this));
			}
		}

		void Scheduler_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			if (_notificationHandler != null)
			{
				// Passes the scheduler's selected date at the moment of the double click, not the
				// position that was clicked.
				_notificationHandler.OnSchedulerMouseDoubleClick(this.Scheduler.SelectedDateTime);
			}
		}

		/// <summary>
		/// Static, so it is shared by all instances; it maps a theme path to its dictionary so each
		/// theme is loaded and merged into application resources only once.
		/// </summary>
		private static Dictionary<string, ResourceDictionary> _resourceDictionaries = new Dictionary<string,ResourceDictionary>();

		public static void EnsureApplicationResources()
		{
			// Creates an application when none exists, so Application.Current can be used for the
			// merge below.
			if(Application.Current == null)
				new Application();

			// Unlike UITheme, this load is not cached, so each call merges the dictionary again; a
			// load failure is ignored.
			try
			{
				ResourceDictionary rd = Application.LoadComponent(new Uri("/BaseWPFComponents;component/themes/Scheduler/C1Scheduler.xaml", UriKind.Relative)) as ResourceDictionary;
				Application.Current.Resources.MergedDictionaries.Add(rd);
			}
			catch (System.Exception)
			{
			}
		}
		private DateTime _displayMonth;

		public DateTime DisplayMonth
		{
			get
			{
				return _displayMonth;
			}
			set
			{
				//Ensure we are at the start of the month
				_displayMonth = new DateTime(value.Year, value.Month, 1);
				this.Scheduler.BeginUpdate();
				try
				{
					// Starting the week on the weekday of day 1 makes the first row of the view
					// begin with that day.
					this.Scheduler.CalendarHelper.WeekStart = _displayMonth.DayOfWeek;
					this.Scheduler.VisualStartTime = _displayMonth;
					this.txtCalendarTitle.Text = string.Format("{0} {1}", _displayMonth.ToString("MMMM"), _displayMonth.Year);
					// For a 30-day month, AddMonths(1).AddDays(-1) lands on day 30, and the span
					// is 30 - 1 + 1 = 30 days.
					DateTime monthEndDate = _displayMonth.AddMonths(1).AddDays(-1);
					this.Scheduler.VisualTimeSpan = new TimeSpan(monthEndDate.Day - _displayMonth.Day + 1, 0, 0, 0);
				}
				catch (System.Exception)
				{
				}
				finally
				{
					// Runs even when a step above throws, so BeginUpdate is always balanced.
					this.Scheduler.EndUpdate();
				}
			}
		}
		public DateTime SelectedDate
		{
			get { return this.Scheduler.SelectedDateTime; }
			set { this.Scheduler.SelectedDateTime = value; }
		}

		/// <summary>
		/// Add an all-day Appointment For Specified Date
		/// </summary>
		/// <param name="appointmentDate">Date of the appointment</param>
		/// <param name="appointmentText">Subject and body of the appointment</param>
		public void AddAppointment(DateTime appointmentDate, string appointmentText)
		{
			// Only the first appointment on that date is compared, so different text on the same
			// date adds a second appointment; an empty date returns null, so null text is never
			// added.
			if (GetAppointmentText(appointmentDate) == appointmentText)
			{
				return;
			}

			Appointment app = new Appointment();
			app.AllDayEvent = true;
			app.Start = appointmentDate;
			app.Subject = appointmentText;
			app.Body = appointmentText;
			this.Scheduler.DataStorage.AppointmentStorage.Appointments.Add(app);
		}

		public string GetAppointmentText(DateTime appointmentDate)
		{
			// The window runs 24 hours from appointmentDate itself, so a time of day on the
			// argument shifts which appointments are found.
			AppointmentList occurrences = this.Scheduler.DataStorage.AppointmentStorage.Appointments.GetOccurrences(appointmentDate, appointmentDate.AddDays(1));
			if (occurrences.Count == 0)
			{
				return null;
			}
			return occurrences[0].Subject;
		}

		private SchedulerThemeTypes _themeType;

		public SchedulerThemeTypes UITheme
		{
			get
			{
				return _themeType;
			}
			set
			{
				_themeType = value;

				string themeXamlFile = string.Empty;

				switch (_themeType)
				{
					case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007BLUE:
						themeXamlFile = "/BaseWPFComponents;component/themes/Scheduler/SchedulerThemes/Office2007/Blue.xaml";
						break;
					case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007BLACK:
						themeXamlFile = "/BaseWPFComponents;component/themes/Scheduler/SchedulerThemes/Office2007/Black.xaml";
						break;
					case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007SILVER:
						themeXamlFile = "/BaseWPFComponents;component/themes/Scheduler/SchedulerThemes/Office2007/Silver.xaml";
						break;
					case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007AQUA:
						themeXamlFile = "/BaseWPFComponents;component/themes/Scheduler/SchedulerThemes/Office2007/Silver.xaml";
						break;
					case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2003:
						themeXamlFile = "/BaseWPFComponents;component/themes/Scheduler/SchedulerThemes/Office2003/Blue.xaml";
						break;
					case SchedulerThemeTypes.SCHEDULERTHEME_OFFICEXP:
					case SchedulerThemeTypes.SCHEDULERTHEME_WINDOWSXP:
						themeXamlFile = "/BaseWPFComponents;component/themes/Scheduler/SchedulerThemes/Office2003/Classic.xaml";
						break;
					// Any value not listed above gets the default Office 2007 theme.
					default:
						themeXamlFile = "/BaseWPFComponents;component/themes/Scheduler/SchedulerThemes/Office2007/Default.xaml";
						break;
				}

				if (themeXamlFile.Length > 0)
				{
					ResourceDictionary rd = null;
					if (!_resourceDictionaries.Keys.Contains(themeXamlFile))
					{
						rd = Application.LoadComponent(new Uri(themeXamlFile, UriKind.Relative)) as ResourceDictionary;
						if (rd != null)
						{
							if (Application.Current == null)
								new Application();
							//Add to Application so it can be accessed from anywhere
							Application.Current.Resources.MergedDictionaries.Add(rd);
							_resourceDictionaries.Add(themeXamlFile, rd);
						}

					}
					else
					{
						rd = _resourceDictionaries[themeXamlFile];
					}

					// A cached dictionary is reused as is, so a theme that was chosen before is
					// not merged into application resources again.
					this.Scheduler.Theme = rd;

					this.UpdateThemeStyles();
				}
			}
		}
		void UpdateThemeStyles()
		{
			//Update Header Section Background
			System.Windows.Media.Brush selectedControlAreaBrush = this.Scheduler.Theme["C1Scheduler_ControlArea_Brush"] as System.Windows.Media.Brush;
			// When the theme lacks that key or it is not a Brush, the header keeps its previous
			// background.
			if (selectedControlAreaBrush != null)
			{
				TopPanel.Background = selectedControlAreaBrush;
			}
		}
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// DisplayMonth is always on day 1, so stepping a month never has to clamp the day.
			DisplayMonth = DisplayMonth.AddMonths(-1);
		}

		private void btnNext_Click(object sender, RoutedEventArgs e)
		{
			DisplayMonth = DisplayMonth.AddMonths(1);
		}
	}
}

// Stand-in for the ComponentOne WPF scheduler (C1.WPF.Schedule / C1.C1Schedule): only the members
// BaseWPFComponents calls. It keeps the values set on it, raises SelectedDateTimeChanged and
// BeforeViewChange when the date or the view changes, and GetOccurrences returns the appointments
// in a range. It draws nothing.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using C1.C1Schedule;

namespace C1.C1Schedule
{
	public class Appointment
	{
		public bool AllDayEvent { get; set; }
		public DateTime Start { get; set; }
		public string Subject { get; set; }
		public string Body { get; set; }
	}

	public class AppointmentList : List<Appointment>
	{
	}

	public class AppointmentCollection
	{
		private readonly List<Appointment> _items = new List<Appointment>();

		public void Add(Appointment appointment)
		{
			_items.Add(appointment);
		}

		/// <summary>
		/// Appointments that fall in [start, end): an all-day appointment covers its whole day, any
		/// other one the instant it starts.
		/// </summary>
		public AppointmentList GetOccurrences(DateTime start, DateTime end)
		{
			AppointmentList list = new AppointmentList();
			foreach (Appointment a in _items)
			{
				DateTime from = a.AllDayEvent ? a.Start.Date : a.Start;
				DateTime to = a.AllDayEvent ? from.AddDays(1) : a.Start;
				if (from < end && (to > start || from >= start))
					list.Add(a);
			}
			return list;
		}
	}

	public class AppointmentStorage
	{
		private readonly AppointmentCollection _appointments = new AppointmentCollection();
		public AppointmentCollection Appointments { get { return _appointments; } }
	}
}

namespace C1.WPF.Schedule
{
	public class DateTimePropertyChangeEventArgs : EventArgs
	{
		public DateTimePropertyChangeEventArgs(DateTime oldValue, DateTime newValue)
		{
			OldValue = oldValue;
			NewValue = newValue;
		}
		public DateTime OldValue { get; private set; }
		public DateTime NewValue { get; private set; }
	}

	public class BeforeViewChangeEventArgs : EventArgs
	{
		public BeforeViewChangeEventArgs(List<DateTime> dates)
		{
			Dates = dates;
		}
		/// <summary>The days the new view shows, first day first.</summary>
		public List<DateTime> Dates { get; private set; }
		/// <summary>Set to true to keep the current view.</summary>
		public bool Handled { get; set; }
	}

	public class CalendarHelper
	{
		public CalendarHelper()
		{
			WeekStart = DayOfWeek.Sunday;
		}
		public DayOfWeek WeekStart { get; set; }
	}

	public class DataStorage
	{
		private readonly AppointmentStorage _appointmentStorage = new AppointmentStorage();
		public AppointmentStorage AppointmentStorage { get { return _appointmentStorage; } }
	}

	public class C1Scheduler : Control
	{
		private readonly CalendarHelper _calendarHelper = new CalendarHelper();
		private readonly DataStorage _dataStorage = new DataStorage();
		private DateTime _selectedDateTime;
		private DateTime _visualStartTime;
		private TimeSpan _visualTimeSpan = TimeSpan.FromDays(1);
		private DateTime _shownStartTime;
		private TimeSpan _shownTimeSpan = TimeSpan.FromDays(1);
		private int _updateCount;

		public event EventHandler<DateTimePropertyChangeEventArgs> SelectedDateTimeChanged;
		public event EventHandler<BeforeViewChangeEventArgs> BeforeViewChange;

		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public bool IsInPlaceEditingDisabled { get; set; }
		public ResourceDictionary Theme { get; set; }
		public CalendarHelper CalendarHelper { get { return _calendarHelper; } }
		public DataStorage DataStorage { get { return _dataStorage; } }

		public DateTime SelectedDateTime
		{
			get { return _selectedDateTime; }
			set
			{
				DateTime old = _selectedDateTime;
				_selectedDateTime = value;
				if (old != value && SelectedDateTimeChanged != null)
					SelectedDateTimeChanged(this, new DateTimePropertyChangeEventArgs(old, value));
			}
		}

		public DateTime VisualStartTime
		{
			get { return _visualStartTime; }
			set { _visualStartTime = value; CommitView(); }
		}

		public TimeSpan VisualTimeSpan
		{
			get { return _visualTimeSpan; }
			set { _visualTimeSpan = value; CommitView(); }
		}

		public void BeginUpdate()
		{
			_updateCount++;
		}

		public void EndUpdate()
		{
			if (_updateCount > 0)
				_updateCount--;
			CommitView();
		}

		/// <summary>
		/// Outside BeginUpdate/EndUpdate a changed start or span asks BeforeViewChange first; a
		/// handler that sets Handled puts the previous view back.
		/// </summary>
		private void CommitView()
		{
			if (_updateCount > 0 || (_visualStartTime == _shownStartTime && _visualTimeSpan == _shownTimeSpan))
				return;

			List<DateTime> dates = new List<DateTime>();
			int days = Math.Max(1, (int)Math.Ceiling(_visualTimeSpan.TotalDays));
			for (int i = 0; i < days; i++)
				dates.Add(_visualStartTime.Date.AddDays(i));

			BeforeViewChangeEventArgs e = new BeforeViewChangeEventArgs(dates);
			if (BeforeViewChange != null)
				BeforeViewChange(this, e);

			if (e.Handled)
			{
				_visualStartTime = _shownStartTime;
				_visualTimeSpan = _shownTimeSpan;
			}
			else
			{
				_shownStartTime = _visualStartTime;
				_shownTimeSpan = _visualTimeSpan;
			}
		}
	}
}

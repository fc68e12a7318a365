// Stand-in for the ComponentOne WPF chart (C1.WPF.C1Chart): only the members BaseWPFComponents
// calls. It stands in for a renderer: it keeps what it is given and draws nothing.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace C1.WPF.C1Chart
{
	public enum ChartType
	{
		Bar, BarStacked, BarStacked100pc, Bar3D, BarStacked3D, BarStacked100pc3D,
		Column, ColumnStacked, ColumnStacked100pc, Column3D, ColumnStacked3D, ColumnStacked100pc3D,
		Line, LineStacked, LineStacked100pc, LineSymbols, LineSymbolsSmoothed, LineSymbolsStacked,
		Pie, PieExploded, Pie3D, PieExploded3D
	}

	public interface IRenderer
	{
	}

	public class Renderer2D : IRenderer
	{
	}

	public class Renderer3D : IRenderer
	{
		public object Symbol { get; set; }
	}

	public class DataPoint
	{
		public DataPoint(int pointIndex)
		{
			PointIndex = pointIndex;
		}
		public int PointIndex { get; private set; }
	}

	public class DataSeries
	{
		public DataSeries()
		{
			Values = new DoubleCollection();
		}
		public string Label { get; set; }
		public Brush SymbolFill { get; set; }
		public Style SymbolStyle { get; set; }
		public ChartType? ChartType { get; set; }
		public DataTemplate PointTooltipTemplate { get; set; }
		public DoubleCollection Values { get; set; }
		public object Tag { get; set; }
	}

	public class ChartData
	{
		private readonly ObservableCollection<DataSeries> _children = new ObservableCollection<DataSeries>();
		public ObservableCollection<DataSeries> Children { get { return _children; } }
		public IEnumerable ItemNames { get; set; }
		public IRenderer Renderer { get; set; }
	}

	public class Axis : FrameworkElement
	{
		public object Title { get; set; }
		public IEnumerable ItemsSource { get; set; }
		public double AnnoAngle { get; set; }
		public object AnnoTemplate { get; set; }
		public double MajorTickOverlap { get; set; }
		public double MinorTickOverlap { get; set; }
	}

	public class ChartView
	{
		private readonly Axis _axisX = new Axis();
		private readonly Axis _axisY = new Axis();
		public Axis AxisX { get { return _axisX; } }
		public Axis AxisY { get { return _axisY; } }
		public Size3D Ratio { get; set; }
		public Size3D AxisSize { get; set; }
	}

	public class C1Chart : Control
	{
		private readonly ChartData _data = new ChartData();
		private readonly ChartView _view = new ChartView();
		private int _updateCount;

		public ChartType ChartType { get; set; }
		public ChartData Data { get { return _data; } }
		public ChartView View { get { return _view; } }
		/// <summary>
		/// Here BeginUpdate and EndUpdate only count nesting and draw nothing. The ComponentOne
		/// chart instead holds back redrawing between them and redraws after the outermost
		/// EndUpdate.
		/// </summary>
		public void BeginUpdate()
		{
			_updateCount++;
		}

		public void EndUpdate()
		{
			if (_updateCount > 0)
				_updateCount--;
		}
	}
}

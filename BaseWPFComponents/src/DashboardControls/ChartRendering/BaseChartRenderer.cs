/*
 * Turns a graph definition into a configured C1Chart inside a chart container. It sets the chart
 * type, renderer, axis texts, label templates, tooltips and colours, and draws up to ten data
 * series. ChartControl, which BindToChart stores, must be set before BindGraphSeriesData or
 * GetSeriesDisplayName run. BindGraphSeriesData either builds series on an empty chart or appends
 * values to the existing series by position. Category labels of non-pie charts carry a leading '='
 * so they can be picked out and copied, stripped, into the container's lstItemNames list. Static
 * helpers classify chart types, pick axis texts and flatten a definition into a DataTable, and the
 * two static brush lists are shared by every instance.
 */
using C1.WPF.C1Chart;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;

namespace LANVITOR.BaseWPFComponents.DashboardControls.ChartRendering
{
    /// <summary>
    /// Generic chart renderer class.  This class will be base class for chart renderers (column, bar, pie)
    /// </summary>
    public class BaseChartRenderer : IChartRenderer
    {
        public BaseChartRenderer(GraphDefinition graphDefinition)
        {
            RenderGraphDefinition = graphDefinition;
            // The colour lists are static and shared by every renderer, so only the first instance
            // fills them. Both lists hold exactly ten entries, which is why BindToChart and
            // BindGraphSeriesData stop after ten series.
            if (_seriesColors.Count == 0)
            {
                InitColors();
            }
        }

        /// <summary>
        /// Fills both static lists in matching order, so position i in the hover list belongs to
        /// position i in the normal list. Each hex string is parsed by WPF's BrushConverter and
        /// cast to SolidColorBrush.
        /// </summary>
        private void InitColors()
        {
            //Initialize graph element colors
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#0076AD"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FF9E36"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#249F33"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#6F51A1"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#00A9E0"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FFEB3B"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#6CE07A"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#9C27B0"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#BC0A0A"));
            _seriesColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#D9D9D9"));

            //Initialize graph hover element colors
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#005D94"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#E07400"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#02660E"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#5B4284"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#0090C7"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#FFC926"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#4DC65B"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#7E1F8E"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#980000"));
            _seriesHoverColors.Add((SolidColorBrush)new BrushConverter().ConvertFrom("#B3B3B3"));
        }

        /// <summary>
        /// Returns the shared hover brush for a drawn-series position; indexes outside 0 to 9 throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Brush GetHoverColor(int seriesIndex)
        {
            return _seriesHoverColors[seriesIndex];
        }

        /// <summary>
        /// Same indexing rule as GetHoverColor. Callers pass the position among drawn series, so
        /// colours stay consecutive when series are skipped.
        /// </summary>
        public static Brush GetColor(int seriesIndex)
        {
            return _seriesColors[seriesIndex];
        }

        /// <summary>
        /// Set by the constructor; every binding, axis and tooltip choice below reads from it.
        /// </summary>
        public GraphDefinition RenderGraphDefinition
        {
            get;
            set;
        }

        /// <summary>
        /// Null until BindToChart stores it or a caller sets it. BindGraphSeriesData and
        /// GetSeriesDisplayName dereference it without a check.
        /// </summary>
        public C1Chart ChartControl
        {
            get;
            set;
        }

        /// <summary>
        /// Build the drilldown path
        /// </summary>
        private string BuildHierarchyPath(string componentValues, string componentLengths, int startingLevel)
        {
            // componentLengths is a run of two-digit lengths that cut componentValues into one
            // value per hierarchy level, starting at startingLevel. For lengths "0203" and values
            // "ABCDE" from level 0, the result is "<level 0 description> = AB, <level 1
            // description> = CDE".
            string pathSegment = string.Empty;
            string valueSegment = string.Empty;
            var hierarchyPath = new StringBuilder();

            int currentIndex = startingLevel;

            // Loops until every two-character length is consumed, so an empty length string gives
            // an empty path. An odd number of characters or non-digits make Substring or int.Parse
            // throw, and more lengths than hierarchy levels make the level index throw; the public
            // overload catches these.
            while (componentLengths.Length != 0)
            {
                int iSegment = int.Parse(componentLengths.Substring(0, 2));
                componentLengths = componentLengths.Substring(2);
                pathSegment = RenderGraphDefinition.GraphHierarchy.HierarchyLevels[currentIndex++].LevelDescription;
                // Padding keeps Substring in range when the value string is shorter than the
                // declared segment, so a missing tail shows as spaces. Characters beyond the total
                // of all lengths are left unused.
                componentValues = componentValues.PadRight(iSegment, ' ');
                valueSegment = componentValues.Substring(0, iSegment);
                componentValues = componentValues.Substring(iSegment);
                // currentIndex has already been incremented, so this is true from the second
                // segment on and puts separators only between segments.
                if (currentIndex > startingLevel + 1)
                {
                    hierarchyPath.Append(", ");
                }

                hierarchyPath.AppendFormat("{0} = {1}", pathSegment, valueSegment);
            }
            return hierarchyPath.ToString();
        }

        /// <summary>
        /// Builds the path of components already drilled through, from level 0. In history view it
        /// adds the current level's own component, whose single length is turned into the two-digit
        /// form the parser expects (5 becomes "05").
        /// </summary>
        public virtual string BuildHierarchyPath()
        {
            try
            {
                string hierarchyPath = BuildHierarchyPath(RenderGraphDefinition.PreviousLevelComponentValues, RenderGraphDefinition.PreviousComponentLength, 0);
                // A current length of zero means there is no current component to show, so the
                // history part is skipped.
                if (RenderGraphDefinition.IsViewingHistory && RenderGraphDefinition.CurrentComponentLength != 0)
                {
                    string historyPath = string.Empty;

                    // The separator is needed only when a previous-level path exists.
                    if (hierarchyPath.Length != 0)
                    {
                        historyPath = ", ";
                    }
                    // A failure in the history part resets it to empty, dropping the separator
                    // too, so the previous-level path is still returned.
                    try
                    {
                        // GraphHierarchyLevel counts from one, hence the minus one for the start
                        // level. A length above 99 becomes three digits, which the two-digit
                        // parser cannot split, so it lands in the catch below.
                        historyPath += BuildHierarchyPath(RenderGraphDefinition.CurrentLevelComponentValue, RenderGraphDefinition.CurrentComponentLength.ToString().PadLeft(2, '0'), RenderGraphDefinition.GraphHierarchyLevel - 1);
                    }
                    catch (Exception)
                    {
                        historyPath = string.Empty;
                    }
                    hierarchyPath += historyPath;
                }
                return hierarchyPath;
            }
            catch (Exception)
            {
                // Any failure in the previous-level part, such as malformed lengths, shows this
                // text in place of the path instead of propagating.
                return "Invalid drilldown path - check previous component values in server response";
            }
        }

        /// <summary>
        /// Classifies the application's chart-level type. These static checks drive axis
        /// orientation, label placement and template choice throughout the class; any type not
        /// listed, Default included, is not a column type.
        /// </summary>
        public static bool IsColumnType(ChartTypes chartType)
        {
            bool isColumnType = false;

            switch (chartType)
            {
                case ChartTypes.ColumnClustered:
                case ChartTypes.ColumnStacked:
                case ChartTypes.Column100PercentStacked:
                    isColumnType = true;
                    break;
            }

            return isColumnType;
        }

        public static bool IsPieType(ChartTypes chartType)
        {
            return chartType == ChartTypes.PieExploded || chartType == ChartTypes.PieSimple;
        }

        /// <summary>
        /// All six line variants count, with or without markers or stacking.
        /// </summary>
        public static bool IsLineType(ChartTypes chartType)
        {
            bool isLineType = false;
            switch (chartType)
            {
                case ChartTypes.LineSimple:
                case ChartTypes.LineStacked:
                case ChartTypes.LineSimpleWithMarkers:
                case ChartTypes.LineStackedWithMarkers:
                case ChartTypes.Line100PercentStackedWithMarkers:
                case ChartTypes.Line100PercentStacked:
                    isLineType = true;
                    break;

            }

            return isLineType;
        }

        /// <summary>
        /// Bar types put categories on the vertical axis, which is why callers swap axes and label
        /// targets when this is true.
        /// </summary>
        public static bool IsBarType(ChartTypes chartType)
        {
            bool isBarType = false;
            switch (chartType)
            {
                case ChartTypes.BarClustered:
                case ChartTypes.BarStacked:
                case ChartTypes.Bar100PercentStacked:
                    isBarType = true;
                    break;
            }
            return isBarType;
        }

        /// <summary>
        /// Column and line charts keep components on the horizontal axis, so they get the component
        /// text here. Every other type, bar and pie included, gets the value text, so a bar chart
        /// gets VerticalAxisLabel or ValueTypeDescription.
        /// </summary>
        public static string GetHorizontalAxisText(GraphDefinition graphDefinition)
        {
            return InternalGetAxisText(graphDefinition, IsColumnType(graphDefinition.ChartType) || IsLineType(graphDefinition.ChartType));
        }

        /// <summary>
        /// Always returns the component text, whatever the chart orientation.
        /// </summary>
        public static string GetComponentColumnName(GraphDefinition graphDefinition)
        {
            return InternalGetAxisText(graphDefinition, true);
        }

        /// <summary>
        /// The flag selects component text (true) or value text (false). HorizontalAxisLabel is
        /// read in the component role and VerticalAxisLabel in the value role, not as screen
        /// positions.
        /// </summary>
        private static string InternalGetAxisText(GraphDefinition graphDefinition, bool isHorizontalAxis)
        {
            if (isHorizontalAxis)
            {
                // An explicit label wins. Otherwise normal view names the current hierarchy level
                // in plural and history view names the periodicity, matching the period/year item
                // labels used in history view.
                if (String.IsNullOrEmpty(graphDefinition.HorizontalAxisLabel))
                {
                    if (!graphDefinition.IsViewingHistory)
                    {
                        // A GraphHierarchyLevel of zero would index -1 and throw.
                        return graphDefinition.GraphHierarchy.HierarchyLevels[graphDefinition.GraphHierarchyLevel - 1].PluralLevelDescription;
                    }
                    else
                    {
                        return graphDefinition.DashboardObject.GraphPeriodicityDescription;
                    }
                }
                else
                    return graphDefinition.HorizontalAxisLabel;
            }
            else
            {
                // A null or empty label falls back to the graph's value type description.
                if (string.IsNullOrEmpty(graphDefinition.VerticalAxisLabel))
                {
                    return graphDefinition.ValueTypeDescription;

                }

                return graphDefinition.VerticalAxisLabel;

            }

        }

        /// <summary>
        /// Exact complement of GetHorizontalAxisText: column and line charts get the value text
        /// here and all other types the component text.
        /// </summary>
        public static string GetVerticalAxisText(GraphDefinition graphDefinition)
        {
            return InternalGetAxisText(graphDefinition, !IsColumnType(graphDefinition.ChartType) && !IsLineType(graphDefinition.ChartType));
        }

        /// <summary>
        /// Overload for the chart library's own ChartType enum, used after a type has been
        /// converted. Only the three 2D column kinds count, so Column3D and the other 3D column
        /// types return false.
        /// </summary>
        protected static bool IsColumnType(ChartType chartType)
        {
            bool isColumnType = false;

            switch (chartType)
            {
                case ChartType.Column:
                case ChartType.ColumnStacked:
                case ChartType.ColumnStacked100pc:
                    isColumnType = true;
                    break;
            }

            return isColumnType;
        }

        /// <summary>
        /// Fills the chart in ChartControl with up to ten series. On an empty chart it creates
        /// styled series; otherwise it appends each definition's values to the existing series at
        /// the same position, so the chart must already hold a series for each incoming definition.
        /// Unlike BindToChart, it does not check IncludeSeriesInChart.
        /// </summary>
        public void BindGraphSeriesData(ChartContainer chartContainer, List<GraphSeriesDefinition> seriesCollection)
        {
            ObservableCollection<string> itemNames = new ObservableCollection<string>();
            int seriesIndex = 0;
            // The mode is decided once from the chart's current series count, so a single call
            // never mixes creating and appending.
            bool isNew = ChartControl.Data.Children.Count == 0;

            // BeginUpdate defers redrawing while series and values change. The finally block pairs
            // it with EndUpdate, so the chart resumes updating even if binding throws.
            ChartControl.BeginUpdate();

            try
            {
                foreach (GraphSeriesDefinition seriesDefinition in seriesCollection)
                {
                    // As in BindToChart, only ten series are drawn, one per colour.
                    if (seriesIndex > 9)
                    {
                        break;
                    }

                    DataSeries dataSeries = null;
                    if (isNew)
                    {
                        dataSeries = new DataSeries();
                        dataSeries.Label = seriesDefinition.SeriesDescription;
                        // Colour follows the series' position in the incoming list, the same index
                        // rule BindToChart uses.
                        dataSeries.SymbolFill = GetColor(seriesIndex);
                        if (RenderGraphDefinition.GraphViewType == GraphViewTypes.TwoD)
                        {
                            dataSeries.SymbolStyle = chartContainer.FindResource("ChartElementStyle") as Style;
                        }
                        else
                        {
                            dataSeries.SymbolStyle = chartContainer.FindResource("ChartElementStyle3D") as Style;
                        }

                        bool isColumnChart = false;
                        // A per-series chart type applies to that series only. Default leaves the
                        // series on the chart-wide type, and there is no pie exception here,
                        // unlike BindToChart.
                        if (seriesDefinition.SeriesChartType != ChartTypes.Default)
                        {
                            dataSeries.ChartType = ConvertPELDAVIKChartTypeIntoC1ChartType(seriesDefinition.SeriesChartType, RenderGraphDefinition.GraphViewType);
                            isColumnChart = IsColumnType(dataSeries.ChartType.Value);
                        }
                        else
                        {
                            isColumnChart = IsColumnType(ChartControl.ChartType);
                        }

                        // Looked up by resource key in the container; a Default unit type falls
                        // back to the graph's value type inside GetTooltipType.
                        dataSeries.PointTooltipTemplate = chartContainer.FindResource(GetTooltipType(seriesDefinition.SeriesUnitType, seriesDefinition.SeriesDisplayPrecision)) as DataTemplate;
                    }
                    else
                    {
                        // Append mode matches series by position, so the incoming list must be in
                        // the same order as the series already on the chart.
                        dataSeries = ChartControl.Data.Children[seriesIndex];
                    }

                    DoubleCollection values = new DoubleCollection();
                    foreach (var item in seriesDefinition.SeriesDataValues)
                    {
                        values.Add(item.DataValue);
                        // Category labels come from the first series only; the other series are
                        // expected to share its components.
                        if (seriesIndex == 0)
                        {
                            // The '=' prefix marks labels for the container's axis list, and pies
                            // get none, so they stay out of lstItemNames. Normal view uses the
                            // component value, and history view joins period and year with " / ".
                            string itemString = "=";
                            if (IsPieType(RenderGraphDefinition.ChartType))
                            {
                                itemString = string.Empty;
                            }

                            if (!RenderGraphDefinition.IsViewingHistory)
                            {
                                itemString += item.ComponentValue.ToString();
                            }
                            else
                            {
                                itemString += string.Format("{0} / {1}", item.Period, item.Year);
                            }

                            itemNames.Add(itemString);
                        }
                    }

                    if (isNew)
                    {
                        dataSeries.Values = values;
                        ChartControl.Data.Children.Add(dataSeries);
                    }
                    else
                    {
                        // Values are added one by one to the series' existing collection, so
                        // earlier points stay and the new ones follow them.
                        foreach (var item in values)
                        {
                            dataSeries.Values.Add(item);
                        }
                        values.Clear();
                    }

                    seriesIndex++;
                }

                // On a new bar chart the names go to the Y axis; in every other case they become
                // the chart's item names and go through UpdateLabels to the container's axis list.
                bool isBarType = IsBarType(RenderGraphDefinition.ChartType);
                if (isNew)
                {
                    if (isBarType)
                    {
                        ChartControl.View.AxisY.ItemsSource = itemNames;
                    }
                    else
                    {
                        ChartControl.Data.ItemNames = itemNames.ToArray();
                        UpdateLabels(chartContainer, ref itemNames);
                    }
                }
                else
                {
                    if (isBarType)
                    {
                        ChartControl.Data.ItemNames = itemNames.ToArray();
                        UpdateLabels(chartContainer, ref itemNames);
                    }
                    else
                    {
                        ChartControl.Data.ItemNames = itemNames.ToArray();
                        UpdateLabels(chartContainer, ref itemNames);
                    }
                }


            }
            finally
            {
                ChartControl.EndUpdate();
            }
        }

        /// <summary>
        /// Copies each '='-prefixed name, without the prefix, to the container's lstItemNames and
        /// makes that list the category axis source: vertical for bar charts, horizontal otherwise.
        /// The list is not cleared here; BindToChart clears it, so names from repeated calls
        /// accumulate until the next bind.
        /// </summary>
        public void UpdateLabels(ChartContainer chartContainer, ref ObservableCollection<string> itemNames)
        {
            bool isBarType = IsBarType(RenderGraphDefinition.ChartType);
            foreach (string itemString in itemNames)
            {
                if (itemString.StartsWith("="))
                {
                    chartContainer.lstItemNames.Add(itemString.Substring(1));  // [1:] to get rid of the '='
                }
            }

            if (isBarType)
                chartContainer.VerticalAxis.ItemsSource = chartContainer.lstItemNames;
            else
                chartContainer.HorizontalAxis.ItemsSource = chartContainer.lstItemNames;
        }

        /// <summary>
        /// Bind graph definition to chart control
        /// </summary>
        public virtual void BindToChart(ChartContainer chartContainer, C1Chart chartControl)
        {
            // Stored so that later calls to BindGraphSeriesData and GetSeriesDisplayName reach
            // this chart.
            ChartControl = chartControl;

            chartContainer.ChartTitle = RenderGraphDefinition.GraphDescription;

            SetGraphType(chartControl, RenderGraphDefinition.ChartType, RenderGraphDefinition.GraphViewType);

            // These preset names stay only for bar charts. For every other type they are replaced
            // further down by the first series' labels.
            chartControl.Data.ItemNames = RenderGraphDefinition.SeriesAxisElementNames.ToArray();

            chartContainer.HierarchyPath.Text = BuildHierarchyPath();

            string horizontalAxisText = GetHorizontalAxisText(RenderGraphDefinition);
            string verticalAxisText = GetVerticalAxisText(RenderGraphDefinition);

            // The caption is shown only for 3D pies. For pies the vertical text is the component
            // text and the horizontal text is the value text, so it reads "components - values".
            if (RenderGraphDefinition.GraphViewType == GraphViewTypes.ThreeD && (IsPieType(RenderGraphDefinition.ChartType)))
            {
                chartContainer.ComponentInfo.Text = verticalAxisText + " - " + horizontalAxisText;
                chartContainer.ComponentInfo.Visibility = Visibility.Visible;
            }
            else
            {
                chartContainer.ComponentInfo.Visibility = Visibility.Collapsed;
            }

            // In 3D the settings panel is shown, and the view's Ratio and AxisSize are built from
            // the Value of the container's x, y, z and ax, ay, az members. In 2D the panel is
            // hidden and these view settings are left as they were.
            if (RenderGraphDefinition.GraphViewType == GraphViewTypes.ThreeD)
            {
                chartContainer.ThreeDSettingsPanel.Visibility = Visibility.Visible;
                chartControl.View.Ratio = new Size3D(chartContainer.x.Value, chartContainer.y.Value, chartContainer.z.Value);
                chartControl.View.AxisSize = new Size3D(chartContainer.ax.Value, chartContainer.ay.Value, chartContainer.az.Value);
            }
            else
            {
                chartContainer.ThreeDSettingsPanel.Visibility = Visibility.Collapsed;
            }

            // Labels tilt by 60 degrees when there are more than ten components or in history
            // view. This reads the first series, so the definition is expected to hold at least
            // one series.
            if (RenderGraphDefinition.SeriesDefinitions[0].SeriesDataValues.Count > 10 || RenderGraphDefinition.IsViewingHistory)
            {
                chartContainer.HorizontalAxis.AnnoAngle = 60;
            }
            else
            {
                chartContainer.HorizontalAxis.AnnoAngle = 0;
            }


            // The chart's own X-axis title and the container's separate label get the same text.
            chartContainer.chartControl.View.AxisX.Title = horizontalAxisText;

            chartContainer.HorizontalAxisLabel.Text = horizontalAxisText;
            chartContainer.HorizontalAxisLabel.Visibility = Visibility.Visible;
            chartContainer.AlternateXAxis.Visibility = Visibility.Collapsed;
            chartContainer.HorizontalAxis.MajorTickOverlap = 1;
            chartContainer.HorizontalAxis.MinorTickOverlap = 1;

            chartContainer.VerticalAxisLabel.Text = verticalAxisText;

            // Picks the value-axis template by unit type. Precision 2 picks the two-decimal
            // variant and any other precision the default; Dollars has a single template. As with
            // tooltips, precision comes from the first series only.
            switch (RenderGraphDefinition.GraphValueType)
            {
                case SeriesUnitTypes.Dollars:
                    chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("CurrencyAxisTemplate");
                    break;
                case SeriesUnitTypes.Percentage:
                    if (RenderGraphDefinition.SeriesDefinitions[0].SeriesDisplayPrecision == 2)
                        chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("PercentageAxisTemplate2");
                    else
                        chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("PercentageAxisTemplate");

                    break;
                case SeriesUnitTypes.Units:
                default:
                    if (RenderGraphDefinition.SeriesDefinitions[0].SeriesDisplayPrecision == 2)
                        chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("UnitsAxisTemplate2");
                    else
                        chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("UnitsAxisTemplate");
                    break;

            }

            // These two types map to 100%-stacked chart types in
            // ConvertPELDAVIKChartTypeIntoC1ChartType. The value axis therefore shows percentages
            // whatever unit the graph uses, and this overrides the template chosen above.
            if (RenderGraphDefinition.ChartType == ChartTypes.Column100PercentStacked ||
                (RenderGraphDefinition.ChartType == ChartTypes.Line100PercentStacked))
                chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("PercentageAxisTemplate");

            // For bar charts the vertical axis carries component names, so its template and the
            // label margin are chosen from the longest name, replacing the unit template chosen
            // above.
            if (IsBarType(RenderGraphDefinition.ChartType))
            {
                // Like the checks above, this reads the first series, whose components every
                // series shares.
                if (RenderGraphDefinition.SeriesDefinitions[0].SeriesDataValues.Count > 5)
                {
                    int maxComponentLength = 0;
                    foreach (var seriesValue in (RenderGraphDefinition.SeriesDefinitions[0].SeriesDataValues))
                    {
                        if (seriesValue.ComponentValue.Length > maxComponentLength)
                            maxComponentLength = seriesValue.ComponentValue.Length;
                    }
                    // Worked cases with more than five items: a longest name of 6 gives
                    // AnnotationStyleYAxis2 with margin 40, and 7 or more gives
                    // AnnotationStyleYAxis6 with margin 50. History view gives at least
                    // AnnotationStyleYAxis2 even for short names. Lengths 3, 4 and 5 pick their
                    // matching templates with margins 20, 25 and 30, and a longest name of 0 to 2
                    // characters keeps the unit template set above.
                    if (maxComponentLength > 5 || RenderGraphDefinition.IsViewingHistory)
                    {
                        chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("AnnotationStyleYAxis2");
                        chartContainer.VerticalAxisLabel.Margin = new Thickness(40);

                        if (maxComponentLength > 6)
                        {
                            chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("AnnotationStyleYAxis6");
                            chartContainer.VerticalAxisLabel.Margin = new Thickness(50);
                        }
                    }
                    else if (maxComponentLength == 3)
                    {
                        chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("AnnotationStyleYAxis3");
                        chartContainer.VerticalAxisLabel.Margin = new Thickness(20);
                    }
                    else if (maxComponentLength == 4)
                    {
                        chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("AnnotationStyleYAxis4");
                        chartContainer.VerticalAxisLabel.Margin = new Thickness(25);
                    }
                    else if (maxComponentLength == 5)
                    {
                        chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("AnnotationStyleYAxis5");
                        chartContainer.VerticalAxisLabel.Margin = new Thickness(30);
                    }

                }
                else
                {
                    // Five or fewer bars use the plain template whatever the name length.
                    chartContainer.VerticalAxis.AnnoTemplate = chartContainer.FindResource("AnnotationStyleYAxis");
                }
            }
            else
            {
                // Non-bar charts, pies included, put the component template on the horizontal
                // axis.
                chartContainer.HorizontalAxis.AnnoTemplate = chartContainer.FindResource("AnnotationStyle");
            }

            List<string> itemNames = new List<string>();
            int seriesIndex = 0;
            List<string> pointHolder = new List<string>();
            // Builds one library series per included definition. seriesIndex counts only included
            // series, so colours run 0, 1, 2 over drawn series, at most ten series are drawn, and
            // excluded series do not use up a slot.
            foreach (var seriesDefinition in RenderGraphDefinition.SeriesDefinitions)
            {
                if (!seriesDefinition.IncludeSeriesInChart)
                {
                    continue;
                }

                if (seriesIndex > 9)
                {
                    break;
                }

                DataSeries dataSeries = new DataSeries();
                dataSeries.Label = seriesDefinition.SeriesDescription;
                dataSeries.Tag = seriesDefinition;
                pointHolder.Add(string.Empty);
                if (RenderGraphDefinition.GraphViewType == GraphViewTypes.TwoD)
                {
                    dataSeries.SymbolStyle = chartContainer.FindResource("ChartElementStyle") as Style;
                }
                else
                {
                    dataSeries.SymbolStyle = chartContainer.FindResource("ChartElementStyle3D") as Style;
                }
                // On pie charts the per-series type is never applied, so each series keeps no type
                // of its own.
                if (seriesDefinition.SeriesChartType != ChartTypes.Default)
                {
                    if (!IsPieType(RenderGraphDefinition.ChartType))
                    {
                        dataSeries.ChartType = ConvertPELDAVIKChartTypeIntoC1ChartType(seriesDefinition.SeriesChartType, RenderGraphDefinition.GraphViewType);
                    }
                }

                dataSeries.SymbolFill = GetColor(seriesIndex);
                // 2D series take the plain tooltip keys. 3D series take the 3D keys, which for pie
                // charts still resolve to the plain keys (see Get3DTooltipType).
                if (RenderGraphDefinition.GraphViewType == GraphViewTypes.TwoD)
                {
                    dataSeries.PointTooltipTemplate = chartContainer.FindResource(GetTooltipType(seriesDefinition.SeriesUnitType, seriesDefinition.SeriesDisplayPrecision)) as DataTemplate;
                }
                else
                {
                    dataSeries.PointTooltipTemplate = chartContainer.FindResource(Get3DTooltipType(seriesDefinition.SeriesUnitType, seriesDefinition.SeriesDisplayPrecision)) as DataTemplate;
                }

                DoubleCollection values = new DoubleCollection();

                foreach (var item in seriesDefinition.SeriesDataValues)
                {
                    values.Add(item.DataValue);
                    // Only the first included series supplies category labels, using the same '='
                    // convention as BindGraphSeriesData.
                    if (seriesIndex == 0)
                    {
                        string itemString = "=";
                        if (IsPieType(RenderGraphDefinition.ChartType))
                        {
                            itemString = string.Empty;
                        }

                        if (!RenderGraphDefinition.IsViewingHistory)
                        {
                            itemString += item.ComponentValue.ToString();
                        }
                        else
                        {
                            itemString += string.Format("{0} / {1}", item.Period, item.Year);
                        }

                        itemNames.Add(itemString);
                    }
                }

                dataSeries.Values = values;

                chartControl.Data.Children.Add(dataSeries);

                seriesIndex++;
            }

            // Bar charts list categories on the Y axis. For every other type these names replace
            // the preset SeriesAxisElementNames assigned earlier.
            if (IsBarType(RenderGraphDefinition.ChartType))
            {
                chartControl.View.AxisY.ItemsSource = itemNames;
            }
            else
            {
                chartControl.Data.ItemNames = itemNames.ToArray();
            }


            // In 3D, if SetGraphType installed a Renderer3D, its symbol template is chosen from
            // the graph's value type and the first series' precision. A null renderer or any other
            // renderer type is left alone.
            if (RenderGraphDefinition.GraphViewType == GraphViewTypes.ThreeD)
            {
                Renderer3D renderer = chartControl.Data.Renderer as Renderer3D;
                if (renderer != null)
                {
                    renderer.Symbol = chartContainer.FindResource(Get3DTooltipType(RenderGraphDefinition.GraphValueType, RenderGraphDefinition.SeriesDefinitions[0].SeriesDisplayPrecision)) as DataTemplate;
                }
            }

            // The container list is rebuilt on each bind. Pies add nothing to it because their
            // labels carry no '=' prefix.
            chartContainer.lstItemNames.Clear();

            foreach (string itemString in itemNames)
            {
                if (itemString.StartsWith("="))
                {
                    chartContainer.lstItemNames.Add(itemString.Substring(1));  // [1:] to get rid of the '='
                }
            }
            

        }

        /// <summary>
        /// True when every value of every series is zero, and also when there are no series or no
        /// values. The break ends only the current series' scan; later series are still visited but
        /// cannot turn the result back to true.
        /// </summary>
        public static bool IsGraphEmpty(List<GraphSeriesDefinition> seriesDefinitions)
        {
            bool isEmpty = true;

            foreach (var series in seriesDefinitions)
            {
                foreach (var item in series.SeriesDataValues)
                {
                    if (item.DataValue != 0)
                    {
                        isEmpty = false;
                        break;
                    }
                }
            }
            return isEmpty;
        }

        /// <summary>
        /// Only pie charts name a point after its category; other types get an empty string. An
        /// empty string also comes back when ItemNames is not a List&lt;string&gt;, so the as cast
        /// yields null, or when the point index is past its end.
        /// </summary>
        public virtual string GetSeriesDisplayName(DataPoint dataPoint)
        {
            if (RenderGraphDefinition.ChartType != ChartTypes.PieExploded && RenderGraphDefinition.ChartType != ChartTypes.PieSimple)
            {
                return string.Empty;
            }

            var itemsList = (ChartControl.Data.ItemNames) as List<string>;

            if (itemsList == null) {
              return string.Empty;
            }

            if (itemsList.Count <= dataPoint.PointIndex) {
              return string.Empty;
            }

            return itemsList[dataPoint.PointIndex];
        }

        /// <summary>
        /// Removes spaces and appends the position so names stay distinct: "Net Sales" at index 3
        /// becomes "NetSales3". Only the space character is removed; tabs and other characters pass
        /// through.
        /// </summary>
        public static string ConvertSeriesDescriptionToColumnName(string seriesDescription, int seriesIndex)
        {
            return seriesDescription.Replace(" ", string.Empty) + seriesIndex;
        }

        /// <summary>
        /// Flattens the definition into a table with a component column, year and period columns
        /// and one column per series, with one row per data point of the first series. columnNames
        /// holds display names for the first three columns and the real table names for the series
        /// columns, which is why series cells are addressed through columnNames[index + 3].
        /// </summary>
        public static DataTable ConvertGraphDefinitionIntoDataTable(GraphDefinition graphDefinition)
        {
            DataTable table = new DataTable();

            List<string> columnNames = new List<string>(); ;
            string horizontalAxisColumnName = GetHorizontalAxisText(graphDefinition);

            columnNames.Add(horizontalAxisColumnName);

            //Create Table Schema

            //Horizontal axis column
            int seriesIndex = 0;
            // The component column is named from the horizontal-axis text with index 0. Year and
            // period take positions 1 and 2, so series numbering resumes at 3.
            table.Columns.Add(ConvertSeriesDescriptionToColumnName(horizontalAxisColumnName, seriesIndex++), typeof(string));

            //Period Column
            columnNames.Add(DashboardUserControl.GetLocalizedString(LocalizedStringIds.ColumnHeaderYear));
            columnNames.Add(DashboardUserControl.GetLocalizedString(LocalizedStringIds.ColumnHeaderPeriod));
            table.Columns.Add("year", typeof(int));
            table.Columns.Add("period", typeof(int));

            //Series Columns
            seriesIndex += 2;
            foreach (GraphSeriesDefinition series in graphDefinition.SeriesDefinitions)
            {
                string columnName = ConvertSeriesDescriptionToColumnName(series.SeriesDescription, seriesIndex++);

                columnNames.Add(columnName);
                // A series without values gets a string column and is skipped when rows are
                // filled, so its cells stay DBNull.
                if (series.SeriesDataValues != null)
                {
                    table.Columns.Add(columnName, typeof(double));
                }
                else
                {
                    table.Columns.Add(columnName, typeof(string));
                }
            }

            // Three fixed columns come first, so this equals the number of series. For example,
            // two series give five names and a count of 2.
            int columnCount = columnNames.Count - 3; //Subtract three for the component and period columns added above
            int rowCount = 0;
            // The row count comes from the first series; if it has no values, the table has its
            // schema but no rows.
            if (graphDefinition.SeriesDefinitions[0].SeriesDataValues != null)
            {
                rowCount = graphDefinition.SeriesDefinitions[0].SeriesDataValues.Count;
            }

            // Every series must have at least rowCount values, or the indexer throws.
            for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
            {
                //Create Table rows
                DataRow row = table.NewRow();
                for (int seriesIndex2 = 0; seriesIndex2 < columnCount; seriesIndex2++)
                {
                    // Component, year and period are rewritten for each series that has values.
                    // The last such series' values are the ones kept, so all series are expected
                    // to agree on them.
                    if (graphDefinition.SeriesDefinitions[seriesIndex2].SeriesDataValues != null)
                    {
                        row[0] = graphDefinition.SeriesDefinitions[seriesIndex2].SeriesDataValues[rowIndex].ComponentValue;
                        row[1] = graphDefinition.SeriesDefinitions[seriesIndex2].SeriesDataValues[rowIndex].Year;
                        row[2] = graphDefinition.SeriesDefinitions[seriesIndex2].SeriesDataValues[rowIndex].Period;
                        row[columnNames[seriesIndex2 + 3]] = graphDefinition.SeriesDefinitions[seriesIndex2].SeriesDataValues[rowIndex].DataValue;
                    }
                }
                table.Rows.Add(row);
            }

            // Marks every added row as Unchanged, so the returned table carries no pending changes
            // in its row states.
            table.AcceptChanges();

            return table;
        }

        /// <summary>
        /// Maps a unit type and display precision to a tooltip resource key, and Default units fall
        /// back to the graph's value type. Dollars ignores precision, while Percentage and Units
        /// use the "2" variant only when precision is exactly 2, so 0, 1 or 3 get the base key.
        /// </summary>
        protected virtual string GetTooltipType(SeriesUnitTypes unitType, int iDispPrec)
        {
            string sTip = "UnitsTooltip";
            if (unitType == SeriesUnitTypes.Default)
            {
                unitType = RenderGraphDefinition.GraphValueType;
            }

            switch (unitType)
            {
                case SeriesUnitTypes.Dollars:
                    sTip = "DollarsTooltip";
                    break;
                case SeriesUnitTypes.Percentage:
                    if (iDispPrec == 2)
                        sTip = "PercentageTooltip2";
                    else
                        sTip = "PercentageTooltip";
                    break;
                case SeriesUnitTypes.Units:
                default:
                    if (iDispPrec == 2)
                        sTip = "UnitsTooltip2";
                    else
                        sTip = "UnitsTooltip";
                    break;
            }
            return sTip;
        }

        /// <summary>
        /// 3D counterpart of GetTooltipType. Pie charts keep the 2D keys and the precision rule,
        /// while every other type uses a 3D key with no precision variant.
        /// </summary>
        protected virtual string Get3DTooltipType(SeriesUnitTypes unitType, int iDispPrec)
        {
            string sTip = "UnitsTooltip3D";
            if (unitType == SeriesUnitTypes.Default)
            {
                unitType = RenderGraphDefinition.GraphValueType;
            }

            if (RenderGraphDefinition.ChartType == ChartTypes.PieSimple || RenderGraphDefinition.ChartType == ChartTypes.PieExploded)
            {
                switch (unitType)
                {
                    case SeriesUnitTypes.Dollars:
                        sTip = "DollarsTooltip";
                        break;
                    case SeriesUnitTypes.Percentage:
                        if (iDispPrec == 2)
                            sTip = "PercentageTooltip2";
                        else
                            sTip = "PercentageTooltip";
                        break;
                    case SeriesUnitTypes.Units:
                    default:
                        if (iDispPrec == 2)
                            sTip = "UnitsTooltip2";
                        else
                            sTip = "UnitsTooltip";
                        break;
                }
            }
            else
            {

                switch (unitType)
                {
                    case SeriesUnitTypes.Dollars:
                        sTip = "DollarsTooltip3D";
                        break;
                    case SeriesUnitTypes.Percentage:
                        sTip = "PercentageTooltip3D";
                        break;
                    case SeriesUnitTypes.Units:
                    default:
                        sTip = "UnitsTooltip3D";
                        break;
                }
            }
            return sTip;
        }

        /// <summary>
        /// Maps the application's chart type and view mode to the library enum; a type not listed,
        /// such as Default, falls through to Bar. In 2D, pies shown in history view become stacked
        /// columns, while the 3D branch maps pies to 3D pie types without that check. Line types
        /// map to the same line kinds in both views.
        /// </summary>
        protected ChartType ConvertPELDAVIKChartTypeIntoC1ChartType(ChartTypes chartType, GraphViewTypes graphViewType)
        {
            ChartType c1ChartType = ChartType.Bar;

            if (graphViewType == GraphViewTypes.TwoD)
            {
                switch (chartType)
                {
                    case ChartTypes.Bar100PercentStacked:
                        c1ChartType = ChartType.BarStacked100pc;
                        break;
                    case ChartTypes.BarClustered:
                        c1ChartType = ChartType.Bar;
                        break;
                    case ChartTypes.BarStacked:
                        c1ChartType = ChartType.BarStacked;
                        break;
                    case ChartTypes.Column100PercentStacked:
                        c1ChartType = ChartType.ColumnStacked100pc;
                        break;
                    case ChartTypes.ColumnClustered:
                        c1ChartType = ChartType.Column;
                        break;
                    case ChartTypes.ColumnStacked:
                        c1ChartType = ChartType.ColumnStacked;
                        break;
                    case ChartTypes.Line100PercentStackedWithMarkers:
                        c1ChartType = ChartType.LineSymbolsSmoothed;
                        break;
                    case ChartTypes.Line100PercentStacked:
                        c1ChartType = ChartType.LineStacked100pc;
                        break;
                    case ChartTypes.LineSimple:
                        c1ChartType = ChartType.Line;
                        break;
                    case ChartTypes.LineStacked:
                        c1ChartType = ChartType.LineStacked;
                        break;
                    case ChartTypes.LineSimpleWithMarkers:
                        c1ChartType = ChartType.LineSymbols;
                        break;
                    case ChartTypes.LineStackedWithMarkers:
                        c1ChartType = ChartType.LineSymbolsStacked;
                        break;
                    case ChartTypes.PieExploded:
                        if (RenderGraphDefinition.IsViewingHistory)
                        {
                            c1ChartType = ChartType.ColumnStacked;
                        }
                        else
                        {
                            c1ChartType = ChartType.PieExploded;
                        }
                        break;
                    case ChartTypes.PieSimple:
                        if (RenderGraphDefinition.IsViewingHistory)
                        {
                            c1ChartType = ChartType.ColumnStacked;
                        }
                        else
                        {
                            c1ChartType = ChartType.Pie;
                        }
                        break;
                }
            }
            else
            {
                switch (chartType)
                {
                    case ChartTypes.Bar100PercentStacked:
                        c1ChartType = ChartType.BarStacked100pc3D;
                        break;
                    case ChartTypes.BarClustered:
                        c1ChartType = ChartType.Bar3D;
                        break;
                    case ChartTypes.BarStacked:
                        c1ChartType = ChartType.BarStacked3D;
                        break;
                    case ChartTypes.Column100PercentStacked:
                        c1ChartType = ChartType.ColumnStacked100pc3D;
                        break;
                    case ChartTypes.ColumnClustered:
                        c1ChartType = ChartType.Column3D;
                        break;
                    case ChartTypes.ColumnStacked:
                        c1ChartType = ChartType.ColumnStacked3D;
                        break;
                    case ChartTypes.Line100PercentStackedWithMarkers:
                        c1ChartType = ChartType.LineSymbolsSmoothed;
                        break;
                    case ChartTypes.Line100PercentStacked:
                        c1ChartType = ChartType.LineStacked100pc;
                        break;
                    case ChartTypes.LineSimple:
                        c1ChartType = ChartType.Line;
                        break;
                    case ChartTypes.LineStacked:
                        c1ChartType = ChartType.LineStacked;
                        break;
                    case ChartTypes.LineSimpleWithMarkers:
                        c1ChartType = ChartType.LineSymbols;
                        break;
                    case ChartTypes.LineStackedWithMarkers:
                        c1ChartType = ChartType.LineSymbolsStacked;
                        break;
                    case ChartTypes.PieExploded:
                        c1ChartType = ChartType.PieExploded3D;
                        break;
                    case ChartTypes.PieSimple:
                        c1ChartType = ChartType.Pie3D;
                        break;
                }
            }
            return c1ChartType;
        }

        /// <summary>
        /// Sets the library chart type and installs a named renderer from the chart's resources. No
        /// key is chosen for 100%-stacked and line types, nor for pies in history view, and in
        /// those cases the renderer is set to null. FindResource throws when a key is missing, and
        /// a resource that is not an IRenderer becomes null through the as cast.
        /// </summary>
        protected virtual void SetGraphType(C1Chart chartControl, ChartTypes graphType, GraphViewTypes graphViewType)
        {
            ChartType c1ChartType = ConvertPELDAVIKChartTypeIntoC1ChartType(graphType, graphViewType);


            string rendererKeyName = string.Empty;

            switch (graphType)
            {
                case ChartTypes.Bar100PercentStacked:
                case ChartTypes.Column100PercentStacked:
                case ChartTypes.LineSimple:
                case ChartTypes.LineStacked:
                case ChartTypes.LineSimpleWithMarkers:
                case ChartTypes.LineStackedWithMarkers:
                case ChartTypes.Line100PercentStackedWithMarkers:
                case ChartTypes.Line100PercentStacked:
                    break;
                case ChartTypes.ColumnClustered:
                    rendererKeyName = graphViewType == GraphViewTypes.TwoD ? "StandardColumnRenderer" : "Standard3DColumnRenderer";
                    break;
                case ChartTypes.ColumnStacked:
                    rendererKeyName = graphViewType == GraphViewTypes.TwoD ? "StackedColumnRenderer" : "Stacked3DColumnRenderer";
                    break;
                case ChartTypes.BarClustered:
                    rendererKeyName = graphViewType == GraphViewTypes.TwoD ? "StandardBarRenderer" : "Standard3DBarRenderer";
                    break;
                case ChartTypes.BarStacked:
                    rendererKeyName = graphViewType == GraphViewTypes.TwoD ? "StackedBarRenderer" : "Stacked3DBarRenderer";
                    break;
                case ChartTypes.PieExploded:
                    if (!RenderGraphDefinition.IsViewingHistory)
                    {
                        rendererKeyName = graphViewType == GraphViewTypes.TwoD ? "ExplodedPie2DRenderer" : "ExplodedPie3DRenderer";
                    }
                    break;
                case ChartTypes.PieSimple:
                    if (!RenderGraphDefinition.IsViewingHistory)
                    {
                        rendererKeyName = graphViewType == GraphViewTypes.TwoD ? "Pie2DRenderer" : "Pie3DRenderer";
                    }
                    break;
            }

            chartControl.ChartType = c1ChartType;

            if (rendererKeyName.Length != 0)
            {
                chartControl.Data.Renderer = chartControl.FindResource(rendererKeyName) as IRenderer;
            }
            else
            {
                chartControl.Data.Renderer = null;
            }

        }

        /// <summary>
        /// Static, so every renderer shares it, and filled once by InitColors.
        /// </summary>
        public static List<Brush> _seriesHoverColors = new List<Brush>();
        /// <summary>
        /// Normal series fills, read through GetColor. Being public and static, any change here
        /// affects every chart that is bound afterwards.
        /// </summary>
        public static List<Brush> _seriesColors = new List<Brush>();
    }

}

/*
 * Hosts a read-only WPF DataGrid that lists graph definitions from a DataTable and lets the user
 * open, copy, delete, favorite, drag and export them. BindData builds one template column per
 * column definition, keeps the DataTable in SourceTable and records a map from data column name to
 * header text, and the export later reuses both. Mouse handlers hit-test the realized rows to find
 * the row under the pointer and make it the grid's CurrentItem. The context-menu handlers and
 * public commands then act on CurrentItem. Each command passes the row's keys to the
 * IDashboardNativeAPI set through SetCallbackInterface and, when the host confirms, updates the
 * table or raises FavoritesDirtyStateChanged or NeedsRefresh.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Data;
using LANVITOR.BaseWPFComponents.Utilities;
using System.IO;
using System.Xml;
using Microsoft.Win32;
using System.Windows.Media;


namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    /// <summary>
    /// Container for the report grid.
    /// </summary>
    public partial class GridContainer : UserControl
    {
        #region Private Members

        private string _gridTitle;
        /// <summary>
        /// Host callback that every graph action goes through; delete, copy and double-click skip
        /// the host call while it is null.
        /// </summary>
        private IDashboardNativeAPI _notificationHandler;

        private DashboardThemeTypes _dashboardTheme;

        /// <summary>
        /// Index into ReportGrid.Items of the row last found under the pointer, or -1 when the
        /// pointer was over no realized row; written by the mouse-down and double-click handlers.
        /// </summary>
        private int prevRowIndex = -1;

        /// <summary>
        /// Maps each bound DataColumnName to its header text; filled by BindData and read by the
        /// export, so the spreadsheet header row shows the same captions as the grid.
        /// </summary>
        Dictionary<string, string> _mapPropertyNameToColumnNames = new Dictionary<string, string>();

        // defines if this dashboard container is one of the graph list screens
        private bool _isGraphDefinitionView;

        #endregion

        #region Events

        /// <summary>
        /// Raised after a graph is added to favorites, after a confirmed delete, and after the
        /// definition editor reports a confirmed change.
        /// </summary>
        public event EventHandler FavoritesDirtyStateChanged;

        /// <summary>
        /// Raised after the host confirms a copy, so the owner can reload the list; the grid itself
        /// adds no row for the copied graph.
        /// </summary>
        public event EventHandler NeedsRefresh;

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public GridContainer()
        {
            InitializeComponent();

            // The left press and the double-click use preview (tunnelling) events, so these
            // handlers run before the DataGrid's own bubbling mouse handling; the right-button
            // release uses the ordinary bubbling event.
            ReportGrid.PreviewMouseLeftButtonDown += ReportGrid_MouseDown;
            ReportGrid.PreviewMouseDoubleClick += ReportGrid_MouseDoubleClick;
            ReportGrid.MouseRightButtonUp += ReportGrid_MouseRightButtonUp;

            // Captions and the read-only state are read on Loaded. Loaded can fire again when the
            // control re-enters the tree, and then they are read again.
            Loaded += (s, e) =>
            {
                LoadLocalizedStrings();
            };
        }

        /// <summary>
        /// Fills the four context-menu captions from DashboardUserControl's localized strings and
        /// applies the dashboard's read-only state to copy and delete.
        /// </summary>
        private void LoadLocalizedStrings()
        {
            menuAddToFavorites.Header = DashboardUserControl.GetLocalizedString(LocalizedStringIds.MenuAddToFavorites);
            menuCopy.Header = DashboardUserControl.GetLocalizedString(LocalizedStringIds.MenuCopyGraph);
            menuDelete.Header = DashboardUserControl.GetLocalizedString(LocalizedStringIds.MenuDeleteGraph);
            menuProperties.Header = DashboardUserControl.GetLocalizedString(LocalizedStringIds.MenuGraphProperties);

            // In read-only mode delete and copy stay disabled; the right-click handler keeps them
            // so on each cell click.
            if (DashboardUserControl.DashboardObject.IsReadOnly)
            {
                menuDelete.IsEnabled = false;
                menuCopy.IsEnabled = false;
            }
        }


        /// <summary>
        /// Must be called before any graph action can reach the host; until then delete, copy and
        /// double-click never contact the host.
        /// </summary>
        public void SetCallbackInterface(IDashboardNativeAPI callbackHandler)
        {
            _notificationHandler = callbackHandler;
        }

        private void FireDirtyStateChanged()
        {
            // The null check makes the raise a no-op when nothing is subscribed.
            if (FavoritesDirtyStateChanged != null)
            {
                FavoritesDirtyStateChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Get/Set the dashboard theme type
        /// </summary>
        public DashboardThemeTypes DashboardTheme
        {
            get
            {
                return _dashboardTheme;
            }
            set
            {
                // Replaces every merged dictionary, adding the theme dictionary first and then the
                // DataGrid style. When both define the same key, the later DataGrid style
                // dictionary wins.
                _dashboardTheme = value;

                string themeResourceDictionary = DashboardUserControl.ThemeDictionaryLocation(_dashboardTheme);

                this.Resources.MergedDictionaries.Clear();
                
                var rdThemes = new ResourceDictionary() { Source = new Uri(themeResourceDictionary, UriKind.Relative) };
                this.Resources.MergedDictionaries.Add(rdThemes);

                var rdDataGrid = new ResourceDictionary() { Source = new Uri("/BaseWPFComponents;component/themes/Dashboard/DataGridStyle.xaml", UriKind.Relative) };
                this.Resources.MergedDictionaries.Add(rdDataGrid);
  
            }
        }

        public bool IsGraphDefinitionView
        {
            get
            {
                return _isGraphDefinitionView;
            }
            set
            {
                _isGraphDefinitionView = value;
                // Turning the view off removes the grid's context menu. Setting the flag back to
                // true does not put the menu back.
                if (!_isGraphDefinitionView)
                {
                    ReportGrid.ContextMenu = null;
                }
            }
        }


        /// <summary>
        /// Force readonly on the datagrid columns
        /// </summary>
        private void SetColumnsReadOnly()
        {
            // Called after the template is applied and again at the end of BindData, because
            // BindData replaces every column.
            foreach (DataGridColumn col in ReportGrid.Columns)
            {
                col.IsReadOnly = true;
            }
        }

        public bool PagerEnabled
        {
            get
            {
                // Only Visible counts as enabled; both Hidden and Collapsed read as false.
                return PagerContainer.Visibility == Visibility.Visible;
            }
            set
            {
                PagerContainer.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Return to the embedded xaml datagrid
        /// </summary>
        public DataGrid DataGrid
        {
            get
            {
                return ReportGrid;
            }
        }

        /// <summary>
        /// Get/Set the title of the grid window
        /// </summary>
        public string GridTitle
        {
            get
            {
                return _gridTitle;
            }
            set
            {
                _gridTitle = value;
                // Besides storing the text, pushes it to the hosting window's title through
                // ControlHelpers.
                ControlHelpers.SetWindowTitle(this, value);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Marks the columns present when the template is applied as read-only; columns added
            // later by BindData are covered there.
            SetColumnsReadOnly();
        }

        /// <summary>
        /// utility function to determine the resource name for a template based on the column unit type
        /// </summary>
        /// <param name="columnDefinition"></param>
        /// <returns></returns>
        private string GetTemplateName(ListColumnDefinition columnDefinition)
        {
            string templateName = string.Empty;

            GraphDefinitionListColumnDefinition gdlcd = columnDefinition as GraphDefinitionListColumnDefinition;

            if (gdlcd != null)
            {
                if(gdlcd.GraphDefinitionListFieldID == GraphDefinitionListFieldIDs.SharedFlagFieldID)
                    return "SharedGraphCellTemplate";                
            }
            switch (columnDefinition.ColumnUnitType)
            {
                case ListUnitTypes.Dollars:
                    templateName = "CurrencyCellTemplate";
                    break;
                case ListUnitTypes.Percentage:
                    templateName = "PercentageCellTemplate";
                    break;
                case ListUnitTypes.Units:
                    templateName = "UnitsCellTemplate";
                    break;
                case ListUnitTypes.DateTime:
                    break;
                case ListUnitTypes.Integer:
                    templateName = "IntegerCellTemplate";
                    break;
            }

            return templateName;
        }
        
        public DataTable SourceTable { get; set; }

        /// <summary>
        /// Rebuilds the grid from scratch. It clears the columns and the header map, adds one
        /// template column per definition with a cell template built in code from its unit type,
        /// then binds to the table's DefaultView. Column order follows the definition list, not the
        /// table.
        /// </summary>
        public void BindData(List<GraphDefinitionListColumnDefinition> columnDefinitions, DataTable data)
        {
            // With auto-generation off, table columns that have no definition stay out of the
            // grid, although the export still writes them.
            ReportGrid.AutoGenerateColumns = false;
            ReportGrid.Columns.Clear();
            SourceTable = data;
            _mapPropertyNameToColumnNames.Clear();

            foreach (ListColumnDefinition columnDefinition in columnDefinitions)
            {
                DataGridTemplateColumn dataGridTemplateColumn = new DataGridTemplateColumn();
                dataGridTemplateColumn.Header = columnDefinition.ColumnHeaderText;
                // Dictionary.Add throws ArgumentException if two definitions share a
                // DataColumnName, leaving the grid partly built.
                _mapPropertyNameToColumnNames.Add(columnDefinition.DataColumnName, columnDefinition.ColumnHeaderText);
                string templateName = GetTemplateName(columnDefinition);

                //check for special shared graph type
                //Since we only want to display the shared flag on shared GRAPH only.

                GraphDefinitionListColumnDefinition gdlcd = columnDefinition as GraphDefinitionListColumnDefinition;
                // The shared-flag field is shown as a disabled CheckBox bound to its column, so
                // the value is visible but cannot be toggled in the grid.
                if (gdlcd.GraphDefinitionListFieldID == GraphDefinitionListFieldIDs.SharedFlagFieldID)
                {
                    FrameworkElementFactory composite1 = new FrameworkElementFactory(typeof(CheckBox));
                    DataTemplate compositeTmp1 = new DataTemplate();
                    compositeTmp1.VisualTree = composite1;
                    dataGridTemplateColumn.CellTemplate = compositeTmp1;
                    Binding bSharedBinding = new Binding(String.Format("{0}", columnDefinition.DataColumnName));
                    composite1.SetValue(CheckBox.IsCheckedProperty, bSharedBinding);

                    composite1.SetValue(CheckBox.IsEnabledProperty, false);
                }
                else
                {

                    // Every other field gets a TextBlock bound to its column. Only the binding's
                    // StringFormat differs by unit type; wrapping, black text, Segoe UI and size
                    // 12 are set the same way in each case.
                    switch (columnDefinition.ColumnUnitType)
                    {
                        case ListUnitTypes.Dollars:
                            FrameworkElementFactory composite1c = new FrameworkElementFactory(typeof(TextBlock));
                            DataTemplate compositeTmp1c = new DataTemplate();
                            compositeTmp1c.VisualTree = composite1c;
                            dataGridTemplateColumn.CellTemplate = compositeTmp1c;
                            // Formatting the column name with {0:N} yields the name unchanged, so
                            // the binding path is just the column name. StringFormat N2 gives two
                            // decimals with group separators, e.g. 1234.5 shows as 1,234.50 under
                            // en-US formatting.
                            Binding b2 = new Binding(String.Format("{0:N}", columnDefinition.DataColumnName));
                            b2.StringFormat = "N2";
                            composite1c.SetValue(TextBlock.TextProperty, b2);


                            composite1c.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
                            composite1c.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Black);
                            composite1c.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI"));
                            composite1c.SetValue(TextBlock.FontSizeProperty, (double)12);

                            break;

                        case ListUnitTypes.Percentage:
                            FrameworkElementFactory composite1pt = new FrameworkElementFactory(typeof(TextBlock));
                            DataTemplate compositeTmp1pt = new DataTemplate();
                            compositeTmp1pt.VisualTree = composite1pt;
                            dataGridTemplateColumn.CellTemplate = compositeTmp1pt;
                            Binding b2pt = new Binding(String.Format("{0}", columnDefinition.DataColumnName));
                            // F1 rounds to one decimal and appends a percent sign without scaling,
                            // so a stored 12.345 shows as 12.3% and 0.5 shows as 0.5%.
                            b2pt.StringFormat = "{0:F1}%";
                            composite1pt.SetValue(TextBlock.TextProperty, b2pt);

                            composite1pt.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
                            composite1pt.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Black);
                            composite1pt.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI"));
                            composite1pt.SetValue(TextBlock.FontSizeProperty, (double)12);
                            break;

                        case ListUnitTypes.PercentageNoStopLight:
                            FrameworkElementFactory composite1ptsl = new FrameworkElementFactory(typeof(TextBlock));
                            DataTemplate compositeTmp1ptsl = new DataTemplate();
                            compositeTmp1ptsl.VisualTree = composite1ptsl;
                            dataGridTemplateColumn.CellTemplate = compositeTmp1ptsl;
                            // No StringFormat is set, so the value shows in its default text form.
                            Binding b2ptsl = new Binding(String.Format("{0}", columnDefinition.DataColumnName));
                            composite1ptsl.SetValue(TextBlock.TextProperty, b2ptsl);

                            composite1ptsl.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
                            composite1ptsl.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Black);
                            composite1ptsl.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI"));
                            composite1ptsl.SetValue(TextBlock.FontSizeProperty, (double)12);
                            break;

                        case ListUnitTypes.Units:
                            FrameworkElementFactory composite1u = new FrameworkElementFactory(typeof(TextBlock));
                            DataTemplate compositeTmp1u = new DataTemplate();
                            compositeTmp1u.VisualTree = composite1u;
                            dataGridTemplateColumn.CellTemplate = compositeTmp1u;
                            // Uses the same N2 format as Dollars; the {0:N0} applies to the column
                            // name string and leaves it unchanged. A stored 1500 shows as 1,500.00
                            // under en-US formatting.
                            Binding b2u = new Binding( String.Format("{0:N0}", columnDefinition.DataColumnName));
                            b2u.StringFormat = "N2";
                            composite1u.SetValue(TextBlock.TextProperty, b2u);

                            composite1u.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
                            composite1u.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Black);
                            composite1u.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI"));
                            composite1u.SetValue(TextBlock.FontSizeProperty, (double)12);
                            break;

                        case ListUnitTypes.DateTime:
                            FrameworkElementFactory composite1d = new FrameworkElementFactory(typeof(TextBlock));
                            DataTemplate compositeTmp1d = new DataTemplate();
                            compositeTmp1d.VisualTree = composite1d;
                            dataGridTemplateColumn.CellTemplate = compositeTmp1d;
                            // No StringFormat is set here, so the value renders in the binding's
                            // default text form; the {0:d} applies to the column name string and
                            // has no effect.
                            Binding b2d = new Binding( String.Format("{0:d}", columnDefinition.DataColumnName));
                            composite1d.SetValue(TextBlock.TextProperty, b2d);

                            composite1d.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
                            composite1d.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Black);
                            composite1d.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI"));
                            composite1d.SetValue(TextBlock.FontSizeProperty, (double)12);
                            break;

                        case ListUnitTypes.String:
                        case ListUnitTypes.Integer:
                            FrameworkElementFactory composite1i = new FrameworkElementFactory(typeof(TextBlock));
                            DataTemplate compositeTmp1i = new DataTemplate();
                            compositeTmp1i.VisualTree = composite1i;
                            dataGridTemplateColumn.CellTemplate = compositeTmp1i;
                            // String and Integer columns share this plain binding with no format.
                            Binding b2i = new Binding(String.Format("{0}", columnDefinition.DataColumnName));
                            composite1i.SetValue(TextBlock.TextProperty, b2i);

                            composite1i.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
                            composite1i.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Black);
                            composite1i.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI"));
                            composite1i.SetValue(TextBlock.FontSizeProperty, (double)12);
                            break;
                    } //switch

                }  //else (not shared gc)

                  // header template
            
                  FrameworkElementFactory header = new FrameworkElementFactory(typeof(TextBlock));
                  // Header TextBlocks carry Tag "Header". The mouse handlers treat any tagged
                  // TextBlock as non-data, so header clicks never start a drag or open the editor.
                  DataTemplate headerTmp = new DataTemplate();
                  headerTmp.VisualTree = header;


                header.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
                header.SetValue(TextBlock.TextProperty, dataGridTemplateColumn.Header);
                header.SetValue(TextBlock.TagProperty, "Header");

                header.SetValue(TextBlock.ForegroundProperty, System.Windows.Media.Brushes.Black);
                header.SetValue(TextBlock.FontFamilyProperty, new FontFamily("Segoe UI"));
                header.SetValue(TextBlock.FontSizeProperty, (double)12);
                  header.SetValue(TextBlock.FontWeightProperty, FontWeights.Medium);
                  dataGridTemplateColumn.HeaderTemplate = headerTmp;

                // A width of 0 in the definition keeps the DataGrid's default column width.
                if (columnDefinition.ColumnWidth != 0)
                    dataGridTemplateColumn.Width = columnDefinition.ColumnWidth;

                
                ReportGrid.Columns.Add(dataGridTemplateColumn);
            }

            var source = new BindingListCollectionView(data.DefaultView);

            // Binding to DefaultView means rows removed from SourceTable, as on delete, disappear
            // from the grid without rebinding.
            ReportGrid.ItemsSource = data.DefaultView;

            // Needed here because the columns just added replace the ones marked read-only in
            // OnApplyTemplate.
            SetColumnsReadOnly();            
        }

        /// <summary>
        /// This method enables drag & drop functionality with the grid rows.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ReportGrid_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a press on an untagged TextBlock inside a realized row counts. That press makes
            // the row current, which the menu commands rely on, and starts a copy drag carrying
            // the row's DataRowView as its data.
            DependencyObject dependencyObject = (DependencyObject)e.OriginalSource;
            // Recomputed on every press; it stays -1 when the pointer is over empty space or over
            // a row that has no realized container.
            prevRowIndex = GetDataGridItemCurrentRowIndex(x => e.GetPosition(x));

            bool bOkToProcess = false;

            // only one level of drag/drop. Do not allow section drag and drop
            if (dependencyObject is TextBlock && ((TextBlock)dependencyObject).Tag == null && prevRowIndex > -1)
            {
                bOkToProcess = true;
                ((DataGrid)sender).CurrentItem = ((DataGrid)e.Source).Items[prevRowIndex];
            }

            if (bOkToProcess)
            {

                // Rows of a DataView arrive as DataRowView; anything else found in Items at that
                // index ends processing here.
                DataRowView dataRowView = ((DataGrid)e.Source).Items[prevRowIndex] as DataRowView;

                if (dataRowView == null)
                {
                    return;
                }
                if (e.ChangedButton == MouseButton.Left)
                {
                    // DoDragDrop does not return until the drop completes or is cancelled.
                    DragDrop.DoDragDrop(ReportGrid, dataRowView, DragDropEffects.Copy);
                }
            }
        }

        /// <summary>
        /// Lets the hit test ask for the mouse position relative to each row; callers pass the
        /// event args' GetPosition.
        /// </summary>
        public delegate Point GetDragDropPosition(IInputElement theElement);

        /// <summary>
        /// Walks Items in order and returns the first index whose row bounds contain the pointer,
        /// or -1. Every index is probed, so the cost grows with the item count even when most rows
        /// are not realized.
        /// </summary>
        private int GetDataGridItemCurrentRowIndex(GetDragDropPosition pos)
        {
            int curIndex = -1;
            for (int i = 0; i < ReportGrid.Items.Count; i++)
            {
                DataGridRow itm = GetDataGridRowItem(i);
                if (IsTheMouseOnTargetRow(itm, pos))
                {
                    curIndex = i;
                    break;
                }
            }
            return curIndex;
        }

        private bool IsTheMouseOnTargetRow(Visual theTarget, GetDragDropPosition pos)
        {
            if (theTarget != null)
            {
                // The bounds and the mouse position are both in the row's own coordinates, so no
                // transform is needed; e.g. a row 300 wide and 24 high contains a point at (10,
                // 12) but not one at (10, 30).
                Rect posBounds = VisualTreeHelper.GetDescendantBounds(theTarget);
                System.Windows.Point theMousePos = pos((IInputElement)theTarget);
                return posBounds.Contains(theMousePos);
            }
            return false;
        }

        private DataGridRow GetDataGridRowItem(int index)
        {
            // No row is returned until the generator reports ContainersGenerated.
            // ContainerFromIndex also yields null for rows whose containers are not realized.
            if (ReportGrid.ItemContainerGenerator.Status != System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
                return null;
            return ReportGrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
        }

        private void ReportGrid_MouseRightButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // In the graph definition view, enables the whole menu only when the click lands on an
            // untagged ContentPresenter or TextBlock, and disables all four items otherwise. Copy
            // and delete stay off in read-only mode. Outside this view the menu items are left
            // untouched.
            DependencyObject dependencyObject = (DependencyObject)e.OriginalSource;
            bool bOkToProcess = false;

            if (IsGraphDefinitionView)
            {
                if (dependencyObject is ContentPresenter)
                    if (((ContentPresenter)dependencyObject).Tag == null)
                        bOkToProcess = true;

                if (dependencyObject is TextBlock)
                    if (((TextBlock)dependencyObject).Tag == null)
                        bOkToProcess = true;

                if (!bOkToProcess)
                {
                    menuAddToFavorites.IsEnabled = false;
                    menuCopy.IsEnabled = false;
                    menuDelete.IsEnabled = false;
                    menuProperties.IsEnabled = false;
                }
                else
                {
                    menuAddToFavorites.IsEnabled = true;
                    menuCopy.IsEnabled = !DashboardUserControl.DashboardObject.IsReadOnly;
                    menuDelete.IsEnabled = !DashboardUserControl.DashboardObject.IsReadOnly;
                    menuProperties.IsEnabled = true;
                }
            }
        }

        private void ReportGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DependencyObject dependencyObject = (DependencyObject)e.OriginalSource;
            // Border hits and views other than the graph definition list are ignored outright. A
            // tagged ContentPresenter or TextBlock, such as a header, is rejected by the checks
            // below.
            if (!IsGraphDefinitionView || dependencyObject is Border)
            {                                             
                return;
            }

            bool bOkToProcess = true;
            if (dependencyObject is ContentPresenter)
                if (((ContentPresenter)dependencyObject).Tag != null)
                    bOkToProcess = false;

            if (dependencyObject is TextBlock)
                if (((TextBlock)dependencyObject).Tag != null)
                    bOkToProcess = false;

            // CurrentItem must already be a data row; the preview left-button handler makes it one
            // on the first click of the double-click.
            if (((DataGrid)e.Source).CurrentItem is DataRowView && (dependencyObject is TextBlock || dependencyObject is ContentPresenter))
            {
                if (bOkToProcess)
                {
                    // The row is found again by hit test rather than taken from CurrentItem.
                    prevRowIndex = GetDataGridItemCurrentRowIndex(x => e.GetPosition(x));
                    DataRowView dataRowView = ((DataGrid)e.Source).Items[prevRowIndex] as DataRowView;

                    // The table must have CompanyID and GraphID columns. Convert.ToInt32 throws on
                    // a DBNull GraphID.
                    string strCompanyID = dataRowView["CompanyID"] as string;
                    int iGraphID = Convert.ToInt32(dataRowView["GraphID"]);

                    if (_notificationHandler != null)
                    {
                        // Only when the host reports a confirmed edit is the dirty event raised
                        // and the definition fetched again, in that order.
                        if (_notificationHandler.OnOpenGraphDefinitionEditor(strCompanyID, iGraphID))
                        {
                            FireDirtyStateChanged();

                            _notificationHandler.OnGetGraphDefinition(strCompanyID, iGraphID);
                        }
                    }
                } // bOkToProcess
            }   // CurrentItem
        }       // ReportGrid_MouseDoubleClick

        /// <summary>
        /// Public entry for deleting the current row; does nothing when no data row is current.
        /// </summary>
        public void DeleteCurrentGraph()
        {
            DataRowView dataRowView = ReportGrid.CurrentItem as DataRowView;
            if (dataRowView == null)
            {
                return;
            }
            InternalDeleteGraph(dataRowView);
        }

        /// <summary>
        /// Collects the row's keys, description, type and owner and asks the host to delete. The
        /// name and owner columns are found through
        /// GraphDefinitionListControl.GetPropertyNameForFieldID. On true the row is removed from
        /// SourceTable and the dirty event fires; it returns false when the host declines or no
        /// handler is set.
        /// </summary>
        private bool InternalDeleteGraph(DataRowView gridItem)
        {
            string strCompanyID = gridItem["CompanyID"] as string;
            int iGraphID = Convert.ToInt32(gridItem["GraphID"]);
            string strGraphDescription = gridItem[GraphDefinitionListControl.GetPropertyNameForFieldID(GraphDefinitionListFieldIDs.GraphNameFieldID)] as string;
            string strGraphType = gridItem["GraphType"] as string;
            string strGraphOwnerUserID = gridItem[GraphDefinitionListControl.GetPropertyNameForFieldID(GraphDefinitionListFieldIDs.OwnerFieldID)] as string;

            if (_notificationHandler != null)
            {
                if (_notificationHandler.OnDeleteGraph(iGraphID, strGraphDescription, strCompanyID, strGraphType, strGraphOwnerUserID))
                {
                    // Removing the row from the table also drops it from the bound DefaultView and
                    // so from the grid.
                    this.SourceTable.Rows.Remove(gridItem.Row);
                    FireDirtyStateChanged();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the row's graph and company keys to the host. On a confirmed copy it raises
        /// NeedsRefresh so the owner reloads; no row is added to SourceTable here.
        /// </summary>
        private bool InternalCopyGraph(DataRowView gridItem)
        {
            string strCompanyID = gridItem["CompanyID"] as string;
            int iGraphID = Convert.ToInt32(gridItem["GraphID"]);

            if (_notificationHandler != null)
            {
                if (_notificationHandler.OnCopyGraph(iGraphID, strCompanyID))
                {
                    if (NeedsRefresh != null)
                    {
                        NeedsRefresh(this, new EventArgs());
                    }
                }
            }
            return false;
        }

        public bool CopyCurrentGraph()
        {
            // Returns false at once when no data row is current; otherwise returns
            // InternalCopyGraph's result.
            DataRowView dataRowView = ReportGrid.CurrentItem as DataRowView;
            if (dataRowView == null)
            {
                return false;
            }
            return InternalCopyGraph(dataRowView);
        }

        /// <summary>
        /// Acts on CurrentItem, which the left-button handler sets on the pressed row. The
        /// description is read from the GraphDescription column by that literal name.
        /// </summary>
        private void menuAddToFavorites_Click(object sender, RoutedEventArgs e)
        {
            DataRowView gridItem = ReportGrid.CurrentItem as DataRowView;
            string strCompanyID = gridItem["CompanyID"] as string;
            int iGraphID = Convert.ToInt32(gridItem["GraphID"]);
            string strGraphDescription = gridItem["GraphDescription"] as string;

            _notificationHandler.AddGraphToFavorites(iGraphID, strGraphDescription, strCompanyID);
            FireDirtyStateChanged();
        }

        private void menuCopy_Click(object sender, RoutedEventArgs e)
        {
            // Copies the current row through InternalCopyGraph.
            DataRowView gridItem = ReportGrid.CurrentItem as DataRowView;
            InternalCopyGraph(gridItem);
        }

        private void menuDelete_Click(object sender, RoutedEventArgs e)
        {
            // Deletes the current row through InternalDeleteGraph, including the host
            // confirmation.
            DataRowView dataRowView = ReportGrid.CurrentItem as DataRowView;
            InternalDeleteGraph(dataRowView);
        }

        private void menuProperties_Click(object sender, RoutedEventArgs e)
        {
            // Runs the same editor flow as a double-click, applied to the current row.
            DataRowView gridItem = ReportGrid.CurrentItem as DataRowView;
            string strCompanyID = gridItem["CompanyID"] as string;
            int iGraphID = Convert.ToInt32(gridItem["GraphID"]);

            if (_notificationHandler.OnOpenGraphDefinitionEditor(strCompanyID, iGraphID))
            {
                FireDirtyStateChanged();

                _notificationHandler.OnGetGraphDefinition(strCompanyID, iGraphID);
            }
        }

        
        /// <summary>
        /// Lets the user pick a file and writes SourceTable there as an Excel 2003 XML spreadsheet.
        /// Any exception from creating or writing the file is shown in a message box, and the
        /// export stops.
        /// </summary>
        public void ExportToExcel()
        {

            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.CheckPathExists = true;
            saveFileDlg.OverwritePrompt = true;
            saveFileDlg.AddExtension = true;
            saveFileDlg.Filter = DashboardUserControl.GetLocalizedString(LocalizedStringIds.FileSaveDialogFilterExcel);
            saveFileDlg.FilterIndex = 0;
            // A cancelled dialog returns false, and nothing is written.
            if (saveFileDlg.ShowDialog().Value)
            {
                string exportFile = saveFileDlg.FileName;
                try
                {
                    // FileMode.Create truncates an existing file; OverwritePrompt has already
                    // asked the user before that.
                    using (FileStream outStream = new FileStream(exportFile, FileMode.Create))
                    {

                        WriteDataTableToOutputStream(outStream);
                    }


                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Writes SpreadsheetML by hand: a text style and a date style, one worksheet, one Column
        /// element per table column, a header row, then one row per DataRow. Every column of
        /// SourceTable is exported, including ones the grid does not show.
        /// </summary>
        private void WriteDataTableToOutputStream(FileStream outStream)
        {
            // Disposing the XmlTextWriter also closes the underlying file stream.
            using (XmlTextWriter xmlWriter = new XmlTextWriter(outStream, Encoding.UTF8))
            {
                //document properties
                xmlWriter.WriteRaw("<?xml version=\"1.0\"?><?mso-application progid=\"Excel.Sheet\"?>");
                xmlWriter.WriteRaw("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" ");
                xmlWriter.WriteRaw("xmlns:o=\"urn:schemas-microsoft-com:office:office\" ");
                xmlWriter.WriteRaw("xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\" ");
                xmlWriter.WriteRaw("xmlns:x=\"urn:schemas-microsoft-com:office:excel\">");
                // sText forces the text number format @. sDate shows dates as month/day/year with
                // 12-hour time.
                xmlWriter.WriteRaw("<Styles><Style ss:ID='sText'><NumberFormat ss:Format='@'/></Style>");
                xmlWriter.WriteRaw("<Style ss:ID='sDate'><NumberFormat ss:Format='[$-409]m/d/yy\\ h:mm\\ AM/PM;@'/>");
                xmlWriter.WriteRaw("</Style></Styles>");

                //Table and sheet name
                string textTable = !String.IsNullOrEmpty(SourceTable.TableName) ? SourceTable.TableName : "Sheet" + (1).ToString();
                // The sheet name falls back to Sheet1 when the table has no name.
                xmlWriter.WriteRaw("<Worksheet ss:Name='" + textTable + "'>");
                xmlWriter.WriteRaw("<Table>");

                //columns type
                string[] ColsType = new string[SourceTable.Columns.Count];
                // Each column's kind comes from its lower-cased .NET type name. System.DateTime
                // becomes DateTime with the date style and System.String becomes String with the
                // text style. System.Boolean becomes Boolean, and anything else, such as Decimal
                // or Int32, becomes Number. ColsType keeps these kinds by index for the data rows.
                for (int iCol = 0; iCol < SourceTable.Columns.Count; iCol++)
                {
                    string dataType = SourceTable.Columns[iCol].DataType.ToString().ToLower();
                    if (dataType.Contains("datetime"))
                    {
                        ColsType[iCol] = "DateTime";
                        xmlWriter.WriteRaw("<Column ss:StyleID='sDate'/>");
                    }
                    else if (dataType.Contains("string"))
                    {
                        ColsType[iCol] = "String";
                        xmlWriter.WriteRaw("<Column ss:StyleID='sText'/>");
                    }
                    else //(Column 'Price' has data of type System.Decimal(SQL Money))
                    {
                        xmlWriter.WriteRaw("<Column />");
                        if (dataType.Contains("boolean"))
                        {
                            ColsType[iCol] = "Boolean";
                        }
                        else
                        {
                            ColsType[iCol] = "Number";
                        }
                    }
                }

                //Columns names
                xmlWriter.WriteRaw("<Row>");
                // Header cells use the grid caption recorded by BindData when there is one, else
                // the raw column name. WriteString escapes XML special characters in either.
                foreach (DataColumn column in SourceTable.Columns)
                {
                    xmlWriter.WriteRaw("<Cell ss:StyleID='sText'><Data ss:Type='String'>");
                    string columnName = column.ColumnName;
                    string exportedColumnName = _mapPropertyNameToColumnNames.ContainsKey(columnName) ? _mapPropertyNameToColumnNames[columnName] : columnName;
                    xmlWriter.WriteString(exportedColumnName);
                    xmlWriter.WriteRaw("</Data></Cell>");
                }
                xmlWriter.WriteRaw("</Row>");

                //data
                bool needsCellIndex = false;
                // A null cell is skipped entirely, and needsCellIndex makes the next written cell
                // carry its 1-based ss:Index so it lands in the right column. For example, with
                // column 1 null, column 2 is written with ss:Index='3'. The flag clears after that
                // one indexed cell, because later cells follow on from it.
                foreach (DataRow row in SourceTable.Rows)
                {

                    xmlWriter.WriteRaw("<Row>");
                    for (int iCol = 0; iCol < SourceTable.Columns.Count; iCol++)
                    {
                        if (!row.IsNull(iCol))
                        {
                            if (needsCellIndex)
                            {
                                int cellAuxIndex = (iCol + 1);
                                // A value whose text is exactly NaN is declared as a String cell,
                                // so a Number cell is never given that text.
                                if (string.Compare(row[iCol].ToString(), "NaN") == 0)
                                    xmlWriter.WriteRaw("<Cell ss:Index='" + cellAuxIndex.ToString() + "'><Data ss:Type='String'>");
                                else
                                    xmlWriter.WriteRaw("<Cell ss:Index='" + cellAuxIndex.ToString() + "'><Data ss:Type='" + ColsType[iCol] + "'>");
                                needsCellIndex = false;
                            }
                            else
                            {
                                if (string.Compare(row[iCol].ToString(), "NaN") == 0)
                                    xmlWriter.WriteRaw("<Cell><Data ss:Type='String'>");
                                else
                                    xmlWriter.WriteRaw("<Cell><Data ss:Type='" + ColsType[iCol] + "'>");
                            }
                            switch (ColsType[iCol])
                            {
                                case "DateTime":
                                    // Dates are written in the sortable s form,
                                    // yyyy-MM-ddTHH:mm:ss.
                                    xmlWriter.WriteRaw(((DateTime)row[iCol]).ToString("s"));
                                    break;
                                case "Boolean":
                                    // Booleans are written as 1 or 0.
                                    xmlWriter.WriteRaw(((Boolean)row[iCol]) == true ? "1" : "0");
                                    break;
                                case "String":
                                    xmlWriter.WriteString(row[iCol].ToString());
                                    break;
                                default:
                                    // Numbers use their ToString text with commas turned into
                                    // periods, so 1234,5 becomes 1234.5. A NaN value becomes an
                                    // empty string inside the String cell declared above.
                                    string text = row[iCol].ToString();
                                    text = text.Replace(',', '.');
                                    text = text.Replace("NaN", "");
                                    xmlWriter.WriteString(text);
                                    break;
                            }
                            xmlWriter.WriteRaw("</Data></Cell>");
                        }
                        else
                        {
                            needsCellIndex = true;
                        }
                    }
                    xmlWriter.WriteRaw("</Row>");
                }

                //Close tags
                xmlWriter.WriteRaw("</Table></Worksheet>");
                // Closes the workbook; the using block then flushes the writer and closes the
                // file.
                xmlWriter.WriteRaw("</Workbook>");
            }
        }
    }
}

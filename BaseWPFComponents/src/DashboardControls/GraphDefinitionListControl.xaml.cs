/*
 * Shows a paged list of graph definitions in a WPF page and rebuilds its grid from definitions
 * handed back through a callback interface. Loading the page, changing the page size, the pager
 * buttons and refresh requests from the grid all end in BindDataToView. BindDataToView asks the
 * IDashboardNativeAPI handler for the page at VirtualOffsetBeginningOfPage for the current
 * ViewType, then enables or disables the pager buttons. BindGraphDefinitions turns GraphDefinition
 * objects into a DataTable, resolving each column's property name by field ID and dropping columns
 * the view hides. SetGraphDefinition later updates one row of that table in place.
 * SetCallbackInterface must be called before anything can be fetched, because BindDataToView does
 * nothing while the handler is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using C1.WPF.Schedule;
using System.Windows.Documents;

using DashboardDataDTO;
using LANVITOR.BaseWPFComponents.Utilities;

using C1.WPF;
using System.Windows.Input;
using C1.WPF.C1Chart;
using Microsoft.Win32;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using System.Windows.Xps.Packaging;
using System.Reflection;
using System.Windows.Xps;
using System.Printing;
using System.Xml.Xsl;
using System.Windows.Controls.Primitives;

using LANVITOR.BaseWPFComponents.DashboardControls;


namespace LANVITOR.BaseWPFComponents.DashboardControls
{
    public partial class GraphDefinitionListControl : Page
    {
        /// <summary>
        /// Selects which handler query BindDataToView issues and which columns ShouldIgnoreColumn
        /// hides; Favorites is also the switch default, so any value other than MyGraphs or Shared
        /// is fetched as favorites.
        /// </summary>
        public enum DashboardViewTypes
        { 
            Favorites,
            Shared,
            MyGraphs,
        }

        /// <summary>
        /// Backing value for CurrentPage; it starts at 1, and writing through the property also
        /// refreshes the page label.
        /// </summary>
        private int _currentPage = 1;
        public event EventHandler FavoritesDirtyStateChanged;

        /// <summary>
        /// Set only by SetCallbackInterface; while it is null, every bind request is silently
        /// skipped.
        /// </summary>
        private IDashboardNativeAPI _notificationHandler;
        /// <summary>
        /// Column definitions from the last BindGraphDefinitions call, with their resolved
        /// DataColumnName values; null until that call, and SetGraphDefinition reads it.
        /// </summary>
        private List<GraphDefinitionListColumnDefinition> _columnDefinitions;

        public GraphDefinitionListControl()
        {
            InitializeComponent();

            // Default state is the first page of favorites at 50 items per page.
            this.ViewType = DashboardViewTypes.Favorites;
            this.PageSize = 50;
            this.VirtualOffsetBeginningOfPage = 0;

            this.theDataGrid.PagerControl.PreviousPageClick += new RoutedEventHandler(PagerControl_PreviousPageClick);
            this.theDataGrid.PagerControl.NextPageClick += new RoutedEventHandler(PagerControl_NextPageClick);
            this.theDataGrid.FavoritesDirtyStateChanged += new EventHandler(theDataGrid_FavoritesDirtyStateChanged);
            this.theDataGrid.NeedsRefresh += new EventHandler(theDataGrid_NeedsRefresh);
            this.theDataGrid.IsGraphDefinitionView = true; 

            // Binding happens only when the grid is still empty, so a page that is loaded again
            // keeps its rows and paging position instead of fetching again.
            this.Loaded += (s, e) =>
                {
                    LoadLocalizedStrings();
                    if (this.theDataGrid.DataGrid.Items.Count == 0)
                    {
                        BindDataToView(true);
                    }
                };
            
        } // end ctor.

        private void LoadLocalizedStrings()
        {
            this.txtItemsPerPage.Text = DashboardUserControl.GetLocalizedString(LocalizedStringIds.LabelItemsPerPage); 
        }

        private void theDataGrid_FavoritesDirtyStateChanged(object sender, EventArgs e)
        {
            FireDirtyStateChanged();

        } // end method.

        /// <summary>
        /// Example: content "25" gives 25. Text that Convert.ToInt32 cannot parse throws, the
        /// exception is swallowed and pageSize stays 0. Non-string content gives 50. No selected
        /// ComboBoxItem also leaves 0.
        /// </summary>
        private void cbPageCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int pageSize = 0;

            ComboBoxItem cbItem = this.cbPageCount.SelectedValue as ComboBoxItem;
            if (cbItem != null)
            {
                string s = cbItem.Content as string;
                if (s != null)
                {
                    try
                    {
                        pageSize = Convert.ToInt32(s);
                    }
                    catch (Exception) { }
                }
                else
                {
                    pageSize = 50; // aka "all";
                }
            }

            // A new size restarts at offset 0 and page 1, so the new size counts from the first
            // record.
            if (pageSize != this.PageSize)
            {
                VirtualOffsetBeginningOfPage = 0;
                this.CurrentPage = 1;

                this.PageSize = pageSize;
                BindDataToView(true);
            }
        }

        /// <summary>
        /// Fetches one page through the handler; the handler's return value says whether more
        /// records follow and drives the Next button.
        /// </summary>
        private void BindDataToView(bool bMoveForward)
        {
            if (_notificationHandler != null)
            {
                // The previous override cursor is saved and restored in the finally block, so a
                // throwing handler call cannot leave the wait cursor stuck.
                Cursor cursor = Mouse.OverrideCursor;
                Mouse.OverrideCursor = Cursors.Wait;

                try
                {
                    bool bMoreAvailable = false;
                    // Only the favorites query receives the real direction; the MyGraphs and
                    // Shared queries are always asked to move forward from the offset.
                    switch (this.ViewType)
                    {
                        case DashboardViewTypes.MyGraphs:
                            bMoreAvailable = _notificationHandler.OnGetMyGraphDefinitions("E3T", this.VirtualOffsetBeginningOfPage, true /*always forward*/, this.PageSize);
                            break;
                        case DashboardViewTypes.Shared:
                            bMoreAvailable = _notificationHandler.OnGetSharedGraphDefinitions("E3T", this.VirtualOffsetBeginningOfPage, true /*always forward*/, this.PageSize);
                            break;

                        default:
                            bMoreAvailable = _notificationHandler.OnGetFavoriteGraphDefinitions("E3T", this.VirtualOffsetBeginningOfPage, bMoveForward, this.PageSize);
                            break;
                    }

                    // Previous is enabled when at least one full page lies before the offset.
                    // Example with PageSize 50: offset 50 gives 0 >= 0, enabled; offset 0 gives
                    // -50, disabled.
                    SetNavigationButtons(bMoreAvailable, ((this.VirtualOffsetBeginningOfPage - this.PageSize) >= 0));
                }
                finally
                {
                    Mouse.OverrideCursor = cursor;
                }
            }
        }

        /// <summary>
        /// Returns to the first page of the current view and clears IsDirty after rebinding.
        /// </summary>
        public void RefreshCurrentView()
        { 
            this.VirtualOffsetBeginningOfPage = 0;
            this.CurrentPage = 1;
            BindDataToView(true);

            this.IsDirty = false;
        }

        /// <summary>
        /// Page subscribers are told about the change because the grid's delete alters the list
        /// contents.
        /// </summary>
        public void DeleteCurrentGraph()
        {
            this.theDataGrid.DeleteCurrentGraph();
            FireDirtyStateChanged();
        }

        /// <summary>
        /// Relays dirty-state changes, from the grid or from deletes, to this page's own
        /// FavoritesDirtyStateChanged subscribers.
        /// </summary>
        private void FireDirtyStateChanged()
        { 
            if(FavoritesDirtyStateChanged != null)
            {
                FavoritesDirtyStateChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// In this class it is only ever cleared, by RefreshCurrentView.
        /// </summary>
        public bool IsDirty { get; set; }

        public void CopyCurrentGraph()
        { 
            this.theDataGrid.CopyCurrentGraph();
        }

        private void RefreshCurrentPage()
        {
            //if the number of displaying graphs are less than the page size, just refresh the page
            int itemCount = this.theDataGrid.DataGrid.Items.Count;
            // Example with PageSize 50: 49 rows rebind the same offset, while 50 or more rows move
            // one page forward.
            if(itemCount < this.PageSize)
            {
                BindDataToView(true);
            }
            else
            {
                //if not, going to the next page since there is always one extra item for paging  purpose.
                PagerControl_NextPageClick(null, null);
            }
        }
        /// <summary>
        /// Raised by the grid when its contents change; it rebinds via RefreshCurrentPage rather
        /// than resetting to page one.
        /// </summary>
        private void theDataGrid_NeedsRefresh(object sender, EventArgs e)
        {
            RefreshCurrentPage();
        }

        private bool NextPageAvailable { get; set; }
        /// <summary>
        /// Moves the record offset by one page and clamps at zero. Example with PageSize 50: offset
        /// 0 moving back gives -50, which becomes 0.
        /// </summary>
        private void AdjustVirtualOffset(bool bMoveForward)
        {
            if (bMoveForward)
            {
                this.VirtualOffsetBeginningOfPage += this.PageSize;
            }
            else
            {
                this.VirtualOffsetBeginningOfPage -= this.PageSize;
            }

            if (this.VirtualOffsetBeginningOfPage < 0)
            {
                this.VirtualOffsetBeginningOfPage = 0;
            }
        }

        /// <summary>
        /// The offset must change before BindDataToView, which reads it; the page counter goes up
        /// after the bind whatever the handler returned. RefreshCurrentPage also calls this with
        /// null arguments.
        /// </summary>
        private void PagerControl_NextPageClick(object sender, RoutedEventArgs e)
        {
            AdjustVirtualOffset(true);
            
            BindDataToView(true);
            this.CurrentPage++;
        }

        /// <summary>
        /// The offset is clamped at 0 and the page number never drops below 1, so repeated clicks
        /// on the first page just rebind it.
        /// </summary>
        private void PagerControl_PreviousPageClick(object sender, RoutedEventArgs e)
        {
            AdjustVirtualOffset(false);
            
            BindDataToView(false);

            if (this.CurrentPage > 1)
            {
                this.CurrentPage--;
            }
        }

        /// <summary>
        /// The caller works out both flags; this method only records the forward flag and applies
        /// both to the pager buttons.
        /// </summary>
        protected void SetNavigationButtons(bool bMoreDataIsAvailableForward, bool bMoreDataIsAvailableBackward)
        {
            this.NextPageAvailable = bMoreDataIsAvailableForward;
            this.theDataGrid.PagerControl.EnableNextPage(bMoreDataIsAvailableForward);
            this.theDataGrid.PagerControl.EnablePreviousPage(bMoreDataIsAvailableBackward);
        }

        public DashboardViewTypes ViewType { get; set; }
        public int PageSize { get; set; }
        /// <summary>
        /// The setter substitutes the page number into the localized current-page label format, so
        /// every change is shown immediately.
        /// </summary>
        public int CurrentPage
        {
            get { return _currentPage; }
            set 
            {
                _currentPage = value;
                this.txtCurrentPage.Text = string.Format(DashboardUserControl.GetLocalizedString(LocalizedStringIds.LabelCurrentPage),
                                                         value);
            }
        }
        
        /// <summary>
        /// A record offset, not a page number: moving forward from the start with size 50, page 3
        /// sits at offset 100. It is never left negative.
        /// </summary>
        public int VirtualOffsetBeginningOfPage { get; set; }

        /// <summary>
        /// Stores the handler and passes the same instance to the grid; until this is called,
        /// loading and paging fetch nothing.
        /// </summary>
        public void SetCallbackInterface(IDashboardNativeAPI callbackHandler)
        {
            _notificationHandler = callbackHandler;
            this.theDataGrid.SetCallbackInterface(_notificationHandler);
        }

        /// <summary>
        /// Decides per field ID whether a column is hidden in the current view; any field ID not
        /// listed falls through as visible.
        /// </summary>
        private bool ShouldIgnoreColumn(GraphDefinitionListFieldIDs fieldID)
        {
            bool bIgnoreColumn = false;

            switch (fieldID)
            {
                case GraphDefinitionListFieldIDs.GraphTypeFieldID:
                    // Graph type and owner are hidden only in MyGraphs, yet BindGraphDefinitions
                    // still keeps their data columns.
                    bIgnoreColumn = (this.ViewType == DashboardViewTypes.MyGraphs ? true : false);
                    break;
                case GraphDefinitionListFieldIDs.CreationDateFieldID:
            case GraphDefinitionListFieldIDs.GraphNameFieldID:
                //No need to ignore this
                break;

                case GraphDefinitionListFieldIDs.LastAccessDateFieldID:
                bIgnoreColumn = true;
                break;

                case GraphDefinitionListFieldIDs.LastGeneratedDateFieldID:
                bIgnoreColumn = true;
                break;

                case GraphDefinitionListFieldIDs.OwnerFieldID:
                bIgnoreColumn = (this.ViewType == DashboardViewTypes.MyGraphs ? true : false);
                break;

                case GraphDefinitionListFieldIDs.SharedFlagFieldID:
                // The shared flag is hidden in the Shared view.
                bIgnoreColumn = (this.ViewType == DashboardViewTypes.Shared ? true : false);
                break;
                case GraphDefinitionListFieldIDs.ChartSubtypeFieldID:
                    break;

                case GraphDefinitionListFieldIDs.ChartTypeFieldID:
                    break;

                case GraphDefinitionListFieldIDs.CompanyIDFieldID:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.DataSelectionFieldID:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.GraphIDFieldID:
                    break;

                case GraphDefinitionListFieldIDs.HierarchyIDFieldID:
                    break;

                case GraphDefinitionListFieldIDs.LevelOneFilterFieldID:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.PresentationTypeFieldID:
                    break;

                case GraphDefinitionListFieldIDs.SortByFieldID:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.SortBySeriesFieldID:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.StartingHierarchyLinkedOrder:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.StartingLevelFieldID:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.StartingViewFieldID:
                    break;

                case GraphDefinitionListFieldIDs.StartingViewDescription:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.UnitTypeDescription:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.UnitTypeDescriptionMultiple:
                    bIgnoreColumn = true;
                    break;

                case GraphDefinitionListFieldIDs.ValueTypeFieldID:
                    break;

            }

            return bIgnoreColumn;
        }

        /// <summary>
        /// Maps a field ID to the GraphDefinition property name that ReflectionHelper reads and
        /// that also names the DataTable column. Four IDs map to "" and unlisted IDs return
        /// string.Empty; BindGraphDefinitions treats both as meaning no column.
        /// </summary>
        public static string GetPropertyNameForFieldID(GraphDefinitionListFieldIDs fieldID)
        {
            string propertyName = string.Empty;

            switch (fieldID)
            {
                case GraphDefinitionListFieldIDs.GraphTypeFieldID:
                    propertyName = "GraphTypeDescription";
                    break;

                case GraphDefinitionListFieldIDs.CreationDateFieldID:
                    propertyName = "GraphCreated";
                    break;

                case GraphDefinitionListFieldIDs.GraphNameFieldID:
                    propertyName = "GraphDescription";
                    break;

                case GraphDefinitionListFieldIDs.LastAccessDateFieldID:
                    propertyName = "GraphLastAccessed";
                    break;

                case GraphDefinitionListFieldIDs.LastGeneratedDateFieldID:
                    propertyName = "GraphLastGenerated";
                    break;

                case GraphDefinitionListFieldIDs.OwnerFieldID:
                    propertyName = "GraphOwnerUserID";
                    break;

                case GraphDefinitionListFieldIDs.SharedFlagFieldID:
                    propertyName = "IsShared";
                    break;
                case GraphDefinitionListFieldIDs.ChartSubtypeFieldID:
                    propertyName = "ChartSubtypeDescription";
                    break;

                case GraphDefinitionListFieldIDs.ChartTypeFieldID:
                    propertyName = "ChartTypeDescription";
                    break;

                case GraphDefinitionListFieldIDs.CompanyIDFieldID:
                    propertyName = "CompanyID";
                    break;

                case GraphDefinitionListFieldIDs.DataSelectionFieldID:
                    propertyName = "DataSelectionDescription";
                    break;

                case GraphDefinitionListFieldIDs.GraphIDFieldID:
                    propertyName = "GraphDefinitionID";
                    break;

                case GraphDefinitionListFieldIDs.HierarchyIDFieldID:
                    propertyName = "GraphHierarchyID";
                    break;

                case GraphDefinitionListFieldIDs.LevelOneFilterFieldID:
                    propertyName = "LevelOneFilter";
                    break;

                case GraphDefinitionListFieldIDs.PresentationTypeFieldID:
                    propertyName = "PresentationTypeDescription";
                    break;

                case GraphDefinitionListFieldIDs.SortByFieldID:
                    propertyName = "SortByDescription";
                    break;

                case GraphDefinitionListFieldIDs.SortBySeriesFieldID:
                    propertyName = "SortBySeries";
                    break;

                case GraphDefinitionListFieldIDs.StartingHierarchyLinkedOrder:
                    propertyName = "";
                    break;

                case GraphDefinitionListFieldIDs.StartingLevelFieldID:
                    propertyName = "StartingLevel";
                    break;

                case GraphDefinitionListFieldIDs.StartingViewFieldID:
                    propertyName = "StartingViewDescription";
                    break;

                case GraphDefinitionListFieldIDs.StartingViewDescription:
                    propertyName = "";
                    break;

                case GraphDefinitionListFieldIDs.UnitTypeDescription:
                    propertyName = "";
                    break;

                case GraphDefinitionListFieldIDs.UnitTypeDescriptionMultiple:
                    propertyName = "";
                    break;

                case GraphDefinitionListFieldIDs.ValueTypeFieldID:
                    propertyName = "ValueTypeDescription";
                    break;
            }

            return propertyName;
        }

        /// <summary>
        /// Sets a graph (annotation/description, name, and/or presets) for this current view.
        /// </summary>
        /// <param name="graphDefinition"></param>
        public void SetGraphDefinition(GraphDefinition graphDefinition)
        {
            // Searches the grid's current source table for the row whose GraphID matches and
            // overwrites every resolved column from the given definition.
            DataTable sourceTable = this.theDataGrid.SourceTable;

            foreach (DataRow dr in sourceTable.Rows)
            {
                // IDs are compared as strings because the row stores GraphID as text.
                string id = dr["GraphID"].ToString();

                if (id != graphDefinition.GraphDefinitionID.ToString())
                {
                    continue;
                }

                // Relies on the names that BindGraphDefinitions wrote into _columnDefinitions;
                // definitions whose name was never resolved are skipped.
                foreach (GraphDefinitionListColumnDefinition columnDefinition in _columnDefinitions)
                {
                    string propName = columnDefinition.DataColumnName;
                    if (propName == null) continue;

                    if (columnDefinition.ColumnUnitType == ListUnitTypes.DateTime)
                    {
                        // Dates are stored in the same short-date text form that
                        // BindGraphDefinitions uses.
                        dr[propName] = ((DateTime)ReflectionHelper.GetProperty(graphDefinition, propName)).ToShortDateString();
                    }
                    else
                    {
                        dr[propName] = ReflectionHelper.GetProperty(graphDefinition, propName);
                    }
                }

                // Only the first matching row is updated; if no row matches, the table is left
                // unchanged.
                break;
            }
        }

        /// <summary>
        /// Builds a fresh table from the definitions and hands the grid only the visible columns.
        /// If graphDefinitions is empty, the table has only the three supplementary columns and no
        /// visible columns are passed.
        /// </summary>
        public void BindGraphDefinitions(List<GraphDefinitionListColumnDefinition> columnDefinitions, List<GraphDefinition> graphDefinitions)
        {
            List<GraphDefinitionListColumnDefinition> cols = new List<GraphDefinitionListColumnDefinition>();
            // Columns created by name only have string as their data type, so every value,
            // including IDs and flags, is stored as text.
            DataTable dt = new DataTable();

            //add the suplimentary columns needed.
            dt.Columns.Add(new DataColumn("CompanyID"));
            dt.Columns.Add(new DataColumn("GraphID"));
	        dt.Columns.Add(new DataColumn("GraphType"));

	        foreach (GraphDefinition graphDefinition in graphDefinitions)
            {
                DataRow dr = dt.NewRow();
              
                foreach (GraphDefinitionListColumnDefinition columnDefinition in columnDefinitions)
                {
                    string propName = columnDefinition.DataColumnName;

                    // A name is resolved only while DataColumnName is empty. The first row writes
                    // the name back onto the caller's definition object, so later rows skip this
                    // block and the column is added once; once named, a definition gets no new
                    // column here.
                    if (string.IsNullOrEmpty(propName))
                    {
                        bool bIgnoreColumn = ShouldIgnoreColumn(columnDefinition.GraphDefinitionListFieldID);

                        propName = GetPropertyNameForFieldID(columnDefinition.GraphDefinitionListFieldID);

                        if (string.IsNullOrEmpty(propName))
                        {
                            continue;
			            }

                        // Example in MyGraphs: OwnerFieldID is ignored but maps to
                        // GraphOwnerUserID, so its data column is kept and left out of cols. In
                        // Shared, SharedFlagFieldID maps to IsShared and is skipped entirely.
                        if (bIgnoreColumn && (propName != "GraphTypeDescription" && propName != "GraphOwnerUserID"))
                        {
                            continue;
                        }

                        columnDefinition.DataColumnName = propName;
                        dt.Columns.Add(new DataColumn(propName));

                        if (!bIgnoreColumn)
                        {
                            cols.Add(columnDefinition);
                        }
                    }

                    if (columnDefinition.ColumnUnitType == ListUnitTypes.DateTime)
                    {
                        // The property must hold a DateTime for this cast; the value is stored as
                        // a culture-dependent short date string.
                        dr[propName] = ((DateTime)ReflectionHelper.GetProperty(graphDefinition, propName)).ToShortDateString();
                    }
                    else
                    {
                        dr[propName] = ReflectionHelper.GetProperty(graphDefinition, propName);
                    }
                }

                // These supplementary columns are filled for every row; SetGraphDefinition finds
                // rows by GraphID.
                dr["CompanyID"] = graphDefinition.CompanyID;
                dr["GraphID"] = graphDefinition.GraphDefinitionID;
                dr["GraphType"] = graphDefinition.GraphType;

                dt.Rows.Add(dr);
            }

            // Rows start in the Unchanged state, so later edits made through SetGraphDefinition
            // show as modifications.
            dt.AcceptChanges();
            // The full list is kept, including definitions that were skipped, and
            // SetGraphDefinition reuses it.
            _columnDefinitions = columnDefinitions;

            this.theDataGrid.BindData(cols, dt); 
        }
    }
}

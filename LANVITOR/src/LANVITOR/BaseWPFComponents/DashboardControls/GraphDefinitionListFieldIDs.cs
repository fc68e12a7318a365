/*
 * Names the fields of a graph definition list as enum members with no explicit values, so each
 * member's number is its zero-based position: CompanyIDFieldID is 0 and
 * UnitTypeDescriptionMultiple, the last of 46 members, is 45.
 */
namespace LANVITOR.BaseWPFComponents.DashboardControls
{
	/// <summary>
	/// One ID per column of the graph definition list; order is positional, so append new fields at
	/// the end.
	/// </summary>
	public enum GraphDefinitionListFieldIDs
	{
		CompanyIDFieldID,
		GraphTypeFieldID,
		GraphNameFieldID,
		GraphIDFieldID,
		HierarchyIDFieldID,
		LevelOneFilterFieldID,
		StartingViewFieldID,
		StartingLevelFieldID,
		DescriptionFieldID,
		LastGeneratedDateFieldID,
		CreationDateFieldID,
		LastAccessDateFieldID,
		OwnerFieldID,
		SharedFlagFieldID,
		DataSelectionFieldID,
		SubsetTypeFieldID,
		SubsetNumberFieldID,
		SubsetNumberTypeFieldID,
		SortOrderFieldID,
		SortByFieldID,
		SortBySeriesFieldID,
		ChartTypeFieldID,
		ChartSubtypeFieldID,
		PresentationTypeFieldID,
		ValueTypeFieldID,
		DescriptionLocalFieldID,
		XAxisFieldID,
		YAxisFieldID,
		HierarchyLevelIDFieldID,
		HierarchyOrderFieldID,
		PeriodicityFieldID,
		LastUpdateDateFieldID,
		LastUpdateUserFieldID,
		IsReadOnlyFieldID,
		SeriesCountFieldID,
		FilterCountFieldID,
		ArchiveIDFieldID,
		ProjectionIDFieldID,
		ReferenceIDFieldID,
		ArchiveCodeFieldID,
		LastRunTimeFieldID,
		LastRunJobNumFieldID,
		/// <summary>
		/// The members from here on drop the FieldID suffix but still number in sequence, so
		/// StartingViewDescription is 42.
		/// </summary>
		StartingViewDescription,
		StartingHierarchyLinkedOrder,
		UnitTypeDescription,
		UnitTypeDescriptionMultiple
	}
}

namespace LANVITOR.BaseWPFComponents.DashboardControls
{
	/// <summary>
	/// Chooses whether a graph is drawn in two or three dimensions.
	/// </summary>
	public enum GraphViewTypes
	{
		TwoD,
		ThreeD
	}
}

/*
 * Lists the visual themes a dashboard control's DashboardTheme property can take.
 */
namespace LANVITOR.BaseWPFComponents.DashboardControls
{
	public enum DashboardThemeTypes
		{
			/// <summary>
			/// Values are implicit from 0 in declaration order, so reordering renumbers them.
			/// </summary>
			DASHBOARDTHEME_OFFICE2007BLUE,
			DASHBOARDTHEME_OFFICE2007BLACK,
			DASHBOARDTHEME_OFFICE2007SILVER,
			DASHBOARDTHEME_OFFICE2007AQUA,
			DASHBOARDTHEME_OFFICE2003,
			DASHBOARDTHEME_OFFICEXP,
			DASHBOARDTHEME_WINDOWSXP,
			DASHBOARDTHEME_JDADEFAULT
		}
}

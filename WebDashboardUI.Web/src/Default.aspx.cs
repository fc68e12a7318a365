/*
 * Sets the page title from the request path. The upper-cased path is checked for AWR, then ASR,
 * then VMR, and the first match wins. With no match, the title is left unchanged.
 */
using System;
using System.Web;

namespace WebDashboardUI.Web
{
    public class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string urlpath = HttpContext.Current.Request.Url.AbsolutePath;
            if (urlpath.ToUpper().Contains("AWR"))
            {
                Page.Title = "Advanced Warehouse Replenishment - Dashboard";
                return;
            }
            if (urlpath.ToUpper().Contains("ASR"))
            {
                Page.Title = "Advanced Store Replenishment - Dashboard";
                return;
            }
            if (urlpath.ToUpper().Contains("VMR"))
            {
                Page.Title = "Vendor Managed Replenishment - Dashboard";
            }
        }
    }
}

/*
 * Writes a debug line at each page-lifecycle stage (init, load, prerender, prerender complete,
 * save-state complete and unload) and never reads or writes session state. Requests for this page
 * can therefore be compared with requests for pages that use the session.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Diagnostics;

namespace TestSessionProviders
{
    public partial class NoSession : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Debug.WriteLine("No Session Page Load");
        }
        protected override void OnInit(EventArgs e)
        {
            Debug.WriteLine("Page_Init");
            // The call to base.OnInit comes after the log line and still has to run, so that the
            // page's Init event and its auto-wired handlers are raised.
            base.OnInit(e);
        }
        protected void Page_PreRender(object sender, EventArgs e)
        {
            Debug.WriteLine("Page_PreRender");
        }
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            Debug.WriteLine("Page_PreRenderComplete");
        }
        protected void Page_SaveStateComplete(object sender, EventArgs e)
        {
            Debug.WriteLine("Page_SaveStateComplete");
        }
        protected void Page_Unload(object sender, EventArgs e)
        {
            Debug.WriteLine("Page_Unload");
        }
    }
}

/*
 * Displays every session key and value as HTML-encoded lines in Label2, both on each load and
 * again when Button1 is clicked, and logs page-lifecycle stages to debug output. Nothing here
 * writes to the session.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Web;

namespace TestSessionProviders
{
    public partial class SessionReadyOnly : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Debug.WriteLine("SessionReadyOnly: Page_Load");

            ShowSession();
        }
        private void ShowSession()
        {
            StringBuilder s = new StringBuilder(200);
            for (int i = 0; i < Session.Count; i++)
            {
                s.AppendFormat("{0}: {1}<br>", HttpUtility.HtmlEncode(Session.Contents.Keys[i].ToString()), HttpUtility.HtmlEncode(Session[i].ToString()));
            }
            Label2.Text=s.ToString();
        }

        protected void Button1_Click(object sender, EventArgs e)
        {
            // On a postback Page_Load has already filled the label, so this second pass overwrites
            // it with the same entries; only values whose ToString depends on the time, such as
            // TestClass, will differ.
            ShowSession();
        }
        protected override void OnInit(EventArgs e)
        {
            Debug.WriteLine("Page_Init");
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

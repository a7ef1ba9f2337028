/*
 * On every load this page writes a debug line, then fills Label2 with one HTML-encoded "key:
 * value" line for each entry currently in the session.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Web;

namespace TestSessionProviders.Frame
{
    public partial class Middle : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Debug.WriteLine("Middle: Page_Load");
            ShowSession();
        }
        private void ShowSession()
        {
            StringBuilder s = new StringBuilder(200);
            for (int i = 0; i < Session.Count; i++)
            {
                s.AppendFormat("{0}: {1}<br>", HttpUtility.HtmlEncode(Session.Contents.Keys[i].ToString()), HttpUtility.HtmlEncode(Session[i].ToString()));
            }
            Label2.Text = s.ToString();
        }
    }
}

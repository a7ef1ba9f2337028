/*
 * Stores a fixed set of typed values in session state from form inputs, reads every session entry
 * back into a label, and can ask the hosting environment to shut the application down. The
 * remaining handlers only write page-lifecycle stages to debug output, tagged with this file's
 * name, so the order of init, load, prerender, save-state and unload can be followed for each
 * request.
 */
using System;
using System.Text;
using System.Web;
using System.Diagnostics;

namespace TestSessionProviders
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.MaintainScrollPositionOnPostBack = true;
            Debug.WriteLine("Page_Load", "Default.aspx.cs");
            Debug.WriteLine("Session count:" + Session.Count.ToString(), "Default.aspx.cs");
        }

        protected void btnSet_Click(object sender, EventArgs e)
        {
            Session["Created"] = DateTime.Now;
            Session["String"] = txtString.Text;
            // An empty or non-numeric entry throws FormatException here, after Created and String
            // have already been stored, so the remaining keys keep their previous values.
            Session["Integer"] = Convert.ToInt32(txtInteger.Text);
            Session["Boolean"] = chkBox.Checked;
            // Parsed with the current culture, and it throws on unparseable text just as the
            // integer conversion does.
            Session["DateTime"] = Convert.ToDateTime(txtDateTime.Text);
            Session["BigString"] = txtBigString.Text;
            // Marked Serializable so that a session store which serializes its contents can hold
            // this object.
            Session["TestClass"] = new TestClass();
        }

        [Serializable]
        private class TestClass
        {
            public string TestString = "Hello world!";
            public override string ToString()
            {
                // The current tick count is appended at call time, so each display of the same
                // stored object shows a different number.
                return TestString + " " + DateTime.Now.Ticks.ToString();
            }
        }

        protected void btnShowValues_Click(object sender, EventArgs e)
        {
            StringBuilder s = new StringBuilder(200);
            for (int i = 0; i < Session.Count; i++)
            {
                // Keys and values are both read by position, so Keys[i] pairs with Session[i], and
                // both are HTML-encoded before being placed in the label.
                s.AppendFormat("{0}: {1}<br>", HttpUtility.HtmlEncode(Session.Contents.Keys[i].ToString()), HttpUtility.HtmlEncode(Session[i].ToString()));
            }
            lblValues.Text = s.ToString();
        }
        protected override void OnInit(EventArgs e)
        {
            Debug.WriteLine("Page_Init", "Default.aspx.cs");
            base.OnInit(e);
        }
        protected void Page_PreRender(object sender, EventArgs e)
        {
            Debug.WriteLine("Page_PreRender", "Default.aspx.cs");
        }
        protected void Page_PreRenderComplete(object sender, EventArgs e)
        {
            Debug.WriteLine("Page_PreRenderComplete", "Default.aspx.cs");
        }
        protected void Page_SaveStateComplete(object sender, EventArgs e)
        {
            Debug.WriteLine("Page_SaveStateComplete", "Default.aspx.cs");
        }
        protected void Page_Unload(object sender, EventArgs e)
        {
            Debug.WriteLine("Page_Unload", "Default.aspx.cs");
        }

        protected void btnInitiateShutdown_Click(object sender, EventArgs e)
        {
            Debug.WriteLine("Initiating Shutdown", "Default.aspx.cs: btnInitiateShutdown");
            // Begins a graceful unload of the application, which raises Application_End in Global.
            System.Web.Hosting.HostingEnvironment.InitiateShutdown();
        }
    }
}

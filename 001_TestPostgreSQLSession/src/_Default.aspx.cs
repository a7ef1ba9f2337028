/*
 * Stores five typed values from the form into session state and, on request, writes every session
 * entry back as HTML-encoded "key: value" lines; values appear only after Set has run in the same
 * session.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace TestPostgreSQLSession {
  public partial class _Default : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {

    }

    protected void btnSet_Click(object sender, EventArgs e) {
      Session["String"] = txtString.Text;
      // Empty or non-numeric text throws FormatException here, after "String" is already stored.
      Session["Integer"] = Convert.ToInt32(txtInteger.Text);
      Session["Boolean"] = chkBox.Checked;
      Session["DateTime"] = Convert.ToDateTime(txtDateTime.Text);
      Session["BigString"] = txtBigString.Text;
    }

    protected void btnShowValues_Click(object sender, EventArgs e) {
      for (Int32 i = 0; i < Session.Count; i++) {
        // Key and value are read by the same index, so each line pairs them; encoding stops stored
        // text from rendering as markup.
        Response.Write(HttpUtility.HtmlEncode(Session.Contents.Keys[i].ToString()) + ": " + HttpUtility.HtmlEncode(Session[i].ToString()) + "<br>");
      }
    }

    [Serializable]
    class TestClass {
      public String TestString = "Hello world!";
      public override string ToString() {
        // Appending the tick count makes successive calls return different text.
        return TestString + " " + DateTime.Now.Ticks.ToString();
      }
    }
  }
}

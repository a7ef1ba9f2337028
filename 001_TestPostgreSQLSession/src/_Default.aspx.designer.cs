namespace TestPostgreSQLSession {
  public partial class _Default {
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    protected global::System.Web.UI.WebControls.TextBox txtString;
    protected global::System.Web.UI.WebControls.TextBox txtInteger;
    protected global::System.Web.UI.WebControls.CheckBox chkBox;
    protected global::System.Web.UI.WebControls.TextBox txtDateTime;
    protected global::System.Web.UI.WebControls.TextBox txtBigString;
    protected global::System.Web.UI.WebControls.Button btnSet;
    protected global::System.Web.UI.WebControls.Button btnShowValues;
  }
}

namespace TestSessionProviders
{
    public partial class _Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txtString;
        protected global::System.Web.UI.WebControls.TextBox txtInteger;
        protected global::System.Web.UI.WebControls.CheckBox chkBox;
        protected global::System.Web.UI.WebControls.TextBox txtDateTime;
        protected global::System.Web.UI.WebControls.TextBox txtBigString;
        protected global::System.Web.UI.WebControls.Button btnSet;
        protected global::System.Web.UI.WebControls.Button btnShowValues;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink2;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink3;
        protected global::System.Web.UI.WebControls.Button btnInitiateShutdown;
        protected global::System.Web.UI.WebControls.Label lblValues;
    }
}

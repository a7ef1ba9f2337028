namespace TestSessionProviders
{
    public partial class NoSession
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.HyperLink HyperLink1;
    }
}

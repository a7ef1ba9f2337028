<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="NoSession.aspx.cs" Inherits="TestSessionProviders.NoSession" EnableSessionState="false" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Default.aspx">Back</asp:HyperLink>
    </form>
</body>
</html>

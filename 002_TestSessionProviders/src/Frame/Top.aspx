<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Top.aspx.cs" Inherits="TestSessionProviders.Frame.Top" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Default.aspx" Target="_top">Back</asp:HyperLink><br />
        <asp:Label ID="Label2" runat="server" />
    </form>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="SessionReadyOnly.aspx.cs" Inherits="TestSessionProviders.SessionReadyOnly" EnableSessionState="ReadOnly" %>
<html>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" Text="Read-only session" />
        <asp:Button ID="Button1" runat="server" Text="Show values" OnClick="Button1_Click" />
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Default.aspx">Back</asp:HyperLink><br />
        <asp:Label ID="Label2" runat="server" />
    </form>
</body>
</html>

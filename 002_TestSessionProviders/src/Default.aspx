<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="TestSessionProviders._Default" %>
<html>
<body>
    <form id="form1" runat="server">
        String: <asp:TextBox ID="txtString" runat="server" /><br />
        Integer: <asp:TextBox ID="txtInteger" runat="server" /><br />
        Boolean: <asp:CheckBox ID="chkBox" runat="server" /><br />
        DateTime: <asp:TextBox ID="txtDateTime" runat="server" /><br />
        BigString: <asp:TextBox ID="txtBigString" runat="server" TextMode="MultiLine" /><br />
        <asp:Button ID="btnSet" runat="server" Text="Set" OnClick="btnSet_Click" />
        <asp:Button ID="btnShowValues" runat="server" Text="Show values" OnClick="btnShowValues_Click" />
        <asp:Button ID="btnInitiateShutdown" runat="server" Text="Initiate shutdown" OnClick="btnInitiateShutdown_Click" /><br />
        <asp:HyperLink ID="HyperLink1" runat="server" NavigateUrl="~/Frameset.htm">Frameset</asp:HyperLink>
        <asp:HyperLink ID="HyperLink2" runat="server" NavigateUrl="~/NoSession.aspx">No session</asp:HyperLink>
        <asp:HyperLink ID="HyperLink3" runat="server" NavigateUrl="~/SessionReadyOnly.aspx">Read-only session</asp:HyperLink><br />
        <asp:Label ID="lblValues" runat="server" />
    </form>
</body>
</html>

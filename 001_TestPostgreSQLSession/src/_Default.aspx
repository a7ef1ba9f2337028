<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="_Default.aspx.cs" Inherits="TestPostgreSQLSession._Default" %>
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
  </form>
</body>
</html>

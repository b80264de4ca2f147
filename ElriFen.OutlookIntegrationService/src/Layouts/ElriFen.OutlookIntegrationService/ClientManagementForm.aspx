<%@ Assembly Name="ElriFen.OutlookIntegrationService" %>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="ElriFen.OutlookIntegrationService.ClientManagementForm" %>
<html>
<head><title>Client Management</title></head>
<body>
<form id="ClientManagementForm" runat="server">
<asp:Repeater ID="ClientRepeater" runat="server">
<HeaderTemplate><table border="1" cellspacing="0" cellpadding="3">
<tr><th><%= ColumnHeaderHostName %></th><th><%= ColumnHeaderIP %></th><th><%= ColumnHeaderRegisterDate %></th><th><%= ColumnHeaderStatus %></th><th><%= ColumnHeaderAction %></th></tr></HeaderTemplate>
<ItemTemplate><tr><td><%# Eval(ColumnNameHostName) %></td><td><%# Eval(ColumnNameIP) %></td><td><%# Eval(ColumnNameRegisterDate) %></td><td><%# Eval(ColumnNameStatus) %></td><td><asp:Button ID="ActivateButton" runat="server" Text='<%# Eval(ColumnNameButtonText) %>' CommandArgument='<%# Eval(ColumnNameClientCode) %>' OnClick="ActivateButton_Click" />&nbsp;<asp:Button ID="RemoveButton" runat="server" Text='<%# Eval("RegitserButtonText") %>' CommandArgument='<%# Eval(ColumnNameClientCode) %>' OnClick="RemoveButton_Click" /></td></tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</form>
</body>
</html>

<%@ Assembly Name="ElriFen.OutlookIntegrationService" %>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="ElriFen.OutlookIntegrationService.PermissionManagementForm" %>
<html>
<head><title>Permission Management</title></head>
<body>
<form id="PermissionManagementForm" runat="server">
<h3><asp:Label ID="EnablePermissionManagementTitleLabel" runat="server" /></h3>
<p><asp:Label ID="EnablePermissionManagementDescLabel" runat="server" /></p>
<p><asp:Label ID="EnablePermissionManagementLabel" runat="server" /></p>
<asp:RadioButtonList ID="EnabledOptionRadioButtonList" runat="server" RepeatDirection="Horizontal" />
<h3><asp:Label ID="PermissionManagementTitleLabel" runat="server" /></h3>
<p><asp:Label ID="PermissionManagementDescLabel" runat="server" /></p>
<p><asp:Label ID="EmailUserToLabel" runat="server" /></p>
<asp:CheckBoxList ID="RoleForToCheckBoxList" runat="server" />
<p><asp:Label ID="EmailUserCCLabel" runat="server" /></p>
<asp:CheckBoxList ID="RoleForCCCheckBoxList" runat="server" />
<p><asp:Button ID="OKButton" runat="server" OnClick="OKButton_Click" />
<asp:Button ID="CancelButton" runat="server" OnClick="CancelButton_Click" /></p>
</form>
</body>
</html>

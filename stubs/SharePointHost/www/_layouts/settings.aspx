<%@ Page Language="C#" %>
<%-- Stand-in for SharePoint's Site Settings page (/_layouts/settings.aspx): the product's link (its Site Settings
     custom action). --%>
<html><head><title>Site Settings</title></head>
<body><h2>Site Settings</h2>
<p><a href="ElriFen.OutlookIntegrationService/PermissionSettingForm.aspx">E-mail destination settings</a></p></body></html>

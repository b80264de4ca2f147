<%@ WebService Language="C#" Class="Microsoft.SharePoint.SoapServer.UserGroup, SharePointHost" %>

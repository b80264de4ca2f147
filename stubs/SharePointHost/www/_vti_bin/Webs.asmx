<%@ WebService Language="C#" Class="Microsoft.SharePoint.SoapServer.Webs, SharePointHost" %>

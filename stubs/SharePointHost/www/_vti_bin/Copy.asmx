<%@ WebService Language="C#" Class="Microsoft.SharePoint.SoapServer.Copy, SharePointHost" %>

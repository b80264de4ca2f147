<%@ WebService Language="C#" Class="Microsoft.SharePoint.SoapServer.Sites, SharePointHost" %>

<%@ WebService Language="C#" Class="Microsoft.SharePoint.SoapServer.Imaging, SharePointHost" %>

<%@ WebService Language="C#" Class="Microsoft.SharePoint.SoapServer.Authentication, SharePointHost" %>

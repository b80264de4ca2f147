<%@ Page Language="C#" %>
<%-- Stand-in for SharePoint's access-denied page (/_layouts/AccessDenied.aspx). --%>
<html><head><title>Access Denied</title></head>
<body><h2>Access Denied</h2><p>You are not authorized to view this page.</p></body></html>

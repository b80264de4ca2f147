<%@ Control Language="C#" Inherits="Microsoft.SharePoint.WebControls.InputFormSection" %>
<%-- Stand-in for SharePoint's InputFormSection.ascx control template: its base class renders the title, the
     description and the section's controls. --%>

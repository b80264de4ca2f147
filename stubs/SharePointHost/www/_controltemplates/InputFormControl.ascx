<%@ Control Language="C#" Inherits="Microsoft.SharePoint.WebControls.InputFormControl" %>
<%-- Stand-in for SharePoint's InputFormControl.ascx control template: its base class renders the label and the
     control. --%>

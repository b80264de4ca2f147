<%@ Assembly Name="ElriFen.OutlookIntegrationService" %>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="ElriFen.OutlookIntegrationService.PermissionSettingForm" MasterPageFile="~/_layouts/application.master" %>
<%@ Register TagPrefix="ElriFen" Namespace="ElriFen.SharePoint.WebControls" Assembly="ElriFen.SharePoint" %>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitle" runat="server"><%= pageTitle %></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitleInTitleArea" runat="server"><%= pageTitleInArea %></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderPageDescription" runat="server"><%= pageDescription %></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
<p><ElriFen:SiteNavigatorControl ID="NavigatorControl" runat="server" /></p>
<h3><asp:Label ID="LicenseMangementSectionLabel" runat="server" /></h3>
<p><asp:Label ID="LicenseManagementSectionDescriptionLabel" runat="server" /><br />
<asp:HyperLink ID="LicenseLink" runat="server" /></p>
<p><asp:Label ID="EmailDestinationSettingsDescriptionLabel" runat="server" /></p>
<p><asp:DropDownList ID="SiteDropDownList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="SiteDropDownList_SelectedIndexChanged" /></p>
<p><asp:Button ID="OKButtonTop" runat="server" OnClick="OKButton_Click" />
<asp:Button ID="CancelButtonTop" runat="server" OnClick="CancelButton_Click" /></p>
<asp:Table ID="ListTable" runat="server" />
<p><asp:Button ID="OKButtonBottom" runat="server" OnClick="OKButton_Click" />
<asp:Button ID="CancelButtonBottom" runat="server" OnClick="CancelButton_Click" /></p>
</asp:Content>

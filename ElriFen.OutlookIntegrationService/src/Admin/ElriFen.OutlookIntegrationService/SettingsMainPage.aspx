<%@ Assembly Name="ElriFen.OutlookIntegrationService" %>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="ElriFen.OutlookIntegrationService.SettingsMainPage" MasterPageFile="~/_admin/admin.master" %>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitle" runat="server"><%= pageTitle %></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitleInTitleArea" runat="server"><%= pageTitleInArea %></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
<h3><asp:Literal ID="PageTitleLiteral" runat="server" /></h3>
<h4><asp:Literal ID="SettingsLiteral" runat="server" /></h4>
<ul>
<li><asp:HyperLink ID="DataStorageHyperLink" runat="server" /></li>
<li><asp:HyperLink ID="ManageClientHyperLink" runat="server" /></li>
<li><asp:HyperLink ID="LicenseManagementHyperLink" runat="server" /></li>
</ul>
</asp:Content>

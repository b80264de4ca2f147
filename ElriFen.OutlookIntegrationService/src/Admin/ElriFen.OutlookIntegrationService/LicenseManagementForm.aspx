<%@ Assembly Name="ElriFen.OutlookIntegrationService" %>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="ElriFen.OutlookIntegrationService.LicenseManagementForm" MasterPageFile="~/_admin/admin.master" %>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitle" runat="server"><%= pageTitle %></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitleInTitleArea" runat="server"><%= pageTitleInArea %></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderPageDescription" runat="server"><%= pageDescription %></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
<h3><asp:Label ID="GeneralInformationTitleLabel" runat="server" /></h3>
<table>
<tr><td><asp:Label ID="ProductNameTitleLabel" runat="server" /></td><td><asp:Label ID="ProductNameLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="ProductDescriptionTitleLabel" runat="server" /></td><td><asp:Label ID="ProductDescriptionLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="ProductVersionTitleLabel" runat="server" /></td><td><asp:Label ID="ProductVersionLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="FarmIDTitleLabel" runat="server" /></td><td><asp:Label ID="FarmIDLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="LicenseTypeTitleLabel" runat="server" /></td><td><asp:Label ID="LicenseTypeLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="LicenseCategoryTitleLabel" runat="server" /></td><td><asp:Label ID="LicenseCategoryLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="LicenseExpirationDateTitleLabel" runat="server" /></td><td><asp:Label ID="LicenseExpirationDateLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="PremiumSupportTitleLabel" runat="server" /></td><td><asp:Label ID="PremiumSupportLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="EndUserAmountTitleLabel" runat="server" /></td><td><asp:Label ID="EndUserAmountLabel" runat="server" /></td></tr>
<tr><td><asp:Label ID="ClientAmountTitleLabel" runat="server" /></td><td><asp:Label ID="ClientAmountLabel" runat="server" />
<asp:HyperLink ID="DetailHyperLink" runat="server" NavigateUrl="javascript:void(0);" Text="Details..." /></td></tr>
<tr><td><asp:Label ID="PurchaseProductTitleLabel" runat="server" /></td><td><asp:HyperLink ID="PurchaseProductHyperLink" runat="server" Target="_blank" /></td></tr>
</table>
<h3><asp:Label ID="LicenseActivationLabel" runat="server" /></h3>
<p><asp:Label ID="LicenseCodeTitleLabel" runat="server" /><br />
<asp:TextBox ID="LicenseTextBox" runat="server" TextMode="MultiLine" Rows="4" Columns="60" />
<asp:Button ID="BrowseButton" runat="server" CausesValidation="false" />
<iframe id="hiddenframe" style="display:none" onload="frameload()" src="/_layouts/ElriFen.License/LicenseFile.aspx"></iframe></p>
<p><asp:RequiredFieldValidator ID="LicenseRequiredValidator" runat="server" ControlToValidate="LicenseTextBox" Display="Dynamic" />
<asp:CustomValidator ID="LicenseCustomValidator" runat="server" Display="Dynamic" />
<asp:Label ID="LicenseMessageLabel" runat="server" Visible="false" /></p>
<p><asp:Button ID="ValidateButton" runat="server" OnClick="ValidateButton_Click" />
<asp:Button ID="CancelButton" runat="server" OnClick="CancelButton_Click" CausesValidation="false" /></p>
</asp:Content>

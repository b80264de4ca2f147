<%@ Assembly Name="ElriFen.OutlookIntegrationService" %>
<%@ Assembly Name="Microsoft.SharePoint" %>
<%@ Page Language="C#" AutoEventWireup="true" Inherits="ElriFen.OutlookIntegrationService.DataManagementForm" MasterPageFile="~/_admin/admin.master" %>
<%@ Register TagPrefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<%@ Register TagPrefix="wssuc" TagName="InputFormSection" Src="~/_controltemplates/InputFormSection.ascx" %>
<%@ Register TagPrefix="wssuc" TagName="InputFormControl" Src="~/_controltemplates/InputFormControl.ascx" %>
<%@ Register TagPrefix="oi" Namespace="ElriFen.OutlookIntegrationService" Assembly="ElriFen.OutlookIntegrationService" %>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitle" runat="server"><SharePoint:EncodedLiteral ID="PageTitleEncodedLiteral" runat="server" /></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderPageTitleInTitleArea" runat="server"><SharePoint:EncodedLiteral ID="PageTitleInTitleAreaEncodedLiteral" runat="server" /></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderPageDescription" runat="server"><SharePoint:EncodedLiteral ID="PageDescriptionEncodedLiteral" runat="server" /></asp:Content>
<asp:Content ContentPlaceHolderID="PlaceHolderMain" runat="server">
<h3><asp:Literal ID="PageTitleLiteral" runat="server" /></h3>
<p><asp:HyperLink ID="LicenseLink" runat="server" /></p>
<p><asp:Label ID="LabelErrorMessage" runat="server" ForeColor="Red" /></p>
<wssuc:InputFormSection ID="ManagementSection" runat="server">
<Template_Description>
<SharePoint:EncodedLiteral ID="ManagementSectionDescriptionEncodedLiteral" runat="server" /><br />
<SharePoint:EncodedLiteral ID="ManagementSectionDescriptionEncodedLiteral2" runat="server" />
</Template_Description>
<Template_InputFormControls>
<wssuc:InputFormControl ID="SiteInputForm" runat="server">
<Template_Control><SharePoint:SiteAdministrationSelector ID="SiteColSelector" runat="server" /></Template_Control>
</wssuc:InputFormControl>
<wssuc:InputFormControl ID="AccountInputForm" runat="server">
<Template_Control>
<div><SharePoint:EncodedLiteral ID="UsernameLabel" runat="server" /> <SharePoint:InputFormTextBox ID="UsernameTextBox" runat="server" />
<SharePoint:InputFormRequiredFieldValidator ID="UsernameRequiredFieldValidator" runat="server" ControlToValidate="UsernameTextBox" /></div>
<div><SharePoint:EncodedLiteral ID="PasswordLabel" runat="server" /> <oi:PasswordBox ID="PasswordTextBox" runat="server" /></div>
</Template_Control>
</wssuc:InputFormControl>
</Template_InputFormControls>
</wssuc:InputFormSection>
<p><asp:Button ID="SubmitButton" runat="server" Text="OK" OnClick="SubmitButton_Click" />
<asp:HyperLink ID="OISettingsHyperLink" runat="server" NavigateUrl="SettingsMainPage.aspx" /></p>
</asp:Content>

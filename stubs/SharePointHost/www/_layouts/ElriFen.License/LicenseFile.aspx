<%@ Page Language="C#" %>
<%-- Stand-in for the licence library's licence-file page (the hidden frame of the licence page): a chosen file is
     posted back and its text shown in LicenseCodeTextBox, from which the licence page copies the code. --%>
<script runat="server">
    protected string LicenseCode()
    {
        HttpPostedFile file = Request.Files["LicenseFileUpload"];
        return file == null ? string.Empty : new System.IO.StreamReader(file.InputStream).ReadToEnd().Trim();
    }
</script>
<html><body><form method="post" enctype="multipart/form-data">
<input type="file" id="LicenseFileUpload" name="LicenseFileUpload" onchange="this.form.submit()" />
<input type="text" id="LicenseCodeTextBox" value="<%= HttpUtility.HtmlAttributeEncode(LicenseCode()) %>" />
</form></body></html>

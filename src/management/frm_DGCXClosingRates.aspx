<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="frm_DGCXClosingRates.aspx.cs" Inherits="management_frm_DGCXClosingRates" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DGCX Closing Rates Import</title>
    <script type="text/javascript" src="../js/common.js"></script>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <h3>Import DGCX Closing Rates</h3>
        <asp:FileUpload ID="MarketStatsSelectFile" runat="server" />
        <asp:HiddenField ID="hdfname" runat="server" />
        <asp:Button ID="BtnSave" runat="server" Text="Import" OnClick="BtnSave_Click" />
    </form>
</body>
</html>

<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="OfflineClient.aspx.cs" Inherits="management_OfflineClient" %>
<%@ Register Assembly="DevExpress.Web" Namespace="DevExpress.Web.ASPxEditors" TagPrefix="dxe" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>NSDL Offline Account</title>
    <script type="text/javascript" src="../js/common.js"></script>
    <script type="text/javascript">
        function val(id) { return document.getElementById(id).value; }
        // Ticking "send as reference" copies the branch or group code into the sender reference.
        function setBranchRef() { document.getElementById('SenderReference1').value = document.getElementById('SendBranchAsRef1').checked ? val('HiddenBranchID') : ''; }
        function setGroupRef() { document.getElementById('SenderReference2').value = document.getElementById('SendGroupAsRef2').checked ? val('HiddenGroupID') : ''; }
        // A corresponding BP id belongs to clearing member accounts only.
        function setBPID(category) { document.getElementById('trCorrespondingBPID').style.display = category == '1' ? 'none' : ''; }
        // A foreign address preference means a foreign correspondence address is present.
        function AddrPref(pref) { document.getElementById('FornCorrsAddPresent').value = pref == '2' ? 'Y' : 'N'; }
        window.onload = function () { setBPID(val('AccountCategory')); };
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <h3>NSDL Offline Account Entry</h3>
        <table>
            <tr id="trGroupType"><td>Group Type</td><td><dxe:ASPxComboBox ID="GroupType" runat="server" OnCallback="GroupType_Callback" /></td></tr>
            <tr id="trBranchID"><td>Branch ID</td><td><asp:TextBox ID="BranchID" runat="server" autocomplete="off" /></td></tr>
            <tr id="trGroupID"><td>Group ID</td><td><asp:TextBox ID="GroupID" runat="server" autocomplete="off" /></td></tr>
            <tr id="trBankID"><td>Bank ID</td><td><asp:TextBox ID="BankID" runat="server" autocomplete="off" /></td></tr>
            <tr id="trSendBranchAsRef1"><td>Send Branch As Ref1</td><td><asp:CheckBox ID="SendBranchAsRef1" runat="server" /></td></tr>
            <tr id="trSendGroupAsRef2"><td>Send Group As Ref2</td><td><asp:CheckBox ID="SendGroupAsRef2" runat="server" /></td></tr>
            <tr id="trAccountCategory"><td>Account Category</td><td><asp:DropDownList ID="AccountCategory" runat="server"><asp:ListItem Value="1">Beneficiary</asp:ListItem><asp:ListItem Value="2">CM Pool</asp:ListItem><asp:ListItem Value="3">CM Principal</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trBeneficiaryTypeSubtype"><td>Beneficiary Type Subtype</td><td><asp:DropDownList ID="BeneficiaryTypeSubtype" runat="server"></asp:DropDownList></td></tr>
            <tr id="trShortName"><td>Short Name</td><td><asp:TextBox ID="ShortName" runat="server" /></td></tr>
            <tr id="trOccupation"><td>Occupation</td><td><asp:DropDownList ID="Occupation" runat="server"></asp:DropDownList></td></tr>
            <tr id="trCorrespondingBPID"><td>Corresponding BPID</td><td><asp:TextBox ID="CorrespondingBPID" runat="server" /></td></tr>
            <tr id="trFirstHolderName"><td>First Holder Name</td><td><asp:TextBox ID="FirstHolderName" runat="server" /></td></tr>
            <tr id="trFirstHolderFatherHusbandName"><td>First Holder Father Husband Name</td><td><asp:TextBox ID="FirstHolderFatherHusbandName" runat="server" /></td></tr>
            <tr id="trSecondHolderName"><td>Second Holder Name</td><td><asp:TextBox ID="SecondHolderName" runat="server" /></td></tr>
            <tr id="trSecondHolderFatherHusbandName"><td>Second Holder Father Husband Name</td><td><asp:TextBox ID="SecondHolderFatherHusbandName" runat="server" /></td></tr>
            <tr id="trThirdHolderName"><td>Third Holder Name</td><td><asp:TextBox ID="ThirdHolderName" runat="server" /></td></tr>
            <tr id="trThirdHolderFatherHusbandName"><td>Third Holder Father Husband Name</td><td><asp:TextBox ID="ThirdHolderFatherHusbandName" runat="server" /></td></tr>
            <tr id="trAddressPreference"><td>Address Preference</td><td><asp:DropDownList ID="AddressPreference" runat="server"><asp:ListItem Value="1">Local Address</asp:ListItem><asp:ListItem Value="2">Foreign Address</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trFirstHolderPAN"><td>First Holder PAN</td><td><asp:TextBox ID="FirstHolderPAN" runat="server" /></td></tr>
            <tr id="trSecondHolderPAN"><td>Second Holder PAN</td><td><asp:TextBox ID="SecondHolderPAN" runat="server" /></td></tr>
            <tr id="trThirdHolderPAN"><td>Third Holder PAN</td><td><asp:TextBox ID="ThirdHolderPAN" runat="server" /></td></tr>
            <tr id="trNomineeGaurdianIndicator"><td>Nominee Guardian Indicator</td><td><asp:DropDownList ID="NomineeGaurdianIndicator" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trNomineeGaurdianName"><td>Nominee Guardian Name</td><td><asp:TextBox ID="NomineeGaurdianName" runat="server" /></td></tr>
            <tr id="trNomineeMinorIndicator"><td>Nominee Minor Indicator</td><td><asp:DropDownList ID="NomineeMinorIndicator" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trMinorNomineeGaurdianName"><td>Minor Nominee Guardian Name</td><td><asp:TextBox ID="MinorNomineeGaurdianName" runat="server" /></td></tr>
            <tr id="trDOBMinor"><td>DOBMinor</td><td><asp:TextBox ID="DOBMinor" runat="server" /></td></tr>
            <tr id="trDOBMinorNominee"><td>DOBMinor Nominee</td><td><asp:TextBox ID="DOBMinorNominee" runat="server" /></td></tr>
            <tr id="trStandingInstruction"><td>Standing Instruction</td><td><asp:DropDownList ID="StandingInstruction" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trBankAccountType"><td>Bank Account Type</td><td><asp:DropDownList ID="BankAccountType" runat="server"><asp:ListItem Value="10">Savings</asp:ListItem><asp:ListItem Value="11">Current</asp:ListItem><asp:ListItem Value="13">Others</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trBenBankAccountNumber"><td>Ben Bank Account Number</td><td><asp:TextBox ID="BenBankAccountNumber" runat="server" /></td></tr>
            <tr id="trRBIReference"><td>RBIReference</td><td><asp:TextBox ID="RBIReference" runat="server" /></td></tr>
            <tr id="trRBIApprovalDate"><td>RBIApproval Date</td><td><asp:TextBox ID="RBIApprovalDate" runat="server" /></td></tr>
            <tr id="trSEBIRegn"><td>SEBIRegn</td><td><asp:TextBox ID="SEBIRegn" runat="server" /></td></tr>
            <tr id="trTaxDeductionStatus"><td>Tax Deduction Status</td><td><asp:TextBox ID="TaxDeductionStatus" runat="server" /></td></tr>
            <tr id="trLocalAddPresent"><td>Local Add Present</td><td><asp:DropDownList ID="LocalAddPresent" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trBankAddPresent"><td>Bank Add Present</td><td><asp:DropDownList ID="BankAddPresent" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trNomGaurdAddPresent"><td>Nom Guard Add Present</td><td><asp:DropDownList ID="NomGaurdAddPresent" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trMinorNomGaurdAddPresent"><td>Minor Nom Guard Add Present</td><td><asp:DropDownList ID="MinorNomGaurdAddPresent" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trFornCorrsAddPresent"><td>Forn Corrs Add Present</td><td><asp:DropDownList ID="FornCorrsAddPresent" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trFirstHolderAuthSignatoriesN"><td>First Holder Auth Signatories N</td><td><asp:TextBox ID="FirstHolderAuthSignatoriesN" runat="server" /></td></tr>
            <tr id="trSecondHolderAuthSignatoriesN"><td>Second Holder Auth Signatories N</td><td><asp:TextBox ID="SecondHolderAuthSignatoriesN" runat="server" /></td></tr>
            <tr id="trThirdHolderAuthSignatoriesN"><td>Third Holder Auth Signatories N</td><td><asp:TextBox ID="ThirdHolderAuthSignatoriesN" runat="server" /></td></tr>
            <tr id="trSenderReference1"><td>Sender Reference1</td><td><asp:TextBox ID="SenderReference1" runat="server" /></td></tr>
            <tr id="trSenderReference2"><td>Sender Reference2</td><td><asp:TextBox ID="SenderReference2" runat="server" /></td></tr>
            <tr id="trFirstHolderPOAMappingN"><td>First Holder POAMapping N</td><td><asp:TextBox ID="FirstHolderPOAMappingN" runat="server" /></td></tr>
            <tr id="trFirstHolderEmail"><td>First Holder Email</td><td><asp:TextBox ID="FirstHolderEmail" runat="server" /></td></tr>
            <tr id="trFirstHolderMobile"><td>First Holder Mobile</td><td><asp:TextBox ID="FirstHolderMobile" runat="server" /></td></tr>
            <tr id="trFirstHolderSMSFacility"><td>First Holder SMSFacility</td><td><asp:DropDownList ID="FirstHolderSMSFacility" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trFirstHolderAuthFlag"><td>First Holder Auth Flag</td><td><asp:DropDownList ID="FirstHolderAuthFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trFirstHolderPANFlag"><td>First Holder PANFlag</td><td><asp:DropDownList ID="FirstHolderPANFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trSecondHolderPOAMappingN"><td>Second Holder POAMapping N</td><td><asp:TextBox ID="SecondHolderPOAMappingN" runat="server" /></td></tr>
            <tr id="trSecondHolderEmail"><td>Second Holder Email</td><td><asp:TextBox ID="SecondHolderEmail" runat="server" /></td></tr>
            <tr id="trSecondHolderMobile"><td>Second Holder Mobile</td><td><asp:TextBox ID="SecondHolderMobile" runat="server" /></td></tr>
            <tr id="trSecondHolderSMSFacility"><td>Second Holder SMSFacility</td><td><asp:DropDownList ID="SecondHolderSMSFacility" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trSecondHolderAuthFlag"><td>Second Holder Auth Flag</td><td><asp:DropDownList ID="SecondHolderAuthFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trSecondHolderPANFlag"><td>Second Holder PANFlag</td><td><asp:DropDownList ID="SecondHolderPANFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trThirdHolderPOAMappingN"><td>Third Holder POAMapping N</td><td><asp:TextBox ID="ThirdHolderPOAMappingN" runat="server" /></td></tr>
            <tr id="trThirdHolderEmail"><td>Third Holder Email</td><td><asp:TextBox ID="ThirdHolderEmail" runat="server" /></td></tr>
            <tr id="trThirdHolderMobile"><td>Third Holder Mobile</td><td><asp:TextBox ID="ThirdHolderMobile" runat="server" /></td></tr>
            <tr id="trThirdHolderSMSFacility"><td>Third Holder SMSFacility</td><td><asp:DropDownList ID="ThirdHolderSMSFacility" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trThirdHolderAuthFlag"><td>Third Holder Auth Flag</td><td><asp:DropDownList ID="ThirdHolderAuthFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trThirdHolderPANFlag"><td>Third Holder PANFlag</td><td><asp:DropDownList ID="ThirdHolderPANFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trCommodityFlag"><td>Commodity Flag</td><td><asp:DropDownList ID="CommodityFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trAuthFlag"><td>Auth Flag</td><td><asp:DropDownList ID="AuthFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
            <tr id="trFirstHolderNoNominationFlag"><td>First Holder No Nomination Flag</td><td><asp:DropDownList ID="FirstHolderNoNominationFlag" runat="server"><asp:ListItem Value="N">No</asp:ListItem><asp:ListItem Value="Y">Yes</asp:ListItem></asp:DropDownList></td></tr>
        </table>
        <asp:HiddenField ID="HiddenBranchID" runat="server" />
        <asp:HiddenField ID="HiddenGroupID" runat="server" />
        <asp:HiddenField ID="HiddenBankID" runat="server" />
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
        <asp:Button ID="btnCancel" runat="server" Text="Cancel" OnClick="btnCancel_Click" />
        <asp:Button ID="btnSaveDB" runat="server" Text="Submit Batch" OnClick="btnSaveDB_Click" />
    </form>
</body>
</html>

-- Schema of the back office's database: the tables that the pages, their markup, DBEngine's
-- callers, the sign-in and the stored procedures of the SQL Server stand-in use.
create table tbl_master_user (user_id integer primary key, user_loginId text unique, user_password text, user_name text);
create table tbl_master_company (cmp_internalId text primary key, cmp_Name text);
create table tbl_master_segment (seg_id integer primary key, seg_name text);
create table tbl_master_Exchange (exh_cntId integer primary key, exh_shortName text);
create table tbl_master_companyExchange (exch_internalId text primary key, exch_compId text, exch_exchId integer, exch_segmentId text, exch_membershiptype text, exch_TMCode text);
create table tbl_master_companyDp (dp_companyId text, dp_dpid text);
create table tbl_trans_Lastsegment (ls_userid integer, ls_lastSegment integer, ls_lastCompany text, ls_lastFinYear text);
create table Master_FinYear (FinYear_Code text primary key, FinYear_StartDate datetime, FinYear_EndDate datetime);
create table tbl_trans_UserPageRights (upr_userId integer, upr_page text);
create table Master_ArbGroup (ArbGroup_ID integer primary key, ArbGroup_Code text, ArbGroup_Name text);
create table Trans_ArbGroupMembers (ArbGroupMembers_ID integer primary key, ArbGroupMembers_GroupCode text, ArbGroupMembers_ProductCode text);
create table Master_MainAccount (MainAccount_AccountCode text primary key, MainAccount_Name text, MainAccount_SubLedgerType text);
create table Master_SubAccount (SubAccount_MainAcReferenceID text, SubAccount_Code text, SubAccount_Name text);
create table Master_ChargeGroup (ChargeGroup_Code text, ChargeGroup_Name text, ChargeGroup_Type integer);
create table Config_GST (GST_ID integer primary key, GST_CompanyID text, GST_ExchangeSegmentID text, GST_ChargeGroupID text,
  GST_DateFrom datetime, GST_DateTo datetime, GST_CGST decimal(18,2), GST_SGST decimal(18,2), GST_IGST decimal(18,2), GST_ChargeTo text,
  GST_GnAcCodeRealised text, GST_SbAcCodeRealised text, GST_GnAcCodeUnRealised text, GST_SbAcCodeUnRealised text,
  GST_CreateUser integer, GST_CreateDateTime datetime, GST_ModifyUser text, GST_ModifyDateTime datetime, GST_UTT decimal(18,2));
create table Config_GST_Log (GST_LogID integer primary key, GST_ID integer, GST_CompanyID text, GST_ExchangeSegmentID text, GST_ChargeGroupID text,
  GST_DateFrom datetime, GST_DateTo datetime, GST_CGST decimal(18,2), GST_SGST decimal(18,2), GST_IGST decimal(18,2), GST_ChargeTo text,
  GST_GnAcCodeRealised text, GST_SbAcCodeRealised text, GST_GnAcCodeUnRealised text, GST_SbAcCodeUnRealised text,
  GST_CreateUser integer, GST_CreateDateTime datetime, GST_ModifyUser text, GST_ModifyDateTime datetime, GST_status text, GST_UTT decimal(18,2));
create table tbl_master_groupMaster (gpm_id integer primary key, gpm_code text, gpm_Description text, gpm_type text);
create table tbl_master_branch (branch_id integer primary key, branch_code text, branch_description text);
create table tbl_master_bank (bnk_id integer primary key, bnk_bankName text, bnk_micrno text);
create table master_nsdlstaticdatacode (nsdlstaticdata_fieldName text, nsdlstaticdata_TypeCode integer, nsdlstaticdata_SubTypeCode integer, nsdlstaticdata_Description text);
create table Config_GlobalSettings (GlobalSettings_SegmentID text, GlobalSettings_Name text, GlobalSettings_Value text);
create table Master_DpAccounts (DpAccounts_DP text, DpAccounts_DpID text, DpAccounts_BenID text, DpAccounts_Name text);
create table Trans_DpHoldingImport (Holding_DpID text, Holding_BenID text, Holding_Date datetime, Holding_ISIN text, Holding_Qty integer);
create table Trans_DpPrice (Price_DP text, Price_Date datetime, Price_ISIN text, Price_Value decimal(18,4));
create table Trans_DpBill (DpBill_ID integer primary key, DpBill_Month text, DpBill_Year integer, DpBill_CompanyID text, DpBill_DpID text, DpBill_SegmentID text, DpBill_DP text,
  DpBill_BenAccountID text, DpBill_BillNumber text, DpBill_BillDate text, DpBill_DueDate text, DpBill_Amount decimal(18,2), DpBill_CreateUser text, DpBill_Order text);
create table Trans_DpBillView (BillView_Month text, BillView_CompanyID text, BillView_DpID text, BillView_SegmentID text, BillView_DP text,
  BillView_BenAccountID text, BillView_BillNumber text, BillView_BillDate text, BillView_DueDate text, BillView_Amount decimal(18,2));
create table Trans_ClosingRates (ClosingRates_Module text, ClosingRates_Date text, ClosingRates_Symbol text, ClosingRates_Expiry text, ClosingRates_Rate decimal(18,4), ClosingRates_ModifyUser integer);
create table Trans_DematTransactions (DematTrn_ID integer primary key, DematTrn_Type text, DematTrn_FileName text, DematTrn_Line text, DematTrn_UserID text,
  DematTrn_DpID text, DematTrn_BenID text, DematTrn_CompanyID text, DematTrn_SegmentID text, DematTrn_Details text);
create table Trans_NSDLOfflineAccount (NsdlOfflineAccount_ID integer primary key, NsdlOfflineAccount_DP text, NsdlOfflineAccount_CreateUser text,
  NsdlOfflineAccount_FinYear text,
  NsdlOfflineAccount_CompanyID text,
  NsdlOfflineAccount_DPID text,
  NsdlOfflineAccount_BranchID text,
  NsdlOfflineAccount_SendBranchAsRef1 text,
  NsdlOfflineAccount_GroupID text,
  NsdlOfflineAccount_SendGroupAsRef2 text,
  NsdlOfflineAccount_AccountCategory text,
  NsdlOfflineAccount_BeneficiarySubType text,
  NsdlOfflineAccount_ShortName text,
  NsdlOfflineAccount_Occupation text,
  NsdlOfflineAccount_CorrespondingBPID text,
  NsdlOfflineAccount_FirstHolderName text,
  NsdlOfflineAccount_FirstHolderFatherHusbandName text,
  NsdlOfflineAccount_SecondHolderName text,
  NsdlOfflineAccount_SecondHolderFatherHusbandName text,
  NsdlOfflineAccount_ThirdHolderName text,
  NsdlOfflineAccount_ThirdHolderFatherHusbandName text,
  NsdlOfflineAccount_AddressPreference text,
  NsdlOfflineAccount_FirstHolderPAN text,
  NsdlOfflineAccount_SecondHolderPAN text,
  NsdlOfflineAccount_ThirdHolderPAN text,
  NsdlOfflineAccount_NomineeGaurdianIndicator text,
  NsdlOfflineAccount_NomineeGaurdianName text,
  NsdlOfflineAccount_NomineeMinorIndicator text,
  NsdlOfflineAccount_MinorNomineeGaurdianName text,
  NsdlOfflineAccount_DOBMinor text,
  NsdlOfflineAccount_DOBMinorNominee text,
  NsdlOfflineAccount_StandingInstruction text,
  NsdlOfflineAccount_BankID text,
  NsdlOfflineAccount_BankAccountType text,
  NsdlOfflineAccount_BenBankAccountNumber text,
  NsdlOfflineAccount_RBIReference text,
  NsdlOfflineAccount_RBIApprovalDate text,
  NsdlOfflineAccount_SEBIRegn text,
  NsdlOfflineAccount_TaxDeductionStatus text,
  NsdlOfflineAccount_LocalAddPresent text,
  NsdlOfflineAccount_BankAddPresent text,
  NsdlOfflineAccount_NomGaurdAddPresent text,
  NsdlOfflineAccount_MinorNomGaurdAddPresent text,
  NsdlOfflineAccount_FornCorrsAddPresent text,
  NsdlOfflineAccount_FirstHolderAuthSignatoriesN text,
  NsdlOfflineAccount_SecondHolderAuthSignatoriesN text,
  NsdlOfflineAccount_ThirdHolderAuthSignatoriesN text,
  NsdlOfflineAccount_SenderReference1 text,
  NsdlOfflineAccount_SenderReference2 text,
  NsdlOfflineAccount_FirstHolderPOAMappingN text,
  NsdlOfflineAccount_FirstHolderEmail text,
  NsdlOfflineAccount_FirstHolderMobile text,
  NsdlOfflineAccount_FirstHolderSMSFacility text,
  NsdlOfflineAccount_FirstHolderAuthFlag text,
  NsdlOfflineAccount_FirstHolderPANFlag text,
  NsdlOfflineAccount_SecondHolderPOAMappingN text,
  NsdlOfflineAccount_SecondHolderEmail text,
  NsdlOfflineAccount_SecondHolderMobile text,
  NsdlOfflineAccount_SecondHolderSMSFacility text,
  NsdlOfflineAccount_SecondHolderAuthFlag text,
  NsdlOfflineAccount_SecondHolderPANFlag text,
  NsdlOfflineAccount_ThirdHolderPOAMappingN text,
  NsdlOfflineAccount_ThirdHolderEmail text,
  NsdlOfflineAccount_ThirdHolderMobile text,
  NsdlOfflineAccount_ThirdHolderSMSFacility text,
  NsdlOfflineAccount_ThirdHolderAuthFlag text,
  NsdlOfflineAccount_ThirdHolderPANFlag text,
  NsdlOfflineAccount_CommodityFlag text,
  NsdlOfflineAccount_AuthFlag text,
  NsdlOfflineAccount_FirstHolderNoNominationFlag text);

-- A small seed with which every job can be run. Passwords are the login ids.
insert into tbl_master_company values ('COM001', 'Alpha Securities Ltd'), ('COM002', 'Beta Capital Ltd');
insert into tbl_master_Exchange values (1, 'NSE'), (2, 'BSE');
insert into tbl_master_segment values (1, 'NSE-CM'), (4, 'BSE-CM'), (9, 'NSDL'), (10, 'CDSL');
insert into tbl_master_companyExchange values
  ('EX001', 'COM001', 1, 'CM', 'Clearing', 'TM101'),
  ('EX004', 'COM001', 2, 'CM', 'Clearing', 'TM104'),
  ('DP009', 'COM001', null, null, 'NSDL', 'IN300123'),
  ('DP010', 'COM001', null, null, 'CDSL', '12010900'),
  ('EX101', 'COM002', 1, 'CM', 'Clearing', 'TM201');
insert into tbl_master_companyDp values ('COM001', 'IN300123'), ('COM001', '12010900');
insert into Master_FinYear values ('2026-2027', '2026-04-01', '2027-03-31');
insert into tbl_master_user values (1, 'admin', 'admin', 'Administrator'), (2, 'bse', 'bse', 'BSE Operator'),
  (3, 'cdsl', 'cdsl', 'CDSL Operator'), (4, 'nsdl', 'nsdl', 'NSDL Operator'), (5, 'clerk', 'clerk', 'GST Clerk'),
  (6, 'beta', 'beta', 'Beta Operator');
insert into tbl_trans_Lastsegment values (1, 1, 'COM001', '2026-2027'), (2, 4, 'COM001', '2026-2027'),
  (3, 10, 'COM001', '2026-2027'), (4, 9, 'COM001', '2026-2027'), (5, 1, 'COM001', '2026-2027'),
  (6, 1, 'COM002', '2026-2027');
insert into tbl_trans_UserPageRights select u.user_id, p.page from tbl_master_user u,
  (select 'ArbGroup.aspx' as page union all select 'GST.aspx' union all select 'OfflineClient.aspx' union all select 'frm_CdslBill.aspx'
   union all select 'frm_DematTransactionImport.aspx' union all select 'Reco_EDFLedger.aspx' union all select 'frm_DGCXClosingRates.aspx') p
  where u.user_id <> 5;
insert into tbl_trans_UserPageRights values (5, 'GST.aspx');
insert into Master_ArbGroup values (1, 'ARB01', 'Nifty Arbitrage'), (2, 'ARB02', 'Bank Arbitrage'), (3, 'ARB03', 'Gold Arbitrage');
insert into Trans_ArbGroupMembers values (1, 'ARB01', 'NIFTY'), (2, 'ARB01', 'NIFTYFUT'), (3, 'ARB02', 'BANKNIFTY');
insert into Master_MainAccount values ('SYSTM00001', 'GST Payable', 'None'), ('SYSTM00002', 'Service Tax Ledger', 'Custom'), ('SYSTM00003', 'Brokerage', 'None');
insert into Master_SubAccount values ('SYSTM00002', 'SUB001', 'Branch Mumbai'), ('SYSTM00002', 'SUB002', 'Branch Delhi');
insert into Master_ChargeGroup values ('CG01', 'Equity Charges', 2), ('CG02', 'Derivative Charges', 2), ('CG09', 'Old Charges', 1);
insert into tbl_master_groupMaster values (1, 'GRP01', 'Retail Clients', 'Family'), (2, 'GRP02', 'HNI Clients', 'Relationship'), (3, 'GRP03', 'Staff', 'Family');
insert into tbl_master_branch values (1, 'BR01', 'Mumbai Main'), (2, 'BR02', 'Pune');
insert into tbl_master_bank values (1, 'State Bank of India', '400002001'), (2, 'HDFC Bank', '400240002');
insert into master_nsdlstaticdatacode values
  ('Beneficiary Type / Sub type', 1, 1, 'Resident - Ordinary'), ('Beneficiary Type / Sub type', 1, 2, 'Resident - HUF'),
  ('Beneficiary Type / Sub type', 2, 1, 'FI - Ordinary'),
  ('Occupation', 0, 0, 'Service'), ('Occupation', 0, 0, 'Business'), ('Occupation', 0, 0, 'Professional');
insert into Config_GlobalSettings values ('EX001', 'GS_NSEPAYOUT', '1'), ('EX101', 'GS_NSEPAYOUT', '2');
insert into Master_DpAccounts values ('NSDL', 'IN300123', '10000001', 'Ramesh Kumar'), ('NSDL', 'IN300123', '10000002', 'Sita Devi'),
  ('CDSL', '12010900', '00001234', 'Anil Shah'), ('CDSL', '12010900', '00005678', 'Meena Rao');
-- Holdings and DP prices: every weekday of November 2026, and only the first week of December 2026.
with recursive d(x) as (select '2026-11-01' union all select date(x, '+1 day') from d where x < '2026-12-04')
insert into Trans_DpHoldingImport select '12010900', a.DpAccounts_BenID, d.x, 'INE002A01018', 100
  from d, Master_DpAccounts a where a.DpAccounts_DP = 'CDSL' and strftime('%w', d.x) not in ('0', '6');
with recursive d(x) as (select '2026-11-01' union all select date(x, '+1 day') from d where x < '2026-12-04')
insert into Trans_DpPrice select 'CDSL', d.x, 'INE002A01018', 1250.5 from d where strftime('%w', d.x) not in ('0', '6');

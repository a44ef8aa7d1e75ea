// Stand-in for the database's stored procedures (the real ones live in a database that is not here):
// each does plain work on its input over the SQLite tables of db/. A method per procedure, by name.
using System.Globalization;
using System.Xml.Linq;
using P = System.Collections.Generic.IDictionary<string, object>;

public static class Procedures
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static Database.Outcome Answer(string[] names, IEnumerable<object[]> rows, int affected = -1)
    {
        // Declared types stay null here, so Database.Kind judges each column by its values alone,
        // whereas a SQL Server procedure's result set always carries its columns' types.
        var table = new Database.Table { Names = names, Declared = new string[names.Length] };
        table.Rows.AddRange(rows);
        var outcome = new Database.Outcome { Affected = affected };
        outcome.Tables.Add(table);
        return outcome;
    }

    static Database.Outcome Nothing(int affected = -1) { return new Database.Outcome { Affected = affected }; }

    static string S(P p, string name) { object v; return p.TryGetValue(name, out v) && v != DBNull.Value ? Convert.ToString(v, Inv) : null; }

    static Dictionary<string, object> Args(params object[] pairs)
    {
        var d = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2) d[(string)pairs[i]] = pairs[i + 1] ?? DBNull.Value;
        return d;
    }

    static string[] Lines(string path)
    {
        return File.ReadAllLines(path).Where(l => l.Trim() != "").ToArray();
    }

    public static Database.Outcome Import_DGCXClosingRates(Database db, P p)
    {
        int rows = 0;
        var lines = Lines(S(p, "FilePath"));
        for (int i = 0; i < lines.Length; i++)
        {
            var f = lines[i].Split(',').Select(x => x.Trim()).ToArray();
            decimal rate;
            if (f.Length < 4 || !decimal.TryParse(f[3], NumberStyles.Any, Inv, out rate))
            {
                if (i == 0) continue; // the header line
                throw new Exception("Error converting data type varchar to numeric.");
            }
            rows += db.Run("insert into Trans_ClosingRates values (@m, @d, @s, @e, @r, @u)",
                Args("@m", S(p, "Module"), "@d", f[0], "@s", f[1], "@e", f[2], "@r", rate, "@u", p["ModifyUser"])).Affected;
        }
        return Nothing(rows);
    }

    static readonly string[] EdfColumns = { "AccountCode", "AccountName", "Segment", "EDF_Entries", "EDF_Balance", "Ledger_Entries", "Ledger_Balance", "Matched_Entries", "Matched_Amount", "Unmatched_Entries", "Unmatched_Amount" };

    public static Database.Outcome Import_EDF_FinBalances(Database db, P p)
    {
        var rows = new List<object[]>();
        foreach (var line in Lines(S(p, "FilePath")))
        {
            var f = line.Split(',').Select(x => x.Trim()).ToArray();
            if (f.Length != 11) throw new Exception("Line " + (rows.Count + 1) + " of the EDF file has " + f.Length + " fields, not 11.");
            var row = new object[11];
            for (int i = 0; i < 11; i++)
            {
                string v = f[i];
                if (i < 3) row[i] = v;
                else if (i % 2 == 1) row[i] = long.TryParse(v, out long n) ? n : 0L;
                else row[i] = decimal.TryParse(v, NumberStyles.Any, Inv, out decimal d) ? d : 0m;
            }
            rows.Add(row);
        }
        var outcome = Answer(EdfColumns, rows);
        // Declaring the count and amount columns lets Database.Kind report the amounts as decimals
        // with scale 2 rather than inferring a kind from the values.
        for (int i = 3; i < 11; i++) outcome.Tables[0].Declared[i] = i % 2 == 1 ? "int" : "decimal(18,2)";
        return outcome;
    }

    public static Database.Outcome GSTInsert(Database db, P p)
    {
        var names = new[] { "GST_CompanyID", "GST_ExchangeSegmentID", "GST_ChargeGroupID", "GST_CGST", "GST_SGST", "GST_IGST", "GST_ChargeTo", "GST_GnAcCodeRealised",
            "GST_DateFrom", "GST_GnAcCodeUnRealised", "GST_SbAcCodeUnRealised", "GST_SbAcCodeRealised", "GST_CreateUser", "GST_CreateDateTime", "GST_ModifyUser", "GST_UTT" };
        var args = new Dictionary<string, object>();
        foreach (var n in names) args["@" + n] = p.TryGetValue(n, out object v) ? v : DBNull.Value;
        if (args["@GST_DateFrom"] as string == "") args["@GST_DateFrom"] = DBNull.Value;
        return Nothing(db.Run("insert into Config_GST (" + string.Join(",", names) + ") values (@" + string.Join(",@", names) + ")", args).Affected);
    }

    public static Database.Outcome sp_Insert_Trans_NSDLOfflineAccont(Database db, P p)
    {
        var known = new HashSet<string>(db.Rows("select name from pragma_table_info('Trans_NSDLOfflineAccount')", Args()).Select(r => (string)r[0]));
        int rows = 0;
        foreach (var account in XDocument.Parse(S(p, "doc")).Root.Elements("NsdlOfflineAccount"))
        {
            var fields = account.Elements().Where(e => known.Contains(e.Name.LocalName)).ToList();
            var args = Args("@dp", S(p, "dp"), "@user", S(p, "userid"));
            for (int i = 0; i < fields.Count; i++) args["@v" + i] = fields[i].Value;
            rows += db.Run("insert into Trans_NSDLOfflineAccount (NsdlOfflineAccount_DP, NsdlOfflineAccount_CreateUser"
                + string.Concat(fields.Select(f => "," + f.Name.LocalName)) + ") values (@dp, @user"
                + string.Concat(fields.Select((f, i) => ",@v" + i)) + ")", args).Affected;
        }
        return Nothing(rows);
    }

    static IEnumerable<DateTime> WeekDays(DateTime month)
    {
        for (var d = new DateTime(month.Year, month.Month, 1); d.Month == month.Month; d = d.AddDays(1))
            if (d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday) yield return d;
    }

    static HashSet<string> Dates(Database db, string sql, Dictionary<string, object> args)
    {
        return new HashSet<string>(db.Rows(sql, args).Select(r => Convert.ToString(r[0], Inv).Substring(0, 10)));
    }

    static List<object[]> BillDates(Database db, DateTime month, string dpId)
    {
        return db.Rows("select distinct '2', DpBill_BillDate from Trans_DpBill where DpBill_Month=@m and DpBill_Year=@y and DpBill_DpID=@dp",
            Args("@m", month.ToString("MMM", Inv), "@y", month.Year, "@dp", dpId));
    }

    public static Database.Outcome Cdsl_WorkingDays_in_Month(Database db, P p)
    {
        var month = DateTime.Parse(S(p, "currentDate"), Inv);
        var held = Dates(db, "select distinct Holding_Date from Trans_DpHoldingImport where Holding_DpID=@dp", Args("@dp", S(p, "dpId")));
        var missing = WeekDays(month).Where(d => !held.Contains(d.ToString("yyyy-MM-dd"))).Select(d => new object[] { "1", d.ToString("dd-MM-yyyy") }).ToList();
        return Answer(new[] { "Status", "Date" }, missing.Count > 0 ? missing : BillDates(db, month, S(p, "dpId")));
    }

    public static Database.Outcome Cdsl_DpPrice_WorkingDays_in_Month(Database db, P p)
    {
        var month = DateTime.Parse(S(p, "currentDate"), Inv);
        var priced = Dates(db, "select distinct Price_Date from Trans_DpPrice where Price_DP=@dp", Args("@dp", S(p, "dp")));
        return Answer(new[] { "Status", "Date" }, WeekDays(month).Where(d => !priced.Contains(d.ToString("yyyy-MM-dd"))).Select(d => new object[] { "30", d.ToString("dd-MM-yyyy") }));
    }

    /// <summary>One bill per account of the DP: a custody charge of 1.00 for each day the account held securities.</summary>
    public static Database.Outcome cdslBill1(Database db, P p)
    {
        var month = DateTime.Parse(S(p, "startDate"), Inv);
        string dpId = S(p, "DpId");
        var billed = BillDates(db, month, dpId);
        if (billed.Count > 0) return Answer(new[] { "Status", "Date" }, billed);
        var accounts = db.Rows("select a.DpAccounts_BenID, (select count(*) from Trans_DpHoldingImport h where h.Holding_DpID=a.DpAccounts_DpID and h.Holding_BenID=a.DpAccounts_BenID"
            + " and h.Holding_Date between @from and @to) from Master_DpAccounts a where a.DpAccounts_DpID=@dp order by a.DpAccounts_BenID",
            Args("@dp", dpId, "@from", month.ToString("yyyy-MM-01"), "@to", month.ToString("yyyy-MM-31")));
        int n = 0;
        foreach (var a in accounts)
            db.Run("insert into Trans_DpBill (DpBill_Month, DpBill_Year, DpBill_CompanyID, DpBill_DpID, DpBill_SegmentID, DpBill_DP, DpBill_BenAccountID, DpBill_BillNumber,"
                + " DpBill_BillDate, DpBill_DueDate, DpBill_Amount, DpBill_CreateUser, DpBill_Order) values (@m, @y, @c, @dp, @s, 'CDSL', @ben, @no, @bd, @dd, @amt, @u, @o)",
                Args("@m", month.ToString("MMM", Inv), "@y", month.Year, "@c", S(p, "companyId"), "@dp", dpId, "@s", S(p, "DPChargeMembers_SegmentID"), "@ben", a[0],
                    "@no", "CDSL/" + month.ToString("yyyyMM") + "/" + (++n), "@bd", S(p, "BillDate"), "@dd", S(p, "DueDate"), "@amt", Convert.ToDecimal(a[1]), "@u", S(p, "user"), "@o", S(p, "param")));
        return Answer(new[] { "Status" }, new[] { new object[] { "3" } }, n);
    }

    public static Database.Outcome cdslBill_Delete(Database db, P p)
    {
        var month = DateTime.Parse(S(p, "date"), Inv);
        var years = S(p, "financialYear").Split('-');
        int year = int.Parse(month.Month <= 3 ? years[1] : years[0]);
        var args = Args("@m", month.ToString("MMM", Inv), "@y", year, "@dp", S(p, "dp"));
        int n = db.Run("delete from Trans_DpBill where DpBill_Month=@m and DpBill_Year=@y and DpBill_DP=@dp", args).Affected;
        db.Run("delete from Trans_DpBillView where BillView_Month=@m and BillView_DP=@dp", args);
        return Answer(new[] { "Status" }, new[] { new object[] { "10" } }, n);
    }

    // --- demat transaction imports: each line of the file becomes a row; a line already imported for the account is skipped ---
    static Database.Outcome Import(Database db, P p, string type, params string[] details)
    {
        var lines = Lines(S(p, "file_path"));
        if (lines.Length == 0) return Answer(new[] { "Status" }, new[] { new object[] { "Incorrect File Format" } });
        int inserted = 0, skipped = 0;
        string detail = string.Join(";", details.Select(d => d + "=" + S(p, d)));
        foreach (var line in lines)
        {
            var args = Args("@t", type, "@f", S(p, "file_name"), "@l", line, "@u", S(p, "userid"), "@dp", S(p, "dpid"), "@ben", S(p, "benid"),
                "@c", S(p, "compid"), "@s", S(p, "segid"), "@d", detail);
            if (db.Rows("select 1 from Trans_DematTransactions where DematTrn_Type=@t and DematTrn_Line=@l and ifnull(DematTrn_DpID,'')=ifnull(@dp,'') and ifnull(DematTrn_BenID,'')=ifnull(@ben,'')", args).Count > 0)
                skipped++;
            else
                inserted += db.Run("insert into Trans_DematTransactions (DematTrn_Type, DematTrn_FileName, DematTrn_Line, DematTrn_UserID, DematTrn_DpID, DematTrn_BenID,"
                    + " DematTrn_CompanyID, DematTrn_SegmentID, DematTrn_Details) values (@t, @f, @l, @u, @dp, @ben, @c, @s, @d)", args).Affected;
        }
        return Answer(new[] { "Status", "TrnType", "rows_inserted", "rows_skipped", "tot_tows" },
            new[] { new object[] { "Imported", type, (long)inserted, (long)skipped, (long)lines.Length } }, inserted);
    }

    public static Database.Outcome sp_Import_NsdlDematTransactions1(Database db, P p) { return Import(db, p, "NSDLTrn", "version"); }
    public static Database.Outcome sp_Import_SpeedeDematTransactions(Database db, P p) { return Import(db, p, "Speede", "cmbpid"); }
    public static Database.Outcome sp_Import_CDSLDematTransactions(Database db, P p) { return Import(db, p, "CDSLDPC9"); }
    public static Database.Outcome sp_Import_DFRSTransactions(Database db, P p) { return Import(db, p, "DFRS", "tmCode", "transdate", "refno"); }
    public static Database.Outcome sp_Import_RCBDLTransactions(Database db, P p) { return Import(db, p, "RCBDL", "tmCode", "transdate_param", "settnum"); }
    public static Database.Outcome Import_ARBDL(Database db, P p) { return Import(db, p, "ARBDL"); }
    public static Database.Outcome Import_CADT(Database db, P p) { return Import(db, p, "CADT", "FinYear"); }
}

/*
 * Rebuilds the bill view for one month, company, DP and segment. It uses one open connection and
 * runs two statements in order: the first deletes the matching Trans_DpBillView lines, and the
 * second copies the matching Trans_DpBill rows into Trans_DpBillView. Both statements bind the
 * same five values as parameters.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;

public class cdslBillViewCalculation
{
    /// <summary>
    /// Fills the bill view for the month (its short name, as the bill page's month list holds it),
    /// company, DP and segment with one line per bill, replacing that month's earlier lines.
    /// </summary>
    public void cdslBillViewFormatting(string month, string companyId, string dpId, string segmentId, string dp)
    {
        using (SqlConnection con = new SqlConnection(ConfigurationManager.AppSettings["DBConnectionDefault"]))
        {
            con.Open();
            // {0} is the column prefix: BillView for the delete and DpBill for the insert's
            // select. This way both statements filter on the same five parameters under their own
            // column names.
            string where = " where {0}_Month=@month and {0}_CompanyID=@company and {0}_DpID=@dpid and {0}_SegmentID=@segment and {0}_DP=@dp";
            string[] sql = {
                "delete from Trans_DpBillView" + string.Format(where, "BillView"),
                "insert into Trans_DpBillView(BillView_Month, BillView_CompanyID, BillView_DpID, BillView_SegmentID, BillView_DP, BillView_BenAccountID, BillView_BillNumber, BillView_BillDate, BillView_DueDate, BillView_Amount) "
                + "select DpBill_Month, DpBill_CompanyID, DpBill_DpID, DpBill_SegmentID, DpBill_DP, DpBill_BenAccountID, DpBill_BillNumber, DpBill_BillDate, DpBill_DueDate, DpBill_Amount from Trans_DpBill"
                + string.Format(where, "DpBill") };
            // The delete has to run before the insert so that rerunning for the same selection
            // replaces that month's lines instead of adding a second copy of each bill.
            foreach (string text in sql)
            {
                using (SqlCommand command = new SqlCommand(text, con))
                {
                    command.Parameters.AddWithValue("@month", month);
                    command.Parameters.AddWithValue("@company", companyId);
                    command.Parameters.AddWithValue("@dpid", dpId);
                    command.Parameters.AddWithValue("@segment", segmentId);
                    command.Parameters.AddWithValue("@dp", dp);
                    command.ExecuteNonQuery();
                }
            }
        }
    }
}

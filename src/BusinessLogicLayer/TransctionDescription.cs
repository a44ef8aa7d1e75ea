using System;

/// <summary>
/// Splits the narration of a CDSL DPC9 credit line into the 11 comma-separated fields that the
/// demat import appends to each line: transaction kind, counter DP id, counter client id, CM BP id,
/// exchange id, settlement id, transaction id, transaction date, DRN, reason and remarks.
/// The narrations known are, their words separated by blanks:
///   OFFMKT-CR counterBOID(16) txnId date [remarks]
///   IDT-CR counterDPID counterClientID txnId date [remarks]
///   PAYOUT-CR cmbpId exchangeId settlementId date [remarks]
///   DEMAT-CR drn date [reason]
/// </summary>
public class TransctionDescription
{
    public string Description(string narration)
    {
        string[] w = narration.Replace(',', ' ').Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string[] f = new string[11];
        int need;
        string kind = w.Length > 0 ? w[0].ToUpper() : "";
        if (kind == "OFFMKT-CR") need = 4;
        else if (kind == "IDT-CR") need = 5;
        else if (kind == "PAYOUT-CR") need = 5;
        else if (kind == "DEMAT-CR") need = 3;
        else return "New Description Format: " + narration;
        if (w.Length < need || (kind == "OFFMKT-CR" && w[1].Length != 16))
            return "Not Parse: " + narration;

        string rest = string.Join(" ", w, need, w.Length - need);
        f[0] = kind.Substring(0, kind.Length - 3);
        f[7] = w[need - 1];
        if (kind == "OFFMKT-CR")
        {
            f[1] = w[1].Substring(0, 8);
            f[2] = w[1].Substring(8, 8);
            f[6] = w[2];
            f[10] = rest;
        }
        else if (kind == "IDT-CR")
        {
            f[1] = w[1];
            f[2] = w[2];
            f[6] = w[3];
            f[10] = rest;
        }
        else if (kind == "PAYOUT-CR")
        {
            f[3] = w[1];
            f[4] = w[2];
            f[5] = w[3];
            f[10] = rest;
        }
        else
        {
            f[8] = w[1];
            f[9] = rest;
        }
        return string.Join(",", f).Replace("\"", "");
    }
}

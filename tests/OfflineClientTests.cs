/*
 * These tests cover the offline client entry page. Saved entries go to 4offlineClient.xml under
 * src/Documents, and Submit Batch writes them to Trans_NSDLOfflineAccount and removes the file.
 * Other tests cover submitting with no saved batch, opening the page without signing in, the order
 * of list options, and Cancel resetting the form. Save posts one filled entry with fixed branch,
 * group, bank, beneficiary type and occupation values.
 */
using System.Text.RegularExpressions;
using Xunit;

[Collection("site")]
public class OfflineClientTests
{
    readonly SiteFixture site;
    public OfflineClientTests(SiteFixture site) { this.site = site; }

    static Browser Save(Browser b, string name, string authFlag, string noNomination)
    {
        // The short name is the first four characters of the name, so any name shorter than four
        // throws here.
        return b.Post(null, ("btnSave", "Save"), ("FirstHolderName", name), ("ShortName", name.Substring(0, 4)), ("HiddenBranchID", "BR01"), ("HiddenGroupID", "GRP01"),
            ("HiddenBankID", "1"), ("BeneficiaryTypeSubtype", "1 - 2"), ("Occupation", "Service"), ("AuthFlag", authFlag), ("FirstHolderNoNominationFlag", noNomination));
    }

    [Fact]
    public void SavedEntriesAreSubmittedWithEveryFieldInItsColumn()
    {
        var b = new Browser(site).SignIn("nsdl", page: "/management/OfflineClient.aspx");
        var file = Path.Combine(SiteFixture.Root, "src", "Documents", "4offlineClient.xml");
        // Deleting the file first ensures that the file seen after saving comes only from this
        // test's entries.
        File.Delete(file);
        // Random suffixes make the names unique, so queries by name find only this run's rows even
        // against a database filled by earlier runs.
        string first = "Ravi " + Guid.NewGuid().ToString("N").Substring(0, 6), second = "Uma " + Guid.NewGuid().ToString("N").Substring(0, 6);
        Save(b, first, "Y", "N");
        Save(b, second, "N", "Y");
        Assert.True(File.Exists(file));
        b.Post(null, ("btnSaveDB", "Submit Batch"));
        Assert.False(File.Exists(file));
        foreach (var (name, auth, noNomination) in new[] { (first, "Y", "N"), (second, "N", "Y") })
        {
            // The two entries use opposite flag values, so a flag written to the wrong column or
            // swapped between entries fails.
            Assert.Equal(auth, site.Scalar("select NsdlOfflineAccount_AuthFlag from Trans_NSDLOfflineAccount where NsdlOfflineAccount_FirstHolderName=@p0", name));
            Assert.Equal(noNomination, site.Scalar("select NsdlOfflineAccount_FirstHolderNoNominationFlag from Trans_NSDLOfflineAccount where NsdlOfflineAccount_FirstHolderName=@p0", name));
            // SQLite's || joins five columns into one string, so one query checks DP, branch,
            // group, beneficiary subtype and create user 4 together.
            Assert.Equal("DP009|BR01|GRP01|1 - 2|4", site.Scalar("select NsdlOfflineAccount_DP||'|'||NsdlOfflineAccount_BranchID||'|'||NsdlOfflineAccount_GroupID||'|'||NsdlOfflineAccount_BeneficiarySubType||'|'||NsdlOfflineAccount_CreateUser from Trans_NSDLOfflineAccount where NsdlOfflineAccount_FirstHolderName=@p0", name));
        }
    }

    [Fact]
    public void SubmitWithNoBatchSaysNoRecordExists()
    {
        var b = new Browser(site).SignIn("bse", page: "/management/OfflineClient.aspx");
        Assert.Contains("alert('No record exists.');", b.Post(null, ("btnSaveDB", "Submit Batch")).Html);
    }

    [Fact]
    public void ASignedOutUserIsSignedOff()
    {
        // Without signing in, the page must still answer with success but carry a SignOff script.
        var b = new Browser(site).Get("/management/OfflineClient.aspx");
        Assert.True(b.Response.IsSuccessStatusCode);
        Assert.Contains("SignOff();", b.Scripts());
    }

    [Fact]
    public void ListsAreBoundInOrderAndCancelClearsTheForm()
    {
        var b = new Browser(site).SignIn("admin", page: "/management/OfflineClient.aspx");
        // Option values are taken only from inside the Occupation select, so the order check
        // covers that list alone, with 0 as the first choice.
        var occupations = Regex.Matches(Regex.Match(b.Html, "<select name=\"Occupation\".*?</select>", RegexOptions.Singleline).Value, "value=\"([^\"]*)\"").Select(m => m.Groups[1].Value);
        Assert.Equal(new[] { "0", "Business", "Professional", "Service" }, occupations);
        Assert.Contains("<option value=\"1 - 2\">Resident - HUF</option>", b.Html);
        Assert.Contains(">Relationship</option>", b.Html);
        // Cancel is posted with fields filled. Afterwards the name must be empty, AuthFlag back to
        // N, and the checkbox absent from the form fields.
        b.Post(null, ("btnCancel", "Cancel"), ("FirstHolderName", "Someone"), ("AuthFlag", "Y"), ("SendBranchAsRef1", "on"));
        Assert.Equal("", b.Fields()["FirstHolderName"]);
        Assert.Equal("N", b.Fields()["AuthFlag"]);
        Assert.False(b.Fields().ContainsKey("SendBranchAsRef1"));
    }
}

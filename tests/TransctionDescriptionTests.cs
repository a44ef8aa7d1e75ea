/*
 * Checks that Description turns an IDT, PAYOUT or DEMAT narration into eleven comma-separated
 * slots, each type filling different ones. Other cases return "Not Parse:" with the input, or "New
 * Description Format:".
 */
using Xunit;

public class TransctionDescriptionTests
{
    [Fact]
    public void NarrationSplitsIntoElevenFieldsOrSaysWhyNot()
    {
        var d = new TransctionDescription();
        Assert.Equal("IDT,IN300123,10000001,,,,TX77,05-12-2026,,,", d.Description("IDT-CR IN300123 10000001 TX77 05-12-2026"));
        Assert.Equal("PAYOUT,,,CM0001,NSE,2026123,,02-12-2026,,,", d.Description("PAYOUT-CR CM0001 NSE 2026123 02-12-2026"));
        // The comma inside the remark is removed, so it cannot add an extra field.
        Assert.Equal("DEMAT,,,,,,,09-12-2026,DRN55,lost certificate,", d.Description("DEMAT-CR DRN55 09-12-2026 lost, certificate"));
        Assert.Equal("Not Parse: OFFMKT-CR 12010900 TX1 01-12-2026", d.Description("OFFMKT-CR 12010900 TX1 01-12-2026"));
        Assert.Equal("Not Parse: IDT-CR IN300123", d.Description("IDT-CR IN300123"));
        Assert.Equal("New Description Format: PLEDGE CLOSED", d.Description("PLEDGE CLOSED"));
    }
}

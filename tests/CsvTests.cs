/*
 * Reads values from CSV text through CSVDictionary, CSVReader and CSVWrapper.
 */
using Xunit;

/// <summary>
/// U3: configuration values read from CSV text.
/// </summary>
public class CsvTests : GameTest
{
    [Fact]
    public void ReadsTypedValuesByUpperCasedKey()
    {
        // Keys written in lower case are found in upper case; the header row is no entry, so NAME
        // falls back to 0 and two entries count. The quoted "1,5" reads back as 1.5.
        CSVDictionary config = new CSVDictionary("name,value\nmax_gladiators,6,\"1,5\"\nstart_gold,250,yes\n", "config", 1);

        Assert.Equal(6, config.GetInt("MAX_GLADIATORS", 0, false));
        Assert.Equal(1.5f, config.GetFloat("MAX_GLADIATORS", 1, false));
        Assert.Equal("yes", config.GetString("START_GOLD", 1, false));
        Assert.Equal(0, config.GetInt("NAME", 0, false));
        Assert.Equal(2, config.entriesCount);
    }

    [Fact]
    public void QuotedFieldsKeepSeparatorsAndRowsAreFoundByColumn()
    {
        // Doubled quotes inside B's field read back as one quote.
        string csv = "KEY,TEXT\nA,\"one; two, three\"\r\nB,\"say \"\"hi\"\"\"\n";

        Assert.Equal(new[] { "one; two, three" }, CSVReader.SplitCsvDictionary(csv, 1, false, '\0')["A"]);
        Assert.Equal("say \"hi\"", CSVReader.SplitCsvDictionary(csv, 0, false, ',')["B"][0]);
        // Rows count from the header as 0, so B is 2; a missing key gives -1.
        Assert.Equal(2, CSVWrapper.GetEntryRowIndex(csv, "texts", 0, "B"));
        Assert.Equal(-1, CSVWrapper.GetEntryRowIndex(csv, "texts", 0, "C"));
    }
}

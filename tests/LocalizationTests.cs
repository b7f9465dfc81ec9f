/*
 * Checks both layers of translation: RebornLocalization loads the shipped English table and fills
 * tags, and LocalizationManager picks a column from a parsed CSV table and falls back when a
 * language or a cell is missing.
 */
using System.Collections.Generic;
using Xunit;

/// <summary>
/// U2: the language table loads from its resource and texts are looked up, plain or with tags.
/// </summary>
public class LocalizationTests : GameTest
{
    [Fact]
    public void LoadsTheShippedTableAndReplacesTags()
    {
        Assert.True(RebornLocalization.Load("English"));

        Assert.Equal("Level", RebornLocalization.Get("_LEVEL"));
        // The arguments fill the text's tags in order: "Armory" and "3".
        Assert.Equal("Upgrade Armory to level 3", RebornLocalization.Get("UPGRADE_BUILDING_TO_LEVEL", "Armory", "3"));
        // A key that is not in the table comes back unchanged as the text.
        Assert.Equal("NO_SUCH_KEY", RebornLocalization.Get("NO_SUCH_KEY"));
    }

    [Fact]
    public void UnknownLanguageFallsBackToEnglishAndEmptyCellsToTheFirstColumn()
    {
        LocalizationManager manager = LocalizationManager.getInstance();
        Dictionary<string, string[]> table = CSVReader.SplitCsvDictionary(
            "KEY,ENGLISH,SPANISH\nHELLO,Hello,Hola\nBYE,Bye,\n", 0, true, ',');

        // "spanish" selects the SPANISH column, so the column match ignores case.
        Assert.True(manager.LoadLanguage("spanish", table));
        Assert.Equal("Hola", manager.GetText("HELLO"));
        // BYE's Spanish cell is empty, so the first language column, English, is used.
        Assert.Equal("Bye", manager.GetText("BYE"));

        // An unknown language is refused with false, and the texts fall back to English.
        Assert.False(manager.LoadLanguage("KLINGON", table));
        Assert.Equal("Hello", manager.GetText("HELLO"));
    }
}

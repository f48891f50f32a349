/*
 * Tests Parser_cut and CutInfo on files written to a fresh temp folder. Each shot file holds one
 * iDuration line, and concat lists sit in a !!Cutlists folder under the asset path. The tests
 * check durations, which folders become cuts, the order of parts and the start time each part
 * gets.
 */
using System;
using System.IO;
using System.Linq;
using Cutscene_Tracker;
using Xunit;

public class ParserTests
{
    private string m_Root;

    /// <summary>
    /// Each test gets its own asset folder and an empty metadata definitions folder, which the
    /// Parser_cut constructor loads through the configuration.
    /// </summary>
    public ParserTests()
    {
        m_Root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(m_Root, "metadata", "definitions"));
        Environment.SetEnvironmentVariable("METADATA_PATH", Path.Combine(m_Root, "metadata"));
        // The trailing slash matters because the concat list folder is built by appending to this
        // string.
        Settings.mAssetPath = Path.Combine(m_Root, "assets") + "/";
        Directory.CreateDirectory(Settings.mAssetPath);
    }

    private string WriteShot(string folder, string name, int duration)
    {
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, name);
        // ShotsInfo splits the duration line on angle brackets into "  ", "iDuration", "30",
        // "/iDuration" and reads the piece after iDuration, here 30.
        File.WriteAllText(path, String.Format("<cutfile>\n  <iDuration>{0}</iDuration>\n</cutfile>\n", duration));
        return path;
    }

    private string WriteConcatList(string name, params string[] parts)
    {
        string folder = Settings.mAssetPath + "!!Cutlists\\";
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, name + ".concatlist");
        // Each list line names a shot by its full path inside a filename element.
        File.WriteAllLines(path, parts.Select(part => String.Format("\t<filename>{0}</filename>", part)));
        return path;
    }

    [Fact]
    public void CutInfoListsDistinctShotsAndAddsTheirDurations()
    {
        string folder = Path.Combine(m_Root, "cut");
        WriteShot(folder, "shot01.cutxml", 30);
        WriteShot(folder, "shot02.cutxml", 12);
        string cutFile = Path.Combine(folder, "data.cutxml");
        // shot01 is listed twice but is expected once, so the parts are 30 and 12 and the total is
        // 42.
        File.WriteAllLines(cutFile, new[] { "  <cSceneName>shot01</cSceneName>", "  <cSceneName>shot02</cSceneName>", "  <cSceneName>shot01</cSceneName>" });

        CutInfo cut = new CutInfo(cutFile);
        Assert.Equal(new[] { 30, 12 }, cut.ConcatListparts.Select(part => part.AssetDuration));
        Assert.True(cut.isConcat);
        Assert.Equal(42, cut.TotalDuration);

        // A cut file that does not exist gives no parts, counts as not concatenated and has a
        // total of 0.
        CutInfo missing = new CutInfo(Path.Combine(folder, "none.cutxml"));
        Assert.Empty(missing.ConcatListparts);
        Assert.False(missing.isConcat);
        Assert.Equal(0, missing.TotalDuration);
    }

    [Fact]
    public void ReadCutsKeysEachCutsceneFolderByName()
    {
        WriteShot(Path.Combine(Settings.mAssetPath, "intro"), "data.cutxml", 100);
        WriteShot(Path.Combine(Settings.mAssetPath, "outro"), "data.cutxml", 250);
        // Folders whose names start with !! are expected to be left out, so only intro and outro
        // become keys.
        WriteShot(Path.Combine(Settings.mAssetPath, "!!Shared"), "data.cutxml", 7);

        Parser_cut parser = new Parser_cut();
        parser.ReadCuts();
        Assert.Equal(new[] { "intro", "outro" }, parser.gCutsList.Keys);
        Assert.Equal(100, parser.gCutsList["intro"].AssetDuration);
        Assert.Equal(250, parser.gCutsList["outro"].AssetDuration);
    }

    [Fact]
    public void ReadConcatFilesListsThePartsInOrder()
    {
        string first = WriteShot(m_Root, "a.cutxml", 1);
        string second = WriteShot(m_Root, "b.cutxml", 2);
        string third = WriteShot(m_Root, "c.cutxml", 3);
        WriteConcatList("Heist", first, second, third);

        Parser_cut parser = new Parser_cut();
        parser.ReadConcatFiles();
        Assert.Equal(new[] { "Heist" }, parser.gConcatList.Keys);
        Assert.Equal(new[] { 1, 2, 3 }, parser.gConcatList["Heist"].ConcatListparts.Select(part => part.AssetDuration));
    }

    [Fact]
    public void ReadCutsceneDataStartsEachConcatPartWhereThePreviousEnds()
    {
        WriteConcatList("Heist", WriteShot(m_Root, "a.cutxml", 30), WriteShot(m_Root, "b.cutxml", 10), WriteShot(m_Root, "c.cutxml", 20));

        Parser_cut parser = new Parser_cut();
        parser.ReadCutsceneData();
        // The key is in lower case although the list file is named Heist.
        CutInfo cut = parser.gCutsceneList["heist"];
        // Each start is the sum of the earlier durations: 0, then 0+30, then 30+10. The total is
        // 30+10+20 = 60.
        Assert.Equal(new[] { 0, 30, 40 }, cut.ConcatListparts.Select(part => part.TimeStart));
        Assert.Equal(60, cut.TotalDuration);
    }
}

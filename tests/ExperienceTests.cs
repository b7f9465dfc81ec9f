/*
 * Checks TableExperienceModule against a five-row table of total experience per level, and
 * CurveExperienceModule against a linear curve and its computed inverse.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// U5: experience to level and back, with the table and the curve modules.
/// </summary>
public class ExperienceTests : GameTest
{
    private static TableExperienceModule Table(bool _maxExpLevelsUp)
    {
        TableExperienceModule module = new GameObject("Exp").AddComponent<TableExperienceModule>();
        module.experienceTable = new TableExperienceModule.ExperienceTable();
        module.experienceTable.tableKeys = new[]
        {
            new TableExperienceModule.ExperienceRowKey(0, 0),
            new TableExperienceModule.ExperienceRowKey(1, 100),
            new TableExperienceModule.ExperienceRowKey(2, 250),
            new TableExperienceModule.ExperienceRowKey(3, 450),
            new TableExperienceModule.ExperienceRowKey(4, 700)
        };
        module.maxExpLevelsUp = _maxExpLevelsUp;
        return module;
    }

    [Fact]
    public void TableGivesLevelsProgressAndNeededExperience()
    {
        TableExperienceModule module = Table(false);

        // 300 lies between 250 and 450, so level 2; 800 is past the last row, so level 4.
        Assert.Equal(2, module.GetLevel(300));
        Assert.Equal(4, module.GetLevel(800));
        Assert.Equal(0, module.GetLevel(50));
        Assert.Equal(1, module.GetLevel(50, true));
        Assert.Equal(250f, module.GetLevelTotalExp(2));
        // Level 2 needs 250 - 100 = 150 more than level 1.
        Assert.Equal(150f, module.GetNeededExpToLevelUp(2));
        // Level 1 spans 100 to 250, so 175 is (175 - 100) / 150 = 0.5 of the way; exactly 100
        // gives 0, or 1 when maxExpLevelsUp is set.
        Assert.Equal(0.5f, module.GetLevelProgress(175));
        Assert.Equal(0f, module.GetLevelProgress(100));
        Assert.Equal(1f, Table(true).GetLevelProgress(100));
        // 300 - 250 = 50 into level 2; at 700, the top row, progress is full.
        Assert.Equal(50f, module.GetCurrentLevelExp(300));
        Assert.Equal(1f, module.GetLevelProgress(700));
        Assert.Equal(module.GetLevel(float.MaxValue), module.GetMaxLevel());
    }

    [Fact]
    public void CurveAndItsInverseAgree()
    {
        CurveExperienceModule module = new GameObject("Exp").AddComponent<CurveExperienceModule>();
        module.experienceCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
        module.invertedExperienceCurve = new AnimationCurve();
        // Fills invertedExperienceCurve from experienceCurve before any lookup below.
        module.CalculateInverseCurve();

        // With the default settings, level and experience match one to one: 40.25 is a quarter
        // into level 40, and 100, the top, gives -1 progress.
        Assert.Equal(30, module.GetLevel(30.5f));
        Assert.Equal(40f, module.GetLevelTotalExp(40), 3);
        Assert.Equal(0.25f, module.GetLevelProgress(40.25f), 2);
        Assert.Equal(-1f, module.GetLevelProgress(100f));

        module.topLevel = 20f;
        module.maxExperienceToMaxLevel = 4000f;
        // With 20 levels over 4000 experience, level 5 sits at 5 / 20 of the linear curve, so 0.25
        // × 4000 = 1000, and 1000 maps back to level 5.
        Assert.Equal(1000f, module.GetLevelTotalExp(5), 2);
        Assert.Equal(5, module.GetLevel(1000f));
    }
}

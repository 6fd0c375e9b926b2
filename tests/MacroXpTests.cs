// The brain-data analysis (MacroXp) behind the result page, the classroom scores and the parents' hexagon.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using T = MacroXp.MacroXp_TYPE;

/// <summary>
/// These tests call MacroXp's static counts directly on built lists. Only the first test goes
/// through a scene object.
/// </summary>
public class MacroXpTests
{
    /// <summary>
    /// Builds one sample. Its mode decides which counts read it.
    /// </summary>
    static MacroXp.MacroLogDetails D(T mode, float att, float med)
    {
        return new MacroXp.MacroLogDetails { mode = mode, att = att, med = med };
    }

    /// <summary>
    /// Builds AttMode samples with meditation 0, for the attention-only cases.
    /// </summary>
    static List<MacroXp.MacroLogDetails> Att(params float[] att)
    {
        return att.Select(a => D(T.AttMode, a, 0)).ToList();
    }

    // Baseline att 30,50 / med 50,70; AttMode att 10,65,70,95 (med ignored); MedMode med 80,40,45,20 (att ignored).
    static List<MacroXp.MacroLogDetails> Session()
    {
        return new List<MacroXp.MacroLogDetails> {
            D(T.generalBrain, 30, 50), D(T.generalBrain, 50, 70),
            D(T.AttMode, 10, 0), D(T.AttMode, 65, 0), D(T.AttMode, 70, 0), D(T.AttMode, 95, 0),
            D(T.MedMode, 99, 80), D(T.MedMode, 99, 40), D(T.MedMode, 99, 45), D(T.MedMode, 99, 20) };
    }

    [Fact]
    public void ManagerGettersReadTheLoggersLog()
    {
        // The engine is reset before, so the logger lives in an empty engine, and after, so the
        // logger does not reach later tests.
        Engine.Reset();
        new GameObject("logger").AddComponent<HeadsetLogger>().SetMacroLogDetails(Session());
        // The scores are the averages below, rounded (46.25 gives 46). The hexagon's first two
        // values are the two efficiencies.
        Assert.Equal(60, ThinkGearManager.GetMacroAttScore());
        Assert.Equal(46, ThinkGearManager.GetMacroMedScore());
        Assert.Equal(new[] { 75, 25, 95, 80, 99, 100 }, ThinkGearManager.GetMacroHexagonBase());
        Engine.Reset();
    }

    [Fact]
    public void CountsReadEachModesOwnSamples()
    {
        var log = Session();
        // Attention average is (10 + 65 + 70 + 95)/4 = 60 and meditation average is (80 + 40 + 45
        // + 20)/4 = 46.25. The bases use only generalBrain samples: (30 + 50)/2 = 40 and (50 +
        // 70)/2 = 60.
        Assert.Equal(60f, MacroXp.CountAttAverage(log));
        Assert.Equal(46.25f, MacroXp.CountMedAverage(log));
        Assert.Equal(40f, MacroXp.CountAttAverageBase(log));
        Assert.Equal(60f, MacroXp.CountMedAverageBase(log));
        // 75 and 25 match 3 of 4 attention samples and 1 of 4 meditation samples.
        Assert.Equal(75f, MacroXp.CountAttEff(log));
        Assert.Equal(25f, MacroXp.CountMedEff(log));
        // Bands are 20 wide. For attention, 10 goes to band 0, 65 and 70 to band 3, and 95 to band
        // 4. For meditation, 20 goes to band 1, 40 and 45 to band 2, and 80 to band 4, so a value
        // on a boundary belongs to the band it starts.
        var a = MacroXp.CountAttZonePercent(log);
        Assert.Equal(new[] { .25f, 0, 0, .5f, .25f }, new[] { a.p0, a.p20, a.p40, a.p60, a.p80 });
        var m = MacroXp.CountMedZonePercent(log);
        Assert.Equal(new[] { 0, .25f, .5f, 0, .25f }, new[] { m.p0, m.p20, m.p40, m.p60, m.p80 });
        // Meditation's fullest band is 2. Its halves fall from (80 + 40)/2 = 60 to (45 + 20)/2 =
        // 32.5, which gives trend 2.
        Assert.Equal(2, MacroXp.AnalyseHistogram(log, T.MedMode));
        Assert.Equal(2, MacroXp.AnalyseCurve(log, T.MedMode));
    }

    [Fact]
    public void WithoutSamplesCountsAreMinusOneAndHexagonZero()
    {
        // The log holds only a baseline sample, so every mode count is -1 and the hexagon is all
        // zeros, yet the attention base still reads 40. A log with no baseline sample has a base
        // of -1.
        var log = new List<MacroXp.MacroLogDetails> { D(T.generalBrain, 40, 40) };
        var z = MacroXp.CountAttZonePercent(log);
        Assert.Equal(new[] { -1f, -1, -1, -1, -1 }, new[] { z.p0, z.p20, z.p40, z.p60, z.p80 });
        Assert.Equal(-1f, MacroXp.CountMedZonePercent(log).p80);
        Assert.Equal(new[] { -1f, -1, -1, -1 }, new[] { MacroXp.CountAttAverage(log), MacroXp.CountMedAverage(log), MacroXp.CountAttEff(log), MacroXp.CountMedEff(log) });
        Assert.Equal(new[] { -1, -1 }, new[] { MacroXp.CountAttScore(log), MacroXp.CountMedScore(log) });
        Assert.Equal(new int[6], MacroXp.HexagonValue(log));
        Assert.Equal(40f, MacroXp.CountAttAverageBase(log));
        Assert.Equal(-1f, MacroXp.CountMedAverageBase(Att(50)));
    }

    [Fact]
    public void SpeedIsZeroWhenSixtyNeverComesAndNeverBelowZero()
    {
        // Hexagon slot 4 is 0 when no sample reaches 60. In the session, 65 is the second AttMode
        // sample and the slot reads 99; with 70 as the 102nd sample the slot gives 0, not less.
        Assert.Equal(0, MacroXp.HexagonValue(Att(10, 20))[4]);
        Assert.Equal(0, MacroXp.HexagonValue(Att(Enumerable.Repeat(10f, 101).Append(70f).ToArray()))[4]);
    }

    [Theory]
    [InlineData(0, 10f, 90f)]             // a tie goes to the lower band
    [InlineData(4, 100f)]                 // 100 is in the top band
    [InlineData(-1)]
    public void HistogramPicksTheFullestBand(int band, params float[] att)
    {
        // A list with no samples has no fullest band and gives -1.
        Assert.Equal(band, MacroXp.AnalyseHistogram(Att(att), T.AttMode));
    }

    [Theory]
    [InlineData(0, 10f, 65f, 70f, 95f)]   // rising
    [InlineData(1, 50f, 60f)]             // exactly 10 points is steady
    [InlineData(-1, 50f)]
    public void CurveComparesTheTwoHalves(int trend, params float[] att)
    {
        // Trend 0 is rising and 1 is steady; a single sample gives -1. Values 50 and 60 differ by
        // exactly 10 and still count as steady.
        Assert.Equal(trend, MacroXp.AnalyseCurve(Att(att), T.AttMode));
    }
}

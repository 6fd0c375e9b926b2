/*
 * The analysis of the brain data that HeadsetLogger records once a second. Each sample holds the
 * attention and meditation (0..100) and the mode it was taken in. The Att methods read the att of
 * the AttMode samples, the Med methods the med of the MedMode samples, and the AverageBase
 * methods the generalBrain samples taken before a mode is chosen. Without samples the counts
 * give -1, which the result page and the parents' area treat as "no result".
 */
using UnityEngine;
using System.Collections.Generic;

public class MacroXp : MonoBehaviour
{
    // The order matters: the classroom client sends (int)mode and the server reads 0 as AttMode.
    public enum MacroXp_TYPE
    {
        AttMode = 0,
        MedMode = 1,
        generalBrain,
    }

    // One sample; public fields and a parameterless constructor, as XmlSerializer writes it.
    public class MacroLogDetails
    {
        public float att;
        public float med;
        public MacroXp_TYPE mode;

        public MacroLogDetails()
        {
        }
    }

    // The shares 0..1 of the samples in [0,20), [20,40), [40,60), [60,80) and [80,100].
    public class MacroLogZonePercent
    {
        public float p0, p20, p40, p60, p80;
    }

    // The att (useAtt) or med values of the samples taken in the given mode, in order.
    private static List<float> Samples(List<MacroLogDetails> details, MacroXp_TYPE mode, bool useAtt)
    {
        List<float> values = new List<float>();
        foreach (MacroLogDetails d in details)
        {
            if (d.mode == mode)
                values.Add(useAtt ? d.att : d.med);
        }
        return values;
    }

    // The mean of the values, -1 when there are none.
    private static float Mean(List<float> values)
    {
        if (values.Count == 0)
            return -1f;
        float sum = 0f;
        foreach (float v in values)
            sum += v;
        return sum / values.Count;
    }

    // The share of the values in each 20-point band; all five -1 when there are none.
    private static MacroLogZonePercent ZonePercent(List<float> values)
    {
        float[] shares = { -1f, -1f, -1f, -1f, -1f };
        if (values.Count > 0)
        {
            int[] counts = new int[5];
            foreach (float v in values)
                counts[Mathf.Min((int)(v / 20), 4)]++;
            for (int i = 0; i < 5; i++)
                shares[i] = (float)counts[i] / values.Count;
        }

        MacroLogZonePercent zone = new MacroLogZonePercent();
        zone.p0 = shares[0];
        zone.p20 = shares[1];
        zone.p40 = shares[2];
        zone.p60 = shares[3];
        zone.p80 = shares[4];
        return zone;
    }

    // The percentage (0..100) of the values at 60 or more, -1 when there are none.
    private static float Eff(List<float> values)
    {
        if (values.Count == 0)
            return -1f;
        int high = 0;
        foreach (float v in values)
        {
            if (v >= 60)
                high++;
        }
        return 100f * high / values.Count;
    }

    // Band shares of the attention in AttMode.
    public static MacroLogZonePercent CountAttZonePercent(List<MacroLogDetails> details)
    {
        return ZonePercent(Samples(details, MacroXp_TYPE.AttMode, true));
    }

    // Band shares of the meditation in MedMode.
    public static MacroLogZonePercent CountMedZonePercent(List<MacroLogDetails> details)
    {
        return ZonePercent(Samples(details, MacroXp_TYPE.MedMode, false));
    }

    // Mean attention in AttMode, -1 without samples.
    public static float CountAttAverage(List<MacroLogDetails> details)
    {
        return Mean(Samples(details, MacroXp_TYPE.AttMode, true));
    }

    // Mean meditation in MedMode, -1 without samples.
    public static float CountMedAverage(List<MacroLogDetails> details)
    {
        return Mean(Samples(details, MacroXp_TYPE.MedMode, false));
    }

    // Mean attention of the general brain data (the baseline), -1 without samples.
    public static float CountAttAverageBase(List<MacroLogDetails> details)
    {
        return Mean(Samples(details, MacroXp_TYPE.generalBrain, true));
    }

    // Mean meditation of the general brain data (the baseline), -1 without samples.
    public static float CountMedAverageBase(List<MacroLogDetails> details)
    {
        return Mean(Samples(details, MacroXp_TYPE.generalBrain, false));
    }

    // Percentage of AttMode attention samples at 60 or more, -1 without samples.
    public static float CountAttEff(List<MacroLogDetails> details)
    {
        return Eff(Samples(details, MacroXp_TYPE.AttMode, true));
    }

    // Percentage of MedMode meditation samples at 60 or more, -1 without samples.
    public static float CountMedEff(List<MacroLogDetails> details)
    {
        return Eff(Samples(details, MacroXp_TYPE.MedMode, false));
    }

    // Mean attention in AttMode rounded to an int, -1 without samples.
    public static int CountAttScore(List<MacroLogDetails> details)
    {
        float mean = CountAttAverage(details);
        return mean == -1f ? -1 : Mathf.RoundToInt(mean);
    }

    // Mean meditation in MedMode rounded to an int, -1 without samples.
    public static int CountMedScore(List<MacroLogDetails> details)
    {
        float mean = CountMedAverage(details);
        return mean == -1f ? -1 : Mathf.RoundToInt(mean);
    }

    // The parents' hexagon: attEff, medEff, attMax, medMax, attSpeed, medSpeed; Max is the highest
    // sample, Speed is 100 less the samples before the first at 60 or more (0 if none, never below
    // 0); a mode without samples gives 0 on its axes.
    public static int[] HexagonValue(List<MacroLogDetails> details)
    {
        int[] hexagon = new int[6];
        List<float>[] modes = { Samples(details, MacroXp_TYPE.AttMode, true), Samples(details, MacroXp_TYPE.MedMode, false) };
        for (int m = 0; m < 2; m++)
        {
            List<float> values = modes[m];
            if (values.Count == 0)
                continue;
            hexagon[m] = Mathf.RoundToInt(Eff(values));

            float max = values[0];
            foreach (float v in values)
                max = Mathf.Max(max, v);
            hexagon[2 + m] = Mathf.RoundToInt(max);

            int first = values.FindIndex(v => v >= 60);
            hexagon[4 + m] = first == -1 ? 0 : Mathf.Max(100 - first, 0);
        }
        return hexagon;
    }

    // The band (0..4) holding the largest share of the mode's samples, the lower band on a tie;
    // -1 without samples.
    public static int AnalyseHistogram(List<MacroLogDetails> details, MacroXp_TYPE mode)
    {
        MacroLogZonePercent zone = ZonePercent(Samples(details, mode, mode == MacroXp_TYPE.AttMode));
        if (zone.p0 == -1f)
            return -1;
        float[] shares = { zone.p0, zone.p20, zone.p40, zone.p60, zone.p80 };
        int band = 0;
        for (int i = 1; i < 5; i++)
        {
            if (shares[i] > shares[band])
                band = i;
        }
        return band;
    }

    // 0 rising, 1 steady, 2 falling: the mean of the second half of the mode's samples against
    // that of the first half, more than 10 points apart to count; -1 with fewer than two samples.
    public static int AnalyseCurve(List<MacroLogDetails> details, MacroXp_TYPE mode)
    {
        List<float> values = Samples(details, mode, mode == MacroXp_TYPE.AttMode);
        if (values.Count < 2)
            return -1;
        int half = values.Count / 2;
        float change = Mean(values.GetRange(half, values.Count - half)) - Mean(values.GetRange(0, half));
        if (change > 10)
            return 0;
        if (change < -10)
            return 2;
        return 1;
    }
}

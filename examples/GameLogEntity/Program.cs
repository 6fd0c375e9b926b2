// The entity library's example: fills a game log record (GameLog) with its detail samples
// (GameLogDetail, one a second, carried as the record's JSON text) as the game's log caller would,
// and prints it. The readings come from a headset reading file (the lines the headset stand-in
// reads: "poorSignal attention meditation raw blink [delta theta lowAlpha highAlpha lowBeta
// highBeta lowGamma highGamma]"; only its clean readings, as the game logs them), else from a few
// built-in lines.
// Usage: dotnet run --project examples/GameLogEntity [-- READING_FILE [LEVEL]]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using DrateRio.Elrorix.GameLogEntity;

public static class Program
{
    static readonly string[] BuiltIn =
    {
        "0 35 60 12 0 120000 40000 9000 8000 7000 6000 3000 2000",
        "0 52 64 -8 0 110000 38000 9500 8200 7400 6100 3100 2100",
        "0 61 58 20 0 90000 35000 10000 9000 8000 6500 3300 2200",
        "0 74 47 5 0 80000 30000 11000 9500 8800 7000 3600 2500",
        "0 83 40 -15 0 70000 28000 12000 9800 9200 7500 3900 2700",
    };

    public static void Main(string[] args)
    {
        string[] lines = args.Length > 0 ? File.ReadAllLines(args[0]) : BuiltIn;
        int level = args.Length > 1 ? int.Parse(args[1]) : 0;
        DateTime start = DateTime.Now;

        var details = new List<GameLogDetail>();
        int[] attBands = new int[5], medBands = new int[5];
        int attHigh = 0, medHigh = 0;
        foreach (string line in lines)
        {
            int[] v = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(s => int.TryParse(s, out int n) ? n : -1).ToArray();
            // Only clean readings (poor signal 0, numeric attention and meditation), as the game logs (HeadsetLogger).
            if (v.Length < 5 || v[0] != 0 || v[1] < 0 || v[2] < 0) continue;
            int att = v[1], med = v[2], i = details.Count;
            attBands[Math.Min(att / 20, 4)]++;
            medBands[Math.Min(med / 20, 4)]++;
            if (att >= 60) attHigh++;
            if (med >= 60) medHigh++;
            int n1 = i + 1;
            int band(int k) => v.Length > 5 + k ? v[5 + k] : 0;
            details.Add(new GameLogDetail
            {
                GameLogDetailId = Guid.NewGuid(),
                Time = i,
                Att = att,
                Med = med,
                Delta = band(0), Theta = band(1), Alpha1 = band(2), Alpha2 = band(3),
                Beta1 = band(4), Beta2 = band(5), Gamma1 = band(6), Gamma2 = band(7),
                GameLevel = level,
                CollectTime = start.AddSeconds(i),
                UseDate = start.Date,
                // The session so far: the share of samples at 60 or more (percent) and their seconds,
                // and the shares of the 20-point bands.
                AttEff = attHigh * 100 / n1, MedEff = medHigh * 100 / n1,
                AttTime = attHigh, MedTime = medHigh,
                PAtt0 = (float)attBands[0] / n1, PAtt20 = (float)attBands[1] / n1, PAtt40 = (float)attBands[2] / n1,
                PAtt60 = (float)attBands[3] / n1, PAtt80 = (float)attBands[4] / n1,
                PMed0 = (float)medBands[0] / n1, PMed20 = (float)medBands[1] / n1, PMed40 = (float)medBands[2] / n1,
                PMed60 = (float)medBands[3] / n1, PMed80 = (float)medBands[4] / n1,
            });
        }

        var log = new GameLog
        {
            GameLogId = Guid.NewGuid(),
            LogDate = start,
            UserId = Guid.NewGuid(),   // the id a login answers (LoginResult.UserId)
            GameId = Guid.Empty,       // the game id of Config/DrateRioSetting.xml (its default)
            GameLogDetailJsonString = JsonSerializer.Serialize(details),
        };

        Console.WriteLine("GameLogId  " + log.GameLogId);
        Console.WriteLine("LogDate    " + log.LogDate.ToString("yyyy-MM-dd HH:mm:ss"));
        Console.WriteLine("UserId     " + log.UserId);
        Console.WriteLine("GameId     " + log.GameId);
        Console.WriteLine("Details    " + details.Count + " samples");
        Console.WriteLine(log.GameLogDetailJsonString);
    }
}

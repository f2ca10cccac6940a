/*
 * Holds the fixed season of races and the saved progress through it. The current race index is
 * stored under RaceIndex through NoMathEncryption, and each per-race property looks up kRaces by
 * that index; the tutorial flags live in PlayerPrefs. LoadRace runs the gate tutorial first, then
 * the race tutorial. Only after both does it mark the current race as raced, copy its lap count
 * and gate mode into GameRace and load its track scene. NextRace advances the index and, after the
 * last race, wraps to the start and resets racer points.
 */
using UnityEngine;

public class RaceSchedule
{
    /// <summary>
    /// Also the number of racers whose points NextRace resets when the season wraps.
    /// </summary>
    public const int kRacerCount = 10;

    private const string kRaceKey = "RaceIndex";
    private const string kTutorialRaceKey = "TutorialRace";
    private const string kTutorialGateKey = "TutoiralGate";

    /// <summary>
    /// One schedule entry: an index into the track name arrays, an index into kRaceLengths, and a
    /// gate limit where zero means a lap race.
    /// </summary>
    private class Race
    {
        private int mLengthIndex;
        private int mMaxGates;
        private int mNameIndex;

        public Race(int inNameIndex, int inLengthIndex, int inMaxGates = 0)
        {
            mNameIndex = inNameIndex;
            mLengthIndex = inLengthIndex;
            mMaxGates = inMaxGates;
        }

        /// <summary>
        /// Any nonzero gate limit makes the race a gate chase.
        /// </summary>
        public bool isGate
        {
            get
            {
                if (mMaxGates == 0)
                    return false;
                else
                    return true;
            }
        }

        public int maxGates
        {
            get { return mMaxGates; }
        }

        public int length
        {
            get { return RaceSchedule.kRaceLengths[mLengthIndex]; }
        }

        public string trackName
        {
            get { return RaceSchedule.kTrackNames[mNameIndex]; }
        }

        public string trackPresentationName
        {
            get { return RaceSchedule.kTrackPresentationName[mNameIndex]; }
        }
    }

    private static readonly string[] kTrackNames = new string[]
    {
        "Oval", "Infinity", "OvalUp", "LoopForest", "Cliff", "Peak"
    };

    private static readonly string[] kTrackPresentationName = new string[]
    {
        "Oval", "Infinity", "Sky Oval", "Loop Slopes", "Cliff Hanger", "Twisted Peak"
    };

    /// <summary>
    /// Lap counts chosen by each race's length index; both tutorials use the first entry, 5 laps.
    /// </summary>
    public static readonly int[] kRaceLengths = new int[]
    {
        5, 3  
    };

    /// <summary>
    /// Twelve track and length pairs, each a 10-gate chase followed by a lap race on the same
    /// track. The first six pairs use 5 laps and the rest use 3, for 24 races.
    /// </summary>
    private static readonly Race[] kRaces = new Race[]
    {
        new Race(0, 0, 10),
        new Race(0, 0),

        new Race(1, 0, 10),
        new Race(1, 0),

        new Race(2, 0, 10),
        new Race(2, 0),

        new Race(3, 0, 10),
        new Race(3, 0),

        new Race(4, 0, 10),
        new Race(4, 0),

        new Race(5, 0, 10),
        new Race(5, 0),

        new Race(0, 1, 10),
        new Race(0, 1),

        new Race(1, 1, 10),
        new Race(1, 1),

        new Race(2, 1, 10),
        new Race(2, 1),

        new Race(3, 1, 10),
        new Race(3, 1),

        new Race(4, 1, 10),
        new Race(4, 1),

        new Race(5, 1, 10),
        new Race(5, 1),
    };

    public static bool isLastRace
    {
        get
        {
            var index = NoMathEncryption.GetInt(kRaceKey);
            // True only on the final entry, index 23 of the 24.
            if (index == kRaces.Length - 1)
                return true;

            return false;
        }
    }

    public static bool isCurrentRaceGate
    {
        get 
        {
            var index = NoMathEncryption.GetInt(kRaceKey);
            return kRaces[index].isGate; 
        }
    }

    public static bool isCurrentRaceRaced
    {
        get
        {
            var stored = NoMathEncryption.GetInt("IsCurrentRaceRaced");
            // Stored as 1 or 0; any other stored value reads as false.
            if (stored == 1)
                return true;

            return false;
        }

        set
        {
            if (value)
                NoMathEncryption.SetInt("IsCurrentRaceRaced", 1);
            else
                NoMathEncryption.SetInt("IsCurrentRaceRaced", 0);
        }
    }

    public static bool isTutorialRaceShown
    {
        get
        {
            // A missing key reads as 0, so a fresh install sees this tutorial as not yet shown.
            var stored = PlayerPrefs.GetInt(kTutorialRaceKey);
            if (stored == 0)
                return false;

            return true;
        }

        set
        {
            if (value)
                PlayerPrefs.SetInt(kTutorialRaceKey, 1);
            else
                PlayerPrefs.SetInt(kTutorialRaceKey, 0);
        }
    }

    public static bool isTutorialGateShown
    {
        get
        {
            var stored = PlayerPrefs.GetInt(kTutorialGateKey);
            if (stored == 0)
                return false;

            return true;
        }

        set
        {
            if (value)
                PlayerPrefs.SetInt(kTutorialGateKey, 1);
            else
                PlayerPrefs.SetInt(kTutorialGateKey, 0);
        }
    }

    public static int currentRace
    {
        get
        {
            return NoMathEncryption.GetInt(kRaceKey);
        }
    }

    public static int currentTrackMaxGates
    {
        get 
        {
            var index = NoMathEncryption.GetInt(kRaceKey);
            // Zero for lap races.
            return kRaces[index].maxGates;
        }
    }

    public static int raceCount
    {
        get { return kRaces.Length;  }
    }

    public static int raceLength
    {
        get 
        {
            var index = NoMathEncryption.GetInt(kRaceKey);
            return kRaces[index].length;
        }
    }

    public static string trackPresentationName
    {
        get
        {
            var index = NoMathEncryption.GetInt(kRaceKey);
            return kRaces[index].trackPresentationName;
        }
    }

    public static string trackName
    {
        get
        {
            var index = NoMathEncryption.GetInt(kRaceKey);
            return kRaces[index].trackName;
        }
    }

    public static void LoadRace()
    {
        // Tutorial
        if (isTutorialGateShown == false)
        {
            NoStats.Instance().GetBoolStat("IsReRaceAllowed").SetStat(true);
            LoadTutorialGate();
            return;
        }

        if (isTutorialRaceShown == false)
        {
            NoStats.Instance().GetBoolStat("IsReRaceAllowed").SetStat(true);
            LoadTutorialRace();
            return;
        }

        // Set before loading, so PreRaceInfo advances past this race on its next visit.
        isCurrentRaceRaced = true;
        
        var race = kRaces[NoMathEncryption.GetInt(kRaceKey)];

        // These statics outlast the scene load; PlayerHudLaps and PlayerHudPlace read
        // GameRace.sIsGate in the loaded scene.
        GameRace.sLapCount    = race.length;
        GameRace.sIsGate      = race.isGate;

        Application.LoadLevel(race.trackName);
    }

    private static void LoadTutorialRace()
    {
        // Both tutorials use the first track and the first lap count; only the gate flag differs.
        GameRace.sLapCount = kRaceLengths[0];
        GameRace.sIsGate = false;

        Application.LoadLevel(kTrackNames[0]);
    }

    private static void LoadTutorialGate()
    {
        GameRace.sLapCount = kRaceLengths[0];
        GameRace.sIsGate   = true;

        Application.LoadLevel(kTrackNames[0]);
    }

    public static void NextRace()
    {
        NoStats.Instance().GetBoolStat("IsReRaceAllowed").SetStat(true);

        // For example, from index 23 the index becomes 24 and wraps to 0 below.
        var index   = NoMathEncryption.GetInt(kRaceKey) + 1;
        isCurrentRaceRaced = false;

        if (index == kRaces.Length)
        {
            index = 0;

            // Starting over clears points for racers 0 to 9 and sets racer 0's place stat to 10.
            for (var i = 0; i < kRacerCount; ++i)
                NoStats.Instance().GetIntStat("Racer" + i + "Points").SetStat(0);

            NoStats.Instance().GetIntStat("Racer0Place").SetStat(kRacerCount, true);
        }

        NoMathEncryption.SetInt(kRaceKey, index);
        // Flushes PlayerPrefs to disk after the index and flag updates.
        PlayerPrefs.Save();
    }
}

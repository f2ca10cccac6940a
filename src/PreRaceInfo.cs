/*
 * Fills four texts for the upcoming race and activates the child under Tracks named by
 * RaceSchedule.trackName. The tutorial flags are checked first: before the gate tutorial it
 * describes a 10-gate chase on Oval, and before the race tutorial a race of the first race length
 * on Oval. Otherwise it describes the scheduled race. A race already marked as raced is advanced
 * first, so the screen shows the next one.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreRaceInfo : MonoBehaviour
{
    private void Awake()
    {
        var index = 0;

        var raceCountText = GetText("RaceCount");
        var raceType      = GetText("RaceType");
        var laps          = GetText("LapCount");
        var trackName     = GetText("TrackName");

        // Setup tutorial
        if (RaceSchedule.isTutorialGateShown == false)
        {
            raceCountText.text = "Tutorial";
            raceType.text      = "Gate Chase";
            laps.text          = "10 Gates";
            trackName.text     = "Oval";
        }
        else if (RaceSchedule.isTutorialRaceShown == false)
        {
            raceCountText.text = "Tutorial";
            raceType.text      = "Racing";
            laps.text          = RaceSchedule.kRaceLengths[0] + " Laps";
            trackName.text     = "Oval";
        }
        else
        {
            if (RaceSchedule.isCurrentRaceRaced)
                RaceSchedule.NextRace();

            index = RaceSchedule.currentRace;

            // The index is zero-based: index 3 of 24 races reads "Race 4 of 24".
            raceCountText.text = "Race " + (index + 1) + " of " + RaceSchedule.raceCount;

            if (RaceSchedule.isCurrentRaceGate)
                raceType.text = "Gate Chase";
            else
                raceType.text = RaceSchedule.kRacerCount + " Racers";

            if (RaceSchedule.isCurrentRaceGate)
                laps.text = RaceSchedule.currentTrackMaxGates + " Gates";
            else
                laps.text = RaceSchedule.raceLength + " Laps";

            trackName.text = RaceSchedule.trackPresentationName;
        }

        transform.FindChild("Tracks/" + RaceSchedule.trackName).gameObject.SetActive(true);
    }

    private Text GetText(string inName)
    {
        return transform.FindChild("Canvas/" + inName).GetComponent<Text>();
    }
}

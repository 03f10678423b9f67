// Stand-in for the analytics service: events are written to the log.
using UnityEngine;

public static class MtaForGame
{
    static void Track(string e, object arg) { Debug.Log("[mta] " + e + " " + arg); }
    public static void TrackLoadResources(string step) { Track("LoadResources", step); }
    public static void TrackUpdateResources(string file) { Track("UpdateResources", file); }
    public static void TrackExitGame() { Track("ExitGame", ""); }
    public static void TrackBeginGuide(object id) { Track("BeginGuide", id); }
    public static void TrackExitGuide() { Track("ExitGuide", null); }
    public static void TrackBeginMainTask(object id) { Track("BeginMainTask", id); }
    public static void TrackEndMainTask(object id) { Track("EndMainTask", id); }
    public static void TrackDayTask(object id) { Track("DayTask", id); }
    public static void TrackGrowingTask(object id) { Track("GrowingTask", id); }
    public static void TrackClickAdsButton(object id) { Track("ClickAdsButton", id); }
}

// Stand-in for ClockStone Audio Toolkit's AudioController: plays no sound, records what is asked.
using System.Collections.Generic;

public class AudioObject
{
    public string audioID;
}

public static class AudioController
{
    public static readonly List<string> History = new List<string>();   // "Play id", "Stop id", "StopAll"

    public static AudioObject Play(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
    {
        History.Add("Play " + audioID);
        return new AudioObject { audioID = audioID };
    }

    public static bool Stop(string audioID)
    {
        History.Add("Stop " + audioID);
        return History.Contains("Play " + audioID);
    }

    public static void StopAll()
    {
        History.Add("StopAll");
    }
}

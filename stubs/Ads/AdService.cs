// Stand-in for the rewarded-video ad service: no video plays, and each one counts as watched to the end.
using System;

public static class AdService
{
    public static void Show(Action<bool> finished)
    {
        finished(true);
    }
}

// Stand-in for UnityEngine.Advertisements.ShowOptions and ShowResult (no Unity here): how Advertisement.Show reports an ad's end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}

// Stands in for Android's activity registration attribute: Android itself doesn't run here.
using System;

namespace Android.App
{
    /// <summary>
    /// Marks an activity; MainLauncher is the one the host starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }
}

// Stand-in for the parts of Mono.Android (Android API) that the Droid head uses.
using System;

namespace Android.OS
{
    /// <summary>
    /// Holds no values in this stub, unlike Android's Bundle, which stores key-value state.
    /// </summary>
    public class Bundle
    {
    }
}

namespace Android.App
{
    public class Activity
    {
        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState)
        {
        }

        public void PerformCreate(Android.OS.Bundle savedInstanceState) => OnCreate(savedInstanceState);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

// Stands in for Xamarin.Essentials (VersionTracking, DeviceInfo, Browser).
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class VersionTracking
    {
        static Version AppVersion => (Xamarin.Forms.Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly()).GetName().Version;

        public static string CurrentVersion => AppVersion.ToString(3);

        public static string CurrentBuild => (AppVersion.Revision > 0 ? AppVersion.Revision : AppVersion.Build).ToString();
    }

    public readonly struct DevicePlatform
    {
        readonly string name;

        internal DevicePlatform(string name) => this.name = name;

        public override string ToString() => name ?? "";
    }

    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; } = new DevicePlatform("Android");

        public static string Manufacturer => "unknown";
    }

    public static class Browser
    {
        /// <summary>
        /// Only writes the address to the console here, whereas Xamarin.Essentials opens it in a
        /// browser.
        /// </summary>
        public static Task OpenAsync(string uri)
        {
            Console.WriteLine("[open] " + uri);
            return Task.CompletedTask;
        }
    }
}

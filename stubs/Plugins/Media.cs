// Stands in for Xam.Plugin.Media: the camera returns the picture named by QUASATIA_CAMERA_PHOTO, or null (cancelled) when unset.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum CameraDevice { Rear }

    public enum PhotoSize { Medium, MaxWidthHeight }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public bool SaveToAlbum { get; set; }
        public bool? AllowCropping { get; set; }
        public CameraDevice DefaultCamera { get; set; }
        public int MaxWidthHeight { get; set; }
        public PhotoSize PhotoSize { get; set; }
    }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; }
    }

    public class MediaFile : IDisposable
    {
        readonly string path;
        bool disposed;

        internal MediaFile(string path) => this.path = path;

        public Stream GetStream() => disposed ? throw new ObjectDisposedException(nameof(MediaFile)) : File.OpenRead(path);

        public void Dispose() => disposed = true;
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public static IMedia Current { get; } = new DeviceCamera();

        sealed class DeviceCamera : IMedia
        {
            public Task<bool> Initialize() => Task.FromResult(true);
            /// <summary>
            /// Always reports a camera here, unlike the real plugin, which checks the device.
            /// </summary>
            public bool IsCameraAvailable => true;
            public bool IsTakePhotoSupported => true;
            /// <summary>
            /// Options and the token are ignored, so there is no resizing, cropping, album saving
            /// or cancellation, unlike the real plugin.
            /// </summary>
            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options, CancellationToken token = default) => Photo();
            public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null, CancellationToken token = default) => Photo();

            static Task<MediaFile> Photo()
            {
                var path = Environment.GetEnvironmentVariable("QUASATIA_CAMERA_PHOTO");
                return Task.FromResult(string.IsNullOrEmpty(path) ? null : new MediaFile(path));
            }
        }
    }
}

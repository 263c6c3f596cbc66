// Stand-in for Plugin.Media: "taking" or "picking" a photo copies the newest picture of the folder named by the setting
// SMARTSENSOR_PICTURES into a temporary file; without pictures there no camera or gallery is available.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    public enum PhotoSize { Small, Medium, Large, Full, Custom, MaxWidthHeight }

    public class PickMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int? MaxWidthHeight { get; set; }
    }

    public class StoreCameraMediaOptions
    {
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int? MaxWidthHeight { get; set; }
        public bool SaveToAlbum { get; set; }
        public bool SaveMetaData { get; set; } = true;
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path) => Path = path;

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose() { }
    }

    public interface IMedia
    {
        Task<bool> Initialize();
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        bool IsPickPhotoSupported { get; }
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
        Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null);
    }
}

namespace Plugin.Media
{
    public class MediaImplementation : IMedia
    {
        private static readonly string[] _extensions = { ".jpg", ".jpeg", ".png" };

        public Task<bool> Initialize() => Task.FromResult(true);

        public bool IsCameraAvailable => NewestPicture() != null;

        public bool IsTakePhotoSupported => IsCameraAvailable;

        public bool IsPickPhotoSupported => IsCameraAvailable;

        public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options) => Task.FromResult(CopyNewest());

        public Task<MediaFile> PickPhotoAsync(PickMediaOptions options = null) => Task.FromResult(CopyNewest());

        private static MediaFile CopyNewest()
        {
            var source = NewestPicture();
            if (source == null) return null;
            var copy = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + Path.GetExtension(source));
            File.Copy(source, copy);
            return new MediaFile(copy);
        }

        private static string NewestPicture()
        {
            var folder = Environment.GetEnvironmentVariable("SMARTSENSOR_PICTURES");
            if (string.IsNullOrWhiteSpace(folder) || !Directory.Exists(folder)) return null;
            return Directory.GetFiles(folder).Where(f => _extensions.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .OrderByDescending(File.GetLastWriteTimeUtc).FirstOrDefault();
        }
    }

    public static class CrossMedia
    {
        private static readonly Lazy<IMedia> _implementation = new Lazy<IMedia>(() => new MediaImplementation());

        public static IMedia Current => _implementation.Value;
    }
}

// Stand-in for PCLStorage: files under the app data folder of this machine (SMARTSENSOR_APP_DATA, else <LocalApplicationData>/SmartSensor).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption { GenerateUniqueName, ReplaceExisting, FailIfExists, OpenIfExists }

    public enum ExistenceCheckResult { NotFound, FileExists, FolderExists }

    public enum FileAccess { Read, ReadAndWrite }

    public interface IFile
    {
        string Name { get; }
        string Path { get; }
        Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default);
        Task DeleteAsync(CancellationToken cancellationToken = default);
    }

    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
        Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default);
        Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default);
        Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default);
        Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default);
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default);
    }

    public static class FileSystem
    {
        private static readonly Lazy<IFileSystem> _current = new Lazy<IFileSystem>(() => new DesktopFileSystem());

        public static IFileSystem Current => _current.Value;
    }

    internal class DesktopFileSystem : IFileSystem
    {
        public IFolder LocalStorage
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("SMARTSENSOR_APP_DATA");
                if (string.IsNullOrWhiteSpace(path))
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SmartSensor");
                Directory.CreateDirectory(path);
                return new DesktopFolder(path);
            }
        }

        public Task<IFile> GetFileFromPathAsync(string path, CancellationToken cancellationToken = default) =>
            Task.FromResult<IFile>(File.Exists(path) ? new DesktopFile(path) : null);
    }

    internal class DesktopFolder : IFolder
    {
        public DesktopFolder(string path) => Path = path;

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task<IFile> CreateFileAsync(string desiredName, CreationCollisionOption option, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, desiredName);
            if (File.Exists(path))
            {
                if (option == CreationCollisionOption.FailIfExists) throw new IOException($"File already exists: {path}");
                if (option == CreationCollisionOption.GenerateUniqueName)
                    path = System.IO.Path.Combine(Path, $"{System.IO.Path.GetFileNameWithoutExtension(desiredName)} ({Guid.NewGuid():N}){System.IO.Path.GetExtension(desiredName)}");
            }
            if (option != CreationCollisionOption.OpenIfExists || !File.Exists(path))
                File.WriteAllBytes(path, Array.Empty<byte>());
            return Task.FromResult<IFile>(new DesktopFile(path));
        }

        public Task<IFile> GetFileAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            if (!File.Exists(path)) throw new FileNotFoundException($"File not found: {path}", path);
            return Task.FromResult<IFile>(new DesktopFile(path));
        }

        public Task<IList<IFile>> GetFilesAsync(CancellationToken cancellationToken = default) =>
            Task.FromResult<IList<IFile>>(Directory.GetFiles(Path).Select(p => (IFile)new DesktopFile(p)).ToList());

        public Task<ExistenceCheckResult> CheckExistsAsync(string name, CancellationToken cancellationToken = default)
        {
            var path = System.IO.Path.Combine(Path, name);
            return Task.FromResult(File.Exists(path) ? ExistenceCheckResult.FileExists
                : Directory.Exists(path) ? ExistenceCheckResult.FolderExists : ExistenceCheckResult.NotFound);
        }
    }

    internal class DesktopFile : IFile
    {
        public DesktopFile(string path) => Path = path;

        public string Name => System.IO.Path.GetFileName(Path);
        public string Path { get; }

        public Task<Stream> OpenAsync(FileAccess fileAccess, CancellationToken cancellationToken = default) =>
            Task.FromResult<Stream>(fileAccess == FileAccess.Read
                ? new FileStream(Path, FileMode.Open, System.IO.FileAccess.Read, FileShare.ReadWrite)
                : new FileStream(Path, FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, FileShare.ReadWrite));

        public Task DeleteAsync(CancellationToken cancellationToken = default)
        {
            File.Delete(Path);
            return Task.CompletedTask;
        }
    }
}

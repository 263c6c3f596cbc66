/*
 * Stores, opens, reads, lists and deletes files in the app's local storage folder through
 * PCLStorage. Files are addressed by bare name, except DeleteFileAsync, which takes the full path
 * that SaveFileAsync returns. SaveFileAsync and GetFileDataAsync log failures and return null,
 * while the other methods let exceptions reach the caller. GetFileDataAsync checks that the file
 * exists before it reads through OpenFileAsync, so it never reaches OpenFileAsync's
 * create-if-missing branch.
 */
using PCLStorage;
using System.IO;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.SmartSensor.Logic.Contracts;
using Microsoft.Extensions.Logging;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class FileUtils
    {
        private static readonly IAppLogger _logger = DependencyManager.Resolve<IAppLogger>();
        private static readonly IFileSystem _fileSystem = FileSystem.Current;

        public static async Task<string> SaveFileAsync(string fileName, byte[] fileData)
        {
            try
            {
                // ReplaceExisting overwrites any file of the same name, so saving twice under one
                // name keeps only the latest bytes.
                var file = await _fileSystem.LocalStorage.CreateFileAsync(fileName, PCLStorage.CreationCollisionOption.ReplaceExisting);

                using (var fileStream = await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite))
                {
                    // A null fileData throws here; the catch below logs it and the method returns
                    // null.
                    await fileStream.WriteAsync(fileData, 0, fileData.Length);
                    return file.Path;
                }
            }
            catch (Exception ex)
            {
                _logger.Log("Unable to save file", ex.Message, LogLevel.Error);
                return null;
            }
        }

        public static async Task<Stream> OpenFileAsync(string fileName)
        {
            IFile file;
            // A missing name is created as an empty file, so this method hands back a stream
            // whether or not the file existed beforehand.
            if (await _fileSystem.LocalStorage.CheckExistsAsync(fileName) == ExistenceCheckResult.NotFound)
            {
                file = await _fileSystem.LocalStorage.CreateFileAsync(fileName, CreationCollisionOption.ReplaceExisting);
            }
            else
            {
                file = await _fileSystem.LocalStorage.GetFileAsync(fileName);
            }
            // The caller owns this read/write stream and must dispose it.
            return await file.OpenAsync(PCLStorage.FileAccess.ReadAndWrite);
        }

        /// <summary>
        /// Expects a full path, such as the one SaveFileAsync returns, rather than a bare file
        /// name.
        /// </summary>
        public static async Task DeleteFileAsync(string filePath)
        {
            var file = await _fileSystem.GetFileFromPathAsync(filePath);
            if (file != null)
            {
                await file.DeleteAsync();
            }
        }

        public static async Task DeleteFileByNameAsync(string fileName)
        {
            IFile file = await _fileSystem.LocalStorage.GetFileAsync(fileName);
            if (file != null) await file.DeleteAsync();
        }

        /// <summary>
        /// Only builds the path string and does not touch the disk, so the file may not exist.
        /// </summary>
        public static string GetFilePath(string fileName)
        {
            return Path.Combine(_fileSystem.LocalStorage.Path, fileName);
        }

        public static async Task<bool> IsExistsAsync(string fileName)
        {
            var existenceResult = await _fileSystem.LocalStorage.CheckExistsAsync(fileName);
            // Any result other than NotFound counts as existing, so a folder with that name also
            // returns true.
            return existenceResult != ExistenceCheckResult.NotFound;
        }

        public static async Task<IEnumerable<string>> GetFileNamesAsync()
        {
            var files = await _fileSystem.LocalStorage.GetFilesAsync();
            return files.Select(f => f.Name);
        }

        /// <summary>
        /// An extension method on the name; it returns null both when the file is missing and when
        /// reading fails.
        /// </summary>
        public static async Task<byte[]> GetFileDataAsync(this string fileName)
        {
            try
            {
                if (await IsExistsAsync(fileName))
                {
                    using (var fileStream = await OpenFileAsync(fileName))
                    {
                        // The buffer is sized to the whole stream, so the entire file is loaded
                        // into memory.
                        byte[] fileData = new byte[fileStream.Length];
                        await fileStream.ReadAsync(fileData, 0, (int)fileStream.Length);
                        return fileData;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.Log("Unable to load file", e.Message, LogLevel.Error);
            }

            return null;
        }
    }
}

/*
 * Reads DFU zip packages held in memory. It takes the first entry whose name ends in ".json" as
 * the manifest and deserializes it. For a firmware request, it also loads the .bin and .dat
 * entries named by the selected component. The archive is opened read-only over a MemoryStream and
 * disposed before returning, so every needed entry is first copied into a byte array.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models.Package;
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils
{
    internal static class DFUZipDecoder
    {
        internal static DFUFirmwareUpdateRequest CreateFirmwareRequestFromZip(byte[] zipFile, DFUFirmwareUpdateType type)
        {
            var updateRequest = new DFUFirmwareUpdateRequest();

            using (var zipArchiveStream = new MemoryStream(zipFile))
            {
                using (var archive = new ZipArchive(zipArchiveStream, ZipArchiveMode.Read))
                {
                    // If several entries end in .json, whichever comes first in entry order is
                    // used. If none does, the entry is null and LoadManifestFile throws a
                    // NullReferenceException on Open.
                    var manifest = LoadManifestFile(archive.Entries.FirstOrDefault((e) => e.FullName.EndsWith(".json")));
                    DFUComponent component = null;
                    switch (type)
                    {
                        case DFUFirmwareUpdateType.Application:
                            component = manifest.Application;
                            break;
                        case DFUFirmwareUpdateType.Bootloader:
                            component = manifest.BootLoader;
                            break;
                        case DFUFirmwareUpdateType.SoftDevice:
                            component = manifest.SoftDevice;
                            break;
                        case DFUFirmwareUpdateType.SoftDeviceAndBootloader:
                            component = manifest.SoftDeviceAndBootloader;
                            break;
                    }

                    // A type with no matching manifest component leaves both contents unset.
                    if (component != null)
                    {
                        // BinFile supplies the firmware image and DatFile the init packet, which
                        // WriteZipFileProcessor writes first. GetEntry returns null for a name
                        // that is not in the archive.
                        updateRequest.FirmwareFileContent = LoadBinaryFile(archive.GetEntry(component.BinFile));
                        updateRequest.InitFileContent = LoadBinaryFile(archive.GetEntry(component.DatFile));
                    }
                }
            }

            return updateRequest;
        }

        internal static DFUManifest LoadManifestFromZip(byte[] zipfileContent)
        {
            DFUManifest manifestRes;
            using (var zipArchiveStream = new MemoryStream(zipfileContent))
            {
                using (var archive = new ZipArchive(zipArchiveStream, ZipArchiveMode.Read))
                {
                    manifestRes = LoadManifestFile(archive.Entries.FirstOrDefault((e) => e.FullName.EndsWith(".json")));
                }
            }

            return manifestRes;
        }

        private static DFUManifest LoadManifestFile(ZipArchiveEntry archiveEntry)
        {
            byte[] contentBytes;
            using (var zipStream = archiveEntry.Open())
            {
                using (var reader = new BinaryReader(zipStream))
                {
                    // Entry length is the uncompressed size, cast to int. ReadBytes stops at that
                    // count or at the end of the stream.
                    contentBytes = reader.ReadBytes((int) archiveEntry.Length);
                }
            }

            string manifestContent = Encoding.UTF8.GetString(contentBytes);
            // Only the Manifest property of the deserialized wrapper is returned.
            return JsonConvert.DeserializeObject<DFUManifestFile>(manifestContent).Manifest;
        }

        private static byte[] LoadBinaryFile(ZipArchiveEntry archiveEntry)
        {
            using (var zipStream = archiveEntry.Open())
            {
                using (var reader = new BinaryReader(zipStream))
                {
                    return reader.ReadBytes((int) archiveEntry.Length);
                }
            }
        }
    }
}

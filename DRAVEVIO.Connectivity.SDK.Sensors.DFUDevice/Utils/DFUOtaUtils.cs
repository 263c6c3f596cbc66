/*
 * Reports which update types a DFU zip offers by reading its manifest and listing each component
 * that is present.
 */
using System.Collections.Generic;
using System.IO.Compression;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Models.Package;
using Newtonsoft.Json;

namespace DRAVEVIO.Connectivity.SDK.Sensors.DFUDevice.Utils
{
    public static class DFUOtaUtils
    {
        public static List<DFUFirmwareUpdateType> DetectUpdateTypes(byte[] zipfileContent)
        {
            var result = new List<DFUFirmwareUpdateType>();
             var manifest = DFUZipDecoder.LoadManifestFromZip(zipfileContent);

             // The list order is fixed as Application, Bootloader, SoftDevice, then
             // SoftDeviceAndBootloader. A manifest with none of them yields an empty list. Each
             // entry is a valid UpdateType for CreateFirmwareRequestFromZip.
             if (manifest.Application != null)
             {
                 result.Add(DFUFirmwareUpdateType.Application);
             }

             if (manifest.BootLoader != null)
             {
                 result.Add(DFUFirmwareUpdateType.Bootloader);
             }

             if (manifest.SoftDevice != null)
             {
                 result.Add(DFUFirmwareUpdateType.SoftDevice);
             }

             if (manifest.SoftDeviceAndBootloader != null)
             {
                 result.Add(DFUFirmwareUpdateType.SoftDeviceAndBootloader);
             }

             return result;
        }
    }
}

/*
 * Saves, reads and clears cached broadcast notification PDFs through FileUtils, naming each file
 * from its message ID. Save and Get build the same name, so data saved for an ID is read back by
 * that same ID. Clear deletes every stored file whose name starts with the shared prefix.
 */
using System.Linq;
using System.Threading.Tasks;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    public static class BroadcastNotificationUtils
    {
        #region Constants

        private const string BroadcastNotificationFilePrefix = "BroadcastNotification";

        #endregion Constants

        
        public static Task SaveBroadcastNotificationFileAsync(int broadcastMessageID, byte[] pdfData)
        {
            // Generate the document pdf file name
            var fileName = GetBroadcastNotificationFileName(broadcastMessageID);

            // Save the file
            return FileUtils.SaveFileAsync(fileName, pdfData);
        }

        public static Task<byte[]> GetBroadcastNotificationFileDataAsync(int broadcastMessageID)
        {
            // Generate the document pdf file name
            var fileName = GetBroadcastNotificationFileName(broadcastMessageID);

            // Get the file
            return FileUtils.GetFileDataAsync(fileName);
        }

        /// <summary>
        /// Files are deleted one at a time, in sequence; an exception on one file stops the loop
        /// and leaves the remaining files in place.
        /// </summary>
        public static async Task ClearBroadcastNotificationFilesAsync()
        {
            // Retrieve all files
            var files = await FileUtils.GetFileNamesAsync();

            // Filter only broadcast notification files
            var broadcastFiles = files.Where(fileName => fileName.StartsWith(BroadcastNotificationFilePrefix));

            // Delete the files
            foreach (var fileName in broadcastFiles)
            {
                await FileUtils.DeleteFileByNameAsync(fileName);
            }
        }

        #region Private static methods

        private static string GetBroadcastNotificationFileName(int broadcastMessageID)
        {
            // For example, ID 42 gives "BroadcastNotification_42", with no extension. The name
            // starts with the prefix that the clear method filters on.
            return $"{BroadcastNotificationFilePrefix}_{broadcastMessageID}";
        }

        #endregion Private static methods
    }
}

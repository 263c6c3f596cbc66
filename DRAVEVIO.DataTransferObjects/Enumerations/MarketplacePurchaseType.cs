using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    /// <summary>
    /// The marketplace purchase type.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum MarketplacePurchaseType
    {
        /// <summary>
        /// Refers to a marketplace contract.
        /// </summary>
        Contract = 0,

        /// <summary>
        /// Refers to a marketplace voucher.
        /// </summary>
        Voucher = 1,

        /// <summary>
        /// Refers to a marketplace provision ambient addon.
        /// </summary>
        ProvisionAmbient = 2,

        /// <summary>
        /// Refers to a marketplace cloud interface addon.
        /// </summary>
        CloudInterfaceAddOn = 3,

        /// <summary>
        /// Refers to a marketplace cancel contract request.
        /// </summary>
        CancelContract = 4,

        /// <summary>
        /// Refers to a marketplace add sensors to sandbox request.
        /// </summary>
        AddToSandbox = 5,

        /// <summary>
        /// Refers to a marketplace delete sensors from sandbox request.
        /// </summary>
        DeleteFromSandbox = 6,

        /// <summary>
        /// Refers to a marketplace motor fleet report.
        /// </summary>
        MotorFleetReport = 7
    }
}

/*
 * Refit client for the asset and nameplate endpoints; Refit generates the HTTP calls from these
 * attributes.
 */
namespace DRAVEVIO.Connectivity.SDK.Sensors.MSR.Services
{
    using Models.Requests;
    using Models.Responses;
    using Refit;
    using System.Threading.Tasks;

    internal interface IAssetService
    {
        [Post("/Asset")]
        Task<MSRAssetResponse> AddAssetAsync([Body]MSRAssetRequest assetRequest);

        /// <summary>
        /// Reading returns the same model type that the write call posts, so a read result can be
        /// edited and sent back.
        /// </summary>
        [Get("/Read_NamePlate")]
        Task<MSRNameplateRequest> ReadNameplateAsync();

        [Post("/Write_NamePlate")]
        Task<string> WriteNameplateAsync([Body]MSRNameplateRequest nameplateRequest);
    }
}

/*
 * Lists configuration keys, mostly email subjects, templates and recipient lists, which
 * Newtonsoft.Json writes and reads by member name because of the StringEnumConverter. The values
 * are implicit and count up from Undefined at 0, so the declaration order fixes every number:
 * LogReportEmailRecipients is 1, MarketplaceCancelContractTemplate is 26 and
 * MarketplaceExternalVoucherSubject is 60.
 */
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace DRAVEVIO.DataTransferObjects.Enumerations
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum AppConfigKey
    {
        Undefined,
        LogReportEmailRecipients,
        LogReportEmailTemplate,
        NewUserInvitationEmailTemplate,
        ExistingUserInvitationEmailTemplate,
        LogReportEmailSubject,
        InvitationEmailSubject,
        EventAcknowledgementComment,
        UserRemoveEmailSubject,
        UserRemoveEmailTemplate,
        ApiKeyGeneratedSubject,
        ApiKeyGeneratedTemplate,
        SupportManagedUserSubject,
        SupportManagedUserTemplate,
        RequestingManagedUserSubject,
        RequestingManagedUserTemplate,
        SalesPersonEmailSubject,
        SalesPersonEmailTemplate,
        ExportedSensorsSubject,
        ExportedSensorsTemplate,
        MarketPlaceContractDetailsSubject,
        MarketPlaceContractDetailsTemplate,
        MarketPlaceCloudInterfaceAddOnSubject,
        MarketPlaceCloudInterfaceAddOnTemplate,
        MarketPlaceEmailRecipients,
        MarketplaceCancelContractSubject,
        MarketplaceCancelContractTemplate,
        /// <summary>
        /// The five Enable keys, numbered 27 to 31, are the only members that carry
        /// AppConfigProperty; each declares a Boolean DataType with IncludeInPackageDrop set to
        /// true.
        /// </summary>
        [AppConfigProperty(DataType = typeof(Boolean), IncludeInPackageDrop = true)]
        EnableHealtEventRequest,
        [AppConfigProperty(DataType = typeof(Boolean), IncludeInPackageDrop = true)]
        EnableQueryProductInformation,
        [AppConfigProperty(DataType = typeof(Boolean), IncludeInPackageDrop = true)]
        EnableQRCodeSerialNumber,
        [AppConfigProperty(DataType = typeof(Boolean), IncludeInPackageDrop = true)]
        EnableQuerySparePartInformation,
        [AppConfigProperty(DataType = typeof(Boolean), IncludeInPackageDrop = true)]
        EnableSSHHAdvancedMeasurement,
        /// <summary>
        /// Numbering continues after the flag keys, so this subject is 32; inserting or moving a
        /// member above it shifts every later value by one, which changes any key stored as a
        /// number but not one stored by name.
        /// </summary>
        AmbientSensorProvisionedEmailSubject,
        AmbientSensorProvisionedEmailTemplate,
        ServISAssetLocalizationUpdateSubject,
        ServISAssetLocalizationUpdateTemplate,
        ServISAssetLocalizationUpdateRecipients,
        ReportEmailRecipients,
        ReportRequestedSubject,
        ReportRequestedTemplate,
        ReportRevokedSubject,
        ReportRevokedTemplate,
        ReportRejectedSubject,
        ReportRejectedTemplate,
        ReportCompletedSubject,
        ReportCompletedTemplate,
        ReportRequestedSubmittedSubject,
        ReportRequestedSubmittedTemplate,
        ExportedMeasurementsEmailSubject,
        ExportedMeasurementsEmailTemplate,
        UserAddedFromMarketplaceTemplate,
        UserAddedFromMarketplaceSubject,
        RSSIMailSubject,
        RSSIMailTemplate,
        SensorErrorSubject,
        SensorErrorTemplate,
        MarketplaceRetryFailedSubject,
        MarketplaceRetryFailedTemplate,
        MarketplaceVoucherSubject,
        MarketplaceExternalVouchersTemplate,
        MarketplaceExternalVoucherSubject
    }
}

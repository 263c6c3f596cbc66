using DRAVEVIO.DataTransferObjects.Enumerations;
using DRAVEVIO.DataTransferObjects.Enumerations.Attributes;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Dto
{
    public class EnumAttributeTests
    {
        [Fact]
        public void EnumValuesReadBackTheirAttributeTextElseTheirName()
        {
            // Each getter reads its own attribute kind. The display name text may differ from the
            // member name, as "Not Applicable" does.
            Assert.Equal("internal", UserRegistrationType.Internal.GetOIDClaimValue());
            Assert.Equal("Managed External Users", UserRegistrationType.ManagedExternalUser.GetADFSClaimValue());
            Assert.Equal("RMS", MeasurementType.Gearing_RMS.GetDBMeasurementTypeCode());
            Assert.Equal("Not Applicable", ConditionIndexStatus.NotApplicable.GetDisplayNameAtribute());
            Assert.Equal("Good", ConditionIndexStatus.Good.GetDisplayNameAtribute());
        }
    }
}

/*
 * Holds fixed text values for motor, impeller, pump and SALT choices, plus the
 * OverallConditionIndex name. The values are display-ready text with spaces, slashes and symbols,
 * so matching must use the exact string, including case and spacing. Some labels repeat across
 * groups, so the text alone does not always show which constant produced it.
 */
namespace DRAVEVIO.SmartSensor.Common.DataModels.Constants.Network
{
    public static class AssetPropertyValueConstants
    {
        // General
        public const string OverallConditionIndex = "OverallConditionIndex";

        // Motor
        public const string MotorTypeSynchronous = "Synchronous";
        public const string MotorTypeInduction = "Induction";

        // Gearing
        public const string ImpellerTypeChannel = "Channel impeller";
        public const string ImpellerTypeVortex = "Vortex impeller";

        // Pump Specification new Condition

        public const string PumpTypeCentrifugal = "Centrifugal";
        public const string PumpTypeOther = "Other";
        /// <summary>
        /// PumpOthers and PumpAplicationOther both hold "Others", while PumpTypeOther and
        /// SaltBearingTypeOther hold "Other". A stored "Others" cannot be traced back to one of the
        /// two constants by its text.
        /// </summary>
        public const string PumpOthers = "Others";
        public const string PumpSpeedControlFixed = "Fixed";
        public const string PumpSpeedControlVariable = "Variable";
        public const string PumpAplicationHVAC = "HVAC";
        public const string PumpAplicationWastewater = "Wastewater / Recycling";
        public const string PumpAplicationChemical = "Chemical / petrochemical";
        public const string PumpAplicationPaper = "Paper / pulp";
        public const string PumpAplicationMetal = "Metal / chips / paint";
        public const string PumpAplicationSteel = "Steel / mining";
        public const string PumpAplicationPower = "Power";
        public const string PumpAplicationFood = "Food";
        public const string PumpAplicationSolar = "Solar";
        public const string PumpAplicationOther = "Others";

        public const string PumpFluidTypeWater = "Water";
        public const string PumpFluidTypeChemicalProduct = "Chemical Product";
        public const string PumpFluidTypePetroleumProduct = "Petroleum Product";
        /// <summary>
        /// Yes and no are stored as the words "Yes" and "No", not as booleans, so bool.Parse throws
        /// on them.
        /// </summary>
        public const string PumpTrue = "Yes";
        public const string PumpFalse = "No";

        // SALT Specifications
        public const string SaltBearingTypeBall = "Ball";
        public const string SaltBearingTypeSpherical = "Spherical";
        public const string SaltBearingTypeTapered = "Tapered";
        public const string SaltBearingTypeOther = "Other";
        public const string SaltShaftOrientationHorizontal = "Horizontal";
        public const string SaltShaftOrientationVertical = "Vertical";
        public const string SaltGreaseTypeMineral = "Mineral";
        public const string SaltGreaseTypeSynthetic = "Synthetic";
        /// <summary>
        /// None through Very strong are word levels; the next five are percentage ranges whose text
        /// begins with "&lt;", a digit or "&gt;", with spaces around the dash.
        /// </summary>
        public const string SaltRedFactorNone = "None";
        public const string SaltRedFactorModerate = "Moderate";
        public const string SaltRedFactorStrong = "Strong";
        public const string SaltRedFactorVeryStrong = "Very strong";
        public const string SaltRedFactor10 = "< 10%";
        public const string SaltRedFactor10And15 = "10% - 15%";
        public const string SaltRedFactor15And25 = "15% - 25%";
        public const string SaltRedFactor25And35 = "25% - 35%";
        public const string SaltRedFactor35 = "> 35%";
        /// <summary>
        /// Temperature bands give each limit in both units inside one string, as in "75C/167F", so
        /// the slash is part of the label.
        /// </summary>
        public const string SaltRedFactorTemp75 = "< 75C/167F";
        public const string SaltRedFactorTemp75And85 = "75C/167F - 85C/185F";
        public const string SaltRedFactorTemp85And110 = "85C/185F - 110C/230F";
        public const string SaltRedFactorTemp110 = "> 110C/230F";
        /// <summary>
        /// The capacity choices include "no LC", with a space and lower case, beside the
        /// LC-prefixed labels; LC60 to LC250 are declared after LC2000.
        /// </summary>
        public const string SaltCartridgeCapacityNoLC = "no LC";
        public const string SaltCartridgeCapacityLC500 = "LC500";
        public const string SaltCartridgeCapacityLC750 = "LC750";
        public const string SaltCartridgeCapacityLC1000 = "LC1000";
        public const string SaltCartridgeCapacityLC1500 = "LC1500";
        public const string SaltCartridgeCapacityLC2000 = "LC2000";
        public const string SaltCartridgeCapacityLC60 = "LC60";
        public const string SaltCartridgeCapacityLC120 = "LC120";
        public const string SaltCartridgeCapacityLC250 = "LC250";
        /// <summary>
        /// Hours per day are digit strings such as "8" and "24", so they compare as text, not as
        /// numbers.
        /// </summary>
        public const string SaltHoursPerDay8 = "8";
        public const string SaltHoursPerDay12 = "12";
        public const string SaltHoursPerDay16 = "16";
        public const string SaltHoursPerDay24 = "24";
        /// <summary>
        /// Work day labels carry a unit word, as in "1 day" against "2 days", so the singular form
        /// must match exactly.
        /// </summary>
        public const string SaltWorkDayOne = "1 day";
        public const string SaltWorkDayTwo = "2 days";
        public const string SaltWorkDayThree = "3 days";
        public const string SaltWorkDayFour = "4 days";
        public const string SaltWorkDayFive = "5 days";
        public const string SaltWorkDaySix = "6 days";
        public const string SaltWorkDaySeven = "7 days";
        public const string SaltCartridgeFillLocationUSA = "USA";
        public const string SaltCartridgeFillLocationGermany = "Germany";
        public const string SaltCartridgeFillLocationAustralia = "Australia";
    }
}

/*
 * Turns a description of a bearing, its grease, a cartridge size and a duty cycle into a
 * relubrication plan. CalculateLubricationParameters runs a fixed chain of private steps. It first
 * finds a base grease service life from bearing size, speed and type. It reduces that by
 * environment factors and adjusts it for shaft orientation and grease type. It then turns the
 * result into operating weeks, which drive grease quantity, lubrication interval, amount per shot,
 * shot duration and how many days a cartridge lasts. CalculateLubricationSchedule reruns that
 * chain and folds only the days figure into a recurrence unit and a count; no state is kept
 * between calls.
 */
using System;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Calculator;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums;
using DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Models.Enums.Calculator;

namespace DRAVEVIO.Connectivity.SDK.Sensors.SALT.Base.Utils
{
    public class SALTCalculator
    {
        /// <summary>
        /// Input to both public methods; Bearing and Grease must be non-null because their members
        /// are read directly. An enum value not matched by a factor lookup falls to that lookup's
        /// default.
        /// </summary>
        public class SaltCalculatorRequest
        {
            public Base.Models.Calculator.SALTBearing Bearing { get; set; }
            public Base.Models.Calculator.SALTGrease Grease { get; set; }
            public SALTCartridgeSize CartridgeCapacity { get; set; }
            public OperatingTimePerDay OperatingTimePerDay { get; set; }
            public WorkingDaysPerWeek WorkingDaysPerWeek { get; set; }
        }

        /// <summary>
        /// Every number here is a double truncated toward zero by a uint cast, so a life of 2450.9
        /// becomes 2450.
        /// </summary>
        public class SaltCalculatorResponse
        {
            public SALTGreaseSchedule GreaseSchedule { get; set; }
            public uint GreaseServiceLife { get; set; }
            public uint AdjustedGSL { get; set; }
        }

        /// <summary>
        /// Recomputes every parameter but keeps only ScheduledDaysOfOperation, then picks the
        /// coarsest unit that still fits. Examples: 30 days gives Days 30; 100 days gives Weeks 14
        /// (integer division); 3058 days gives Months 12 after the cap.
        /// </summary>
        public SALTLubricationSchedule CalculateLubricationSchedule(SaltCalculatorRequest request)
        {
            var saltGreaseSchedule = this.CalculateLubricationParameters(request).GreaseSchedule;
            var numberOfScheduledDays = saltGreaseSchedule.ScheduledDaysOfOperation;

            // Fewer than a week of supply, including the 0 days produced by an unknown cartridge
            // size, yields NoRuntime with no TimeValue.
            if (numberOfScheduledDays < 7)
                return new SALTLubricationSchedule { LubricationRecurrence = SALTLubricationRecurrence.NoRuntime };

            // 63 is the largest count the 6-bit TimeValue field of the encoded schedule byte can
            // hold, so day counts stop there.
            if (numberOfScheduledDays <= 63)
                return new SALTLubricationSchedule
                {
                    LubricationRecurrence = SALTLubricationRecurrence.Days,
                    TimeValue = (byte)numberOfScheduledDays
                };

            if (numberOfScheduledDays <= 182)
                return new SALTLubricationSchedule
                {
                    LubricationRecurrence = SALTLubricationRecurrence.Weeks,
                    TimeValue = (byte)(numberOfScheduledDays / 7)
                };

            // Anything over 182 days is expressed in 30-day months and capped at 12, so very long
            // supplies all map to 12.
            return new SALTLubricationSchedule
            {
                LubricationRecurrence = SALTLubricationRecurrence.Months,
                TimeValue = (byte)Math.Min(numberOfScheduledDays / 30, 12)
            };
        }

        public SaltCalculatorResponse CalculateLubricationParameters(SaltCalculatorRequest request)
        {
            SALTBearing bearing = request.Bearing;
            SALTGrease grease = request.Grease;

            SALTCartridgeSize cartridgeSize = request.CartridgeCapacity;
            OperatingTimePerDay operatingTimeHours = request.OperatingTimePerDay;
            WorkingDaysPerWeek workingDaysPerWeek = request.WorkingDaysPerWeek;

            // The steps must run in this order, because each feeds the next: life, then adjusted
            // life, then weeks, then the quantities derived from weeks.
            double greaseServiceLife = GreaseServiceLife(bearing);
            double adjustedGreaseServiceLife = AdjustedGreaseServiceLife(bearing.BearingShaftOrientation,
                grease,
                greaseServiceLife);
            double operatingWeeks = OperatingWeeks(operatingTimeHours,
                (int)workingDaysPerWeek,
                adjustedGreaseServiceLife);

            double greaseQuantity = ManufacturerSpecifiedGreaseQuantity(bearing.BearingWidth, bearing.BearingOuterDiameter, operatingWeeks);
            // Uses the adjusted life, not operating weeks, so this window ignores the working-days
            // setting.
            int greasingTime = ManufacturerSpecifiedGreasingTime(adjustedGreaseServiceLife, GetOpTimePerDay(operatingTimeHours));
            int lubricationInterval = AutomaticIntervalBetweenLubricationDays(operatingWeeks);
            double greaseAmountPerLubrication = GreaseAmountPerSingleLubrication(operatingWeeks, greaseQuantity, lubricationInterval);
            double lubricationTime = LubricationTimeSeconds(greaseAmountPerLubrication);
            double scheduledDays = ScheduledDaysOfOperation(cartridgeSize, greaseAmountPerLubrication, lubricationInterval);

            return new SaltCalculatorResponse
            {
                AdjustedGSL = (uint)adjustedGreaseServiceLife,
                GreaseServiceLife = (uint)greaseServiceLife,
                GreaseSchedule = new SALTGreaseSchedule
                {
                    AutomaticIntervalBetweenLubricationsDays = (uint)lubricationInterval,
                    GreaseAmountPerSingleLubricationHCML = (uint)greaseAmountPerLubrication,
                    LubricationTimeSeconds = (uint)lubricationTime,
                    ManufacturerSpecifiedGreaseAmount = (uint)greaseQuantity,
                    ManufacturerSpecifiedGreasingTimeWindowInHours = (uint)greasingTime,
                    OperatingTimeOfBearingInHoursPerDay = operatingTimeHours,
                    ScheduledDaysOfOperation = (uint)scheduledDays,
                    WorkingDaysTable = workingDaysPerWeek
                }
            };
        }

        /// <summary>
        /// dm is the mean of outer and inner diameter, and n is speed times dm times the type
        /// factor. Example: outer 100, inner 50, speed 1000 and a ball bearing give dm 75 and n
        /// 75000, and the formula evaluates at n/1000 = 75. A larger n makes coefX larger and the
        /// returned life shorter.
        /// </summary>
        private double GreaseServiceLife(SALTBearing bearing)
        {
            var coefZ = GetBearingTypeFactor(bearing.BearingType);
            var centerDiameter = (float)(bearing.BearingOuterDiameter + bearing.BearingInnerDiameter) / 2f;
            var n = (float)bearing.BearingNominalSpeed * centerDiameter * coefZ;
            var coefX = Math.Exp(-7.37063 * Math.Pow(n / 1000f, -0.733577));
            var result = 63342.19 - 64744.25 * coefX;

            return result;
        }

        /// <summary>
        /// Multiplies four reduction factors, each at most 1. A vertical shaft then halves the
        /// result and synthetic grease quadruples it. Example: life 10000 with Moderate dust (0.7),
        /// no shock (1), SmallerThan75 (0.7) and no high load (1) gives 4900; vertical gives 2450;
        /// synthetic gives 9800.
        /// </summary>
        private double AdjustedGreaseServiceLife(Models.Enums.Calculator.ShaftOrientation orientation,
            SALTGrease grease,
            double greaseServiceLife)
        {
            var coefFa = GetDustMoistureFactor(grease.ReductionFactorDustMoisture);
            var coefFb = GetShockVibrationFactor(grease.ReductionFactorShockLoadVibration);
            var coefFt = GetTemperatureFactor(grease.ReductionFactorTemperature);
            var coefFh = GetHighLoadFactor(grease.ReductionFactorHighLoad);

            var adjustedGsl = greaseServiceLife * coefFa * coefFb * coefFt * coefFh;

            if (orientation == Models.Enums.Calculator.ShaftOrientation.Vertical)
                adjustedGsl /= 2;

            if (grease.GreaseType == GreaseType.Synthetic)
                adjustedGsl *= 4;

            return adjustedGsl;
        }

        private double OperatingWeeks(OperatingTimePerDay hours, int opDays, double adjGsl)
        {
            // Adds one to the enum's integer value before using it as a day count.
            var coefB = opDays + 1;
            var coefC = GetOpTimePerDay(hours);
            // Example: adjusted life 2450, enum value 4 and 8 hours give 2450 / (5 * 8) = 61.25,
            // which the cap below reduces to 52.
            var tempOperatingWeeks = adjGsl / (coefB * coefC);

            if (tempOperatingWeeks > 52)
                tempOperatingWeeks = 52;

            return tempOperatingWeeks;
        }

        /// <summary>
        /// Below one week the factor is 0.0021. From one week on, 0.0005 times the log of the whole
        /// weeks is added; since ln 1 is 0, the two branches meet at one week. Example: diameter
        /// 100, width 20 and 52 weeks give a factor of about 0.004076, so about 8.152 * 104.3 =
        /// 850.
        /// </summary>
        private double ManufacturerSpecifiedGreaseQuantity(double bearingWidth, double bearingOutDiam, double opWeeks)
        {
            var wholeWeeks = Math.Truncate(opWeeks);
            double quantityFactor;

            if (opWeeks < 1)
                quantityFactor = 0.0021;
            else
                quantityFactor = 0.0005 * Math.Log(wholeWeeks) + 0.0021;

            var quantity = bearingOutDiam * bearingWidth * quantityFactor;

            return quantity * 1.043 * 100;
        }

        private int ManufacturerSpecifiedGreasingTime(double adjGsl, int operatingHoursOfBearingPerDay)
        {
            // Hours of adjusted life per operating day, clamped to 1..365 and then truncated.
            return (int)Math.Min(Math.Max(adjGsl / operatingHoursOfBearingPerDay, 1), 365);
        }

        private int AutomaticIntervalBetweenLubricationDays(double opWeeks)
        {
            // Lubricates daily when the adjusted life lasts under a week, otherwise every 7 days.
            return opWeeks < 1 ? 1 : 7;
        }

        private double GreaseAmountPerSingleLubrication(double opWeeks,
            double manSpecGreaseQtyHCM,
            int autoIntervalBetweenLubs)
        {
            // Spreads the total quantity over opWeeks * interval days. Example: 850 / (52 * 7) is
            // about 2.34 per shot. At or below one week the whole quantity is one shot.
            return opWeeks > 1 ? manSpecGreaseQtyHCM / (opWeeks * autoIntervalBetweenLubs) : manSpecGreaseQtyHCM;
        }

        private double LubricationTimeSeconds(double greaseAmountPerLubrication)
        {
            // Shot duration is linear in amount; 2.34 gives about 0.18, which truncates to 0 in
            // the response.
            return 0.075 * greaseAmountPerLubrication;
        }

        private double ScheduledDaysOfOperation(SALTCartridgeSize cartridgeSize,
            double greaseAmountPerSimgleLubrication,
            int automaticIntervalBetweenLubricationDays)
        {
            // Example: LC500 (50000) with 2.34 per shot every 7 days gives about 3053 days. An
            // unknown size returns 0 capacity and so 0 days.
            return GetCartridgeCapacityHcmlBy100(cartridgeSize) / (greaseAmountPerSimgleLubrication * automaticIntervalBetweenLubricationDays);
        }


        #region Factors

        /// <summary>
        /// Only Ball and Tapered have their own factors; every other bearing type uses 8, which
        /// raises n and shortens the computed life.
        /// </summary>
        private int GetBearingTypeFactor(BearingType bearingType)
        {
            int bearingTypeFactor;

            switch (bearingType)
            {
                case BearingType.Ball:
                    bearingTypeFactor = 1;
                    break;
                case BearingType.Tapered:
                    bearingTypeFactor = 4;
                    break;
                default:
                    bearingTypeFactor = 8;
                    break;
            }
            return bearingTypeFactor;
        }

        /// <summary>
        /// Any value other than None, Moderate or Strong takes the harshest factor, 0.1.
        /// </summary>
        private double GetDustMoistureFactor(ReductionFactorTypes reductionFactorType)
        {
            double reductionFactor;

            switch (reductionFactorType)
            {
                case ReductionFactorTypes.None:
                    reductionFactor = 1;
                    break;
                case ReductionFactorTypes.Moderate:
                    reductionFactor = 0.7d;
                    break;
                case ReductionFactorTypes.Strong:
                    reductionFactor = 0.4d;
                    break;
                default:
                    reductionFactor = 0.1;
                    break;
            }

            return reductionFactor;
        }

        private double GetShockVibrationFactor(ReductionFactorTypes reductionFactorType)
        {
            double reductionFactor;
            switch (reductionFactorType)
            {
                case ReductionFactorTypes.None:
                    reductionFactor = 1;
                    break;
                case ReductionFactorTypes.Moderate:
                    reductionFactor = 0.7;
                    break;
                case ReductionFactorTypes.Strong:
                    reductionFactor = 0.4;
                    break;
                default:
                    reductionFactor = 0.1;
                    break;

            }

            return reductionFactor;
        }

        /// <summary>
        /// Below 75 the factor is already 0.7, not 1, so temperature always reduces the life.
        /// </summary>
        private double GetTemperatureFactor(ReductionFactorTemperature reductionFactorTemperature)
        {
            double reductionFactor;

            switch (reductionFactorTemperature)
            {
                case ReductionFactorTemperature.SmallerThan75:
                    reductionFactor = 0.7;
                    break;
                case ReductionFactorTemperature.Between75And85:
                    reductionFactor = 0.4;
                    break;
                default:
                    reductionFactor = 0.1;
                    break;
            }

            return reductionFactor;
        }

        private double GetHighLoadFactor(ReductionFactorPercentage reductionFactorPercentage)
        {
            double reductionFactor;

            switch (reductionFactorPercentage)
            {
                case ReductionFactorPercentage.SmallerThan10:
                    reductionFactor = 1;
                    break;
                case ReductionFactorPercentage.Between10And15:
                    reductionFactor = 0.7;
                    break;
                case ReductionFactorPercentage.Between15And25:
                    reductionFactor = 0.4;
                    break;
                default:
                    reductionFactor = 0.1;
                    break;
            }

            return reductionFactor;
        }

        /// <summary>
        /// Any value other than Hours8, Hours12 or Hours16, including unknown ones, counts as 24
        /// hours.
        /// </summary>
        private int GetOpTimePerDay(OperatingTimePerDay operatingTimePerDay)
        {
            int timePerDay;

            switch (operatingTimePerDay)
            {
                case OperatingTimePerDay.Hours8:
                    timePerDay = 8;
                    break;
                case OperatingTimePerDay.Hours12:
                    timePerDay = 12;
                    break;
                case OperatingTimePerDay.Hours16:
                    timePerDay = 16;
                    break;
                default:
                    timePerDay = 24;
                    break;
            }

            return timePerDay;
        }

        /// <summary>
        /// Protected, so a derived class can call it. Unlisted sizes return 0, which makes
        /// ScheduledDaysOfOperation 0.
        /// </summary>
        protected int GetCartridgeCapacityHcmlBy100(SALTCartridgeSize cartridgeSize)
        {
            int capacity;

            switch (cartridgeSize)
            {
                case SALTCartridgeSize.LC500:
                    capacity = 50000;
                    break;
                case SALTCartridgeSize.LC750:
                    capacity = 75000;
                    break;
                case SALTCartridgeSize.LC1000:
                    capacity = 100000;
                    break;
                case SALTCartridgeSize.LC1500:
                    capacity = 150000;
                    break;
                case SALTCartridgeSize.LC2000:
                    capacity = 200000;
                    break;
                case SALTCartridgeSize.LC60:
                    capacity = 6000;
                    break;
                case SALTCartridgeSize.LC120:
                    capacity = 12000;
                    break;
                case SALTCartridgeSize.LC250:
                    capacity = 25000;
                    break;
                default:
                    capacity = 0;
                    break;
            }

            return capacity;
        }

        #endregion

    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.SmartSensor.Common.Utils.Basic;
using DRAVEVIO.SmartSensor.Logic.Model;

namespace DRAVEVIO.SmartSensor.Logic.Utils
{
    /// <summary>
    /// Splits, validates and rebuilds bearing designations made of type, dimension, optional
    /// diameter and size, e.g. "NU2205" or "6205".
    /// </summary>
    public static class BearingDesignationUtils
    {
        #region Constants
        public const string DefaultDiameter = "-"; // must be single character string since digits '0-9' are also allowed

        public static readonly ICollection<string> BearingTypeValues = new string[]
        {
            "6",
            "7",
            "N",
            "NU"
        };

        public static readonly ICollection<string> BearingDimensionValues = new string[]
        {
            "2",
            "3"
        };

        public static readonly ICollection<string> BearingDiameterValues = new string[]
        {
            DefaultDiameter,
            "7",
            "8",
            "9",
            "0",
            "1",
            "2",
            "3",
            "4"
        };
        #endregion Constants


        public static bool IsBearingTypeValid(string bearingType)
        {
            // Only the type is upper-cased before lookup, so "nu" is accepted; dimension and
            // diameter must match exactly.
            return bearingType != null && BearingTypeValues.Contains(bearingType.ToUpper());
        }

        public static bool IsBearingDimensionValid(string dimension)
        {
            return dimension != null && BearingDimensionValues.Contains(dimension);
        }

        public static bool IsBearingDiameterValid(string diameter)
        {
            return diameter != null && BearingDiameterValues.Contains(diameter);
        }

        public static bool IsBearingSizeValid(string size)
        {
            return size != null &&
                size.Length >= 2 &&         // Sizes should start with at least two digits, e.g. "08" -> 2 chars !
                ParseUtils.TryParseInt(
                    size.Substring(0, 2), // only the first 2 digits are significant: the rest do not change inner ring diameter
                    out _,
                    NumberStyles.Any);
        }

        #region Designation validation and parsing

        /// <summary>
        /// Checks whether the bearing designation fields have valid values, including combinations that may occur in practice. 
        /// This also affects the inner ring size.
        /// </summary>
        /// <param name="bearingDesignation">The bearing designation structure to validate. Can be <c>null</c>.</param>
        /// <returns>
        ///   <c>true</c> if the specified bearing designation is valid; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsBearingDesignationValid(BearingDesignationModel bearingDesignation)
        {
            return bearingDesignation != null &&
                    
                // check individual fields                  
                IsBearingTypeValid(bearingDesignation.BearingType) &&
                IsBearingDimensionValid(bearingDesignation.Dimension) &&
                IsBearingDiameterValid(bearingDesignation.Diameter) &&
                IsBearingSizeValid(bearingDesignation.Size);
        }

        /// <summary>
        /// Checks whether the bearing designation string is valid. 
        /// When <c>true</c>, it can be converted to a <c>BearingDesignationModel</c> instance.
        /// The bearing designation value may not have all field values initialized.
        /// </summary>
        /// <param name="bearingValue">The bearing designation value to validate. Can be <c>null</c>.</param>
        /// <returns>
        ///   <c>true</c> if the specified bearing designation is valid; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsBearingValueValid(string bearingValue)
        {
            // Validity means the full parse succeeds, so any rule added to ParseBearingValue
            // changes this result too.
            return ParseBearingValue(bearingValue) != null;
        }

        public static BearingDesignationModel ParseBearingValue(string bearingDesignationValue)
        {
            // Spaces do not affect the parts: trim and remove spaces in the middle
            if (String.IsNullOrWhiteSpace(bearingDesignationValue))
                return null;

            string nospaceValue = bearingDesignationValue.Replace(" ", String.Empty);            
            // The first digit separates a letter type ("N", "NU") from the rest; when it is at
            // index 0, the type is the single digit "6" or "7".
            int digitIndex = nospaceValue.IndexOfAny("0123456789".ToCharArray());
            if (digitIndex < 0)
                return null;

            // Get string up until the type
            string type = digitIndex == 0 ?
                nospaceValue[0].ToString() :
                nospaceValue.Substring(0, digitIndex).ToUpper();  // allow lower case

            if (!IsBearingTypeValid(type))
                return null;

            // Get dimension
            int dimensionIndex = digitIndex == 0 ? 1 : digitIndex;
            // The dimension is the character right after the type: index 1 for "6205", index 2 for
            // "NU205".
            string dimension = dimensionIndex < nospaceValue.Length ?
                nospaceValue[dimensionIndex].ToString() :
                null;

            if (!IsBearingDimensionValid(dimension))
                return null;

            // Get diameter if present
            bool diameterIsPresent = (nospaceValue.Length > dimensionIndex + 3 &&       // Note: assumes size always 2-digit!
                nospaceValue[dimensionIndex + 3] >= '0' &&
                nospaceValue[dimensionIndex + 3] <= '9');

            int sizeIndex;
            string diameter = DefaultDiameter;  // default
            // A diameter is read only when a digit sits three places after the dimension, so two
            // size digits still follow it. For "NU2205", index 5 is '5', giving diameter "2" and
            // size "05". "6205" is too short, so the diameter stays "-" and the size is "05".
            if (diameterIsPresent)
            {
                int diameterIndex = dimensionIndex + 1;
                diameter = nospaceValue[diameterIndex].ToString();

                if (!IsBearingDiameterValid(diameter))
                    return null;

                sizeIndex = diameterIndex + 1;
            }
            else
            {
                sizeIndex = dimensionIndex + 1; // assume diameter "-"
            }

            // At least one character must remain for the size, and IsBearingSizeValid then
            // requires two leading digits.
            if (nospaceValue.Length <= sizeIndex)
                return null;

            // The size keeps everything after its two digits, so "6205-2RS" yields size "05-2RS".
            string size = nospaceValue.Substring(sizeIndex);

            if (!IsBearingSizeValid(size))
                return null;

            return new BearingDesignationModel
            {
                BearingType = type,
                Dimension = dimension,
                Diameter = diameter,
                Size = size
            };
        }

        public static string GetBearingValue(BearingDesignationModel bearingDesignation)
        {
            // Procedure:
            // 1. If bearingDesignation is null, return null
            // 2. Otherwise concatenate fields into a string, leaving out diameter when it has the dummy value (-)

            if (bearingDesignation == null)
                return null;

            // DefaultDiameter is left out so the string round-trips: "6205" parses with diameter
            // "-" and rebuilds as "6205". The null interpolates as empty.
            string diameter = (bearingDesignation.Diameter == DefaultDiameter) ? null : bearingDesignation.Diameter;
            return $"{bearingDesignation.BearingType}{bearingDesignation.Dimension}{diameter}{bearingDesignation.Size}";
        }
        #endregion

        public static string FindBearingValue(IEnumerable<string> allowedValues, string bearingValue)
        {
            if (allowedValues == null || !allowedValues.Any() || bearingValue == null)
                return null;

            // An exact match is tried first, ignoring spaces and case, and the allowed entry is
            // returned in its own spelling.
            string value = allowedValues.FirstOrDefault(p =>
            {
                var _value = p.Replace(" ", string.Empty).ToUpperInvariant();
                var _bearingValue = bearingValue.Replace(" ", string.Empty)?.ToUpperInvariant();
                return _value == _bearingValue;
            });

            if (value != null)
                return value;

            // try filter values above by a substring of it
            var filtered = allowedValues.Where(p =>
            {
                var _value = p.Replace(" ", string.Empty).ToUpperInvariant();
                var _bearingValue = bearingValue.Replace(" ", string.Empty)?.ToUpperInvariant();
                // A prefix match is accepted only when it is unique, so "620" against "6205" and
                // "6206" matches both and returns null.
                return _value.StartsWith(_bearingValue);
            });

            if (filtered.Count() == 1)
                return filtered.First();

            return null;
        }
    }
}

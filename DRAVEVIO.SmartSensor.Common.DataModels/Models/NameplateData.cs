/*
 * A list of asset properties that copies its items when built from another collection. MergeWith
 * fills gaps from a reference nameplate. The collection constructor needs a non-null source,
 * because a null one reaches the List constructor as null.
 */
using DRAVEVIO.SmartSensor.Common.DataModels.Responses;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class NameplateData : List<AssetPropertyResponse>
    {
        public NameplateData()
        {
        }

        public NameplateData(IEnumerable<AssetPropertyResponse> collection)
            : base(Clone(collection))
        {
        }

        public void MergeWith(NameplateData nameplate)
        {
            foreach (var item in this)
            {
                // Matching is by AssetPropertyType, and only the first reference entry of that
                // type counts. A null nameplate leaves the list untouched.
                var refItem = nameplate?.FirstOrDefault(p => p.AssetPropertyType == item.AssetPropertyType);

                if (refItem != null)
                {
                    // An existing value wins over the reference, but precision is always taken
                    // from the reference. Example: own type A with value "" and reference type A
                    // with value "11" gives A with "11" and the reference precision.
                    if (string.IsNullOrEmpty(item.AssetPropertyValue))
                    {
                        item.AssetPropertyValue = refItem.AssetPropertyValue;
                    }
                    item.AssetPropertyPrecision = refItem.AssetPropertyPrecision;
                }
            }

            // Reference entries whose type is missing here are appended as clones. A reference
            // holding types A and B, merged into a list holding only A, adds a copy of B.
            var notExistingInValues = nameplate?
                .Where(p => !this.Any(p2 => p2.AssetPropertyType == p.AssetPropertyType))
                .Select(p => p?.Clone());
            if (notExistingInValues != null)
            {
                AddRange(notExistingInValues);
            }
        }

        public object SensorData { get; set; }
        public string OwnerSensorId { get; set; }        

        private static IEnumerable<AssetPropertyResponse> Clone(IEnumerable<AssetPropertyResponse> collection)
        {
            return collection?.Select(p => p?.Clone());
        }
    }
}

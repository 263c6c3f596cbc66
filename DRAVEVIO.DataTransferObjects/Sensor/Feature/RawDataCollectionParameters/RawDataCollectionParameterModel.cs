/*
 * Maps each RawDataRequestType to its own parameter set and lists the RawDataProcessingType values
 * wanted as results; dictionary keys allow one set per request type.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.RawDataCollectionParameters
{
    public class RawDataCollectionParameterModel
    {
        public IDictionary<RawDataRequestType, RawDataParameterModel> Requests { get; set; }
        public IList<RawDataProcessingType> Results { get; set; }
    }
}

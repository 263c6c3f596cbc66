/*
 * Maps each RawDataParameterType to one float value; a key can appear only once in the dictionary.
 */
using DRAVEVIO.DataTransferObjects.Enumerations;
using System.Collections.Generic;

namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.RawDataCollectionParameters
{
    public class RawDataParameterModel
    {
        public Dictionary<RawDataParameterType, float> Parameters { get; set; }
    }
}

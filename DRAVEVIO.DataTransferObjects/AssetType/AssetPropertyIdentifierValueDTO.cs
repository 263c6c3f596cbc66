/*
 * Carries an optional integer id paired with a string value, on top of BaseDTO.
 */
using DRAVEVIO.DataTransferObjects;
using System;

namespace DRAVEVIO.DataTransferObjects.AssetType
{
    public class AssetPropertyIdentifierValueDTO : BaseDTO
    {
        public Nullable<int> id { get; set; }

        public string value { get; set; }
    }
}

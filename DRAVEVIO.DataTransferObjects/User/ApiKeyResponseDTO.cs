/*
 * Shows an API key's name, ID, creation time and nullable deletion time, without the key value.
 */
using DRAVEVIO.DataTransferObjects.PropertySet;
using System;

namespace DRAVEVIO.DataTransferObjects.User
{
    public class ApiKeyResponseDTO : ApiKeyBaseDTO
    {
        public int id { get; set; }
        public DateTime createdOn { get; set; }
        public DateTime? deletedOn { get; set; }
    }
}

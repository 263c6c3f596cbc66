/*
 * Describes one change to an entity: the method, the entity type and id, and a free-form
 * parameter, with value equality over all five members. Equals and GetHashCode use the same
 * members, so equal entries hash alike and a hash-based collection treats them as one.
 */
using DRAVEVIO;
using DRAVEVIO.SmartSensor.Common;
using DRAVEVIO.SmartSensor;
using DRAVEVIO.SmartSensor.Common.DataModels.Enums;
using DRAVEVIO.SmartSensor.Common.DataModels.Responses.Auth;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.SmartSensor.Common.DataModels.Models
{
    public class ChangeLog
    {
        public int? Id { get; set; }
        public ChangeMethod Method { get; set; }
        public EntityType Type { get; set; }
        public string EntityId { get; set; }
        public object Parameter { get; set; }

        public override bool Equals(object obj)
        {
            var objAs = obj as ChangeLog;
            if (objAs == null) return false;

            return
                objAs != null
                && Id == objAs.Id
                && Method == objAs.Method
                && Type == objAs.Type
                && EntityId == objAs.EntityId
                && Equals(Parameter, objAs.Parameter);
        }

        public override int GetHashCode()
        {
            var hashCode = -1738802917;
            // A null Id hashes to 0, and the EqualityComparer calls below also give 0 for a null
            // string or parameter.
            hashCode = hashCode * -1521134295 + Id.GetHashCode();
            hashCode = hashCode * -1521134295 + Method.GetHashCode();
            hashCode = hashCode * -1521134295 + Type.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(EntityId);
            // Parameter is compared and hashed through its own Equals and GetHashCode. Two
            // distinct payload objects match only if their type defines value equality.
            hashCode = hashCode * -1521134295 + EqualityComparer<object>.Default.GetHashCode(Parameter);
            return hashCode;
        }
    }
}

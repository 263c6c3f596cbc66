/*
 * Converts change log entries to and from their stored form. Identifying fields are copied
 * directly, and the untyped Parameter is stored as JSON together with its JSON-serialized runtime
 * type. On read, the type is deserialized first and used as the target for the parameter.
 */
using System;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Mapping.Extensions;
using DRAVEVIO.SmartSensor.Logic.LocalDb.Models;
using AutoMapper;
using Newtonsoft.Json;

namespace DRAVEVIO.SmartSensor.Logic.LocalDb.Repositories
{
    class ChangeLogConverter : ITypeConverter<ChangeLog, ChangeLogDb>, ITypeConverter<ChangeLogDb, ChangeLog>
    {
        public ChangeLogDb Convert(ChangeLog source, ChangeLogDb destination, ResolutionContext context)
        {
            var dbChangeLog = new ChangeLogDb()
            {
                Id = source.Id,
                EntityId = source.EntityId,
                Method = source.Method,
                Type = source.Type,
            };

            // A null parameter leaves both ParameterType and Parameter null.
            if (source.Parameter != null)
            {
                dbChangeLog.ParameterType = JsonConvert.SerializeObject(source.Parameter.GetType());
                dbChangeLog.Parameter = JsonConvert.SerializeObject(source.Parameter);
            }

            return dbChangeLog;
        }

        public ChangeLog Convert(ChangeLogDb source, ChangeLog destination, ResolutionContext context)
        {
            var changeLog = new ChangeLog()
            {
                Id = source.Id,
                EntityId = source.EntityId,
                Method = source.Method,
                Type = source.Type
            };

            // There is no null check here, so an entry stored without a parameter passes null to
            // DeserializeObject. That throws and is caught, just like any other failure, and the
            // entry is returned with Parameter left null.
            try
            {
                var type = JsonConvert.DeserializeObject<Type>(source.ParameterType);
                changeLog.Parameter = JsonConvert.DeserializeObject(source.Parameter, type);
            }
            catch (Exception)
            {
            }

            return changeLog;
        }
    }
}

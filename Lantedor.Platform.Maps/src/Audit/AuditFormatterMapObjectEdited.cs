/*
 * Detects and describes edits made to a single map object. GetAuditData rebuilds the old and new
 * map objects from their stored tuples and hands them to GenerateAudits. GenerateAudits yields a
 * general edit record when the objects differ, plus specific records for changed camera motion and
 * recording flags and for changed state colors of polygons linked to doors or areas. Each record
 * carries the serialized safe name of the linked entity in ValueEx. Translate chooses a message by
 * the record's property id, using the same GUID literals as GenerateAudits and the loader.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Lantedor.Platform.Audit;
using Lantedor.Platform.Common;
using Lantedor.Platform.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Serialization;
using Lantedor.Platform.Interfaces.Maps;
using Lantedor.Platform.Maps.Helpers;
using Lantedor.Platform.Maps.MapObjects;
using Lantedor.Platform.Maps.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using IMapObject = Lantedor.Platform.Interfaces.Maps.IMapObject;

namespace Lantedor.Platform.Maps.Audit
{
    /// <summary>
    /// Format map object edited audits.
    /// </summary>
    public class AuditFormatterMapObjectEdited : AuditFormatter
    {
        /// <inheritdoc />
        public override IEnumerable<AuditData> GetAuditData(AuditDataStorage auditDataStorage, AuditAttribute auditAttribute)
        {
            // Item1 is the linked entity, Item2 selects the map object type through
            // MapObjectFactory, and Item3 is the object's serialized content. A value of any other
            // type becomes null, and then no record is yielded.
            Tuple<Guid, Guid, string> oldMo = auditDataStorage.OldValue as Tuple<Guid, Guid, string>;
            Tuple<Guid, Guid, string> newMo = auditDataStorage.NewValue as Tuple<Guid, Guid, string>;

            if (oldMo != null && newMo != null)
            {
                var oldMapObject = MapObjectFactory.CreateMapObject(oldMo.Item2);
                var newMapObject = MapObjectFactory.CreateMapObject(newMo.Item2);

                oldMapObject.Link = oldMo.Item1;
                newMapObject.Link = newMo.Item1;

                oldMapObject.Deserialize(Guid.NewGuid(), oldMo.Item3);
                newMapObject.Deserialize(Guid.NewGuid(), newMo.Item3);

                foreach (var storage in GenerateAudits(auditDataStorage, auditAttribute, oldMapObject, newMapObject))
                {
                    yield return storage;
                }
            }
        }

        /// <inheritdoc/>
        public override AuditDataDisplay Translate(AuditData auditData, AuditAttribute auditAttribute, CultureInfo culture = null)
        {
            // Stays empty when the property id matches none of the cases below, which gives an
            // empty message.
            string translated = string.Empty;

            string objectName = string.Empty;
            objectName = GetNames(auditData, culture).TargetEntity.Name;

            if (auditAttribute.PropertyId == new Guid("0CE04725-3CCA-49B1-AC12-D3F9FE4260FC"))
            {
                // NewValue holds the bool.ToString() output ("True" or "False") written by
                // GenerateAudits, which bool.Parse accepts. Resources 1458 and 1459 supply the two
                // state words.
                string text = (bool.Parse(auditData.NewValue)) ? TLanguage.GetString(1458, culture) : TLanguage.GetString(1459, culture);
                translated = string.Format(TLanguage.GetString(13145, culture), objectName, text);
            }

            if(auditAttribute.PropertyId == new Guid("F4EC70CA-EB69-429C-85E0-944D22498668"))
            {
                string text = (bool.Parse(auditData.NewValue)) ? TLanguage.GetString(3249, culture) : TLanguage.GetString(3250, culture);
                translated = string.Format(TLanguage.GetString(13145, culture), objectName, text);
            }

            // The two state-color properties, one for doors and one for areas, share the same
            // message.
            if (auditAttribute.PropertyId == new Guid("ACC6522E-63D2-4613-A763-CF0A1FB69FCC") || auditAttribute.PropertyId == new Guid("B907DC6B-6A73-4939-B6A7-73AD60502B7A"))
            {
                translated = string.Format(TLanguage.GetString(13153, culture), objectName);
            }

            if (auditAttribute.PropertyId == new Guid("4DDC8E4D-C063-42EE-A5F4-B254B9C4D3DF"))
            {
                // When the resolved name equals the text of resource 570, the message without a
                // name (resource 13565) is used instead.
                if (!objectName.Equals(TLanguage.GetString(570, culture)))
                {
                    translated = string.Format(TLanguage.GetString(13169, culture), objectName);
                }
                else
                {
                    translated = TLanguage.GetString(13565, culture);
                }
            }

            return new AuditDataDisplay(auditData.EntityId, auditAttribute.PropertyId)
            {
                Message = translated
            };
        }

        /// <summary>
        /// Records are yielded independently, so one edit can produce the general record and one or
        /// more specific ones.
        /// </summary>
        IEnumerable<AuditData> GenerateAudits(AuditDataStorage storage, AuditAttribute auditAttribute, IMapObject oldMO, IMapObject newMO)
        {
            // Equality is decided by the map object's own Equals. ValueEx names the linked entity,
            // or Guid.Empty when the new object has no link.
            if (oldMO != null && newMO != null && !oldMO.Equals(newMO))
            {
                yield return new AuditData(storage.EntityId, new Guid("4DDC8E4D-C063-42EE-A5F4-B254B9C4D3DF"))
                {
                    ValueEx = CreateSafeEntityName(newMO.Link ?? Guid.Empty).Serialize()
                };
            }

            if ((oldMO is MOCamera))
            {
                var oldCam = (MOCamera)oldMO;
                var newCam = (MOCamera)newMO;

                // Each flag produces its own record only when it changed; the old and new values
                // are kept as strings for Translate.
                if (oldCam.ShowMotion != newCam.ShowMotion)
                    yield return new AuditData(storage.EntityId, new Guid("0CE04725-3CCA-49B1-AC12-D3F9FE4260FC"))
                    {
                        OldValue = oldCam.ShowMotion.ToString(),
                        NewValue = newCam.ShowMotion.ToString(),
                        ValueEx = CreateSafeEntityName(newCam.Link ?? Guid.Empty).Serialize()
                    };

                if (oldCam.ShowRecording != newCam.ShowRecording)
                    yield return new AuditData(storage.EntityId, new Guid("F4EC70CA-EB69-429C-85E0-944D22498668"))
                    {
                        OldValue = oldCam.ShowRecording.ToString(),
                        NewValue = newCam.ShowRecording.ToString(),
                        ValueEx = CreateSafeEntityName(newCam.Link ?? Guid.Empty).Serialize()
                    };
            }

            if (oldMO is MOPolygon oldMoPolygon)
            {
                EntityType entityType = EntityType.Unknown;
                var entityGuid = oldMoPolygon.Link ?? Guid.Empty;
                // Without a link, or when the entity cannot be found, the type stays Unknown and
                // no color audit is made.
                if (entityGuid != Guid.Empty)
                {
                    var entity = GetEntity(entityGuid);
                    if (entity != null)
                    {
                        entityType = entity.Type;
                    }
                }

                if (entityType == EntityType.Door || entityType == EntityType.Area)
                {
                    MOPolygon newMoPolygon = newMO as MOPolygon;

                    string stateColors = string.Empty;

                    // Each new state color is matched to the old entry with the same State. A
                    // state is skipped when such an entry exists with an equal color; otherwise
                    // its name is appended with a ';' separator.
                    foreach (IStateColor stateColorNew in newMoPolygon.StateColors)
                    {
                        Nullable<System.Windows.Media.Color> oldStateColor = null;

                        foreach (IStateColor stateColorOld in oldMoPolygon.StateColors)
                        {
                            if (stateColorNew.State == stateColorOld.State)
                            {
                                oldStateColor = stateColorOld.Color;
                                break;
                            }
                        }

                        if (oldStateColor != null || stateColorNew.Color.Equals(ShapeDefaultStyle.DefaultFill.Color))
                        {
                            if (stateColorNew.Color.Equals(oldStateColor))
                            {
                                continue;
                            }
                        }

                        stateColors += stateColorNew.State.ToString() + ";";
                    }

                    // The trailing ';' is removed, so changed states A and B give NewValue "A;B".
                    // The property id tells doors and areas apart.
                    if (!string.IsNullOrEmpty(stateColors))
                    {
                        string propId = entityType == EntityType.Door ? "ACC6522E-63D2-4613-A763-CF0A1FB69FCC" : "B907DC6B-6A73-4939-B6A7-73AD60502B7A";
                        yield return new AuditData(storage.EntityId, new Guid(propId))
                        {
                            NewValue = stateColors.Remove(stateColors.Length - 1, 1),
                            ValueEx = CreateSafeEntityName(newMO.Link ?? Guid.Empty).Serialize()
                        };
                    }
                }
            }
        }
    }
}

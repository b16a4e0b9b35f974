/*
 * Builds a text of boolean expressions for one access control unit. For each exit lock, the
 * expression combines the door sensors of the other perimeter doors in the same secured area with
 * the area's lockdown and override inputs. Compute first gathers the unit's areas whose
 * secured-area behavior is active and whose perimeter doors all have a sensor on this unit. It
 * then walks those areas to write one "O(...)=expression" line per lock, and a "SET ... FALSE"
 * line for every other exit lock output in the descriptor. The private SasArea, SasDoor, SasOutput
 * and SasInput types hold the gathered devices between the two steps, and ToString returns the
 * result, which stays empty until a Compute call completes.
 */
using System;
using Lantedor.Sentinel.Common.XmlBusinessObjects.Behavior;
using System.Collections.Generic;
using System.Text;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Extension.DeviceExtension.Descriptors;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api
{
    /// <summary>
    /// This class generates a complete config data file for securing perimeter doors.
    /// This contents of the file will be empty if the unit is not part of a Secured Area SAS.
    /// </summary>
    public class SasManager
    {
        #region private
        /// <summary>
        /// The unit whose areas are scanned; a device counts only when its PhysicalParent equals
        /// this unit's EntityGuid.
        /// </summary>
        private IBOAccessControlUnit m_boUnit;
        private Descriptor m_descriptor;
        /// <summary>
        /// Used to look up areas, doors, access points and devices by Guid.
        /// </summary>
        private IDatastoreProxy m_dsProxy;

        /// <summary>
        /// Assigned only as the last step of BuildContentString, so ToString gives an empty string
        /// before Compute, when the descriptor is null, or when an exception stops the first build.
        /// </summary>
        private string m_contents = string.Empty;
        /// <summary>
        /// Areas kept by BuildAreaList, each with at least one door; read by BuildContentString.
        /// </summary>
        private List<SasArea> m_sasAreas = new List<SasArea>();
        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SasManager" /> class.
        /// </summary>
        /// <param name="dsProxy">The ds proxy.</param>
        /// <param name="boUnit">The bo unit.</param>
        /// <param name="descriptor">The descriptor.</param>
        public SasManager(IDatastoreProxy dsProxy, IBOAccessControlUnit boUnit, Descriptor descriptor)
        {
            m_dsProxy   = dsProxy;
            m_boUnit    = boUnit;
            m_descriptor = descriptor;
        }
        #endregion

        #region public methods

        /// <summary>
        /// Computes the SAS content and outputs it as a string.
        /// </summary>
        public void Compute()
        {
            // Without a descriptor there is no output list for the SET lines, so nothing is built
            // and the contents stay as they are.
            if (m_descriptor == null)
            {
                return;
            }
                
            // Any exception from either step is swallowed, leaving m_contents as it was before
            // this call.
            try
            {
                // The area list must be filled before the content string is built from it.
                BuildAreaList();
                BuildContentString();
            }
            catch (Exception)
            {
            }            
        }

        /// <summary>
        /// Returns the content as a string.
        /// </summary>
        /// <returns>The string representation of the SAS content.  If the content is empty, this will be String.Empty</returns>
        public override string ToString()
        {
            return m_contents;
        }
        #endregion

        #region private methods

        /// <summary>
        /// CreateSasArea returns an empty area when the area entity is absent or its behavior
        /// inactive, and null when a perimeter door has no sensor on this unit; both cases are
        /// dropped here by the null and door count test.
        /// </summary>
        private void BuildAreaList()
        {
            foreach (Guid guidArea in m_boUnit.Areas)
            {
                SasArea area = CreateSasArea(guidArea);
                if (area != null && area.SasDoors.Count > 0)
                {
                    m_sasAreas.Add(area);
                }
            }
        }

        private void BuildContentString()
        {
            Dictionary<string, string> outputs = new Dictionary<string, string>();

            StringBuilder sb = new StringBuilder();
            foreach (SasArea area in m_sasAreas)
            {
                // Index i picks the door whose lock is driven; index j below walks every other
                // door of the same area.
                for (int i = 0; i < area.SasDoors.Count; i++)
                {
                    // A door without an exit lock drives nothing itself, but its sensors still
                    // feed the other doors' expressions.
                    if (area.SasDoors[i].DoorLock != null)
                    {
                        StringBuilder sbInput    = new StringBuilder();    
                        string        strOutput  = area.SasDoors[i].DoorLock.ToString();
                        // Stays true while no sensor of another door has been appended; it decides
                        // whether the override and the lockdown are combined with a sensor group.
                        bool          bAddOrSign = true;

                        // Door is free when other doors sensors are used (cannot be used and free at the same time)
                        for (int j = 0; j < area.SasDoors.Count; j++)
                        {
                            if (i != j)
                            {
                                // Sensors are joined with |, so the expression is true while any
                                // other door's sensor is. Example: other doors with I(1,2) and
                                // I(1,3) give I(1,2)|I(1,3)|, trimmed below to I(1,2)|I(1,3).
                                foreach (SasInput sasInput in area.SasDoors[j].DoorSensors)
                                {
                                    sbInput.Append(sasInput.ToString());
                                    sbInput.Append("|");
                                    bAddOrSign = false;
                                }
                            }
                        }
                        // Remove last |
                        if (sbInput.Length > 0)
                            sbInput.Remove(sbInput.Length - 1, 1);

                        // With lockdown priority, the override is applied to the sensor group
                        // first and the lockdown is OR-ed on last, so an active lockdown makes the
                        // whole expression true regardless of the override. Example: sensors
                        // I(1,2)|I(1,3), override I(2,0), lockdown I(2,1) give
                        // ((I(1,2)|I(1,3))&!I(2,0))|I(2,1).
                        if (area.IsLockDownPriority)
                        {
                            // If a sensor from another door was present. This forces the door open when the lock out is removed.
                            if (!bAddOrSign)
                            {
                                if (area.InputOverride.HasValue)
                                {
                                    sbInput.Insert(0, '(');
                                    sbInput.Append(")&!");
                                    sbInput.Append(area.InputOverride.Value.ToString());    // No need for parenthesis here because override preceded by !
                                }
                            }

                            // When no other sensor exists, the expression is the lockdown input
                            // alone.
                            if (area.InputLockDown.HasValue)
                            {
                                if (sbInput.Length > 0)
                                {
                                    // Insert parenthesis in front
                                    sbInput.Insert(0, '(');
                                    sbInput.Append(")|");
                                }
                                sbInput.Append(area.InputLockDown.Value.ToString());
                            }
                        }
                        else
                        {
                            // Without priority the order is reversed: the lockdown is OR-ed with
                            // the sensors first and the override is AND-NOT-ed around the whole,
                            // so an active override makes the expression false even during
                            // lockdown. Example: sensor I(1,2), lockdown I(2,1), override I(2,0)
                            // give ((I(1,2))|I(2,1))&!I(2,0).
                            if (area.InputLockDown.HasValue)
                            {
                                if (!bAddOrSign)
                                {
                                    // Insert parenthesis in front
                                    sbInput.Insert(0, '(');
                                    sbInput.Append(")|");
                                }
                                sbInput.Append(area.InputLockDown.Value.ToString());
                            }

                            if (area.InputOverride.HasValue)
                            {
                                // The override is only applied to a non-empty expression; with
                                // neither sensors nor lockdown it is left out and no line is
                                // written for this lock.
                                if (sbInput.Length > 0)
                                {
                                    // Insert parenthesis in front
                                    sbInput.Insert(0, '(');
                                    sbInput.Append(")&!");
                                    sbInput.Append(area.InputOverride.Value.ToString());    // No need for parenthesis here because override preceded by !
                                }
                            }
                        }

                        // An empty expression writes no line, so this lock may instead get a SET
                        // FALSE line below if the descriptor lists it.
                        if (sbInput.Length > 0)
                        {
                            // The same lock string can come from another door or another area; the
                            // expressions are then OR-ed, so A followed by B gives (A)|(B).
                            if (outputs.ContainsKey(strOutput))
                            {
                                outputs[strOutput] = string.Format("({0})|({1})", outputs[strOutput], sbInput.ToString());
                            }
                            else
                            {
                                outputs.Add(strOutput, sbInput.ToString());
                            }
                        }

                    }
                }
            }

            // Make sure that exit locks must be disabled even when not in SAS.
            foreach(OutputDescriptor oDesc in m_descriptor.Outputs)
            {
                // Only outputs whose disable code is not -1 are treated as exit locks, the same
                // test CreateSasDoor uses, so the strings built here match the keys built there.
                int iDisableCode = DeviceIdTranslation.ConvertOutputToDisableCode(oDesc.Board, oDesc.FunctionCode);
                if (iDisableCode != -1)
                {
                    SasOutput sOutput = new SasOutput(oDesc.InterfaceID, iDisableCode);
                    // Locks that received an expression are skipped, so each exit lock gets either
                    // a SET FALSE line or an expression line.
                    if (!outputs.ContainsKey(sOutput.ToString()))
                    {
                        // All SET lines are appended before any expression line.
                        sb.AppendFormat("SET {0} FALSE\n", sOutput.ToString());
                    }            
                }
            }

            // Put outputs into boolean expression string
            foreach (KeyValuePair<string, string> kvp in outputs)
            {
                // Each line has the form O(interface,code)=expression, ending with a newline.
                sb.Append(string.Format("{0}={1}\n", kvp.Key, kvp.Value));
            }
            

            m_contents = sb.ToString();
        }

        #endregion

        #region private helper methods
        /// <summary>
        /// Returns an empty area, later dropped by BuildAreaList, when the area entity is absent or
        /// its secured-area behavior is absent or inactive, and null as soon as one perimeter door
        /// has no sensor on this unit.
        /// </summary>
        private SasArea CreateSasArea(Guid guidArea)
        {
            SasArea area = new SasArea();

            IBOArea boArea = m_dsProxy.EntityManager.GetEntity<IBOArea>(guidArea);
            if (boArea != null)
            {
                IBehavior behavior = boArea.GetBehavior(BehaviorType.SecuredAreaSystem);
                if (behavior != null && behavior.Active)
                {
                    XmlSas behOverride;
                    try
                    {
                        // XML that fails to parse falls back to a default XmlSas rather than
                        // dropping the area.
                        behOverride = XmlSas.Deserialize(behavior.XmlData);
                    }
                    catch
                    {
                        behOverride = new XmlSas();
                    }

                    // Either input stays null unless its device sits on this unit and has a valid
                    // input ID; a null input is left out of the expressions.
                    area.InputOverride = CreateSasInput(behOverride.GuidOverride);
                    area.InputLockDown = CreateSasInput(behOverride.GuidLockDown);
                    area.IsLockDownPriority = behOverride.IsLockDownPriority;

                    // Every perimeter door must be usable on this unit, so a single null door
                    // discards the whole area.
                    foreach (var guidDoor in boArea.PerimeterDoors)
                    {
                        SasDoor door = CreateSasDoor(guidDoor);
                        if (door != null)
                        {
                            area.SasDoors.Add(door);
                        }
                        else
                        {
                            string strDoor = string.Empty;
                            IBODoor boDoor = m_dsProxy.EntityManager.GetEntity<IBODoor>(guidDoor);
                            if (boDoor != null)
                            {
                                strDoor = boDoor.Name;
                            }

                            // One of the doors in this area doesn't belong to this unit so we don't need to look at it.
                            area = null;
                            break;
                        }
                    }
                }
            }
            
            return area;
        }

        /// <summary>
        /// Returns null when the device entity is absent, belongs to another unit, or its
        /// descriptor reports InputID -1.
        /// </summary>
        private SasInput? CreateSasInput(Guid guidDevice)
        {
            SasInput? sasInput = null;

            IBODevice boDevice = m_dsProxy.EntityManager.GetEntity<IBODevice>(guidDevice);
            if (boDevice != null && boDevice.PhysicalParent == m_boUnit.EntityGuid)
            {
                // The descriptor reads its InterfaceID and InputID from the device's XmlData.
                InputDescriptor descInput = new InputDescriptor();
                descInput.XmlData = boDevice.XmlData;

                if (descInput.InputID != -1)
                {
                    sasInput = new SasInput(descInput.InterfaceID, descInput.InputID);
                }
            }

            return sasInput;
        }

        private SasDoor CreateSasDoor(Guid guidDoor)
        {
            // Filled from the door's children: sensor access points add inputs, and strike access
            // points may set the lock.
            SasDoor door = new SasDoor();

            IBODoor boDoor = m_dsProxy.EntityManager.GetEntity<IBODoor>(guidDoor);
            bool bAtLeastOneSensor = false;

            if (boDoor != null)
            {
                // An exception while reading children ends the scan; sensors found before it still
                // count and the door can still be kept.
                try
                {
                    foreach (Guid guidAccessPoint in boDoor.Children)
                    {
                        IBOAccessPoint boAccessPoint = m_dsProxy.EntityManager.GetEntity<IBOAccessPoint>(guidAccessPoint);
                        if (boAccessPoint != null)
                        {
                            if (boAccessPoint.AccessPointType == AccessPointType.Sensor || boAccessPoint.AccessPointType == AccessPointType.Strike)
                            {
                                IBODevice boDevice = m_dsProxy.EntityManager.GetEntity<IBODevice>(boAccessPoint.Device);
                                // Devices physically attached to another unit are ignored.
                                if (boDevice != null && boDevice.PhysicalParent == m_boUnit.EntityGuid)
                                {
                                   
                                    if (boAccessPoint.AccessPointType == AccessPointType.Sensor)
                                    {
                                        InputDescriptor descInput = new InputDescriptor();
                                        descInput.XmlData = boDevice.XmlData;

                                        if (descInput.InputID != -1)
                                        {
                                            door.DoorSensors.Add(new SasInput(descInput.InterfaceID, descInput.InputID));
                                            bAtLeastOneSensor = true;
                                        }
                                    }
                                    else if (boAccessPoint.AccessPointType == AccessPointType.Strike)
                                    {
                                        OutputDescriptor descOutput = new OutputDescriptor();
                                        descOutput.XmlData = boDevice.XmlData;

                                        int iDisableCode = DeviceIdTranslation.ConvertOutputToDisableCode(descOutput.Board, descOutput.FunctionCode);

                                        // Only exit locks have a disable code
                                        if (iDisableCode != -1)
                                        {
                                            // If several strikes have a disable code, the last one
                                            // read is kept; the SasOutput stores the disable code,
                                            // not the function code, in its FunctionCode.
                                            door.DoorLock = new SasOutput(descOutput.InterfaceID, iDisableCode);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }        

            // A door with no sensor on this unit returns null, which makes CreateSasArea drop its
            // area; a door with sensors but no usable lock is kept and only supplies sensors.
            if (!bAtLeastOneSensor)
                door = null;

            return door;
        }
        #endregion

        /// <summary>
        /// Gathered data for one secured area: its perimeter doors, the optional override and
        /// lockdown inputs, and whether lockdown takes priority over override.
        /// </summary>
        private class SasArea
        {
            private List<SasDoor> m_sasDoors = new List<SasDoor>();
            private SasInput?     m_inputOverride     = null;
            private SasInput?     m_inputLockDown     = null;
            private bool          m_isLockDownPriority = false;


            public List<SasDoor> SasDoors
            {
                get
                {
                    return m_sasDoors;
                }
            }
            public SasInput? InputOverride
            {
                get
                {
                    return m_inputOverride;
                }
                set
                {
                    m_inputOverride = value;
                }
            }
            public SasInput? InputLockDown
            {
                get
                {
                    return m_inputLockDown;
                }
                set
                {
                    m_inputLockDown = value;
                }
            }
            public bool IsLockDownPriority
            {
                get
                {
                    return m_isLockDownPriority;
                }
                set
                {
                    m_isLockDownPriority = value;
                }
            }
        }

        /// <summary>
        /// One perimeter door: DoorLock is null unless a strike with a disable code was found, and
        /// DoorSensors holds at least one input when the door comes from CreateSasDoor.
        /// </summary>
        private class SasDoor
        {
            private SasOutput m_doorLock = null;
            private List<SasInput> m_doorSensors = new List<SasInput>();

            public SasOutput DoorLock
            {
                get
                {
                    return m_doorLock;
                }
                set
                {
                    m_doorLock = value;
                }
            }
            public List<SasInput> DoorSensors
            {
                get
                {
                    return m_doorSensors;
                }
            }
        }

        /// <summary>
        /// A lock output; being a class, a null reference marks a door without a lock. ToString
        /// gives O(interface,code), which is also the dictionary key in BuildContentString.
        /// </summary>
        private class SasOutput
        {
            private int m_interfaceID;
            private int m_functionCode;

            public int InterfaceID
            {
                get
                {
                    return m_interfaceID;
                }
            }
            public int FunctionCode
            {
                get
                {
                    return m_functionCode;
                }
            }

            public SasOutput(int interfaceID, int functionCode)
            {
                m_interfaceID = interfaceID;
                m_functionCode = functionCode; 
            }

            public override string ToString()
            {
                return string.Format("O({0},{1})", InterfaceID, FunctionCode);
            }
        }

        /// <summary>
        /// A sensor or control input, declared as a struct so that SasInput? can mark an absent
        /// override or lockdown. ToString gives I(interface,statusBit).
        /// </summary>
        private struct SasInput
        {
            private int m_interfaceID;
            private int m_statusBit;

            public int InterfaceID
            {
                get
                {
                    return m_interfaceID;
                }
            }
            public int StatusBit
            {
                get
                {
                    return m_statusBit;
                }
            }

            public SasInput(int interfaceID, int statusBit)
            {
                m_interfaceID = interfaceID;
                m_statusBit = statusBit; 
            }

            public override string ToString()
            {
                return string.Format("I({0},{1})", InterfaceID, StatusBit);
            }
        }
    }
}

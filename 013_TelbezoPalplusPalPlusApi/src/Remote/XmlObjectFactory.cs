/*
 * Converts client-side Base data objects and flag enums into the generated PalPlusWebservice types
 * sent to the remote service. The flag converters test each known Base flag on its own and OR in
 * the matching webservice flag. CreateActivity and CreateMachineObject build the outer envelopes
 * and pass their parameter lists to GetParameters, which picks a webservice parameter type from
 * each parameter's declared value type and calls CreateMachineObjectReference for reference
 * values. The methods are static, keep no state between calls and can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Telbezo.Palplus.Base;
using Telbezo.Palplus.Base.Diagnostics;
using Telbezo.Palplus.Base.ParameterFramework;
using Telbezo.Palplus.Base.Units;
using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;

namespace Telbezo.Palplus.PalPlusApi.Remote
{
    internal static class XmlObjectFactory
    {
        /// <summary>
        /// Starts from the empty flag set and adds one webservice flag for each of four Base flags
        /// that is fully set, so an input with none of them returns 0 and any other input bits are
        /// dropped. Example: RobotHead | Maintenance gives LeftHead | Maintenance.
        /// </summary>
        public static PalPlusWebservice.RobotResources ToRobotResources(Telbezo.Palplus.Base.RobotResources resource)
        {
            PalPlusWebservice.RobotResources resources = 0;

            // The names change here: RobotHead maps to LeftHead and RobotHead2 maps to RightHead.
            // CreateMachineObject relies on the same pairing for its left and right teach point
            // lists.
            if ((resource & Telbezo.Palplus.Base.RobotResources.RobotHead) == Telbezo.Palplus.Base.RobotResources.RobotHead) {
                resources |= PalPlusWebservice.RobotResources.LeftHead;
            }
            
            if ((resource & Telbezo.Palplus.Base.RobotResources.RobotHead2) == Telbezo.Palplus.Base.RobotResources.RobotHead2) {
                resources |= PalPlusWebservice.RobotResources.RightHead;
            }

            if ((resource & Telbezo.Palplus.Base.RobotResources.Maintenance) == Telbezo.Palplus.Base.RobotResources.Maintenance) {
                resources |= PalPlusWebservice.RobotResources.Maintenance;
            }
            
            if ((resource & Telbezo.Palplus.Base.RobotResources.TerminalStop) == Telbezo.Palplus.Base.RobotResources.TerminalStop) {
                resources |= PalPlusWebservice.RobotResources.TerminalStop;
            }

            return resources;
        }

        /// <summary>
        /// Only Hardware and Memory are carried over, as HardwareRead and MemoryRead. If both are
        /// set, both read flags are set, and any other fragment bits are ignored.
        /// </summary>
        public static PalPlusWebservice.ParameterFragment ToParameterFragment(Telbezo.Palplus.Base.ParameterFramework.ParameterFragment parameterFragment)
        {
            PalPlusWebservice.ParameterFragment fragment = 0;

            if ((parameterFragment & Telbezo.Palplus.Base.ParameterFramework.ParameterFragment.Hardware) == Telbezo.Palplus.Base.ParameterFramework.ParameterFragment.Hardware) {
                fragment |= PalPlusWebservice.ParameterFragment.HardwareRead;
            }

            if ((parameterFragment & Telbezo.Palplus.Base.ParameterFramework.ParameterFragment.Memory) == Telbezo.Palplus.Base.ParameterFramework.ParameterFragment.Memory) {
                fragment |= PalPlusWebservice.ParameterFragment.MemoryRead;
            }

            return fragment;
        }

        /// <summary>
        /// PilotLight maps to SystemIndicatorMovementWarning and PausePlayButton maps to
        /// UserAbortActivity. Other feature bits produce nothing, so an input with neither flag
        /// returns 0.
        /// </summary>
        public static PalPlusWebservice.SystemFeature ToSystemFeature(Telbezo.Palplus.Base.SystemFeature systemFeature)
        {
            PalPlusWebservice.SystemFeature type = 0;

            if ((systemFeature & Telbezo.Palplus.Base.SystemFeature.PilotLight) == Telbezo.Palplus.Base.SystemFeature.PilotLight) {
                type |= PalPlusWebservice.SystemFeature.SystemIndicatorMovementWarning;
            }
            if ((systemFeature & Telbezo.Palplus.Base.SystemFeature.PausePlayButton) == Telbezo.Palplus.Base.SystemFeature.PausePlayButton) {
                type |= PalPlusWebservice.SystemFeature.UserAbortActivity;
            }

            return type;
        }

        /// <summary>
        /// Only the activity name and the parameter values are sent; the activity description is
        /// not part of the request.
        /// </summary>
        public static ActivityType CreateActivity(IActivityData activityData)
        {
            ActivityType data = new ActivityType();

            data.activityName = activityData.ActivityName;
            data.Parameters = new ActivityTypeParameters();
            data.Parameters.Items = GetParameters(activityData.Parameters);

            return data;
        }

        /// <summary>
        /// Copies name, description name, object id (as text), parent, parameters, children and
        /// both teach point lists into one MachineObjectType.
        /// </summary>
        public static MachineObjectType CreateMachineObject(IMachineObjectData machineObjectData)
        {
            MachineObjectType data = new MachineObjectType();
            data.name = machineObjectData.Name;
            data.descriptionName = machineObjectData.DescriptionName;
            data.objectId = machineObjectData.ObjectId.ToString();
            data.Parent = new MachineObjectTypeParent();
            // The Parent wrapper is never null; when HasParent is false only its Reference is left
            // null.
            data.Parent.Reference = machineObjectData.HasParent ? CreateMachineObjectReference(machineObjectData.Parent) : null;
            
            data.Parameters = new MachineObjectTypeParameters();
            data.Parameters.Items = GetParameters(machineObjectData.Parameters);

            List<ReferenceType> children = new List<ReferenceType>();
            foreach (MachineObjectReference child in machineObjectData.Children) {
                ReferenceType childReference = CreateMachineObjectReference(child);
                children.Add(childReference);
            }
            data.Children = children.ToArray();

            // A null teach point list leaves TeachPoints null, while an empty list gives an empty
            // array. Coordinates are copied unchanged and labelled "m", the same mapping
            // CreateTeachPoints uses, with no unit conversion.
            IEnumerable<Telbezo.Palplus.Base.Mathematics.Vector> teachPointListLeft = machineObjectData.GetTeachPoints(Telbezo.Palplus.Base.RobotResources.RobotHead);

            if (teachPointListLeft != null) {
                List<Vector> tpl = new List<Vector>();
                foreach (Telbezo.Palplus.Base.Mathematics.Vector v in teachPointListLeft) {
                    Vector vv = new Vector();
                    vv.x = v.X;
                    vv.y = v.Y;
                    vv.z = v.Z;
                    vv.unit = "m";
                    tpl.Add(vv);
                }
                data.TeachPoints = tpl.ToArray();
            }

            // The same mapping for the second head fills TeachPointsRightHead instead.
            IEnumerable<Telbezo.Palplus.Base.Mathematics.Vector> teachPointListRight = machineObjectData.GetTeachPoints(Telbezo.Palplus.Base.RobotResources.RobotHead2);

            if (teachPointListRight != null) {
                List<Vector> tpl = new List<Vector>();
                foreach (Telbezo.Palplus.Base.Mathematics.Vector v in teachPointListRight) {
                    Vector vv = new Vector();
                    vv.x = v.X;
                    vv.y = v.Y;
                    vv.z = v.Z;
                    vv.unit = "m";
                    tpl.Add(vv);
                }
                data.TeachPointsRightHead = tpl.ToArray();
            }

            return data;
        }

        /// <summary>
        /// Each coordinate is copied as is and tagged with the unit "m", and input order is kept.
        /// teachPoints must not be null, because foreach over null throws.
        /// </summary>
        public static Vector[] CreateTeachPoints(IEnumerable<Telbezo.Palplus.Base.Mathematics.Vector> teachPoints)
        {
            List<Vector> res = new List<Vector>();
            foreach (Telbezo.Palplus.Base.Mathematics.Vector v in teachPoints) {
                Vector vv = new Vector();
                vv.x = v.X;
                vv.y = v.Y;
                vv.z = v.Z;
                vv.unit = "m";
                res.Add(vv);
            }

            return res.ToArray();
        }

        /// <summary>
        /// Chooses the webservice type from ParameterDescription.ValueType, not from the parameter
        /// object's runtime type, then casts to the matching Parameter&lt;T&gt;. The cast throws
        /// InvalidCastException if the object is not that generic type. A value type that matches
        /// no branch is skipped without error, so the array can be shorter than the input. Input
        /// order is kept.
        /// </summary>
        static ParameterType[] GetParameters(IEnumerable<IParameter> dtoParameters)
        {
            List<ParameterType> parameters = new List<ParameterType>();
            foreach (IParameter param in dtoParameters) {
                // The comparisons test exact type equality, so a nullable or derived value type
                // matches none of the branches and is dropped.
                if (param.ParameterDescription.ValueType == typeof(int)) {
                    Parameter<int> tmp = (Parameter<int>)param;
                    IntParameterType paramType = new IntParameterType();
                    paramType.name = param.Name;
                    paramType.value = tmp.Value;
                    parameters.Add(paramType);
                }
                else if (param.ParameterDescription.ValueType == typeof(float)) {
                    Parameter<float> tmp = (Parameter<float>)param;
                    FloatParameterType paramType = new FloatParameterType();
                    paramType.name = param.Name;
                    paramType.value = tmp.Value;
                    parameters.Add(paramType);
                }
                else if (param.ParameterDescription.ValueType == typeof(bool)) {
                    Parameter<bool> tmp = (Parameter<bool>)param;
                    BooleanParameterType paramType = new BooleanParameterType();
                    paramType.name = param.Name;
                    paramType.value = tmp.Value;
                    parameters.Add(paramType);
                }
                else if (param.ParameterDescription.ValueType == typeof(double)) {
                    Parameter<double> tmp = (Parameter<double>)param;
                    DoubleParameterType paramType = new DoubleParameterType();
                    paramType.name = param.Name;
                    paramType.value = tmp.Value;
                    parameters.Add(paramType);
                }
                else if (param.ParameterDescription.ValueType == typeof(System.String)) {
                    Parameter<string> tmp = (Parameter<string>)param;
                    StringParameterType paramType = new StringParameterType();
                    paramType.name = param.Name;
                    paramType.value = tmp.Value;
                    parameters.Add(paramType);
                }
                else if (param.ParameterDescription.ValueType == typeof(System.DateTime)) {
                    Parameter<DateTime> tmp = (Parameter<DateTime>)param;
                    DateTimeParameterType paramType = new DateTimeParameterType();
                    paramType.name = param.Name;
                    paramType.value = tmp.Value;
                    parameters.Add(paramType);
                }
                else if (param.ParameterDescription.ValueType == typeof(Telbezo.Palplus.Base.MachineObjectReference)) {
                    Parameter<Telbezo.Palplus.Base.MachineObjectReference> tmp = (Parameter<Telbezo.Palplus.Base.MachineObjectReference>)param;
                    ReferenceParameterType paramType = new ReferenceParameterType();
                    paramType.name = param.Name;
                    // A null reference value still yields a parameter that carries its name, with
                    // Reference left unset.
                    if (tmp.Value != null) {
                        paramType.Reference = CreateMachineObjectReference(tmp.Value);
                    }
                    parameters.Add(paramType);
                }
                else if (param.ParameterDescription.ValueType == typeof(Telbezo.Palplus.Base.Mathematics.Vector)) {
                    Parameter<Telbezo.Palplus.Base.Mathematics.Vector> tmp = (Parameter<Telbezo.Palplus.Base.Mathematics.Vector>)param;
                    PositionParameterType paramType = new PositionParameterType();
                    paramType.name = param.Name;
                    // Unlike teach points, position vectors keep their own unit symbol, and the
                    // coordinates are converted out of SI into that unit.
                    var vectorContainer = new Vector();
                    // ConvertFromSI turns the stored SI coordinate into the vector's own unit. For
                    // example, with a unit of one thousandth of a metre, 0.25 becomes 250, sent
                    // with that unit's symbol.
                    vectorContainer.x = tmp.Value.Unit.ConvertFromSI(tmp.Value.X);
                    vectorContainer.y = tmp.Value.Unit.ConvertFromSI(tmp.Value.Y);
                    vectorContainer.z = tmp.Value.Unit.ConvertFromSI(tmp.Value.Z);
                    vectorContainer.unit = tmp.Value.Unit.UnitSymbol;
                    paramType.Vector = vectorContainer;
                    parameters.Add(paramType);
                }
                else if (param.ParameterDescription.ValueType == typeof(Telbezo.Palplus.Base.Mathematics.Cuboid)) {
                    Parameter<Telbezo.Palplus.Base.Mathematics.Cuboid> tmp = (Parameter<Telbezo.Palplus.Base.Mathematics.Cuboid>)param;
                    CuboidParameterType paramType = new CuboidParameterType();
                    paramType.name = param.Name;
                    var cuboidContainer = new Cuboid();

                    // The origin's unit is used for all six values, the width, depth and height
                    // included. NoUnit is replaced by metres, so a cuboid without a unit goes out
                    // in SI values labelled "m".
                    Telbezo.Palplus.Base.Units.Unit unit = tmp.Value.Origin.Unit;
                    if (unit.Equals(UnitPool.NoUnit)) {
                        unit = UnitPool.GetUnit("m");
                    }

                    cuboidContainer.x = unit.ConvertFromSI(tmp.Value.Origin.X);
                    cuboidContainer.y = unit.ConvertFromSI(tmp.Value.Origin.Y);
                    cuboidContainer.z = unit.ConvertFromSI(tmp.Value.Origin.Z);

                    cuboidContainer.width = unit.ConvertFromSI(tmp.Value.Width);
                    cuboidContainer.depth = unit.ConvertFromSI(tmp.Value.Depth);
                    cuboidContainer.height = unit.ConvertFromSI(tmp.Value.Height);
                    cuboidContainer.unit = unit.UnitSymbol;
                    paramType.Cuboid = cuboidContainer;
                    parameters.Add(paramType);
                }

            }

            return parameters.ToArray();
        }

        /// <summary>
        /// The checks run in order, so a reference that reports both object and capability takes
        /// the object branch. objectId is filled only for unique object references and otherwise
        /// stays null. A capability reference sends only its description name with a "Capability:"
        /// prefix, so "Gripper" becomes "Capability:Gripper".
        /// </summary>
        public static ReferenceType CreateMachineObjectReference(Telbezo.Palplus.Base.MachineObjectReference reference)
        {
            ReferenceType data = new ReferenceType();

            if (reference.IsObjectReference) {
                if (reference.IsUniqueReference) {
                    data.objectId = reference.ObjectId.ToString();
                }
                data.name = reference.ObjectName;
                data.descriptionName = reference.DescriptionName;
            }
            else if (reference.IsCapabilityReference) {
                data.descriptionName = "Capability:" + reference.DescriptionName;
            }
            else {
                data.descriptionName = reference.DescriptionName;
            }

            return data;
        }
        
        /// <summary>
        /// Copies context (as text), localization key and message, then rewrites argument types
        /// that the webservice cannot take directly. Arguments of any other type stay in the array
        /// unchanged.
        /// </summary>
        public static StatusMessageType CreateStatusMessage(StatusMessage statusMessage)
        {
            var wsMessage = new StatusMessageType();
            
            wsMessage.context = statusMessage.Context.ToString();
            wsMessage.key = statusMessage.LocalizationKey;
            wsMessage.message = statusMessage.Message;
            // Enumerable.ToArray creates a new array, so the in-place replacements below do not
            // change statusMessage.Arguments.
            wsMessage.Items = statusMessage.Arguments.ToArray();
            for (int i = 0; i < wsMessage.Items.Length; i++) {
                object arg = wsMessage.Items[i];
                if (arg is Quantity) {
                    var quantity = (Quantity)arg;
                    // A Quantity is sent as its SI value together with the symbol of its display
                    // unit. The receiver gets the number in SI and the unit only as a display
                    // hint.
                    wsMessage.Items[i] = new QuantityType() {
                        Value = quantity.ValueSI,
                        displayUnit = quantity.Unit.UnitSymbol
                    };
                }
                else if (arg is Telbezo.Palplus.Base.Mathematics.Vector) {
                    var vector = (Telbezo.Palplus.Base.Mathematics.Vector)arg;

                    // Vector coordinates are copied unconverted, and the overall unit and each
                    // per-axis unit are sent as separate symbols. A missing unit becomes an empty
                    // string, so the vector still serializes.
                    var wsVector = new VectorType();
                    wsVector.Value = new Vector();
                    wsVector.Value.x = vector.X;
                    wsVector.Value.y = vector.Y;
                    wsVector.Value.z = vector.Z;
                    wsVector.displayUnit = vector.Unit != null ? vector.Unit.UnitSymbol : string.Empty;
                    wsVector.displayUnitX = vector.UnitX != null ? vector.UnitX.UnitSymbol : string.Empty;
                    wsVector.displayUnitY = vector.UnitY != null ? vector.UnitY.UnitSymbol : string.Empty;
                    wsVector.displayUnitZ = vector.UnitZ != null ? vector.UnitZ.UnitSymbol : string.Empty;

                    wsMessage.Items[i] = wsVector;
                }
                else if (arg is Telbezo.Palplus.Base.MachineObjectReference) {
                    var reference = (Telbezo.Palplus.Base.MachineObjectReference)arg;
                    // A machine object reference argument is replaced by the absolute URI string
                    // of its address.
                    wsMessage.Items[i] = reference.Address.AbsoluteUri;
                }
            }
            
            return wsMessage;
        }

        /// <summary>
        /// Network values are turned into strings with ToString, except the MAC address and the two
        /// boolean flags, which are copied directly.
        /// </summary>
        public static SystemSettingsType CreateSystemSettings(SystemSettings settings)
        {
            var data = new SystemSettingsType();

            data.deviceName = settings.DeviceName;
            data.timeZone = settings.TimeZone;
            data.uiCulture = settings.UICulture;
            data.culture = settings.Culture;
            data.NetworkSettings = new SystemSettingsTypeNetworkSettings();
            data.NetworkSettings.ipAddress = settings.Network.IPAddress.ToString();
            data.NetworkSettings.subnetMask = settings.Network.SubnetMask.ToString();
            data.NetworkSettings.defaultGateway = settings.Network.DefaultGateway.ToString();
            data.NetworkSettings.nameServer1 = settings.Network.NameServer1.ToString();
            data.NetworkSettings.nameServer2 = settings.Network.NameServer2.ToString();
            data.NetworkSettings.useDHCP = settings.Network.UseDHCP;
            data.NetworkSettings.useDynamicNameservers = settings.Network.UseDynamicNameservers;
            data.NetworkSettings.macAddress = settings.Network.MacAddress;

            return data;
        }
    }
}

/*
 * Converts the webservice proxy objects received from the PalPlusApi webservice into the base
 * library's data objects: device data, machine object and capability descriptions, machine objects
 * and trees, activities and their results, system messages, state descriptions, references,
 * inaccessible spaces, system settings and backup archives. The class is static and holds no state
 * apart from a logger. Descriptions have to be built before the instances that use them.
 * CreateMachineObject, CreateActivity and CreateActivityResult take an already built description,
 * and CreateParameters looks up each received value's parameter description by name in it.
 * Failures are handled differently from method to method: some throw ArgumentNullException or
 * XmlException, CreateMachineObject returns null, and others substitute defaults.
 */
namespace Telbezo.Palplus.PalPlusApi.Remote
{
    #region Using Directives

    using Telbezo.Palplus.Base;
    using Telbezo.Palplus.Base.Exceptions;
    using Telbezo.Palplus.Base.Mathematics;
    using Telbezo.Palplus.Base.Messaging;
    using Telbezo.Palplus.Base.ParameterFramework;
    using Telbezo.Palplus.Base.Units;
    using Telbezo.Palplus.PalPlusApi.PalPlusWebservice;
    using Telbezo.Palplus.Resources;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Xml;
    using AccessLevels = Telbezo.Palplus.Base.AccessLevels;
    using Vector = Telbezo.Palplus.Base.Mathematics.Vector;
    using Exceptions = Telbezo.Palplus.Base.Exceptions;
    using Cuboid = Telbezo.Palplus.Base.Mathematics.Cuboid;
    using RobotResources = Telbezo.Palplus.Base.RobotResources;
    using SystemMessageSeverity = Telbezo.Palplus.Base.Messaging.SystemMessageSeverity;

    #endregion

    /// <summary>
    /// Creates base library objects from XML objects using the webservice proxy classes.
    /// </summary>
    internal class DataObjectFactory
    {
        #region Fields

        /// <summary>
        /// Used in the shown code only by CreateParameters, to log values whose names the
        /// description does not know before they are skipped.
        /// </summary>
        private static readonly NLog.Logger logger = NLog.LogManager.GetLogger(typeof(DataObjectFactory).FullName);

        #endregion

        #region Methods

        /// <summary>
        /// Creates a PAL Bus device (DataObject) object from an data object received from te PalPlusApi webservice (Xml).
        /// </summary>
        /// <param name="xmlDeviceObject">
        /// The PAL Bus device (Xml) object to create the data oject from.
        /// </param>
        /// <returns>
        /// A new data object describing the specified PAL Bus device.
        /// </returns>
        public static PalBusDeviceData CreatePalBusDeviceObject(PalBusDeviceType xmlDeviceObject)
        {
            // Builds the device from its three version fields and a reference resolved from the
            // machineObject address. new Uri throws when that string is null or is not a
            // well-formed absolute URI, so such a device fails here instead of producing a device
            // without a reference.
            return new PalBusDeviceData(
                           xmlDeviceObject.firmwareVersion,
                           xmlDeviceObject.hardwareRevision,
                           xmlDeviceObject.hardwareType,
                           Telbezo.Palplus.Base.MachineObjectReference.FromAddress(new Uri(xmlDeviceObject.machineObject)));
        }

        /// <summary>
        /// Creates a <see cref="IMachineObjectDescriptionData"/> object
        /// from the provided <see cref="MachineObjectDescriptionType"/>.
        /// </summary>
        /// <param name="xmlData">
        /// The XML type to create the description object from.
        /// </param>
        /// <returns>
        /// The created data object.
        /// </returns>
        internal static IMachineObjectDescriptionData CreateMachineObjectDescription(MachineObjectDescriptionType xmlData)
        {
            // Left empty when the description carries no ParameterDescriptions element, so the
            // created description always gets a list and never null.
            var parameterDefinitions = new List<IParameterDescription>();
            if (xmlData.ParameterDescriptions != null)
            {
                // CreateParameterDescriptions is a lazy iterator, so nothing is converted until
                // AddRange enumerates it here. An unsupported description type therefore throws
                // its ArgumentException at this point and aborts the whole machine object
                // description.
                parameterDefinitions.AddRange(CreateParameterDescriptions(xmlData.ParameterDescriptions.Items));
            }

            // Only each capability's name is kept. A missing Capabilities element gives an empty
            // list, not null.
            var capabilities = new List<string>();
            if (xmlData.Capabilities != null)
            {
                foreach (var capability in xmlData.Capabilities)
                {
                    capabilities.Add(capability.name);
                }
            }

            // The access level and visibility are converted by plain numeric casts, so they rely
            // on the webservice enums and the base enums sharing the same underlying values.
            // ToAccessLevels is not used here.
            return new MachineObjectDescriptionData(
                xmlData.name,
                (AccessLevels)xmlData.accessLevel,
                (VisibilityLevels)xmlData.visibility,
                xmlData.category,
                parameterDefinitions,
                capabilities,
                xmlData.@namespace);
        }

        /// <summary>
        /// Converts internal <see cref="AccessLevels"/> enum to the corresponding one.
        /// </summary>
        /// <param name="accessLevels">
        /// Contains one or a union of several <see cref="Telbezo.Palplus.Base.AccessLevels"/>.
        /// </param>
        /// <returns>
        /// Corresponding access levels.
        /// </returns>
        internal static Telbezo.Palplus.Base.AccessLevels ToAccessLevels(PalPlusWebservice.AccessLevels accessLevels)
        {
            // Starts from no bits and adds one base flag for each of the four webservice flags
            // found set in the input. Any input bit not covered by these four checks is not
            // carried over. For example, an input combining LaboratoryAssistant and
            // ServiceTechnician yields the base LaboratoryAssistant and ServiceTechnician flags
            // ORed together.
            Telbezo.Palplus.Base.AccessLevels result = 0;
            if (accessLevels.HasFlag(PalPlusWebservice.AccessLevels.None))
            {
                result |= Telbezo.Palplus.Base.AccessLevels.None;
            }

            if (accessLevels.HasFlag(PalPlusWebservice.AccessLevels.LaboratoryAssistant))
            {
                result |= Telbezo.Palplus.Base.AccessLevels.LaboratoryAssistant;
            }

            if (accessLevels.HasFlag(PalPlusWebservice.AccessLevels.LaboratorySupervisor))
            {
                result |= Telbezo.Palplus.Base.AccessLevels.LaboratorySupervisor;
            }

            if (accessLevels.HasFlag(PalPlusWebservice.AccessLevels.ServiceTechnician))
            {
                result |= Telbezo.Palplus.Base.AccessLevels.ServiceTechnician;
            }

            return result;
        }

        /// <summary>
        /// Creates a capability description from the supplied XML object
        /// </summary>
        /// <param name="xmlData">
        /// The XML structure to create the capability description from.
        /// </param>
        /// <returns>
        /// The created capability description.
        /// </returns>
        internal static CapabilityDescriptionData CreateCapabilityDescription(CapabilityDescriptionType xmlData)
        {
            // Unlike CreateMachineObjectDescription, this method checks its argument and throws
            // ArgumentNullException for a null capability description.
            if (xmlData == null)
            {
                throw new ArgumentNullException("xmlData");
            }

            // As for machine object descriptions, the lazy parameter conversion is materialised by
            // AddRange. A missing ParameterDescriptions element leaves the list empty.
            var parameterDefinitions = new List<IParameterDescription>();
            if (xmlData.ParameterDescriptions != null)
            {
                parameterDefinitions.AddRange(CreateParameterDescriptions(xmlData.ParameterDescriptions.Items));
            }

            // A capability that inherits from nothing arrives with a null InheritsFrom, which is
            // replaced by an empty array so the description never holds a null inheritance list.
            return new CapabilityDescriptionData(
                xmlData.name,
                xmlData.InheritsFrom ?? new string[] { },
                parameterDefinitions,
                (VisibilityLevels)xmlData.visibility,
                xmlData.@namespace);
        }

        /// <summary>
        /// Creates a new <see cref="MachineObject"/> object from the received data from the <see cref="PalBus"/>.
        /// </summary>
        /// <param name="descriptionObject"> The description object.</param>
        /// <param name="xmlData">The data.</param>
        /// <returns>A new Machine Object.</returns>
        internal static IMachineObjectData CreateMachineObject(IMachineObjectDescriptionData descriptionObject, MachineObjectType xmlData)
        {
            // The parameters are converted first, against the supplied description. The try block
            // turns any conversion failure into a PalInvalidResourceException that names the
            // description, with the original exception kept as the inner one.
            var parameterList = new List<IParameter>();
            if (xmlData.Parameters != null)
            {
                try
                {
                    // CreateParameters yields lazily, so its exceptions, including the
                    // ArgumentException for an unsupported parameter type, are raised during this
                    // AddRange and are therefore caught by the surrounding catch. Unknown
                    // parameter names do not throw; they are logged and skipped.
                    parameterList.AddRange(CreateParameters(descriptionObject, xmlData.Parameters.Items));
                }
                catch (Exception ex)
                {
                    // The message is the description name followed directly by the inner message,
                    // so the failing description and its cause appear together in one string.
                    throw new Exceptions.PalInvalidResourceException(String.Format("Cannot create MachineObject of [{0}] .{1}", descriptionObject.DescriptionName, ex.Message), ex);
                }
            }

            MachineObjectReference parent = null;
            // A parent is only built when both the Parent wrapper and its Reference are present.
            // Otherwise parent stays null and the object is created without one.
            if (xmlData.Parent != null && xmlData.Parent.Reference != null)
            {
                // Note: the referenceData.Change field and the changeCounter attribute containing the
                // change identifier will not provided by the webservice, because such references 
                // do not refer to an object of this machine and therefore the change identifier will not
                // be considered to guard the state of the machine object (Remote machine object proxy
                // does not support this).
                var referenceData = xmlData.Parent.Reference;
                // Defaults to Guid.Empty, which is passed on to the reference when the webservice
                // sends no id or an unreadable one.
                var parentId = Guid.Empty;

                // A null objectId never reaches the Guid constructor, and a malformed one throws
                // FormatException, which is swallowed. Either way the parent reference is still
                // built, with Guid.Empty as its id.
                try
                {
                    if (referenceData.objectId != null)
                    {
                        parentId = new Guid(referenceData.objectId);
                    }
                }
                catch (FormatException)
                {
                    // ignore, there is no GUID to parse
                }

                // Builds the parent reference from description name, object name and id. This
                // happens even when the id fell back to Guid.Empty.
                parent = Telbezo.Palplus.Base.MachineObjectReference.FromObject(referenceData.descriptionName, referenceData.name, parentId);
            }

            // Always a list, empty when the Children element is missing, so the created object
            // never gets a null child list.
            var children = new List<Telbezo.Palplus.Base.MachineObjectReference>();
            if (xmlData.Children != null)
            {
                foreach (var referenceData in xmlData.Children)
                {
                    // Note: the referenceData.Change field and the changeCounter attribute containing the
                    // change identifier will not provided by the webservice, because such references 
                    // do not refer to an object of this machine and therefore the change identifier will not
                    // be considered to guard the state of the machine object (Remote machine object proxy
                    // does not support this).
                    var childId = Guid.Empty;
                    // Same tolerance as for the parent: a missing or malformed child id leaves
                    // childId at Guid.Empty instead of failing the whole object.
                    try
                    {
                        if (referenceData.objectId != null)
                        {
                            childId = new Guid(referenceData.objectId);
                        }
                    }
                    catch (FormatException)
                    {
                        // ignore, there is no GUID to parse
                    }

                    // Each child reference is appended in the order the webservice sent them.
                    children.Add(Telbezo.Palplus.Base.MachineObjectReference.FromObject(referenceData.descriptionName, referenceData.name, childId));
                }
            }

            Guid guid;
            // The object's own id is strict, unlike the parent and child ids. A malformed string
            // makes the method return null instead of an object, after parameters and references
            // have already been converted. A null objectId makes the Guid constructor throw
            // ArgumentNullException, which is not caught here.
            try
            {
                guid = new Guid(xmlData.objectId);
            }
            catch (FormatException)
            {
                return null;
            }

            // Stays null, not empty, when no TeachPoints element was sent, so the created object
            // can tell an absent list from an empty one.
            List<Vector> teachPoints = null;
            if (xmlData.TeachPoints != null)
            {
                teachPoints = new List<Vector>();
                foreach (var xmlVector in xmlData.TeachPoints)
                {
                    // Each teach point resolves its own unit through UnitPool, so points in one
                    // list may carry different units.
                    var unit = UnitPool.GetUnit(xmlVector.unit);
                    teachPoints.Add(new Vector(xmlVector.x, xmlVector.y, xmlVector.z, unit));
                }
            }

            // Built exactly like the left-side teach points and likewise null when the element is
            // absent.
            List<Vector> teachPointsRightHead = null;
            if (xmlData.TeachPointsRightHead != null)
            {
                teachPointsRightHead = new List<Vector>();
                foreach (var xmlVector in xmlData.TeachPointsRightHead)
                {
                    var unit = UnitPool.GetUnit(xmlVector.unit);
                    teachPointsRightHead.Add(new Vector(xmlVector.x, xmlVector.y, xmlVector.z, unit));
                }
            }

            // The hasError flag is taken from the XML unchanged. All the other values passed here
            // were converted above.
            return new MachineObjectData(
                                         descriptionObject,
                                         guid,
                                         xmlData.name,
                                         parameterList,
                                         children,
                                         teachPoints,
                                         teachPointsRightHead,
                                         parent,
                                         xmlData.hasError);
        }

        /// <summary>
        /// Creates a <see cref="MachineObjectTree"/> object from its corresponding XML representation.
        /// </summary>
        /// <param name="xmlObject">The XML object to create the tree from.</param>
        /// <returns>A new <see cref="MachineObjectTree"/> instance.</returns>
        internal static MachineObjectTree CreateMachineObjectTree(MachineObjectTreeType xmlObject)
        {
            // The null check guards the whole tree, because the recursive calls below pass on each
            // child element as it stands.
            if (xmlObject == null)
            {
                throw new ArgumentNullException("xmlObject");
            }

            Guid guid;

            // Unlike CreateMachineObject, which returns null for a bad id, a malformed tree id
            // throws XmlException. A single bad node anywhere in the hierarchy therefore aborts
            // the whole tree.
            try
            {
                guid = new Guid(xmlObject.objectId);
            }
            catch (FormatException)
            {
                throw new System.Xml.XmlException("Invalid GUID received.");
            }

            // Each node only holds a reference made from description, name and id. No machine
            // object data or parameters are loaded for the tree.
            MachineObjectTree tree = new MachineObjectTree(Telbezo.Palplus.Base.MachineObjectReference.FromObject(xmlObject.description, xmlObject.name, guid));

            if (xmlObject.MachineObjectTree != null)
            {
                // Recurses depth-first. Each child subtree is fully built before it is attached,
                // and children keep the order of the XML array. A missing MachineObjectTree array
                // makes a leaf.
                foreach (var xmlChildObject in xmlObject.MachineObjectTree)
                {
                    var childTree = CreateMachineObjectTree(xmlChildObject);
                    tree.AddChild(childTree);
                }
            }

            return tree;
        }

        /// <summary>
        /// Creates an activity description object from the supplied XML object.
        /// </summary>
        /// <param name="xmlData">
        /// The XML object to create the activity description from.
        /// </param>
        /// <returns>
        /// A new <see cref="IActivityDescriptionData" /> instance.
        /// </returns>
        internal static IActivityDescriptionData CreateActivityDescription(ActivityDescriptionType xmlData)
        {
            // Parameter descriptions are split into two lists. Those whose Attributes include the
            // Observed flag go to observedParameters, and all others go to description. A
            // parameter with Observed plus other flags still counts as observed because only that
            // bit is tested.
            var description = new List<IParameterDescription>();
            var observedParameters = new List<IParameterDescription>();
            if (xmlData.ParameterDescriptions != null)
            {
                // Enumerating the lazy result in the foreach below converts one description at a
                // time, so an unsupported type throws midway while the lists are being filled.
                var descriptions = CreateParameterDescriptions(xmlData.ParameterDescriptions.Items);
                foreach (var desc in descriptions)
                {
                    // Masking with the flag and comparing with it tests only the Observed bit. For
                    // example, Observed combined with another attribute still masks to Observed
                    // and goes to observedParameters.
                    if ((desc.Attributes & ParameterAttributes.Observed) == ParameterAttributes.Observed)
                    {
                        observedParameters.Add(desc);
                    }
                    else
                    {
                        description.Add(desc);
                    }
                }
            }

            // Only capability names are kept, and an absent Capabilities element gives an empty
            // list.
            var capabilities = new List<string>();
            if (xmlData.Capabilities != null)
            {
                foreach (var capability in xmlData.Capabilities)
                {
                    capabilities.Add(capability.name);
                }
            }

            // The access level, visibility and characteristics are converted by numeric casts, so
            // their values must line up between the webservice enums and the base enums.
            return new ActivityDescriptionData(
                xmlData.name,
                (AccessLevels)xmlData.accessLevel,
                (VisibilityLevels)xmlData.visibility,
                (ActivityCharacteristics)xmlData.characteristics,
                description,
                observedParameters,
                capabilities,
                xmlData.@namespace);
        }

        /// <summary>
        /// Turns received parameter values into parameters by looking up each value's description
        /// by name in the container. Because it is an iterator, nothing runs until the caller
        /// enumerates, and exceptions surface there. A null input sequence yields nothing.
        /// </summary>
        private static IEnumerable<IParameter> CreateParameters(IParameterDescriptionContainer container, IEnumerable<ParameterType> xmlParameters)
        {
            if (xmlParameters != null)
            {
                foreach (var xmlData in xmlParameters)
                {
                    // Values whose name the description does not know are logged as errors and
                    // skipped, so a partially matching payload still produces the remaining
                    // parameters.
                    if (!container.HasParameter(xmlData.name))
                    {
                        logger.Error("Unknown Parameter [" + xmlData.name + "] for " + container.DescriptionName);
                        continue;
                    }

                    // The description found by name creates the parameter, so the received value
                    // must fit that description's type. The shown code does not check whether the
                    // XML value type matches the description type.
                    var description = container.GetParameterDescription(xmlData.name);

                    // Each branch tests for one concrete proxy type and unwraps its value. A type
                    // that matches none of the branches reaches the final else and throws.
                    if (xmlData is IntParameterType)
                    {
                        var data = xmlData as IntParameterType;
                        yield return description.CreateParameterFromObject(data.value);
                    }
                    else if (xmlData is BooleanParameterType)
                    {
                        var data = xmlData as BooleanParameterType;
                        yield return description.CreateParameterFromObject(data.value);
                    }
                    else if (xmlData is StringParameterType)
                    {
                        var data = xmlData as StringParameterType;
                        yield return description.CreateParameterFromObject(data.value);
                    }
                    else if (xmlData is DoubleParameterType)
                    {
                        var data = xmlData as DoubleParameterType;
                        yield return description.CreateParameterFromObject(data.value);
                    }
                    else if (xmlData is FloatParameterType)
                    {
                        var data = xmlData as FloatParameterType;
                        yield return description.CreateParameterFromObject(data.value);
                    }
                    else if (xmlData is ReferenceParameterType)
                    {
                        var data = xmlData as ReferenceParameterType;
                        // A reference parameter without a Reference element becomes a parameter
                        // holding null. A present element is converted by
                        // CreateMachineObjectReference, which may itself return null or throw
                        // XmlException for an unreadable id.
                        yield return description.CreateParameterFromObject(data.Reference != null ? CreateMachineObjectReference(data.Reference) : null);
                    }
                    else if (xmlData is PositionParameterType)
                    {
                        var data = xmlData as PositionParameterType;
                        // A position's unit is passed on as received, and a null unit becomes an
                        // empty string. The Vector element itself is dereferenced without a check.
                        yield return description.CreateParameterFromObject(
                            new Vector(
                                data.Vector.x,
                                data.Vector.y,
                                data.Vector.z,
                                string.IsNullOrEmpty(data.Vector.unit) ? string.Empty : data.Vector.unit));
                    }
                    else if (xmlData is CuboidParameterType)
                    {
                        // The flat cuboid element is split into two vectors that share one unit:
                        // x, y and z form the first vector, and width, depth and height form the
                        // second. A null unit becomes an empty string for both.
                        var data = xmlData as CuboidParameterType;
                        yield return description.CreateParameterFromObject(
                            new Cuboid(
                            new Vector(
                                data.Cuboid.x,
                                data.Cuboid.y,
                                data.Cuboid.z,
                                string.IsNullOrEmpty(data.Cuboid.unit) ? string.Empty : data.Cuboid.unit),
                            new Vector(
                                data.Cuboid.width,
                                data.Cuboid.depth,
                                data.Cuboid.height,
                                string.IsNullOrEmpty(data.Cuboid.unit) ? string.Empty : data.Cuboid.unit)));
                    }
                    else if (xmlData is DateTimeParameterType)
                    {
                        var data = xmlData as DateTimeParameterType;
                        yield return description.CreateParameterFromObject(data.value);
                    }
                    else
                    {
                        // Aborts the enumeration at the first unsupported value. Values yielded
                        // before it have already reached the caller.
                        throw new ArgumentException("unsupported ParameterType: " + xmlData);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the flags, attributes, increment, access, visibility and sort order of an integer
        /// description into a ParameterFactory and lets it create the description. The float,
        /// double and DateTime variants below follow the same pattern.
        /// </summary>
        private static IParameterDescription CreateParameterDescription(IntParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<int>();
            // HasDefault and HasBounds are copied unconditionally, while the values they govern
            // are only assigned further down when the matching flag is set.
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            // Attributes, access level and visibility are numeric casts from the webservice enums.
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;
            factory.IncrementValue = xmlParameter.incrementValue;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            // A unit is optional. Symbol and precision are resolved together through UnitPool, and
            // the factory keeps its own default when no Unit element is sent.
            if (xmlParameter.Unit != null)
            {
                factory.Unit = UnitPool.GetUnit(xmlParameter.Unit.symbol, xmlParameter.Unit.precision);
            }

            // An enumeration is only attached when at least one option exists. An empty array
            // behaves like a missing one, and the parameter stays free-valued.
            if (xmlParameter.Enumeration != null && xmlParameter.Enumeration.Length > 0)
            {
                var enumeration = new Enumeration<int>();
                foreach (var option in xmlParameter.Enumeration)
                {
                    // Options are added in XML order, each pairing the value with its display
                    // name.
                    enumeration.AddOption(option.value, option.name);
                }

                factory.Enumeration = enumeration;
            }

            // defaultValue is only read when hasDefault is set. The XML value is ignored
            // otherwise, even if it was sent.
            if (xmlParameter.hasDefault)
            {
                factory.DefaultValue = xmlParameter.defaultValue;
            }

            // Both bounds are read together under one flag, so there is no way to send only a
            // minimum or only a maximum.
            if (xmlParameter.hasBounds)
            {
                factory.MinValue = xmlParameter.minValue;
                factory.MaxValue = xmlParameter.maxValue;
            }

            // A missing displayName falls back to the technical name. For example, a description
            // named Speed without displayName is created with Speed as both names.
            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// Same sequence as the integer variant, for single-precision values.
        /// </summary>
        private static IParameterDescription CreateParameterDescription(FloatParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<float>();
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;
            factory.IncrementValue = xmlParameter.incrementValue;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            if (xmlParameter.Unit != null)
            {
                factory.Unit = UnitPool.GetUnit(xmlParameter.Unit.symbol, xmlParameter.Unit.precision);
            }

            if (xmlParameter.Enumeration != null && xmlParameter.Enumeration.Length > 0)
            {
                var enumeration = new Enumeration<float>();
                foreach (var option in xmlParameter.Enumeration)
                {
                    enumeration.AddOption(option.value, option.name);
                }

                factory.Enumeration = enumeration;
            }

            if (xmlParameter.hasDefault)
            {
                factory.DefaultValue = xmlParameter.defaultValue;
            }

            if (xmlParameter.hasBounds)
            {
                factory.MinValue = xmlParameter.minValue;
                factory.MaxValue = xmlParameter.maxValue;
            }

            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// Same sequence as the integer variant, for double-precision values.
        /// </summary>
        private static IParameterDescription CreateParameterDescription(DoubleParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<double>();
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;
            factory.IncrementValue = xmlParameter.incrementValue;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            if (xmlParameter.Unit != null)
            {
                factory.Unit = UnitPool.GetUnit(xmlParameter.Unit.symbol, xmlParameter.Unit.precision);
            }

            if (xmlParameter.Enumeration != null && xmlParameter.Enumeration.Length > 0)
            {
                var enumeration = new Enumeration<double>();
                foreach (var option in xmlParameter.Enumeration)
                {
                    enumeration.AddOption(option.value, option.name);
                }
                   
                factory.Enumeration = enumeration;
            }

            if (xmlParameter.hasDefault)
            {
                factory.DefaultValue = xmlParameter.defaultValue;
            }

            if (xmlParameter.hasBounds)
            {
                factory.MinValue = xmlParameter.minValue;
                factory.MaxValue = xmlParameter.maxValue;
            }

            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// Same as the integer variant except that no unit is read, because the description type
        /// carries none for DateTime values.
        /// </summary>
        private static IParameterDescription CreateParameterDescription(DateTimeParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<DateTime>();
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;
            factory.IncrementValue = xmlParameter.incrementValue;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            if (xmlParameter.Enumeration != null && xmlParameter.Enumeration.Length > 0)
            {
                var enumeration = new Enumeration<DateTime>();
                foreach (var option in xmlParameter.Enumeration)
                {
                    enumeration.AddOption(option.value, option.name);
                }

                factory.Enumeration = enumeration;
            }

            if (xmlParameter.hasDefault)
            {
                factory.DefaultValue = xmlParameter.defaultValue;
            }

            if (xmlParameter.hasBounds)
            {
                factory.MinValue = xmlParameter.minValue;
                factory.MaxValue = xmlParameter.maxValue;
            }

            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// Position descriptions carry their default, bounds and increment as vector elements, each
        /// built by Vector.Create from x, y and z, the element's unit and the literal "m".
        /// </summary>
        private static IParameterDescription CreateParameterDescription(PositionParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<Vector>();
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            if (xmlParameter.Unit != null)
            {
                factory.Unit = UnitPool.GetUnit(xmlParameter.Unit.symbol, xmlParameter.Unit.precision);
            }

            // Tests the factory's flag, which was just copied from hasDefault. The DefaultValue
            // element is only dereferenced when the flag is set, so it may be absent otherwise.
            if (factory.HasDefault)
            {
                factory.DefaultValue = Vector.Create(
                    xmlParameter.DefaultValue.x,
                    xmlParameter.DefaultValue.y,
                    xmlParameter.DefaultValue.z,
                    xmlParameter.DefaultValue.unit,
                    "m");
            }

            // MinValue and MaxValue are both dereferenced when hasBounds is set, so the XML must
            // then carry both elements.
            if (factory.HasBounds)
            {
                factory.MinValue = Vector.Create(
                    xmlParameter.MinValue.x,
                    xmlParameter.MinValue.y,
                    xmlParameter.MinValue.z,
                    xmlParameter.MinValue.unit,
                    "m");
                factory.MaxValue = Vector.Create(
                    xmlParameter.MaxValue.x,
                    xmlParameter.MaxValue.y,
                    xmlParameter.MaxValue.z,
                    xmlParameter.MaxValue.unit,
                    "m");
            }

            // The increment is built without any flag check, so a position description must always
            // carry an IncrementValue element. A null one makes this line throw
            // NullReferenceException.
            factory.IncrementValue = Vector.Create(
                xmlParameter.IncrementValue.x,
                xmlParameter.IncrementValue.y,
                xmlParameter.IncrementValue.z,
                xmlParameter.IncrementValue.unit,
                "m");

            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// Builds a cuboid description. Each cuboid value is assembled from two vectors made with
        /// Vector.Create: x, y and z form the first, and width, depth and height form the second,
        /// both using the value's own unit and the literal "m".
        /// </summary>
        private static IParameterDescription CreateParameterDescription(CuboidParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<Cuboid>();
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            if (xmlParameter.Unit != null)
            {
                factory.Unit = UnitPool.GetUnit(xmlParameter.Unit.symbol, xmlParameter.Unit.precision);
            }

            // As with positions, the default element is only read when the copied HasDefault flag
            // is set.
            if (factory.HasDefault)
            {
                factory.DefaultValue = new Cuboid(
                    Vector.Create(xmlParameter.DefaultValue.x, xmlParameter.DefaultValue.y, xmlParameter.DefaultValue.z, xmlParameter.DefaultValue.unit, "m"),
                    Vector.Create(xmlParameter.DefaultValue.width, xmlParameter.DefaultValue.depth, xmlParameter.DefaultValue.height, xmlParameter.DefaultValue.unit, "m"));
            }

            // Both bound elements must be present once hasBounds is set, because both are
            // dereferenced.
            if (factory.HasBounds)
            {
                factory.MinValue = new Cuboid(
                    Vector.Create(xmlParameter.MinValue.x, xmlParameter.MinValue.y, xmlParameter.MinValue.z, xmlParameter.MinValue.unit, "m"),
                    Vector.Create(xmlParameter.MinValue.width, xmlParameter.MinValue.depth, xmlParameter.MinValue.height, xmlParameter.MinValue.unit, "m"));
                factory.MaxValue = new Cuboid(
                    Vector.Create(xmlParameter.MaxValue.x, xmlParameter.MaxValue.y, xmlParameter.MaxValue.z, xmlParameter.MaxValue.unit, "m"),
                    Vector.Create(xmlParameter.MaxValue.width, xmlParameter.MaxValue.depth, xmlParameter.MaxValue.height, xmlParameter.MaxValue.unit, "m"));
            }

            // Like the position variant, the increment is read unconditionally, so the element is
            // required for every cuboid description.
            factory.IncrementValue = new Cuboid(
                    Vector.Create(xmlParameter.IncrementValue.x, xmlParameter.IncrementValue.y, xmlParameter.IncrementValue.z, xmlParameter.IncrementValue.unit, "m"),
                    Vector.Create(xmlParameter.IncrementValue.width, xmlParameter.IncrementValue.depth, xmlParameter.IncrementValue.height, xmlParameter.IncrementValue.unit, "m"));

            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// A string description reads no unit, increment or bounds. HasBounds is still copied onto
        /// the factory, but no minimum or maximum is ever supplied for it.
        /// </summary>
        private static IParameterDescription CreateParameterDescription(StringParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<string>();
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            // The string enumeration is nested one level deeper than the numeric ones, inside an
            // Option array, so the wrapper and the array are both checked before options are read.
            if (xmlParameter.Enumeration != null && xmlParameter.Enumeration.Option != null && xmlParameter.Enumeration.Option.Length > 0)
            {
                var enumeration = new Enumeration<string>();
                foreach (var option in xmlParameter.Enumeration.Option)
                {
                    enumeration.AddOption(option.value, option.name);
                }

                factory.Enumeration = enumeration;
            }

            if (xmlParameter.hasDefault)
            {
                factory.DefaultValue = xmlParameter.defaultValue;
            }

            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// Booleans read no unit, increment or bounds. Only the optional enumeration and default
        /// are taken over.
        /// </summary>
        private static IParameterDescription CreateParameterDescription(BooleanParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<bool>();
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            if (xmlParameter.Enumeration != null && xmlParameter.Enumeration.Length > 0)
            {
                var enumeration = new Enumeration<bool>();
                foreach (var option in xmlParameter.Enumeration)
                {
                    enumeration.AddOption(option.value, option.name);
                }

                factory.Enumeration = enumeration;
            }

            if (xmlParameter.hasDefault)
            {
                factory.DefaultValue = xmlParameter.defaultValue;
            }

            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// Reference descriptions express their allowed values as an enumeration of machine object
        /// references. The default is chosen by its index in that enumeration.
        /// </summary>
        private static IParameterDescription CreateParameterDescription(ReferenceParameterDescriptionType xmlParameter)
        {
            var factory = new ParameterFactory<MachineObjectReference>();
            factory.HasDefault = xmlParameter.hasDefault;
            factory.HasBounds = xmlParameter.hasBounds;
            factory.Attributes = (ParameterAttributes)xmlParameter.attributes;

            factory.AccessLevel = (AccessLevels)xmlParameter.accessLevel;
            factory.Visibility = (VisibilityLevels)xmlParameter.visibility;
            factory.Sort = xmlParameter.sort;

            if (xmlParameter.Enumeration != null && xmlParameter.Enumeration.Option != null && xmlParameter.Enumeration.Option.Length > 0)
            {
                var enumeration = new Enumeration<MachineObjectReference>();
                foreach (var option in xmlParameter.Enumeration.Option)
                {
                    // An option without a Reference element is kept as a null option under its
                    // display name, so an explicit "none" choice can be offered.
                    if (option.Reference != null)
                    {
                        Guid objectID;
                        // A present objectId must be a valid GUID. There is no FormatException
                        // handling here, so a malformed id aborts the whole description.
                        if (option.Reference.objectId != null)
                        {
                            objectID = new Guid(option.Reference.objectId);
                        }
                        else
                        {
                            objectID = Guid.Empty;
                        }

                        // A missing description name becomes an empty string so that the
                        // StartsWith test below cannot fail on null.
                        string machineObjectDescription = option.Reference.descriptionName ?? string.Empty;
                        bool isCapability = false;
                        // A "Capability:" prefix marks a capability rather than a machine object
                        // description. The prefix is stripped before any reference is built. For
                        // example, "Capability:Gripper" becomes "Gripper" with isCapability set.
                        if (machineObjectDescription.StartsWith("Capability:"))
                        {
                            isCapability = true;
                            machineObjectDescription = machineObjectDescription.Substring("Capability:".Length);
                        }

                        // The reference kind is picked by precedence: an id gives an object
                        // reference with id, a name without an id gives an object reference by
                        // name, and otherwise the stripped description becomes a capability or
                        // description reference. Only null counts as absent here, unlike
                        // CreateMachineObjectReference, which also treats empty strings as absent.
                        MachineObjectReference machineObjectReference;
                        if (option.Reference.objectId != null)
                        {
                            machineObjectReference = MachineObjectReference.FromObject(machineObjectDescription, option.Reference.name, objectID);
                        }
                        else if (option.Reference.name != null)
                        {
                            machineObjectReference = MachineObjectReference.FromObject(machineObjectDescription, option.Reference.name);
                        }
                        else if (isCapability)
                        {
                            machineObjectReference = MachineObjectReference.FromCapability(machineObjectDescription);
                        }
                        else
                        {
                            machineObjectReference = MachineObjectReference.FromDescription(machineObjectDescription);
                        }

                        // Each reference option keeps its XML display name, in XML order, which is
                        // what the default index below refers to.
                        enumeration.AddOption(machineObjectReference, option.name);
                    }
                    else
                    {
                        enumeration.AddOption(null, option.name);
                    }
                }

                factory.Enumeration = enumeration;
            }

            if (xmlParameter.hasDefault)
            {
                // The default is looked up by position in the enumeration built above. A default
                // index therefore only makes sense when options were sent, and its meaning depends
                // on the option order in the XML.
                factory.DefaultValue = factory.Enumeration.GetEnumValue(xmlParameter.defaultValueIndex);
            }

            return factory.Create(xmlParameter.name, xmlParameter.displayName ?? xmlParameter.name);
        }

        /// <summary>
        /// Dispatches each received description to the overload for its concrete proxy type. The
        /// iterator is lazy, so callers see the ArgumentException for an unknown type only when
        /// they enumerate.
        /// </summary>
        private static IEnumerable<IParameterDescription> CreateParameterDescriptions(IEnumerable<ParameterDescriptionType> xmlDescriptions)
        {
            if (xmlDescriptions != null)
            {
                foreach (var xmlParameter in xmlDescriptions)
                {
                    if (xmlParameter is IntParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as IntParameterDescriptionType);
                    }
                    else if (xmlParameter is BooleanParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as BooleanParameterDescriptionType);
                    }
                    else if (xmlParameter is StringParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as StringParameterDescriptionType);
                    }
                    else if (xmlParameter is DoubleParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as DoubleParameterDescriptionType);
                    }
                    else if (xmlParameter is FloatParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as FloatParameterDescriptionType);
                    }
                    else if (xmlParameter is ReferenceParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as ReferenceParameterDescriptionType);
                    }
                    else if (xmlParameter is PositionParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as PositionParameterDescriptionType);
                    }
                    else if (xmlParameter is CuboidParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as CuboidParameterDescriptionType);
                    }
                    else if (xmlParameter is DateTimeParameterDescriptionType)
                    {
                        yield return CreateParameterDescription(xmlParameter as DateTimeParameterDescriptionType);
                    }
                    else
                    {
                        // Stops at the first unsupported description. Descriptions yielded before
                        // it may already have been consumed by the caller's list.
                        throw new ArgumentException("unsupported ParameterDescriptionType: " + xmlParameter);
                    }
                }
            }
        }
        
        /// <summary>
        /// Creates an activity from the provided activity description and XML data.
        /// </summary>
        /// <param name="activityDescription">
        /// The type describing the activity to create.
        /// </param>
        /// <param name="xmlData">
        /// The XML data of the activity.
        /// </param>
        /// <returns>
        /// The .NET <see cref="IActivityData" /> object representing the specified Activity.
        /// </returns>
        public static IActivityData CreateActivity(IActivityDescriptionData activityDescription, ActivityType xmlData)
        {
            // Unlike CreateMachineObject, there is no wrapping try block here, so conversion
            // exceptions from CreateParameters reach the caller unchanged. Unknown parameter names
            // are still only logged and skipped.
            var parameterList = new List<IParameter>();
            if (xmlData.Parameters != null)
            {
                parameterList.AddRange(CreateParameters(activityDescription, xmlData.Parameters.Items));
            }

            return new ActivityData(activityDescription, parameterList);
        }

        /// <summary>
        /// Creates an activity result from the provided activity description and XML data.
        /// </summary>
        /// <param name="activityDescription">
        /// The type describing the activity result to create.
        /// </param>
        /// <param name="xmlData">
        /// The XML data of the activity result.
        /// </param>
        /// <returns>
        /// The .NET <see cref="IActivityResultData" /> object representing the specified activity result.
        /// </returns>
        public static IActivityResultData CreateActivityResult(IActivityDescriptionData activityDescription, ActivityResultType xmlData)
        {
            // Result parameters are matched against the activity description in the same way as
            // activity parameters, so the same name lookup and skipping rules apply.
            var parameterList = new List<IParameter>();
            if (xmlData.Parameters != null)
            {
                parameterList.AddRange(CreateParameters(activityDescription, xmlData.Parameters.Items));
            }

            // A result without a RuntimeError element produces a result with a null error, which
            // is how success is represented in the created object.
            PalActivityRuntimeError runtimeError = null;
            if (xmlData.RuntimeError != null)
            {
                runtimeError = CreateActivityRuntimeError(xmlData.RuntimeError);
            }

            return new ActivityResultData(
                activityDescription,
                runtimeError,
                parameterList);
        }

        /// <summary>
        /// Creates a runtime error object from the provided XML data.
        /// </summary>
        /// <param name="runtimeError">
        /// The XML type that describes the runtime error.
        /// </param>
        /// <returns>
        /// A .NET <see cref="Telbezo.Palplus.Base.Exceptions.PalActivityRuntimeError" /> object 
        /// representing the specified runtime error.
        /// </returns>
        private static PalActivityRuntimeError CreateActivityRuntimeError(ActivityResultTypeRuntimeError runtimeError)
        {
            // Args itself is dereferenced without a check, and only a null Items array is
            // tolerated. Each argument goes through ToFormattableArgument so that quantities and
            // vectors arrive converted into their display units.
            var args = new List<object>();
            foreach (var dataObject in runtimeError.Args.Items ?? new object[] { })
            {
                args.Add(ToFormattableArgument(dataObject));
            }

            // Webservice internally references some PAL error codes from within webservice
            // activities... A PAL error code unknown to this application is translated into
            // PalError.UnspecifiedRuntimeError.
            var reason = PalError.UnspecifiedRuntimeError;
            // The catch-all also covers a null reason, for which Enum.Parse throws
            // ArgumentNullException, so any unparsable reason leaves UnspecifiedRuntimeError in
            // place. Enum.Parse also accepts numeric strings, which are cast without a check that
            // the value is defined.
            try
            {
                reason = (PalError)Enum.Parse(typeof(PalError), runtimeError.reason);
            }
            catch
            {
            }

            // Message, reason, localisation key and converted arguments go into the runtime error
            // in that order.
            return new PalActivityRuntimeError(runtimeError.message, reason, runtimeError.key, args.ToArray());
        }

        /// <summary>
        /// Creates a <see cref="ISystemMessage"/> object as represented by the supplied data object.
        /// </summary>
        /// <param name="xmlData">The data.</param>
        /// <returns>A new instance of type <see cref="ISystemMessage"/> representing the specified
        /// XML data object.</returns>
        public static ISystemMessage CreateSystemMessage(SystemMessageType xmlData)
        {
            SystemMessageSeverity severity;
            // Maps the four webservice severities onto system message severities; an activity
            // confirmation becomes a Question. Any other value throws ArgumentException before
            // anything else is read.
            switch (xmlData.messageType)
            {
                case MessageSeverity.Error: severity = SystemMessageSeverity.Error; break;
                case MessageSeverity.Info: severity = SystemMessageSeverity.Information; break;
                case MessageSeverity.ActivityConfirmation: severity = SystemMessageSeverity.Question; break;
                case MessageSeverity.Warning: severity = SystemMessageSeverity.Warning; break;
                default: throw new ArgumentException("unsupported message severity");
            }

            var actions = new List<MessageAction>();
            // The Actions array is iterated without a null check, so every message needs at least
            // an empty Actions element. Each action keeps its localized text and its action
            // identifier.
            foreach (var xmlAction in xmlData.Actions)
            {
                var messageAction = new MessageAction(xmlAction.localizedAction, xmlAction.action);
                actions.Add(messageAction);
            }

            // The default action must index an existing action. With three actions only 0, 1 or 2
            // pass, and a message without any actions is always rejected here.
            if (xmlData.defaultAction < 0 || xmlData.defaultAction >= actions.Count)
            {
                throw new ArgumentException("invalid defaultAction index");
            }

            string id = xmlData.id;
            // Compares the raw display mode string with the enum member name. Only an exact
            // "DisplayAutoClose" auto-closes, and every other value, null included, gives
            // DisplayUncloseable.
            SystemMessageDisplayMode displayMode = xmlData.displayMode == SystemMessageDisplayMode.DisplayAutoClose.ToString() ? SystemMessageDisplayMode.DisplayAutoClose : SystemMessageDisplayMode.DisplayUncloseable;

            List<object> arguments = new List<object>();
            // Both the Arguments wrapper and its Items may be absent, and either case gives an
            // empty argument list.
            foreach (var item in xmlData.Arguments != null && xmlData.Arguments.Items != null ? xmlData.Arguments.Items : new object[] { })
            {
                arguments.Add(ToFormattableArgument(item));
            }

            ISystemMessage msg = null;
            // Tries to build the message with a parsed error code. If parsing fails for any
            // reason, including a null or unknown code, the catch-all builds the same message
            // without an error code. Because the constructor call is inside the try, an exception
            // from it also leads to the second constructor.
            try
            {
                PalError errorCode = (PalError)Enum.Parse(typeof(PalError), xmlData.errorCode);
                msg = new SystemMessage(id, severity, errorCode, displayMode, actions[xmlData.defaultAction], actions.ToArray(), xmlData.localizationKey, arguments.ToArray());
            }
            catch
            {
                msg = new SystemMessage(id, severity, displayMode, actions[xmlData.defaultAction], actions.ToArray(), xmlData.localizationKey, arguments.ToArray());
            }

            return msg;
        }

        /// <summary>
        /// Converts the argument to a formattable argument and does unit conversion.
        /// </summary>
        /// <param name="argument">The argument.</param>
        /// <returns>The argument</returns>
        public static object ToFormattableArgument(object argument)
        {
            // Quantities and vectors are converted from SI values into their display units, and
            // any other argument is returned unchanged. A display unit the pool cannot resolve
            // yields the string "<unsupported>" instead of throwing.
            if (argument is QuantityType)
            {
                QuantityType quantity = argument as QuantityType;
                if (!string.IsNullOrEmpty(quantity.displayUnit))
                {
                    Unit u = UnitPool.GetUnit(quantity.displayUnit);
                    if (u != null)
                    {
                        // The SI value is converted through the display unit, and the resulting
                        // quantity carries that unit for formatting.
                        return new Quantity(u.ConvertFromSI(quantity.Value), u);
                    }
                    else
                    {
                        return "<unsupported>";
                    }
                }
                else
                {
                    // Without a display unit the SI value is kept unconverted and paired with an
                    // empty unit.
                    return new Quantity(quantity.Value, string.Empty);
                }
            }
            else if (argument is VectorType)
            {
                VectorType vector = argument as VectorType;
                // A single displayUnit applies to all three axes. Only when it is empty are the
                // per-axis units below used.
                if (!string.IsNullOrEmpty(vector.displayUnit))
                {
                    Unit u = UnitPool.GetUnit(vector.displayUnit);
                    if (u != null)
                    {
                        return new Vector(u.ConvertFromSI(vector.Value.x), u.ConvertFromSI(vector.Value.y), u.ConvertFromSI(vector.Value.z), u);
                    }
                    else
                    {
                        return "<unsupported>";
                    }
                }
                else
                {
                    // An empty per-axis unit falls back to the pool's unit for the empty symbol,
                    // and all three axes must resolve. If any axis resolves to null, the whole
                    // vector is replaced by "<unsupported>".
                    Unit unitX = !string.IsNullOrEmpty(vector.displayUnitX) ? UnitPool.GetUnit(vector.displayUnitX) : UnitPool.GetUnit(string.Empty);
                    Unit unitY = !string.IsNullOrEmpty(vector.displayUnitY) ? UnitPool.GetUnit(vector.displayUnitY) : UnitPool.GetUnit(string.Empty);
                    Unit unitZ = !string.IsNullOrEmpty(vector.displayUnitZ) ? UnitPool.GetUnit(vector.displayUnitZ) : UnitPool.GetUnit(string.Empty);
                    if (unitX != null && unitY != null && unitZ != null)
                    {
                        return new Vector(unitX.ConvertFromSI(vector.Value.x), unitY.ConvertFromSI(vector.Value.y), unitZ.ConvertFromSI(vector.Value.z), unitX, unitY, unitZ);
                    }
                    else
                    {
                        return "<unsupported>";
                    }
                }
            }
            else
            {
                // Arguments that are neither quantities nor vectors are passed through unchanged.
                return argument;
            }
        }

        /// <summary>
        /// Creates the state description from the provided XML element.
        /// </summary>
        public static StateDescription CreateStateDescription(StateDescriptionType xmlData)
        {
            MachineOperationState operationState;
            // Each switch translates one webservice enum into its base counterpart and throws
            // XmlException for any value it does not list, so a new state on the webservice side
            // fails here rather than being silently mapped.
            switch (xmlData.machineOperationState)
            {
                case StateDescriptionTypeMachineOperationState.ActivityExecution: operationState = MachineOperationState.ActivityExecution; break;
                case StateDescriptionTypeMachineOperationState.OperationSetup: operationState = MachineOperationState.OperationSetup; break;
                case StateDescriptionTypeMachineOperationState.BackupRestore: operationState = MachineOperationState.BackupRestore; break;
                default: throw new XmlException("unsupported operation state: " + xmlData.machineOperationState);
            }

            AccessMode reservationMode;
            switch (xmlData.reservationMode)
            {
                case StateDescriptionTypeReservationMode.Shared: reservationMode = AccessMode.Shared; break;
                case StateDescriptionTypeReservationMode.Exclusive: reservationMode = AccessMode.Exclusive; break;
                default: throw new XmlException("unsupported reservationMode " + xmlData.reservationMode);
            }

            // Locked resources and pending actions are numeric casts of the received flag values,
            // so their bit layouts must match on both sides.
            StateDescription stateDescription = new StateDescription(operationState, reservationMode, (RobotResources)xmlData.lockedResources, (MachineStatePendingAction)xmlData.pendingActions);
            // Executor states are optional. Without them the description holds only the
            // machine-wide state.
            if (xmlData.ActivityExecutorStates != null)
            {
                foreach (var curActivityState in xmlData.ActivityExecutorStates)
                {
                    ActivityState curState;
                    // Running and waiting executor states map to the shorter Running and Waiting
                    // names. Off and Idle map one to one.
                    switch (curActivityState.state)
                    {
                        case StateDescriptionTypeActivityExecutorStateState.Off: curState = ActivityState.Off; break;
                        case StateDescriptionTypeActivityExecutorStateState.Idle: curState = ActivityState.Idle; break;
                        case StateDescriptionTypeActivityExecutorStateState.ActivityRunning: curState = ActivityState.Running; break;
                        case StateDescriptionTypeActivityExecutorStateState.ActivityWaiting: curState = ActivityState.Waiting; break;
                        default: throw new XmlException("unsupported activity state: " + curActivityState.state);
                    }

                    RobotResources resource;
                    // Only the exact names LeftHead and RightHead are recognised. Any other
                    // resource name, null included, is recorded under RobotResources.None.
                    if (curActivityState.resourceName == "LeftHead")
                    {
                        resource = RobotResources.LeftHead;
                    }
                    else if (curActivityState.resourceName == "RightHead")
                    {
                        resource = RobotResources.RightHead;
                    }
                    else
                    {
                        resource = RobotResources.None;
                    }

                    // Each executor adds one activity state in XML order. How duplicate resources
                    // are treated is left to StateDescription.
                    stateDescription.AddActivityState(resource, curState);
                }
            }

            return stateDescription;
        }

        /// <summary>
        /// Creates a new StateDescriptionEventArgs object from the given XMLElement
        /// The root element has to contain attributes "machineOperationState", "reservationMode", "lockedResources" and "pendingActions".
        /// </summary>
        /// <param name="element">XMLElement containing the state description's data</param>
        /// <returns>A new StateDescriptionEventArgs object initialized with the values from the specified XMLElement.</returns>
        public static StateDescriptionEventArgs CreateStateDescriptionEventArgs(System.Xml.XmlElement element)
        {
            // Reads the state straight from a raw XmlElement rather than a proxy object. The
            // attribute indexer returns null for a missing attribute, so reading Value then throws
            // NullReferenceException. The two numeric attributes are parsed with int.Parse, which
            // throws FormatException for non-integer text. Unlike CreateStateDescription, no
            // executor states are read, so the event args carry only the machine-wide state.
            XmlAttribute machineOperationStateAttr = element.Attributes["machineOperationState"];
            XmlAttribute pendingActionsAttr = element.Attributes["pendingActions"];

            // parse machine operation state
            MachineOperationState operationState;
            // The switch matches the exact attribute text and is case-sensitive, so
            // "activityexecution" is rejected with XmlException.
            switch (machineOperationStateAttr.Value)
            {
                case "ActivityExecution": operationState = MachineOperationState.ActivityExecution; break;
                case "OperationSetup": operationState = MachineOperationState.OperationSetup; break;
                case "BackupRestore": operationState = MachineOperationState.BackupRestore; break;
                default: throw new XmlException("unsupported operation state: " + machineOperationStateAttr.Value);
            }

            // parse reservation mode
            AccessMode reservationMode;
            // The reservation mode attribute is read twice, once for the switch and again for the
            // error message.
            switch (element.Attributes["reservationMode"].Value)
            {
                case "Shared": reservationMode = AccessMode.Shared; break;
                case "Exclusive": reservationMode = AccessMode.Exclusive; break;
                default: throw new XmlException("unsupported reservation mode: " + element.Attributes["reservationMode"].Value);
            }

            // parse locked resources
            RobotResources resources = (RobotResources)int.Parse(element.Attributes["lockedResources"].Value);

            // parse pending actions
            MachineStatePendingAction pendingActions = (MachineStatePendingAction)int.Parse(pendingActionsAttr.Value);

            // create state description and create event args with them
            return new StateDescriptionEventArgs(new StateDescription(operationState, reservationMode, resources, pendingActions));
        }

        /// <summary>
        /// Creates a reference data object from the supplied webservice type.
        /// </summary>
        /// <param name="referenceData">
        /// The XML structure to create the reference from.
        /// </param>
        /// <returns>
        /// A new <see cref="Telbezo.Palplus.Base.MachineObjectReference" /> instance 
        /// representing the specified reference data.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// The <paramref name="referenceData"/> argument is invalid.
        /// </exception>
        public static Telbezo.Palplus.Base.MachineObjectReference CreateMachineObjectReference(ReferenceType referenceData)
        {
            // Called by CreateParameters for reference-valued parameters. Unlike the reference
            // code in CreateMachineObject, a malformed id is an error here and not ignored.
            if (referenceData == null)
            {
                throw new ArgumentNullException("referenceData");
            }

            var machineObjectID = Guid.Empty;
            try
            {
                // Null and empty ids are both treated as absent and leave Guid.Empty. A malformed
                // id is rethrown as XmlException with the FormatException kept as the inner
                // exception.
                if (!string.IsNullOrEmpty(referenceData.objectId))
                {
                    machineObjectID = new Guid(referenceData.objectId);
                }
            }
            catch (FormatException ex)
            {
                throw new XmlException("Invalid GUID string.", ex);
            }

            // if name is specified
            if (!string.IsNullOrEmpty(referenceData.name))
            {
                if (machineObjectID != Guid.Empty)
                {
                    return Telbezo.Palplus.Base.MachineObjectReference.FromObject(referenceData.descriptionName, referenceData.name, machineObjectID);
                }
                else
                {
                    return Telbezo.Palplus.Base.MachineObjectReference.FromObject(referenceData.descriptionName, referenceData.name);
                }
            }
            else if (!string.IsNullOrEmpty(referenceData.descriptionName))
            {
                // if not, but description is specified => single reference
                if (referenceData.descriptionName.StartsWith("Capability:"))
                {
                    return Telbezo.Palplus.Base.MachineObjectReference.FromCapability(referenceData.descriptionName.Substring("Capability:".Length));
                }
                else
                {
                    return Telbezo.Palplus.Base.MachineObjectReference.FromDescription(referenceData.descriptionName);
                }
            }

            // if neither name nor description is specified -> empty
            return null;
        }

        /// <summary>
        /// Creates a pyhsical <see cref="InaccessibleSpaceData"/> object using the parameters defined by the supplied XML structure.
        /// </summary>
        /// <param name="xmlData">
        /// The XML type that specifies the parameters of the extents object to create.
        /// </param>
        /// <returns>
        /// A <see cref="InaccessibleSpaceData" /> representing the specified physical extents object.
        /// </returns>
        /// <exception cref="XmlException">
        /// The specified XML structure is not valid.
        /// </exception>
        public static InaccessibleSpaceData CreateInaccessibleSpace(InaccessibleSpaceType xmlData)
        {
            // Origin and Extents are dereferenced without checks, so both elements must be
            // present.
            PalPlusWebservice.Vector origin = xmlData.Origin;
            PalPlusWebservice.Vector extents = xmlData.Extents;                        

            // The origin is wrapped in a vector with the "m" unit, while the extents are passed as
            // three plain numbers to a different Cuboid constructor than the two-vector one used
            // for parameters.
            Cuboid coordinates = new Cuboid(
                new Telbezo.Palplus.Base.Mathematics.Vector(origin.x, origin.y, origin.z, "m"), 
                extents.x,
                extents.y,
                extents.z
                );

            // The owner check only runs after the cuboid has been built, so a missing Origin or
            // Extents fails with NullReferenceException before this XmlException can be raised.
            if (string.IsNullOrEmpty(xmlData.owner))
            {
                throw new System.Xml.XmlException("The specified extents object is not valid.");
            }

            // The owner string is resolved as an address. new Uri throws UriFormatException for a
            // non-empty string that is not a valid absolute URI.
            return new InaccessibleSpaceData(Telbezo.Palplus.Base.MachineObjectReference.FromAddress(new Uri(xmlData.owner)), coordinates);
        }

        /// <summary>
        /// Creates an object of type SystemSettings from the given webservice type.
        /// This method creates objects of type SystemSettings and SystemSettings.Network.
        /// </summary>
        /// <param name="settingsData">The system settings data of an element of type SystemSettingsType</param>
        /// <returns>A new instance of type SystemSettings populated with the values from the supplied XML element.</returns>
        public static SystemSettings CreateSystemSettings(SystemSettingsType settingsData)
        {
            // Both the settings object and its NetworkSettings element are required. Their absence
            // is reported as ArgumentNullException and XmlException respectively.
            if (settingsData == null)
                throw new System.ArgumentNullException("settingsData");

            if (settingsData.NetworkSettings == null)
                throw new System.Xml.XmlException("Missing NetworkSettings element.");

            // Network is filled by a nested object initializer without new, which sets properties
            // on the Network object that SystemSettings already holds, so that object must exist
            // after construction. Every address goes through IPAddress.Parse, which throws for
            // null or malformed text, so all five addresses must be sent even when DHCP or dynamic
            // name servers are in use.
            var result = new SystemSettings()
            {
                DeviceName = settingsData.deviceName,
                TimeZone = settingsData.timeZone,
                Culture = settingsData.culture,
                UICulture = settingsData.uiCulture,
                Network =
                {
                    IPAddress = System.Net.IPAddress.Parse(settingsData.NetworkSettings.ipAddress),
                    SubnetMask = System.Net.IPAddress.Parse(settingsData.NetworkSettings.subnetMask),
                    DefaultGateway = System.Net.IPAddress.Parse(settingsData.NetworkSettings.defaultGateway),
                    NameServer1 = System.Net.IPAddress.Parse(settingsData.NetworkSettings.nameServer1),
                    NameServer2 = System.Net.IPAddress.Parse(settingsData.NetworkSettings.nameServer2),
                    UseDHCP = settingsData.NetworkSettings.useDHCP,
                    UseDynamicNameservers = settingsData.NetworkSettings.useDynamicNameservers,
                    MacAddress = settingsData.NetworkSettings.macAddress
                }
            };

            return result;
        }

        /// <summary>
        /// Represents a backup archive on the chosen device for restore, e.g. either local (CD/DVD, USB drive) or central.
        /// </summary>
        /// <param name="archive">The archive object that is created from XML sent from the webservice.</param>
        /// <returns>Object that contains all the information about the backup archive on the device.</returns>
        public static BackupArchiveData CreateBackupArchive(BackupArchiveType archive)
        {
            BackupArchiveData.BackupTypes backupType;
            // Maps the three known backup types and throws XmlException for any other. The archive
            // is not created for an unknown type.
            switch (archive.backupType)
            {
                case BackupArchiveTypeBackupType.External: backupType = BackupArchiveData.BackupTypes.External; break;
                case BackupArchiveTypeBackupType.Installation: backupType = BackupArchiveData.BackupTypes.Installation; break;
                case BackupArchiveTypeBackupType.User: backupType = BackupArchiveData.BackupTypes.User; break;
                default: throw new XmlException("Backup type not known: " + archive.backupType);
            }

            // The version string is parsed by System.Version, which throws for null, malformed
            // text or fewer than two components, so an archive with an unreadable version cannot
            // be listed.
            BackupArchiveData backup = new BackupArchiveData(archive.filename, backupType, archive.created, archive.comment, new Version(archive.version));
            return backup;
        }

        #endregion
    }
}

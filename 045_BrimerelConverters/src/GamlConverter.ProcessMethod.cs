/*
 * Reads a processing method by id through MillenniumToolkit objects and flattens its settings into
 * named entries in a Parameters collection, mostly through GamlParameters.Add. GetProcessMethod
 * first records the generic method parameters. It then fetches the same id again as an LC
 * processing method and walks its time groups, name groups, system suitability parameters,
 * per-component limits and default amounts, method-level properties, integration parameters and
 * integration events, in that order. Several coded fields also get a second entry translated by a
 * Utils lookup and labelled with a " Description" suffix. Any exception ends the walk and is only
 * traced, so entries added before the failure stay in parameters.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Web;

using Brimerel.GamlIO.Library;

namespace Brimerel.Converters
{
    partial class GamlConverter
    {
        private void GetProcessMethod(int processMethodId, Parameters parameters)
        {
            _dbg.Trace4("[GetProcessMethod] Start");

            try
            {
                // An id of 0 returns before any toolkit call, and because the return is inside the
                // try, the Finish trace at the end is skipped.
                if (processMethodId == 0)
                    return;

                MillenniumToolkit.Method mtkProcessingMethod = new MillenniumToolkit.Method();
                mtkProcessingMethod.FetchById(processMethodId);

                MillenniumToolkit.mtkProcessingMethodType processingType = mtkProcessingMethod.ProcessingType;

                // GC processing methods return here, before AddMethodParameters, so they add
                // nothing at all; the Finish trace is skipped here too.
                if (processingType == MillenniumToolkit.mtkProcessingMethodType.mtkPMGC)
                    return;

                // The group label is built from the method name, so a method named "Assay1" gives
                // "ProcessMethod_Assay1".
                AddMethodParameters(mtkProcessingMethod, parameters, "ProcessMethod_" + mtkProcessingMethod.Name);

                // The same id is fetched a second time as an LC process method, because the time
                // groups, name groups, components and integration data used below are reached
                // through this object.
                MillenniumToolkit.LCProcMethod processMethod = new MillenniumToolkit.LCProcMethod();
                processMethod.FetchById(processMethodId);

                string value = processMethod.Name;

                GamlParameters.Add(parameters, "Name", value, "LCProcMethod", "Process Method Name");

                string fieldName;

                // Every field of every time group is added with its value at index 0, all under
                // the same "Time Group" label.
                foreach (MillenniumToolkit.TimeGroup timegroup in processMethod.TimeGroups)
                {
                    foreach (string item in timegroup.Fields.Value)
                    {
                        fieldName = item;
                        GamlParameters.Add(parameters, fieldName, timegroup.Get(fieldName, 0), "Time Group");
                    }
                }

                string[] data;
                int index;
                string itemName;

                foreach (MillenniumToolkit.NameGroup namegroup in processMethod.NameGroups)
                {
                    // The field names are cast to string[] here; any other array type throws, and
                    // the catch then ends the whole walk.
                    data = (string[])namegroup.Fields.Value;
                    // The counter restarts for each name group, so components of different name
                    // groups reuse the labels "NameGroup_component_0", "NameGroup_component_1" and
                    // so on.
                    index = 0;

                    foreach (MillenniumToolkit.Component objComponent in namegroup.Components)
                    {
                        itemName = "NameGroup_component_" + index.ToString();

                        GamlParameters.AddFromFields(parameters, objComponent.Fields.Value, objComponent.ComponentValue, itemName);

                        index++;
                    }

                    foreach (string item in data)
                    {
                        // Field names that Utils does not recognise are filed under the "_Custom"
                        // type instead.
                        string parameterType = Utils.IsKnownParameter(item) ? "NameGroupObj" : "NameGroupObj_Custom";

                        GamlParameters.Add(parameters, item, namegroup.Get(item, 0), parameterType);
                    }
                }

                // The property is read once into a local, so the loop below works on a single
                // suitability object.
                MillenniumToolkit.SysSuitParameters sysSuitParameters = processMethod.SysSuitParameters;// call COM objects property

                string parameterName;
                string parameterDescription = "System Suitability Parameter";

                foreach (string item in sysSuitParameters.Fields.Value)
                {
                    parameterName = item;

                    // Pharmacopoeia and PlateCount are stored only in translated form, with a "
                    // Description" label; every other suitability field is stored raw.
                    if (parameterName.Equals("Pharmacopoeia"))
                        GamlParameters.Add(parameters, parameterName, Utils.GetPharmacopoeia(sysSuitParameters.Get(parameterName, 0)), parameterDescription, parameterName + " Description");

                    else if (parameterName.Equals("PlateCount"))
                        GamlParameters.Add(parameters, parameterName, Utils.GetPlateCount(sysSuitParameters.Get(parameterName, 0)), parameterDescription, parameterName + " Description");

                    else
                        GamlParameters.Add(parameters, parameterName, sysSuitParameters.Get(parameterName, 0), parameterDescription);
                }

                foreach (MillenniumToolkit.ProcMthComponent component in processMethod.Components) //Components - IProcMthComponentCollection
                {
                    // The component name is read once and used in every description below, so a
                    // component "PeakA" yields labels such as "SuitabilityLimit_PeakA".
                    string nameValue = component.Get("Name", 0);

                    foreach (MillenniumToolkit.SuitabilityLimit item in component.SuitabilityLimits)
                    {
                        foreach (string field in item.Fields.Value)
                        {
                            parameterName = field;
                            // The description is rebuilt for each field, because the "_Custom"
                            // suffix depends on that field alone.
                            parameterDescription = "SuitabilityLimit_" + nameValue;                            

                            if (!Utils.IsKnownParameter(parameterName))
                                parameterDescription += "_Custom";
                            
                            GamlParameters.Add(parameters, parameterName, item.Get(parameterName, 0), parameterDescription);
                        }
                    }

                    // The counter is per component and is appended last, so the second default
                    // amount of "PeakA" with an unknown field gets "DefaultAmount_PeakA_Custom_1".
                    int defAmountIndex = 0;
                    foreach (MillenniumToolkit.DefaultAmount defAmount in component.DefaultAmounts) 
                    {
                        foreach (string field in defAmount.Fields.Value)
                        {
                            parameterName = field;
                            parameterDescription = "DefaultAmount_" + nameValue;

                            if (!Utils.IsKnownParameter(parameterName))
                                parameterDescription += "_Custom";

                            parameterDescription = parameterDescription + "_"  + defAmountIndex;

                            GamlParameters.Add(parameters, parameterName, defAmount.Get(parameterName, 0), parameterDescription);
                        }
                        defAmountIndex++;
                    }

                    foreach (string procField in component.Fields.Value)
                    {
                        parameterName = procField;
                        parameterDescription = "ProcMthComponent_" + nameValue;

                        if (!Utils.IsKnownParameter(parameterName))
                            parameterDescription += "_Custom";

                        // Each component field is first added raw; Fit, PeakMatch, Type, Weighting
                        // and XValue then get an extra translated entry under the same
                        // description.
                        GamlParameters.Add(parameters, parameterName, component.Get(parameterName, 0), parameterDescription);

                        if (parameterName.Equals("Fit"))
                            GamlParameters.Add(parameters, parameterName, Utils.GetFit(component.Get(parameterName, 0)), parameterDescription, parameterName + " Description");

                        else if (parameterName.Equals("PeakMatch"))
                            GamlParameters.Add(parameters, parameterName, Utils.GetPeakMatch(component.Get(parameterName, 0)), parameterDescription, parameterName + " Description");

                        else if (parameterName.Equals("Type"))
                            GamlParameters.Add(parameters, parameterName, Utils.GetComType(component.Get(parameterName, 0)), parameterDescription, parameterName + " Description");

                        else if (parameterName.Equals("Weighting"))
                            GamlParameters.Add(parameters, parameterName, Utils.GetWeighting(component.Get(parameterName, 0)), parameterDescription, parameterName + " Description");

                        else if (parameterName.Equals("XValue"))
                            GamlParameters.Add(parameters, parameterName, Utils.GetXValue(component.Get(parameterName, 0)), parameterDescription, parameterName + " Description");
                    }
                }

                // The remaining method-level properties all go under the "LCProcMethod" group;
                // RTWindowPct is the only one converted with ToString here.
                GamlParameters.Add(parameters, "RTWindowPct", processMethod.RTWindowPct.ToString(), "LCProcMethod", "Retention Time Window Percentage");
                GamlParameters.Add(parameters, "AverageBy", processMethod.AverageBy, "LCProcMethod", "Average By");
                // AverageBy is stored twice, raw above and translated here, under the separate
                // name "Average By Description".
                GamlParameters.Add(parameters, "Average By Description", Utils.GetAverageBy(processMethod.AverageBy), "LCProcMethod", "Average By Description");
                GamlParameters.Add(parameters, "CCalRef1", processMethod.CCalRef1, "LCProcMethod", "Peak Name Used as CCalRef1 Parameter");
                GamlParameters.Add(parameters, "Comments", processMethod.Comments, "LCProcMethod", "Comments");
                GamlParameters.Add(parameters, "IncludeIntStdAmounts", processMethod.IncludeIntStdAmounts, "LCProcMethod", "Include Internal Standard Amount % Calculations");
                GamlParameters.Add(parameters, "RevisionComment", processMethod.RevisionComment, "LCProcMethod", "Revision Comment");

                object strArray;
                strArray = processMethod.RevisionHistory;

                // When RevisionHistory is null or DBNull, no RevisionHistory entry is added.
                if (strArray != null && strArray != DBNull.Value)
                {
                    string revisionHistory = "";

                    // Each entry is followed by a newline, so {"a","b"} becomes "a\nb\n", with a
                    // trailing newline.
                    foreach (string str in (string[])strArray)
                        revisionHistory = revisionHistory + str + "\n";

                    GamlParameters.Add(parameters, "RevisionHistory", revisionHistory, "LCProcMethod", "Revision History");
                }

                GamlParameters.Add(parameters, "UpdateRetType", processMethod.UpdateRetType, "LCProcMethod", "Retention Time Update Type");
                // As with AverageBy, the update type is added raw and then translated under its
                // own description name.
                GamlParameters.Add(parameters, "Retention Time Update Type Description", Utils.GetUpdateRetType(processMethod.UpdateRetType), "LCProcMethod", "Retention Time Update Type Description");
                GamlParameters.Add(parameters, "Version", processMethod.Version, "LCProcMethod", "Version");

                //Integration Parameters
                foreach (string item in processMethod.IntegrationParameters.Fields.Value)
                {
                    parameterName = item;
                    parameterDescription = "Integration Parameter";

                    // Integration parameter fields get the same "_Custom" suffix rule as the
                    // component fields.
                    if (!Utils.IsKnownParameter(parameterName))
                        parameterDescription += "_Custom";

                    GamlParameters.Add(parameters, parameterName, processMethod.IntegrationParameters.Get(parameterName, 0), parameterDescription);
                }

                // The index left over from the name-group loop is reset, so integration events are
                // numbered from 0.
                index = 0;

                foreach (MillenniumToolkit.IntegrationEvent integEvent in processMethod.IntegrationParameters.IntegrationEvents)
                {
                    foreach (string item in integEvent.Fields.Value)
                    {
                        fieldName = item;
                        string itemName1 = "Integration Event_" + index.ToString();

                        // For Type, the translated entry is added first; the raw entry below is
                        // still added for every field, Type included.
                        if (fieldName.Equals("Type"))
                            GamlParameters.Add(parameters, fieldName, Utils.GetEventType(integEvent.Get(fieldName, 0)), itemName1, fieldName + " Description");

                        GamlParameters.Add(parameters, fieldName, integEvent.Get(fieldName, 0), itemName1);
                    }

                    index++;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with their message and not rethrown, so the caller cannot tell
                // a partial result from a complete one; the Finish trace below still runs after
                // the catch.
                _dbg.Trace("[GetProcessMethod] ERROR: " + ErrorMessages.GetMessage(ex));
            }

            _dbg.Trace4("[GetProcessMethod] Finish");
        }
    }
}

using System;
using System.Collections.Generic;
using Mivotor.Torrerix.DDK.V2.Symbols.Client;
using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
using System.Windows.Forms;
using System.Resources;

namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    internal class GalnoTroUtils
    {
        internal static string GetResourceString(ResourceManager resMan, string key)
        {
            try
            {
                // Lookups use the culture set on Properties.Resources, even when resMan belongs to
                // another resource class.
                return resMan.GetString(key, Properties.Resources.Culture);
            }
            catch
            {
                // Any lookup failure becomes an empty string, so callers never see an exception
                // here. A missing key returns null, not an empty string.
                return string.Empty;
            }
        }

        // If the attached page is not attached find the symbolstep
        // within all the steps set into the base editMethod.
        internal static Boolean AttachStepLinkToScript(ISymbol symbol, ref ISymbolStep toAttach, IEditMethod editMethod)
        {
            // Returns false without touching toAttach when either argument is null. toAttach also
            // stays unchanged when no step matches.
            if (editMethod == null)
            {
                return false;
            }
            if (symbol == null)
            {
                return false;
            }
            Boolean found = false;
            // we need to start looking for the symbol within the editMethod.
            {
                IEnumerable<ITimeStep> timeSteps = editMethod.Stages.GetAllTimeSteps();
                foreach (ITimeStep step in timeSteps)
                {
                    IEnumerable<ISymbolStep> symbolSteps = step.SymbolSteps;
                    foreach (
                        ISymbolStep ss in symbolSteps)
                    {
                        {
                            // Symbols are compared by reference, and the first matching step
                            // across all time steps wins.
                            if (ss.Symbol == symbol)
                            {
                                toAttach = ss;
                                found = true;
                                break;
                            }
                        }
                    }
                    // Leaves the outer loop as well, once the inner loop has found a match.
                    if (found)
                    {
                        break;
                    }
                }
            }
            return found;
        }


        // Creates a new step to this page of specified stage.
        // This assumes only 1 ITimeStep per stage- we use TimeSteps[0]
        // in the code below. The new step is inserted at SymbolSteps[0].
        internal static ISymbolStep CreateStep(IPage page, ISymbol symbol, SeparationMethodStage stage, IEditMethod editMethod)
        {
            ISymbolStep newStep = null;

            if (symbol == null)
            {
                return null;
            }

            if (editMethod == null)
            {
                return null;
            }

            // No step is created unless a device view session is open.
            if (!editMethod.IsDeviceViewSessionOpen)
                return null;

            // The true argument asks GetStage to create the stage if it is missing. The null check
            // below still covers a null return.
            IStage existingStage = editMethod.Stages.GetStage(stage, true);

            if (existingStage != null)
            {
                newStep = editMethod.CreateStep(symbol, page.Component);

                // Assumes the stage has at least one time step. An empty TimeSteps list would
                // throw here. Inserting at 0 puts the new step ahead of the existing ones.
                existingStage.TimeSteps[0].SymbolSteps.Insert(0, newStep);

                return newStep;
            }

            return null;
        }
    }
}

namespace Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor
{
    /// <summary>A step of a method (a symbol step, a step link).</summary>
    public interface IStep
    {
    }
}

namespace Mivotor.DDK.V2.Helpers
{
    using System.Linq;
    using Mivotor.Torrerix.DDK.V2.InstrumentMethodEditor;
    using Mivotor.Torrerix.Help;

    /// <summary>Where the ion-chromatography plug-ins keep their steps, and how they find them.</summary>
    public static partial class DDKHelper
    {
        /// <summary>The first time step of the run (the steps at its start), created when missing.</summary>
        public static ITimeStep PrepareRunStage(IEditMethod editMethod)
        {
            return editMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Method);
        }

        /// <summary>The time step of the instrument's setup (the settings made before the run), created when missing.</summary>
        public static ITimeStep InstrumentSetupStage(IEditMethod editMethod)
        {
            return editMethod.Stages.GetFirstTimeStepOfStage(SeparationMethodStage.Setup);
        }

        /// <summary>The step of the symbol with that path in the time step; null when none (or no time step).</summary>
        public static ISymbolStep FindStepInStage(string symbolPath, ITimeStep timeStep)
        {
            return timeStep == null ? null : timeStep.SymbolSteps.FirstOrDefault(step => !step.Removed && step.Symbol.Path == symbolPath);
        }

        /// <summary>The index of the symbol's step in the time step; -1 when none.</summary>
        public static int GetStepInStageIndex(string symbolPath, ITimeStep timeStep)
        {
            if (timeStep == null)
                return -1;
            int index = 0;
            foreach (ISymbolStep step in timeStep.SymbolSteps)
            {
                if (step.Symbol.Path == symbolPath)
                    return index;
                index++;
            }
            return -1;
        }
    }

    public static class CommandsHelper
    {
        /// <summary>The path of a symbol below the page's symbol.</summary>
        public static string GetSymbolPath(IPage page, string symbolName)
        {
            return page.Component.Symbol.Path + "." + symbolName;
        }
    }

    public static class DDKHelpTopicID
    {
        public const HelpTopicId Plugin_CDet_OptionsPage = HelpTopicId.Plugin_CDet_OptionsPage;
    }
}

namespace Mivotor.Torrerix.DDK
{
    /// <summary>
    /// The instruments the host knows: a map of their InstrumentID bits and their names.
    /// </summary>
    public interface IInstrumentInfo
    {
        long InstrumentMap { get; }

        string GetInstrumentName(InstrumentID instrumentId);
    }

    /// <summary>
    /// A configuration plug-in whose module several instruments may share: the host hands it its
    /// instruments and reads back the map of those that use the module. The pump dialogs (043) name
    /// only this interface, so it carries the plug-in's and the descriptors' members.
    /// </summary>
    public interface IConfigurationPluginSharedInstruments : IConfigurationPlugin, IConfigurationDescriptors
    {
        long AttachedTo { get; set; }

        IInstrumentInfo InstrumentConfiguration { set; }
    }
}

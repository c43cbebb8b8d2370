namespace Brimerel.Torrerix.Sdk.Interfaces.ProcessingMethods.ReportSheets
{
    /// <summary>Kind of formula in a report cell.</summary>
    public enum FormulaType { None, Excel, Torrerix }
}

/*
 * Declares the calibration contract for subclasses: build commands and the symbols for slope,
 * offset and their dates, and expose current and factory slope and offset values, with each date
 * held as a string.
 */
namespace Mivotor.Torrerix.ASE350Driver {
  using System;

  abstract internal class CalibrationBase{
    public abstract void CreateCommands();
    public abstract void CreateSlopeSymbols();
    public abstract void CreateOffsetSymbols();
    public abstract void CreateSlopeDateSymbols();
    public abstract void CreateOffsetDateSymbols();
    /// <summary>
    /// Current and factory values are separate properties, so a subclass can hold both at once.
    /// </summary>
    public abstract double Slope { get; set; }
    public abstract double Offset { get; set; }
    public abstract double FactorySlope { get; set; }
    public abstract double FactoryOffset { get; set; }
    public abstract String SlopeDate { get; set; }
    public abstract String FactorySlopeDate { get; set; }
    public abstract String OffsetDate { get; set; }
    public abstract String FactoryOffsetDate { get; set; }
  }
}

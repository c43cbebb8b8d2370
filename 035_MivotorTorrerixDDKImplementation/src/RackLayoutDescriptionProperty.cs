/*
 * Wraps a device's standard rack layout description string property. The property is created with
 * the given size, with auditing turned off and not writeable by clients. The driver changes its
 * value only through Update, which accepts a non-empty string shorter than that size.
 */
using System;
using Mivotor.Torrerix.Symbols;
using Mivotor.Torrerix.DDK;

namespace Mivotor.Torrerix.DDK.Implementation
{
  class RackLayoutDescriptionProperty : IRackLayoutDescriptionProperty
  {
    Mivotor.Torrerix.Symbols.IStringProperty m_trayDescriptionProp = null;
    int m_size;

    public RackLayoutDescriptionProperty(IDDK ddk, IDevice device, int size)
    {
      m_trayDescriptionProp = device.CreateStandardProperty(StandardPropertyID.RackLayoutDescription, ddk.CreateString(size));
      // Cannot use m_trayDescriptionProp.SetAuditLevel or LogNoAudit here, because this method is called in the constructor
      if (m_trayDescriptionProp != null)
      {
        ((Mivotor.Torrerix.Symbols.ISymbol)m_trayDescriptionProp).AuditLevel = Mivotor.Torrerix.Symbols.AuditLevel.None;
        ((Mivotor.Torrerix.Symbols.IProperty)m_trayDescriptionProp).Writeable = false;
      }

      m_size = size;
    }
    
    // Update the current rack layout description
    public void Update(string rackLayoutDescription)
    {
      if (string.IsNullOrEmpty(rackLayoutDescription))
      {
        throw new ArgumentException(Mivotor.Torrerix.DDK.Implementation.Properties.Resources.RackLayoutDescriptionEmpty);
      }

      // The length must stay below the size: with size 100, a 99-character string passes and a
      // 100-character one throws.
      if (rackLayoutDescription.Length >= m_size)
      {
        throw new ArgumentException(Mivotor.Torrerix.DDK.Implementation.Properties.Resources.RackLayoutDescriptionSize);
      }

      m_trayDescriptionProp.Update(rackLayoutDescription);
    }
  }
}

/*
 * Groups consumables by type and looks one up by serial number.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mivotor.Torrerix.DDK.IC.CDM
{
    class Consumables : Dictionary<Consumable.ConsumableType, IEnumerable<Consumable>>
    {
        public Consumables()
        {
        }
        public Consumable GetItem(Consumable.ConsumableType consumableType, string serialNumber)
        {
            // Throws KeyNotFoundException if the type has no entry.
            var query = this[consumableType];
            // Returns the default value when no serial matches; the first match wins on
            // duplicates.
            return query.FirstOrDefault(item => item.ProductSerialNumber == serialNumber);
        }

    }
}

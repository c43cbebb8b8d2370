/*
 * String converter that offers the names of the ProcedureType enum members as a closed drop-down
 * list and allows no other values.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Mivotor.Torrerix.Data;
using Mivotor.Torrerix.UserInterface.CommonControls.ObjectPicker;

namespace Brimerel.DataImporter.ImportUI
{
    internal class eWorkflowTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Enum.GetValues returns the members sorted by their underlying values, so the
            // drop-down follows that order.
            var list = Enum.GetValues(typeof(ProcedureType)).Cast<ProcedureType>().Select(type => type.ToString()).ToList();
            return new StandardValuesCollection(list);
        }
    }
}

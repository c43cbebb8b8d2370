// Stand-in for the data-system toolkit's instrument method and its per-instrument setups (pumps 600/2690,
// detectors 2487/2996/PDA, Satin interface), with their event, gradient and threshold lines, read from the
// project store (<InstSetup Type="mtkW2690" Name="...">).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace MillenniumToolkit
{
    public class InstrumentMethod : MethodRecord
    {
        public void FetchById(int id)
        {
            FetchById(id, "InstrumentMethod");
        }

        public ToolkitCollection<InstSetup> InstSetups
        {
            get { return new ToolkitCollection<InstSetup>(Element.Elements("InstSetup").Select(InstSetup.Create)); }
        }
    }

    public class InstSetup : ToolkitRecord
    {
        internal static InstSetup Create(XElement element)
        {
            InstSetup setup;
            switch ((mtkInstrumentType)Enum.Parse(typeof(mtkInstrumentType), (string)element.Attribute("Type")))
            {
                case mtkInstrumentType.mtkW2690: setup = new InstSetup2690(); break;
                case mtkInstrumentType.mtkW2996: setup = new InstSetup2996(); break;
                case mtkInstrumentType.mtkPDA: setup = new InstSetup996(); break;
                case mtkInstrumentType.mtkW600: setup = new InstSetup600(); break;
                case mtkInstrumentType.mtkSATIN: setup = new InstSetupSatin(); break;
                case mtkInstrumentType.mtkW2487: setup = new InstSetup2487(); break;
                default: setup = new InstSetup(); break;
            }
            setup.Bind(element);
            return setup;
        }

        public mtkInstrumentType Type
        {
            get { return (mtkInstrumentType)Enum.Parse(typeof(mtkInstrumentType), (string)Element.Attribute("Type")); }
        }

        public string Name
        {
            get { return (string)Element.Attribute("Name"); }
        }
    }

    public class InstSetup2690 : InstSetup
    {
        public ToolkitCollection<EventLine2690> EventLines
        {
            get { return Children<EventLine2690>("EventLine"); }
        }

        public ToolkitCollection<GradientLine> GradientLines
        {
            get { return Children<GradientLine>("GradientLine"); }
        }
    }

    public class InstSetup600 : InstSetup
    {
        public ToolkitCollection<EventLine600> EventLines
        {
            get { return Children<EventLine600>("EventLine"); }
        }

        public ToolkitCollection<GradientLine> GradientLines
        {
            get { return Children<GradientLine>("GradientLine"); }
        }
    }

    public class InstSetup996 : InstSetup
    {
        public ToolkitCollection<EventLine996> EventLines
        {
            get { return Children<EventLine996>("EventLine"); }
        }
    }

    public class InstSetup2996 : InstSetup
    {
        public ToolkitCollection<EventLine996> EventLines
        {
            get { return Children<EventLine996>("EventLine"); }
        }
    }

    public class InstSetup2487 : InstSetup
    {
        public ToolkitCollection<EventLine2487> EventLines
        {
            get { return Children<EventLine2487>("EventLine"); }
        }

        public ToolkitCollection<ThresholdLine> ThresholdLines
        {
            get { return Children<ThresholdLine>("ThresholdLine"); }
        }
    }

    public class InstSetupSatin : InstSetup
    {
        public ToolkitCollection<EventLineSatin> EventLines
        {
            get { return Children<EventLineSatin>("EventLine"); }
        }
    }

    public class EventLine2690 : ToolkitRecord
    {
    }

    public class EventLine600 : ToolkitRecord
    {
    }

    public class EventLine996 : ToolkitRecord
    {
    }

    public class EventLine2487 : ToolkitRecord
    {
    }

    public class EventLineSatin : ToolkitRecord
    {
    }

    public class GradientLine : ToolkitRecord
    {
    }

    public class ThresholdLine : ToolkitRecord
    {
    }
}

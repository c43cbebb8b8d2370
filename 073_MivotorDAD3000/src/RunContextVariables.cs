/*
 * Per-run state stored in a run context's CustomData, whose flags record which lamp warnings
 * CheckLamps has already audited.
 */
using Mivotor.Torrerix.Symbols;

namespace Mivotor.DAD3000
{
    class RunContextVariables
    {
        public RetentionTime m_retentionTime;
        public bool m_errUV_lamp_should_be_on_shown = false;
        public bool m_errVIS_lamp_should_be_on_shown = false;
        public bool m_errAny_lamp_should_be_on_shown = false;
        public bool m_errBoth_lamps_should_be_on_shown = false;
    }
}

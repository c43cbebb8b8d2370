/*
 * Defines a read-only record that pairs a property name with the kind of control used to edit it
 * and the flow panel it belongs to, plus the two enums those fields take.
 */
namespace Mivotor.DDK.V2.GalnoTro.EditorPlugIn
{
    enum PropertyControlClass
    {
        SimpleEdit,
        CheckBox,
        LegalValues,
    }

    enum FlowPanelEnum
    {
        Sampling, 
        Injecting,
        PreWash,
        SampleWash,
        PostWash,
    }

    struct PropDef
    {
        /// <summary>
        /// Values are set only here; a default PropDef has a null name.
        /// </summary>
        internal PropDef(PropertyControlClass propClass, string propName, FlowPanelEnum belongsTo)
        {
            m_propClass = propClass;
            m_propName = propName;
            m_belongsTo = belongsTo;
        }
        private PropertyControlClass m_propClass;

        internal PropertyControlClass PropClass { get { return m_propClass; } }

        private string m_propName;

        internal string PropName { get { return m_propName; } }

        private FlowPanelEnum m_belongsTo;

        internal FlowPanelEnum BelongsTo { get { return m_belongsTo; } }
    }
}

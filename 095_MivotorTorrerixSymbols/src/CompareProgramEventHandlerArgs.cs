namespace Mivotor.Torrerix.Symbols
{
    /// <summary>
    /// The event arguments for the callback that allows comparison of 
    /// two programs.
    /// </summary>
    public class CompareProgramEventHandlerArgs
    {
        // Member fields.
        private readonly IRunContext m_rc1;
        private readonly IRunContext m_rc2;
        /// <summary>
        /// Null means no handler has given a verdict yet; the getter reports this as false.
        /// </summary>
        private bool? m_isEqual;

        /// <summary>
        /// Constructs a CompareProgramArgs object.
        /// </summary>
        /// <param name="rc1">The first run context to be compared.</param>
        /// <param name="rc2">The second run context to be compared.</param>
        public CompareProgramEventHandlerArgs(IRunContext rc1, IRunContext rc2)
        {
            m_rc1 = rc1;
            m_rc2 = rc2;
            m_isEqual = null;
        }

        /// <summary>
        /// Gets the run context with the given index.
        /// </summary>
        /// <param name="idx">The index of the run context.</param>
        /// <returns>The run context with the given index.</returns>
        public IRunContext RunContext(int idx)
        {
            // The indices are 1-based and match the constructor order: 1 is rc1, 2 is rc2. Any
            // other index returns null.
            if (idx == 1)
                return m_rc1;
            if (idx == 2)
                return m_rc2;
            return null;
        }

        /// <summary>
        /// Gets the first (From) or the second (To) run context.
        /// </summary>
        public IRunContext RunContext(FromToRange range)
        {
            return RunContext((int)range);
        }

        /// <summary>
        /// Gets or sets whether the two run contexts are the same.
        /// </summary>
        public bool IsEqual
        {
            // If no handler sets this value, the programs are treated as not equal.
            get { return m_isEqual.HasValue ? m_isEqual.Value : false; }
            set { m_isEqual = value; }
        }
    }
}

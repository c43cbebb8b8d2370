namespace Mivotor.Torrerix.DataVaultSetup
{
    /// <summary>
    /// This class is a container for data assiciated with an item of a UI list control.
    /// </summary>
    internal class ListItemData
    {
        private readonly System.Uri m_Uri;
        /// <summary>
        /// This field is mutable so the background query can replace Processing with its result
        /// while the URI stays fixed.
        /// </summary>
        private DataVaultQueryResult m_State;

        public ListItemData(System.Uri uri, DataVaultQueryResult state)
        {
            // The URI may be null when the item has no data vault; lookups by URI must allow for
            // that.
            m_Uri = uri;
            m_State = state;
        }

        public System.Uri Uri
        {
            get { return m_Uri; }
        }

        public DataVaultQueryResult State
        {
            get { return m_State; }
        }

        public void SetQueryResult(DataVaultQueryResult state)
        {
            m_State = state;
        }
    }
}

namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    /// <summary>
    /// A simple transient (but user-defined) unique identifier provider.
    /// There are 10000 ids reserved for that.
    /// </summary>
    public class EventMessageIdProvider
    {
        /// <summary>
        /// Because the counter is incremented before it is returned, the first id is 10001 and
        /// MinValue itself is never handed out.
        /// </summary>
        private uint m_nNextId = MinValue;
        private const uint MinValue = 10000;
        private const uint MaxValue = 20000;

        public uint GetNextValue()
        {
            // The last id handed out is 20000. After that IsEmpty is true and every call throws
            // until Reset.
            if (IsEmpty)
                throw new System.Exception("Ran out of id.");
            return ++m_nNextId;
        }

        public bool IsEmpty
        {
            get { return m_nNextId >= MaxValue; }
        }

        public void Reset()
        {
            // After Reset, ids already issued are handed out again, so callers must discard them.
            m_nNextId = MinValue;
        }
    }
}

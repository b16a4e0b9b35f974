/*
 * Models one line of an access-group configuration file: an access group id followed by
 * door/schedule pairs, either parsed from text or built up pair by pair. Every pair goes through
 * AddMapping, which keeps a running character budget so the line ToString writes stays within the
 * configured line length. IsValid is fixed when the group is constructed, while IsDirty can be
 * changed afterwards.
 */
namespace Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations
{
    using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Device_Configuration;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;

    public sealed class AccessGroup
    {
        /// <summary>
        /// Backing list of (door, schedule) pairs in insertion order. It is exposed only through
        /// the read-only wrapper, so outside code cannot add pairs without going through the
        /// character budget in AddMapping.
        /// </summary>
        private readonly List<KeyValuePair<uint, uint>> m_lstDoorSchedule = new List<KeyValuePair<uint, uint>>();
        private readonly bool m_fIsValid;
        private readonly ushort m_nAccessGroupId;
        private readonly ReadOnlyCollection<KeyValuePair<uint, uint>> m_rocolDoorSchedule;
        /// <summary>
        /// Characters still free on the output line. It starts at the configured line length, and
        /// each id or pair added subtracts its digits plus one separator, as computed by GetLength.
        /// </summary>
        private int m_nRemainingChars = (int)DataModel.Device_Configuration.VertXConfiguration.Config.LineCharacterCount;

        #region Instantiation 

        /// <summary>
        /// Parses "id door schedule [door schedule ...]". Anything other than an odd count of at
        /// least three tokens leaves the group invalid and dirty with id 0. For example, "5 1 2"
        /// gives group 5 with the pair (1, 2).
        /// </summary>
        public AccessGroup(string sLine)
        {
            m_rocolDoorSchedule = new ReadOnlyCollection<KeyValuePair<uint, uint>>(m_lstDoorSchedule);
            IsDirty = true;

#pragma warning disable S3063 // Check that "string[]" are equivalent
            string[] aTokens = sLine?.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
#pragma warning restore S3063 // Check that "string[]" are equivalent
            if (aTokens == null || (aTokens.Length % 2) == 0 || aTokens.Length < 3)
            {
                return;
            }

            try
            {
                m_nAccessGroupId = ushort.Parse(aTokens[0]);
                m_nRemainingChars -= GetLength(m_nAccessGroupId);
                for (int i = 1; i < aTokens.Length - 1; i += 2)
                {
                    AddMapping(uint.Parse(aTokens[i]), uint.Parse(aTokens[i + 1]));
                }

                // Reached only when every token parsed, so a parsed group starts clean and valid.
                // A parse or overflow exception skips both flags and leaves any pairs added before
                // it in place.
                IsDirty = false;
                m_fIsValid = true;
            }
            catch
            {
                // To be safe, we consider this schedule as empty...
            }
        }

        /// <summary>
        /// Creates an empty group with the given id that is valid but marked dirty. The id's length
        /// is charged to the budget before any pair is added.
        /// </summary>
        public AccessGroup(ushort sReaderId)
        {
            m_rocolDoorSchedule = new ReadOnlyCollection<KeyValuePair<uint, uint>>(m_lstDoorSchedule);
            IsDirty = true;
            m_fIsValid = true;
            m_nAccessGroupId = sReaderId;
            m_nRemainingChars -= GetLength(m_nAccessGroupId);
        }

        #endregion

        #region POCO

        public ushort AccessGroupID
        {
            get { return m_nAccessGroupId; }
        }

        public ReadOnlyCollection<KeyValuePair<uint, uint>> DoorScheduleList { get { return m_rocolDoorSchedule; } }

        public bool IsDirty { get; set; }

        public bool IsValid { get { return m_fIsValid; } }
        #endregion

        #region Method

        /// <summary>
        /// Returns null for an exact duplicate pair, true when the pair fits, and false otherwise.
        /// The test is strict, so a pair needing exactly the remaining characters is refused.
        /// Example: with 10 left, door 12 and schedule 3 cost 3 + 2 = 5 and leave 5.
        /// </summary>
        public bool? AddMapping(uint nDoor, uint nSchedule)
        {
            KeyValuePair<uint, uint> pair = new KeyValuePair<uint, uint>(nDoor, nSchedule);
            if (m_lstDoorSchedule.Contains(pair))
            {
                return null;
            }

            int nSize = GetLength(nDoor) + GetLength(nSchedule);
            if ((m_nRemainingChars - nSize) > 0)
            {
                m_lstDoorSchedule.Add(new KeyValuePair<uint, uint>(nDoor, nSchedule));
                m_nRemainingChars -= nSize;
                return true;
            }

            // Failed to add, because character limit was reached.
            return false;
        }

        public void Normalize()
        {
        }

        /// <summary>
        /// Writes the id and the pairs separated by single spaces, with a trailing space before the
        /// newline, for example "7 12 3 \n". This matches the per-number cost that GetLength
        /// charges.
        /// </summary>
        public override string ToString()
        {
            StringBuilder oBuilder = new StringBuilder();
            oBuilder.AppendFormat("{0} ", m_nAccessGroupId);
            foreach (var kvp in m_lstDoorSchedule)
            {
                oBuilder.AppendFormat("{0} {1} ", kvp.Key, kvp.Value);
            }

            oBuilder.Append("\n");
            return oBuilder.ToString();
        }

        /// <summary>
        /// Counts decimal digits plus one for the following space: 0 gives 2, 9 gives 2, 10 gives 3
        /// and 123 gives 4.
        /// </summary>
        private int GetLength(uint n)
        {
            if (n == 0)
            {
                return 2;
            }

            return (int)Math.Log10(n) + 2;
        }

        #endregion

    }
}

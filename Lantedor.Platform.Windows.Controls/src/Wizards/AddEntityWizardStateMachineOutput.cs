namespace Lantedor.Platform.Windows.Controls.Wizards
{
    using Lantedor.Synergis.Common.Enumerations;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Return output of the add entity wizards.
    /// </summary>
    public class AddEntityWizardStateMachineOutput
    {
        #region Public Members
        /// <summary>
        /// Entity creation information.
        /// </summary>
        public List<EntityCreationInfo> CreatedEntities
        {
            get { return m_oCreatedEntities; }
        }

        /// <summary>
        /// Gets the GUIDs of the newly created entities.
        /// </summary>
        public List<Guid> CreatedEntityGuids
        {
            get
            {
                List<Guid> guids = new List<Guid>();
                // Built fresh on every read; changing the returned list does not affect
                // CreatedEntities.
                foreach (EntityCreationInfo entityCreationInfo in CreatedEntities)
                {
                    guids.Add(entityCreationInfo.EntityGuid);
                }

                return guids;
            }
        }

        /// <summary>
        /// Entity type.
        /// </summary>
        public EntityType CreatedEntityType
        {
            get
            {
                // No created entities gives None, as does a mix of types.
                if (m_oCreatedEntities.Count == 0)
                    return EntityType.None;

                // Loop and verify that all entity are of the same type
                EntityType type = m_oCreatedEntities[0].EntityType;
                for (int index = 1; index < m_oCreatedEntities.Count; index++)
                {
                    if (m_oCreatedEntities[index].EntityType != type)
                    {
                        type = EntityType.None;
                        break;
                    }
                }

                return type;
            }
        }

        /// <summary>
        /// Should the Security Desk jump to configuration at the end of the wizard ?
        /// </summary>
        public bool JumpToConfiguration
        {
            // A jump is only reported when at least one entity was created, whatever was
            // requested.
            get { return m_fJumpToConfiguration && m_oCreatedEntities.Count > 0; }
            set { m_fJumpToConfiguration = value; }
        }

        /// <summary>
        /// Should the entity be renamed (e.g. when we use the default entity naming scheme)?
        /// </summary>
        public bool RenameEntityAfterCreation
        {
            get;
            private set;
        }
        #endregion

        #region Private Members
        /// <summary>
        /// Requested jump.
        /// </summary>
        private bool m_fJumpToConfiguration;

        /// <summary>
        /// Entity Creation
        /// </summary>
        private List<EntityCreationInfo> m_oCreatedEntities = new List<EntityCreationInfo>();
        #endregion

        #region Constructor
        /*=====================================================================
        ** Constructor
        =====================================================================*/
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="fJump">Requested jump.</param>
        /// <param name="oCreatedEntities">Entity creation information.</param>
        /// <param name="renameEntityAfterCreation">Should the entity be renamed?</param>
        public AddEntityWizardStateMachineOutput(bool fJump, List<EntityCreationInfo> oCreatedEntities, bool renameEntityAfterCreation)
        {
            m_fJumpToConfiguration = fJump;
            // The caller's list is kept by reference, so later changes to it show here.
            m_oCreatedEntities = oCreatedEntities;
            RenameEntityAfterCreation = renameEntityAfterCreation;
        }
        #endregion

        #region Embedded structures
        /// <summary>
        /// Information about entity creation.
        /// </summary>
        public struct EntityCreationInfo
        {
            /*=====================================================================
            ** Private Members
            =====================================================================*/
            private Guid m_guidEntity;
            private EntityType m_eEntityType;

            /*=====================================================================
            ** Accessors
            =====================================================================*/
            /// <summary> Entity GUID. </summary>
            public Guid EntityGuid
            {
                get { return m_guidEntity; }
            }

            /// <summary> Entity type. </summary>
            public EntityType EntityType
            {
                get { return m_eEntityType; }
            }
            #endregion

            /*=====================================================================
            ** Constructor
            =====================================================================*/
            /// <summary>
            /// Constructor.
            /// </summary>
            /// <param name="guidEntity">Entity GUID.</param>
            /// <param name="eEntityType">Entity type.</param>
            public EntityCreationInfo(Guid guidEntity, EntityType eEntityType)
            {
                m_eEntityType = eEntityType;
                m_guidEntity = guidEntity;
            }
        }
    }
}

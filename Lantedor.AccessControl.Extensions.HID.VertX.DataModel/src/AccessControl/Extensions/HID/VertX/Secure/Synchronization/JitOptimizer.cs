#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;

using Lantedor.AccessControl.Extensions.HID.VertX.Common.Enumerations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Api;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Sentinel.Common.Interfaces.Credentials;
using Lantedor.Sentinel.Credentials;
using Lantedor.Sentinel.DeviceExtension;
using Lantedor.Sentinel.DeviceExtension.VertX;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables.Actions.OfflineSynchronizationInfo;

#endregion

namespace Lantedor.AccessControl.Extensions.HID.VertX.Secure.Synchronization
{
    /// <summary>
    /// This class MUST support case where many cardholders are defined with many credentials
    /// Performance is impactted by the access group computation
    /// </summary>
    public class JitOptimizer
    {
        /// <summary>
        /// Determines if we should dispose of offline synchronization requests in favor of automatic credential
        /// provision
        /// </summary>
        private readonly bool ConfiguredToUseDatabaseChangeover;

        /// <summary>
        /// Contains the offline synchronization information to be processed
        /// </summary>
        private readonly OfflineSynchronizationInfo Info;

        /// <summary>
        /// Access to configuration objects
        /// </summary>
        private readonly ConfigurationManagerBase m_oConfigManager;

        /// <summary>
        /// Access to the extension. Used to access VertxWrapper to communicate with
        /// the Hirsch controller
        /// </summary>
        private readonly ExtensionBase m_oExtension;

        /// <summary>
        /// The proxy we use to get information
        /// </summary>
        private readonly IDatastoreProxy m_proxy;

        /// <summary>
        /// Refresh requests, separating normal refresh requests from sentinel refresh requests
        /// </summary>
        private readonly IProcessingRequests m_processingRequests;

        /// <summary>
        /// The data model used to compute access groups
        /// </summary>
        private readonly IAccessControlDataModel m_dataModel;

        /// <summary>
        /// Time of the synchronization request
        /// </summary>
        private readonly DateTime RequestTime;
        /// <summary>
        /// Receives progress and failure messages for each optimization step; it is also passed to
        /// every CardInformation it creates.
        /// </summary>
        private readonly Action<string> Trace;

        /// <summary>
        /// Only stores the arguments. No datastore or controller access happens until Run is
        /// called.
        /// </summary>
        public JitOptimizer(
            bool configuredToUseDatabaseChangeover,
            OfflineSynchronizationInfo info,
            ConfigurationManagerBase mOConfigManager,
            ExtensionBase mOExtension,
            IProcessingRequests mProcessingRequests,
            IDatastoreProxy mProxy,
            IAccessControlDataModel dataModel,
            DateTime requestTime,
            Action<string> trace)
        {
            ConfiguredToUseDatabaseChangeover = configuredToUseDatabaseChangeover;
            Info = info;
            m_oConfigManager = mOConfigManager;
            m_oExtension = mOExtension;
            m_processingRequests = mProcessingRequests;
            m_proxy = mProxy;
            m_dataModel = dataModel;
            RequestTime = requestTime;
            Trace = trace;
        }

        /// <summary>
        /// Result of optimization
        /// </summary>
        public class Result
        {
            /// <summary>
            /// Gets or sets the flag that determines whether or not to force a full sync of all credentials.
            /// This gets set when optimization is not possible or fails.
            /// </summary>
            public bool ForceFullSynchronization { get; set; }
        }

        /// <summary>
        /// Handles one offline synchronization item and may add affected credentials to the card
        /// map. Returning false stops the whole optimization pass.
        /// </summary>
        private delegate bool OptimizationStep<in T>(T item,
                                                            Dictionary<Guid, CardInformation> cards);

        /// <summary>
        /// Holds the state of one credential to apply to the controller. Equality and hashing use
        /// only the credential GUID, so two instances for the same credential are equal.
        /// </summary>
        private class CardInformation
        {
            /// <summary>
            /// Credential entity GUID
            /// </summary>
            private readonly Guid m_guidCredential;

            /// <summary>
            /// The unique ID used to generate the credential info
            /// </summary>
            private int m_nUniqueNumericId;

            private Action<string> Trace;

            /// <summary>
            /// Gets the credential entity GUID
            /// </summary>
            public Guid CredentialEntityGuid
            {
                get { return m_guidCredential; }
            }

            /// <summary>
            /// Gets the computed access groups
            /// </summary>
            public JitInsertionData.AccessGroup AccessGroups { get; private set; }

            /// <summary>
            /// Gets a value indicating whether the cardholder has antipassback exemption
            /// </summary>
            public bool AntipassbackExemption { get; private set; }

            /// <summary>
            /// Gets the credential card number
            /// </summary>
            public string CardNumber { get; private set; }

            /// <summary>
            /// Gets a value indicating whether the cardholder has extended grant time
            /// </summary>
            public bool ExtendedGrantTime { get; private set; }

            /// <summary>
            /// Gets a value indicating whether the credential is active
            /// </summary>
            public bool IsActive { get; private set; }

            /// <summary>
            /// Gets the underlying Sentinel credential
            /// </summary>
            public TUndecodedWiegand UndecodedWiegand { get; private set; }

            /// <summary>
            /// Gets the unique ID used to generate the credential info
            /// </summary>
            public int UniqueNumericId
            {
                get { return m_nUniqueNumericId; }
            }

            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="trace"></param>
            /// <param name="guidCredential">The credential GUID</param>
            /// <param name="xmlCredential">The serialized TUndecodedWiegand</param>
            public CardInformation(Action<string> trace, Guid guidCredential, string xmlCredential)
            {
                Trace = trace;
                m_guidCredential = guidCredential;
                // If the XML is not a TUndecodedWiegand, the cast yields null and the next line
                // throws. Run catches that exception and forces a full sync.
                UndecodedWiegand = TCredentialUtils.BuildFromXml(xmlCredential) as TUndecodedWiegand;
                AccessGroups = new JitInsertionData.AccessGroup();
                // The card number is derived from the raw Wiegand data, so it is fixed at
                // construction and is not reloaded by RefreshState.
                CardNumber = CredentialConversion.SwitchBytesSynergisToVertX(UndecodedWiegand.RawData, (int)UndecodedWiegand.BitLength);
            }

            /// <summary>
            /// Determines whether the specified object is equal to the current object.
            /// </summary>
            /// <param name="obj">The object to compare with the current object.</param>
            /// <returns>
            /// true if the specified object  is equal to the current object; otherwise, false.
            /// </returns>
            public override bool Equals(object obj)
            {
                CardInformation oCardInformation = obj as CardInformation;
                if (oCardInformation == null)
                {
                    return false;
                }
                // Card numbers can repeat (reusable Wiegand or VIP cards), so identity rests on
                // the credential GUID and not on the card number.
                return m_guidCredential.Equals(oCardInformation.m_guidCredential);
            }

            /// <summary>
            /// Serves as the default hash function.
            /// </summary>
            /// <returns>
            /// A hash code for the current <see cref="T:System.Object" />.
            /// </returns>
            public override int GetHashCode()
            {
                return m_guidCredential.GetHashCode();
            }

            /// <summary>
            /// Refreshes the state of the given credential
            /// </summary>
            /// <param name="proxy"></param>
            public void RefreshState(IDatastoreProxy proxy)
            {
                // For an inactive credential, grant time, antipassback and unique ID keep their
                // defaults. Only the inactive status needs to reach the controller.
                IsActive = CredentialExtension.IsActive(m_guidCredential, proxy);
                if (IsActive == false)
                    return;
                
                DoReloadFromBO(proxy);
            }

            /// <summary>
            /// Loads credential information from the business layer
            /// </summary>
            /// <param name="proxy">The source of information</param>
            private void DoReloadFromBO(IDatastoreProxy proxy)
            {
                IBOCredential oCredential = proxy.EntityManager.GetEntity<IBOCredential>(m_guidCredential);
                if (oCredential != null)
                {
                    IBOCardholder oCardholder = proxy.EntityManager.GetEntity<IBOCardholder>(oCredential.Cardholder);
                    // A credential with no cardholder gets false for both flags instead of
                    // throwing.
                    ExtendedGrantTime = oCardholder != null && oCardholder.UseExtendedGrantTime;
                    AntipassbackExemption = oCardholder != null && oCardholder.AntipassbackExemption;
                    m_nUniqueNumericId = oCredential.UniqueNumericId;
                }
            }

            /// <summary>
            /// Tries to locate the specified credential's primary cardholder
            /// </summary>
            private IBOCardholder TryGetCardholder(IDatastoreProxy proxy)
            {
                IBOCredential oCredential = proxy.EntityManager.GetEntity<IBOCredential>(m_guidCredential);
                // Returns null when the credential is gone or has no cardholder, so
                // ComputeAccessGroups can skip group work for it.
                if (oCredential != null && oCredential.Cardholder != Guid.Empty)
                {
                    IBOCardholder oCardholder = proxy.EntityManager.GetEntity<IBOCardholder>(oCredential.Cardholder);
                    if (oCardholder != null)
                    {
                        return oCardholder;
                    }
                }
                return null;
            }

            /// <summary>
            /// Update <see cref="AccessGroups"/> with an access group matching for this credential
            /// </summary>
            /// <returns>True if changes were made to access groups on the Hirsch, otherwise returns false.</returns>
            internal bool ComputeAccessGroups(
                ConfigurationManagerBase configManager,
                IDatastoreProxy oProxy,
                IAccessControlDataModel dataModel,
                Model oModel,
                Guid unitGuid
                )
            {
                IBOCardholder oCardholder = TryGetCardholder(oProxy);
                if (oCardholder == null)
                {
                    return false;
                }
                // Becomes true only when a new group is created. Reusing an existing group needs
                // no controller group resync.
                bool bAccessGroupsChanged = false;
                // Find an existing access group match
                JitInsertionData.AccessGroup oExistingAccessGroups =
                    configManager.JitInsertionData.FindAccessGroup(Sentinel.DeviceExtension.VertX.AccessGroupComputation.ProxyWalkers.GetAllRelatedAccessPointRules(oCardholder));
                // Reusing a matching group avoids a full access group recomputation, which is the
                // costly part when there are many cardholders.
                if (oExistingAccessGroups != null)
                {
                    AccessGroups = oExistingAccessGroups;
                }
                else
                {
                    // Recomputes groups into the shared Model, which is then queried for this
                    // cardholder's group.
                    Sentinel.DeviceExtension.VertX.AccessGroupComputation.Builder.ComputeAccessGroups(oProxy, dataModel, unitGuid, oModel, configManager.AccessGroupConfig);

                    // Change the underlying model to reflect the new credential
                    CardholderGroupAccessLevel oModelGrp = oModel.TryGetCardholdersAccessGroup(oCardholder.EntityGuid);
                    if (oModelGrp == null)
                    {
                        // The cardholder has no access in the model, so the card is written with
                        // no access groups.
                        AccessGroups = JitInsertionData.AccessGroup.Empty;
                    }
                    else
                    {
                        // The new group needs its unique ID before the schedule, access, elevator
                        // and JIT configs register it, because they all reference that group.
                        oModelGrp.AssignNewUniqueId(configManager.JitInsertionData);

                        configManager.ScheduleConfig.RegisterCredentialSchedules(oProxy, oModelGrp);
                        configManager.AccessGroupConfig.AddAccessGroup(Trace, oModel, oModelGrp);
                        configManager.ElevatorConfig.AddElevatorGroup(oProxy, oModel, oModelGrp);

                        // Request the actual credential change
                        AccessGroups = configManager.JitInsertionData.AddAccessGroup(Sentinel.DeviceExtension.VertX.AccessGroupComputation.ProxyWalkers.GetAllRelatedAccessPointRules(oCardholder), oProxy, oModelGrp, oModel.RequestTimeUtc);
                        bAccessGroupsChanged = true;
                    }
                }
                return bAccessGroupsChanged;
            }
        }

        /// <summary>
        /// Passed as the Model's access group increment. The value is used as given.
        /// </summary>
        private const int ModelAccessGroupIncrement = 9;

        /// <summary>
        /// Do an optimization step
        /// </summary>
        /// <typeparam name="T">Type of offline synchronization object manipulated</typeparam>
        /// <param name="ty">Synchronization object</param>
        /// <param name="doit">Optimization step</param>
        /// <returns>True if all objects were processed, otherwise false</returns>
        private bool DoOptimizationStep<T>(OfflineSynchronizationOperationType ty,
                                                  OptimizationStep<T> doit,
                                                  Dictionary<Guid, CardInformation> lstCardInformation)
                where T : OfflineSynchronizationInfoBase
        {
            // A flag that is not requested counts as success, so absent operation types never
            // block the optimization.
            if (Info.SynchronizationType.HasFlag(ty))
            {
                Trace("Offline synchronization: " + typeof(T).Name);
                foreach (T oMemberShip in Info.OfflineSynchronizationInfos[ty].OfType<T>())
                {
                    if (doit(oMemberShip, lstCardInformation) == false)
                    {
                        Trace(string.Format("Offline synchronization: {0} optimization failed", typeof(T).Name));
                        // Stops at the first item that cannot be optimized. Cards merged by
                        // earlier items are then dropped, because Run does not apply them.
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Run specific offline synchronization optimization steps
        /// </summary>
        /// <remarks>
        /// This reduces the number of synchronizations by handling easy cases directly
        /// For example:
        /// If a credential has not yet been processed and it does not belong to
        /// a schedule, we can compute access groups and just-in-time update the credential
        /// </remarks>
        public Result Run()
        {
            // Optimization is skipped when a full synchronization was requested or database
            // changeover is configured. In both cases the whole database is replaced anyway.
            OfflineSynchronizationOperationType oSyncType = Info.SynchronizationType;
            bool bUseDatabaseChangeover = ConfiguredToUseDatabaseChangeover;
            var result = new Result();

            try
            {
                var lstCredentials = new Dictionary<Guid, CardInformation>();

                // Full synchronization request are not considered, since the assumption is that a full vertx
                // database changeover is being executed, and there is no point to update just one credential
                if (!(oSyncType.HasFlag(OfflineSynchronizationOperationType.SynchronizationRequest) || bUseDatabaseChangeover) &&
                    DoOptimizationStep<AccessStatusInfo>(OfflineSynchronizationOperationType.AccessStatusModified, IsOptimizable, lstCredentials) &&
                    DoOptimizationStep<CredentialReassignmentInfo>(OfflineSynchronizationOperationType.CredentialReassignmentInfoModified, IsOptimizable, lstCredentials) &&                
                    DoOptimizationStep<CardholderMembershipInfo>(OfflineSynchronizationOperationType.CardholderMembershipModified, IsOptimizable, lstCredentials) &&
                    DoOptimizationStep<AccessRuleMembershipInfo>(OfflineSynchronizationOperationType.AccessRuleMembershipModified, IsOptimizable, lstCredentials) &&
                    DoOptimizationStep<DeletedCredentialInfo>(OfflineSynchronizationOperationType.DeletedCredentialModified, IsOptimizable,
                                       lstCredentials))
                {
                    // Copied into a local because a property cannot be passed by ref.
                    bool forceFullSynchronization = result.ForceFullSynchronization;
                    ApplyJitOptimization(RequestTime, lstCredentials.Values, ref forceFullSynchronization);
                    result.ForceFullSynchronization = forceFullSynchronization;
                }
                else if (AnOptimizableSynchronizationTypeWasRequested(oSyncType))
                {
                    result.ForceFullSynchronization = true;
                }
            }
            catch (Exception ex)
            {
                // Not a big deal. Just force a full sync
                Trace("Offline synchronization: Optimization attempt exception. " + ex.ToString());
                // Any exception, including one rethrown from ApplyJitOptimization, falls back to a
                // full sync so no partial update is left.
                result.ForceFullSynchronization = true;
            }
            return result;
        }

        /// <summary>
        /// Returns true when the synchronization requested an optimizable synchronization type.
        /// </summary>
        /// <param name="offlineSynchronizationOperationType">What described the synchronization request.</param>
        /// <returns>True if any optimizable change was applicable to a change, false if they are not.</returns>
        /// <remarks>
        /// Any offline synchronization type that we do not explicitly optimize are not tested by the following algorithm.
        ///
        /// We don't need to worry if we didn't optimize successfully due to missing card information since all aspects
        /// of the offline synchronization request will be applied by the fallback.
        ///
        /// Offline synchronization types toobe optimized (in addition to successful optimization based on the details) are
        /// listed here.
        /// </remarks>
        private static bool AnOptimizableSynchronizationTypeWasRequested(OfflineSynchronizationOperationType offlineSynchronizationOperationType)
        {
            // Must list the same operation types that Run passes to DoOptimizationStep. A type
            // added in one place but not the other would be silently lost on failure.
            return offlineSynchronizationOperationType.HasFlag(OfflineSynchronizationOperationType.AccessStatusModified)
                || offlineSynchronizationOperationType.HasFlag(OfflineSynchronizationOperationType.CredentialReassignmentInfoModified)
                || offlineSynchronizationOperationType.HasFlag(OfflineSynchronizationOperationType.CardholderMembershipModified)
                || offlineSynchronizationOperationType.HasFlag(OfflineSynchronizationOperationType.AccessRuleMembershipModified)
                || offlineSynchronizationOperationType.HasFlag(OfflineSynchronizationOperationType.DeletedCredentialModified);
        }

        /// <summary>
        /// Add the given credential information to the given list of credentials. Ignore clear205 credentials
        /// </summary>
        /// <param name="oCards">Item to merge</param>
        private void Merge(Dictionary<Guid, CardInformation> lstCredentials,
                                  CardInformation oCards, AccessStatus accessStatus)
        {
            // Ignore clear205 credentials: these credentials are not defined directly
            if (accessStatus == AccessStatus.Clear205)
                return;

            // A null map means check only: the caller wants the PIN test without merging cards.
            if (lstCredentials != null && oCards != null)
            {
                // Note
                // It is imperative to override to guarantee a unique identifier rather than
                // create a map for the card number (where only one copy of a card number would be registered)
                // because we could have reusable wiegand, where the card number can repeat (or VIP cards).
                lstCredentials[oCards.CredentialEntityGuid] = oCards;
            }
        }

        /// <summary>
        /// Check if an access status can be optimized
        /// </summary>
        /// <param name="accessStatusInfo">Information about the status change</param>
        /// <remarks>
        /// This checker can only optimize a credential if:
        /// - It is a credential inside a cardholder or a deleted cardholder that did not have pin code credentials
        /// - The parent cardholder does not have a pin code credential
        /// </remarks>
        private bool IsOptimizable(AccessStatusInfo accessStatusInfo, Dictionary<Guid, CardInformation> lstCredentials)
        {
            // An empty GUID cannot be looked up, so the item falls back to full sync.
            if (accessStatusInfo.EntityGuid == Guid.Empty)
                return false;
            switch (accessStatusInfo.EntityType)
            {
                case EntityType.Cardholder:
                    // CardholderHasPinCredential also merges the cardholder's non-PIN credentials
                    // into the card map.
                    return !CardholderHasPinCredential(accessStatusInfo.EntityGuid, lstCredentials);

                case EntityType.Credential:
                    // Validate the status of the credential
                    IBOCredential oCredential = m_proxy.EntityManager.GetEntity<IBOCredential>(accessStatusInfo.EntityGuid);
                    // PIN credentials cannot be written as cards, so any PIN credential on the
                    // credential or its cardholder blocks optimization.
                    bool bResult = (oCredential != null && oCredential.CredentialType != CredentialType.PinCredential
                            && !CardholderHasPinCredential(oCredential.Cardholder, lstCredentials));

                    if (bResult)
                    {
                        // Merge the underlying card in the list of changed cards
                        // Do not merge clear-205 cards in the list. We don't have a wiegand value for them
                        Merge(lstCredentials, new CardInformation(Trace, oCredential.EntityGuid, oCredential.XmlData),
                              oCredential.AccessStatus);
                    }
                    return bResult;
                    
                default:
                    return false;
            }
        }

        /// <summary>
        /// Check if a new cardholder has been added, contains an optimizable credential, and does not contains any pin code credentials
        /// </summary>
        /// <param name="cardholderMembershipInfo">Information about the change</param>
        private bool IsOptimizable(CardholderMembershipInfo cardholderMembershipInfo, Dictionary<Guid, CardInformation> lstCredentials)
        {
            return !CardholderHasPinCredential(cardholderMembershipInfo.Cardholder, lstCredentials);
        }

        /// <summary>
        /// Check if a deleted credential is optimizable. Optimizable deleted credential 
        /// are those which are belong to a cardholder and which does not have any pin code credential
        /// </summary>
        /// <param name="deletedCredentialInfo">TInformation deleted credential info</param>
        private bool IsOptimizable(DeletedCredentialInfo deletedCredentialInfo, Dictionary<Guid, CardInformation> lstCredentials)
        {
            // Extract the deleted credential. Don't use the business layer since it does not exists anymore.
            ICredential cred = TCredentialUtils.BuildFromXml(deletedCredentialInfo.CredentialXml);

            // The cardholder check passes null, so the cardholder's remaining credentials are not
            // merged here.
            bool bResult = (cred != null && cred.CredentialType != CredentialType.PinCredential
                      && !CardholderHasPinCredential(deletedCredentialInfo.Cardholder, null));

            if (bResult)
            {
                var oCardInformation = new CardInformation(Trace, deletedCredentialInfo.Credential,
                                                           deletedCredentialInfo.CredentialXml);
                // Passing Invalid makes sure the Clear205 filter in Merge does not drop the
                // deleted card. Its active state comes later from RefreshState.
                Merge(lstCredentials, oCardInformation, AccessStatus.Invalid);
            }

            return bResult;
        }

        /// <summary>
        /// Check if a new cardholder has been added, contains an optimizable credential, and does not contains any pin code credentials
        /// </summary>
        /// <param name="accessRuleMembershipInfo">Information about the change</param>
        private bool IsOptimizable(AccessRuleMembershipInfo accessRuleMembershipInfo, Dictionary<Guid, CardInformation> lstCredentials)
        {
            return !CardholderHasPinCredential(accessRuleMembershipInfo.Cardholder, lstCredentials);
        }

        /// <summary>
        /// A cardholder/credential relation has changed. Validate if he optimization is possible
        /// </summary>
        /// <param name="credentialReassignmentInfo">Credential reassignment information</param>
        private bool IsOptimizable(CredentialReassignmentInfo credentialReassignmentInfo,
            Dictionary<Guid, CardInformation> lstCredentials)
        {
            IBOCredential oCredential = m_proxy.EntityManager.GetEntity<IBOCredential>(credentialReassignmentInfo.Credential);

            // Both old and new owners are checked without merging. Only the moved credential
            // itself is updated.
            bool bResult = (oCredential != null && oCredential.CredentialType != CredentialType.PinCredential
                      && !CardholderHasPinCredential(credentialReassignmentInfo.FormerCardholder, null)
                      && !CardholderHasPinCredential(credentialReassignmentInfo.NewCardholder, null));

            if (bResult)
            {
                // Merge the underlying card in the list of changed cards
                Merge(lstCredentials, new CardInformation(Trace, oCredential.EntityGuid, oCredential.XmlData), oCredential.AccessStatus);
            }
            return bResult;
        }

        /// <summary>
        /// Validate if a cardholder contains a pin code
        /// </summary>
        /// <param name="guidCardholder">The cardholder to validate</param>
        /// <remarks>
        /// Adds any non-pin code credentials found into the list of credentials if available
        /// </remarks>
        private bool CardholderHasPinCredential(Guid guidCardholder, Dictionary<Guid, CardInformation> lstCredentials)
        {
            bool bFoundPinCode = false;

            // An empty or unknown cardholder is treated as having no PIN, so the result is false.
            if (guidCardholder != Guid.Empty)
            {
                IBOCardholder oCardholder = m_proxy.EntityManager.GetEntity<IBOCardholder>(guidCardholder);
                if (oCardholder != null)
                {
                    foreach (IBOCredential oCred in oCardholder.Credentials.BOEntityOfType<IBOCredential>(m_proxy))
                    {
                        // Cards merged before the PIN was found stay in the map, but the caller
                        // then fails the step, so they are never applied.
                        if (oCred.CredentialType == CredentialType.PinCredential)
                        {
                            bFoundPinCode = true;
                            break;
                        }
                        // Merge the underlying card in the list of changed cards
                        // The merge will ignore clear-205 cars since we don't have critical information
                        Merge(lstCredentials, new CardInformation(Trace, oCred.EntityGuid, oCred.XmlData), oCred.AccessStatus);
                    }
                }
            }
            return bFoundPinCode;
        }


        /// <summary>
        /// Apply a just-in-time modification to the underlying domain model and the card databases
        /// </summary>
        /// <param name="requestTime"></param>
        /// <param name="modifiedCards"></param>
        /// <param name="forceFullSynchronization">If something goes wrong, or it can't be fixed, set this flag to request a full synchronization.</param>
        private void ApplyJitOptimization(DateTime requestTime, IEnumerable<CardInformation> modifiedCards, ref bool forceFullSynchronization)
        {
            // This model is built only for this pass. The no-op lambda discards its trace output.
            var oModel = new Model(
                requestTime,
                (ushort) ModelAccessGroupIncrement,
                global::Synchronization.Processing.TranslateReaderId,
                global::Synchronization.Processing.TranslateElevatorRelay,
                _ => { }
            );
            try
            {
                foreach (CardInformation oCardInformation in modifiedCards)
                {
                    // Validate if the JIT update is still possible
                    oCardInformation.RefreshState(m_proxy);
                    // Set before the inner try so a compute failure leaves it false when the
                    // exception propagates.
                    bool fNeedSynch = false;

                    try
                    {
                        // Passes Info.UnitGuid for the unit being synchronized.
                        fNeedSynch = oCardInformation.ComputeAccessGroups(m_oConfigManager, m_proxy, m_dataModel, oModel, Info.UnitGuid);

                        if (fNeedSynch)
                        {
                            Trace("Offline synchronization: Group added on the fly");
                            // A new access group changes the controller's group, elevator and
                            // schedule tables, so these are queued on top of the card update.
                            m_processingRequests.QueueRequest(Requests.SynchronizationRequest);
                            m_processingRequests.QueueRequest(Requests.FetchElevatorDataFromMemory);
                            m_processingRequests.QueueRequest(Requests.DownloadSchedulesToInterface);
                        }
                    }
                    catch (Exception e)
                    {
                        Trace($"Could not compute access group: {e.Message}");
                        // Rethrown so that Run forces a full sync and processing of the remaining
                        // cards stops.
                        throw;
                    }

                    // Try update the credential.
                    int nResult = m_oExtension.VertXWrapper.UpdateCredentialInfo(oCardInformation.CardNumber,
                                                                                        oCardInformation.IsActive,
                                                                                        oCardInformation.ExtendedGrantTime,
                                                                                        oCardInformation.AntipassbackExemption,
                                                                                        oCardInformation.AccessGroups);
                    if (nResult == 0)
                    {
                        Trace("Offline synchronization: Credential found and updated");

                        // Update the database
                        m_oExtension.ConfigManager.DatabaseConfig.UpdateStatus(oCardInformation.CardNumber, oCardInformation.IsActive,
                                                                               oCardInformation.ExtendedGrantTime,
                                                                               oCardInformation.AntipassbackExemption,
                                                                               oCardInformation.AccessGroups);
                    }
                    else if (nResult == -1016)
                    {
                        Trace("Offline synchronization: Credential not found");

                        // If the credential does not exists, update the memory card database
                        if (oCardInformation.IsActive)
                        {
                            Trace("Offline synchronization: Updating Jit model");
                            // No Primary key, INSERT the card
                            if (InsertJitCredential(oCardInformation) == false)
                            {
                                Trace("Offline synchronization: Jit model update failed: will request a full sync");
                                // Something failed. Request a full synchronization. Otherwise we could have corruption.
                                forceFullSynchronization = true;
                                // Returns at once, leaving the remaining cards unprocessed. The
                                // forced full sync will cover them.
                                return;
                            }
                        }
                        else
                        {
                            Trace("Offline synchronization: Credential not active. Discarding request");
                        }
                    }
                    else
                    {
                        Trace(string.Format("Offline synchronization: Credential update failed with code {0}", nResult));
                        // Unlike a failed insert, this keeps processing the remaining cards and
                        // still forces a full sync at the end.
                        forceFullSynchronization = true;
                    }
                }
            }
            finally
            {
                oModel = null;
            }
        }

        /// <summary>
        /// Insert a Just-in-time credential into the device
        /// </summary>
        /// <param name="cardInformation"></param>
        private bool InsertJitCredential(CardInformation cardInformation)
        {
            TUndecodedWiegand oCred = cardInformation.UndecodedWiegand;

            // The bit length is narrowed to a byte. Any value above 255 would wrap.
            var oCredential = new DatabaseConfigBase.Credential(cardInformation.UniqueNumericId,
                                                                cardInformation.CardNumber,
                                                                (byte)oCred.BitLength,
                                                                cardInformation.AccessGroups.ElevatorAccessGroup,
                                                                cardInformation.ExtendedGrantTime,
                                                                cardInformation.AntipassbackExemption,
                                                                cardInformation.IsActive);
            oCredential.AccessGroups.AddRange(cardInformation.AccessGroups.DoorAccessGroups);
            oCredential.SynergisCredentials.Add(oCred);
            // The local database record is added only after the controller accepts the card, so
            // the two stay consistent.
            bool bResult = m_oExtension.VertXWrapper.AddCard(cardInformation.CardNumber,
                                                                    cardInformation.IsActive,
                                                                    cardInformation.ExtendedGrantTime,
                                                                    cardInformation.AntipassbackExemption,
                                                                    cardInformation.AccessGroups,
                                                                    oCredential.InternalId) == 0;
            if (bResult)
            {
                m_oConfigManager.DatabaseConfig.AddCredential(oCredential);
            }
            return bResult;
        }
    }
}

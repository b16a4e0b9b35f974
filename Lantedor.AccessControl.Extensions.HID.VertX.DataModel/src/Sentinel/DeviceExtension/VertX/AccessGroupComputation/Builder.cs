/*
 * Builds the access groups of one access control unit into a Model. It first looks up the unit and
 * collects the unit's access points, then the rules that refer to those points and the cardholders
 * those rules name. It then works out when the set of active time-bounded rules next changes and
 * stores that in the configuration's IsValidUntil. Last, it feeds each cardholder's and each
 * visitor group's rules into the model, keeping only the unit's active rules. A model is computed
 * at most once: the finally block marks it Computed even when the unit is missing or a step
 * throws.
 */
extern alias DirectoryProxy;
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.AccessControl.Extensions;
using Lantedor.AccessControl.Extensions.Interfaces;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.DataSet.Entity;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.AccessGroupComputation;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Helpers;
using Lantedor.AccessControl.Extensions.HID.VertX.DataModel.Configurations;
using SystemError = Lantedor.Synergis.Common.Interfaces.Status.SystemError;
using PrefetchHelper = DirectoryProxy::Lantedor.Directory.Proxy.Helpers.PrefetchHelper;

namespace Lantedor.Sentinel.DeviceExtension.VertX.AccessGroupComputation
{
    public static class Builder
    {
        /// <summary>
        /// oProxy, oModelInput and guidUnit are checked; accessGroupsConfiguration only gets
        /// IsValidUntil when the unit is found.
        /// </summary>
        public static void ComputeAccessGroups(IDatastoreProxy oProxy, IAccessControlDataModel dataModel, Guid guidUnit, Model oModelInput, AccessGroups accessGroupsConfiguration)
        {
            Guard.ArgumentNotNull(oProxy, nameof(oProxy));
            Guard.ArgumentNotNull(oModelInput, nameof(oModelInput));
            Guard.NotEmptyGuid(guidUnit, nameof(guidUnit));

            // The Computed flag is set in the finally block below, so a run that failed or found
            // no unit is not retried on the same model.
            if (oModelInput.Computed)
            {
                return;
            }

            try
            {
                // Reset the model before computing it
                oModelInput.ResetModel();

                var boUnit = oProxy.EntityManager.GetEntity<IBOAccessControlUnit>(guidUnit);

                // An unknown unit leaves the model reset and IsValidUntil unchanged, yet the model
                // is still marked computed.
                if (boUnit == null)
                {
                    return;
                }

                oModelInput.TimeZone = boUnit.TimeZone;
                oModelInput.Unit = boUnit;  // It is the actual SCU we're asking the access groups for.
                oModelInput.Proxy = oProxy;

                // The returned set holds every rule that refers to the unit's access points,
                // active or not. selectedCardholders receives the members of those rules.
                var unitAccessRules = GetUnitAccessRules(oProxy, dataModel, oModelInput, boUnit, out var selectedCardholders);
                var allActiveRulesForUnit = new HashSet<Guid>();

                // The expiry of this computation; DateTime.MaxValue means no time-bounded rule
                // will change state.
                var boolean = DateTime.MaxValue;

                if (unitAccessRules.Any())
                {
                    // SubType 0 rules always count as active. SubType 1 rules count only while the
                    // current UTC time is strictly between StartTime and EndTime. Rule Guids that
                    // don't resolve to an entity are dropped.
                    unitAccessRules.Select(x => oProxy.EntityManager.GetEntity<IBOAccessPointRule>(x)).Where(x => x != null).Where(apr => apr.SubType == 0 || (apr.SubType == 1 && apr.StartTime < DateTime.UtcNow && apr.EndTime > DateTime.UtcNow))
                        .ForEach(x =>
                        {
                            allActiveRulesForUnit.Add(x.EntityGuid);
                        });
                    var IBOAccessPointRules = unitAccessRules.Select(x => oProxy.EntityManager.GetEntity<IBOAccessPointRule>(x)).Where(x => x != null).Where(x => x.SubType == 1);
                    if (IBOAccessPointRules.Any())
                    {
                        // For each SubType 1 rule, takes the first of StartTime and EndTime that
                        // is not in the past, or MaxValue if both are past, then the minimum over
                        // all rules. Example: rule A starts in 2h and ends in 5h, giving +2h; rule
                        // B has started and ends in 1h, giving +1h; the result is now+1h. Rules
                        // that have not started yet count too.
                        boolean = IBOAccessPointRules.Select(rule => new[] { rule.StartTime, rule.EndTime }.Where(x => x >= DateTime.UtcNow).DefaultIfEmpty(DateTime.MaxValue).First()).Min();
                    }
                }
                accessGroupsConfiguration.IsValidUntil = boolean;

                // Runs after Unit, Proxy and TimeZone are set on the model and before
                // FinalizeComputation.
                FeedModel(oProxy, oModelInput, selectedCardholders, allActiveRulesForUnit);

                oModelInput.FinalizeComputation();
            }
            finally
            {
                oModelInput.Computed = true;
            }
        }

        /// <summary>
        /// Cardholders are processed first, then visitor groups. Both filter their rules by the
        /// same set of active rules.
        /// </summary>
        private static void FeedModel(IDatastoreProxy oProxy, Model oModelInput, HashSet<Guid> selectedCardholders,
                                      HashSet<Guid> allRulesForUnit)
        {
            ProcessCardholdersAccessLevels(oProxy, selectedCardholders, oModelInput, allRulesForUnit);
            ProcessVisitorAccessLevels(oProxy, oModelInput, allRulesForUnit);
        }

        /// <summary>
        /// An entrance-reader access point stands for itself. An elevator access point is replaced
        /// by that elevator's floors on this unit. Access points of any other parent type are
        /// dropped.
        /// </summary>
        private static IEnumerable<IBOAccessPoint> GetAllAccessPointRuleSources(IDatastoreProxy proxy,
                                                                                IBOAccessControlUnit unit)
        {
            return ProxyWalkers.GetAllAccessPoints(proxy, unit)
                               .SelectMany(boAP =>
                               {
                                   switch (boAP.ParentAccessPointType)
                                   {
                                       case EntityType.EntranceReader:
                                           return new[]
                                           {
                                               boAP
                                           };

                                       case EntityType.Elevator:
                                           var elevator = proxy.EntityManager.GetEntity<IBOElevator>(boAP.GetParentAPG());

                                           return ProxyWalkers.GetAllElevatorFloors(proxy, elevator, unit.EntityGuid);

                                       default:
                                           return Enumerable.Empty<IBOAccessPoint>();
                                   }
                               });
        }

        /// <summary>
        /// The set of rules linked to the all-cardholders group is gathered so that a rule which
        /// grants access to everyone can be recognised while the cardholders are merged.
        /// </summary>
        private static HashSet<Guid> GetUnitAccessRules(IDatastoreProxy oProxy,
                                                        IAccessControlDataModel dataModel,
                                                        Model oModelInput, 
                                                        IBOAccessControlUnit boUnit,
                                                        out HashSet<Guid> selectedCardholders)
        {
            var ruleIds = new HashSet<Guid>();
            selectedCardholders = new HashSet<Guid>();

            var allCardholders = oProxy.EntityManager.GetEntity<IBOCardholderGroup>(Guids.AllCardholders);
            List<Guid> rulesContainingAllCardholders = new List<Guid>();
            allCardholders.GetAllRelatedAccessPointRules(ref rulesContainingAllCardholders);

            FeedCardholdersAndRulesForAccessPoints(oProxy, dataModel, oModelInput, rulesContainingAllCardholders, boUnit, selectedCardholders, ruleIds);
            return ruleIds;
        }

        private static void FeedCardholdersAndRulesForAccessPoints(IDatastoreProxy oProxy,
                                                                   IAccessControlDataModel dataModel,
                                                                   Model oModelInput,
                                                                   List<Guid> rulesContainingAllCardholders,
                                                                   IBOAccessControlUnit boUnit,
                                                                   HashSet<Guid> selectedCardholders,
                                                                   HashSet<Guid> allRulesForUnit)
        {
            var accessPoints = GetAllAccessPointRuleSources(oProxy, boUnit).ToList();

            // Only the first elevator found is registered on the model.
            var elevatorElement = accessPoints.FirstOrDefault(ap => ap.ParentAccessPointType == EntityType.Elevator);

            if (elevatorElement != null)
            {
                oModelInput.RegisterElevator(elevatorElement.GetParentAPG());
            }

            // A rule referred to by several access points comes up once for each of them. The hash
            // sets make the repeats harmless.
            foreach (var boRule in accessPoints.SelectMany(boAccessPoint => boAccessPoint.ReferringRules(dataModel)))
            {
                MergeAllRulesCardholders(rulesContainingAllCardholders, boRule, selectedCardholders);
                allRulesForUnit.Add(boRule.EntityGuid);
            }
        }

        private static void FeedRulesForAllCardholdersGroup(IDatastoreProxy oProxy,
                                                            HashSet<Guid> allRulesForUnit)
        {
            var allCardholders = oProxy.EntityManager.GetEntity<IBOCardholderGroup>(Guids.AllCardholders);

            var rulesForCardholdersGroup = ProxyWalkers.GetAllRelatedAccessPointRules(allCardholders);
            allRulesForUnit.Concat(rulesForCardholdersGroup.Distinct()).ToList().ForEach(r => allRulesForUnit.Add(r));
        }

        /// <summary>
        /// Once the all-cardholders marker is in the set, later rules are skipped, because the
        /// whole population will be queried anyway. A rule linked to the all-cardholders group
        /// clears the set down to that marker, and the rule's members are still added after it.
        /// </summary>
        private static void MergeAllRulesCardholders(List<Guid> rulesContainingAllCardholders,
                                                     IAccessRule rule,
                                                     HashSet<Guid> selectedCardholders)
        {
            Guard.ArgumentNotNull(rule, "boRule");

            if (selectedCardholders.Contains(Guids.AllCardholders))
            {
                return;
            }

            if (rulesContainingAllCardholders.Contains(rule.EntityGuid))
            {
                selectedCardholders.Clear();
                selectedCardholders.Add(Guids.AllCardholders);
            }
            selectedCardholders.UnionWith(rule.Members);
        }

        private static void ProcessCardholdersAccessLevels(IDatastoreProxy oProxy,
                                                           ISet<Guid> selectedCardholders,
                                                           Model oModel,
                                                           ISet<Guid> unitRuleIds)
        {
            IEnumerable<Guid> actualCardholders;
            // The all-cardholders marker switches to a full query of cardholders and visitors
            // instead of the merged member list.
            if (!selectedCardholders.Contains(Guids.AllCardholders))
            {
                actualCardholders = selectedCardholders;
            }
            else
            {
                actualCardholders = GetCardholderAndVisitorList(oProxy);
            }

            // Loads name, identity and cache data for all the chosen cardholders in one batch
            // before the loop reads them one by one.
            FetchCardholdersData(oProxy, actualCardholders);

            foreach (var cardholder in EntityHelper.BOEntityOfType<IBOCardholder>(actualCardholders, oProxy))
            {
                // The rules tied to the cardholder at the model's request time, kept only if they
                // are among the unit's active rules.
                IEnumerable<Guid> accessRules =
                    ProxyWalkers.GetAllRelatedAccessPointRules(cardholder, oModel.RequestTimeUtc)
                                .Where(unitRuleIds.Contains);

                oModel.AddCardholderAccessGroup(accessRules, cardholder.EntityGuid, oModel.RequestTimeUtc);
            }
        }

        private static void ProcessVisitorAccessLevels(IDatastoreProxy oProxy,
                                                       Model oModel,
                                                       HashSet<Guid> unitRuleIds)
        {
            // Each visitor group becomes an anonymous access group, not tied to one cardholder,
            // through the same active-rule filter.
            var visitorGroups = EntityHelper.BOEntityOfType<IBOCardholderGroup>(FetchAllVisitorGroups(oProxy), oProxy);
            foreach (var visitorGroup in visitorGroups)
            {
                IEnumerable<Guid> accessRules =
                    ProxyWalkers.GetAllRelatedAccessPointRules(visitorGroup, oModel.RequestTimeUtc)
                                .Where(unitRuleIds.Contains);

                oModel.AddAnonymousAccessGroup(accessRules, oModel.RequestTimeUtc);
            }
        }

        private static void FetchCardholdersData(IDatastoreProxy oProxy, IEnumerable<Guid> cardholders)
        {
            PrefetchHelper.PrefetchEntitiesStandard(
                             oProxy, 
                             cardholders,
                             ValidFlags.Name |
                             ValidFlags.Identity |
                             ValidFlags.CacheFlags);
        }

        private static IEnumerable<Guid> GetCardholderAndVisitorList(IDatastoreProxy oProxy)
        {
            var error = new SystemError();
            int nCount = 0;

            var cardholdersQuery = new Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityTypeQuery();
            cardholdersQuery.QueryTypeData.Add(EntityType.Cardholder);
            cardholdersQuery.QueryTypeData.Add(EntityType.Visitor);

            var result = new List<Guid>();
            // The error and count outputs are not checked; the Guid list is returned as filled.
            oProxy.EntityManager.EntityQuery(cardholdersQuery, ref result, ref error, ref nCount);

            return result;
        }

        private static List<Guid> FetchAllVisitorGroups(IDatastoreProxy oProxy)
        {
            var query = new Lantedor.Sentinel.Common.DataSet.EntityQuery.CardholderGroupPageQuery();
            query.VisitorGroupsOnly = true;

            List<Guid> visitorGroups = new List<Guid>();
            var error = new SystemError();
            int nCount = 0;
            // The query is limited to visitor groups; its error and count outputs are not checked.
            oProxy.EntityManager.EntityQuery(query, ref visitorGroups, ref error, ref nCount);

            return visitorGroups;
        }
    }
}

using System;
using System.Collections.Generic;
using Lantedor.Sentinel.Common.DataSet.EntityQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Synergis.Windows.Data
{
    /// <summary>
    /// Class that contains all the methods to handle the sendTask action
    /// </summary>
    public class SendTaskHelper
    {
        /// <summary>
        /// Gets a list of user/monitors online and able to receive a task
        /// </summary>
        /// <param name="proxy">Datastore proxy (sqlite or SQL)</param>
        /// <param name="recipientType">
        /// Allowed values are <see cref="EntityType.User"/> to get the list of user and <see cref="EntityType.Monitor"/>
        /// to get the list of monitors
        /// </param>
        /// <returns>
        /// List of <see cref="OnlineRecipientItem"/> for users and monitors
        /// </returns>
        /// <exception cref="ArgumentException">If the recipientType is not <see cref="EntityType.User"/> or <see cref="EntityType.Monitor"/>.</exception>
        public static List<OnlineRecipientItem> GetAvailableRecipients(IDatastoreProxy proxy, EntityType recipientType)
        {
            // Delegates to the full overload and discards the unavailable list.
            return GetAvailableRecipients(proxy, recipientType, out _);
        }

        /// <summary>
        /// Gets a list of user/monitors offline and unavailable to receive a task (unavailable for dispatch management)
        /// </summary>
        /// <param name="proxy">Datastore proxy (sqlite or SQL)</param>
        /// <param name="recipientType">
        /// Allowed values are <see cref="EntityType.User"/> to get the list of user and <see cref="EntityType.Monitor"/>
        /// to get the list of monitors
        /// </param>
        /// <returns>
        /// List of guids of user or monitor entities who are unavailable
        /// </returns>
        /// <exception cref="ArgumentException">If the recipientType is not <see cref="EntityType.User"/> or <see cref="EntityType.Monitor"/>.</exception>
        public static List<Guid> GetUnavailableRecipients(IDatastoreProxy proxy, EntityType recipientType)
        {
            // Runs the same full query and discards the available list.
            GetAvailableRecipients(proxy, recipientType, out List<Guid> unavailableRecipients);
            return unavailableRecipients;
        }

        /// <summary>
        /// Gets a list of user/monitors online and able to receive a task
        /// </summary>
        /// <param name="proxy">Datastore proxy (sqlite or SQL)</param>
        /// <param name="recipientType">
        /// Allowed values are <see cref="Lantedor.Synergis.Common.Enumerations.EntityType.User"/> to get the list of users and <see cref="EntityType.Monitor"/>
        /// to get the list of monitors
        /// </param>
        /// <param name="unavailableRecipients">List of guids of user or monitor entities who are unavailable</param>
        /// <returns>
        /// List of <see cref="OnlineRecipientItem"/>
        /// </returns>
        /// <exception cref="ArgumentException">If the recipientType is not <see cref="EntityType.User"/> or <see cref="EntityType.Monitor"/>.</exception>
        public static List<OnlineRecipientItem> GetAvailableRecipients(IDatastoreProxy proxy, EntityType recipientType, out List<Guid> unavailableRecipients)
        {
            // Rejects other types before any datastore call.
            if (recipientType != EntityType.Monitor && recipientType != EntityType.User)
            {
                throw new ArgumentException("recipientType");
            }

            var onLineUserList = new List<OnlineRecipientItem>();
            unavailableRecipients = new List<Guid>();
            var applicationPageQuery = new ApplicationPageQuery(new List<ApplicationType>()
            {
                ApplicationType.EmbeddedWorkspace,
                ApplicationType.ExternalWorkspace
            });

            applicationPageQuery.ValidFlag = ValidFlags.KeepInvalidFlagArgs
                                             | ValidFlags.Integrity
                                             | ValidFlags.LogicalId
                                             | ValidFlags.ExtraStrings
                                             | ValidFlags.Monitors
                                             | ValidFlags.LoggedUser
                                             | ValidFlags.RunningState;

            var result = proxy.EntityManager.ExecuteEntityQuery(applicationPageQuery);
            // A failed query returns two empty lists rather than throwing.
            if (result.Successful)
            {
                foreach (var appGuid in result.Results)
                {
                    var boApplication = proxy.EntityManager.GetEntity<IBOApplication>(appGuid);
                    // Applications that cannot be loaded are skipped and appear in neither list.
                    if (boApplication == null)
                    {
                        continue;
                    }

                    var isUnavailable = false;
                    var loggedOnUserGuid = boApplication.LoggedUser;
                    var boUser = proxy.EntityManager.GetEntity<IBOUser>(loggedOnUserGuid);

                    // Any one condition marks the whole application unavailable: it is this
                    // client's own application, it has no running logged-on user, or that user
                    // lacks AlarmManagerAllow. The null check on boUser comes before the access
                    // check, so the access check and the user branch below only see a loaded user.
                    if (appGuid == proxy.ApplicationGuid)
                    {
                        isUnavailable = true;
                    }
                    else if (boUser == null || boUser.RunningState != RunningState.Running)
                    {
                        isUnavailable = true;
                    }
                    else if (!proxy.SecurityManager.AreAccessLevelsOnLoggedOnUserSufficient(boUser.EntityGuid, ActionType.AlarmManagerAllow))
                    {
                        isUnavailable = true;
                    }

                    if (recipientType == EntityType.Monitor)
                    {
                        foreach (var monitorGuid in boApplication.Monitors)
                        {
                            // For an unavailable application, every attached monitor is recorded
                            // as unavailable without being loaded. For an available one, monitors
                            // that are missing or not running go into neither list.
                            if (isUnavailable)
                            {
                                unavailableRecipients.Add(monitorGuid);
                                continue;
                            }

                            var boMonitor = proxy.EntityManager.GetEntity<IBOMonitor>(monitorGuid);
                            if (boMonitor != null && boMonitor.RunningState == RunningState.Running)
                            {
                                // A new item is created per application, so a monitor attached to
                                // several applications is listed once for each of them.
                                var monitorToAdd = new OnlineRecipientItem(boMonitor.EntityGuid, boMonitor.Name, boApplication.Name, EntityType.Monitor, boMonitor.LogicalID);
                                onLineUserList.Add(monitorToAdd);
                            }
                        }
                    }
                    else
                    {
                        if (isUnavailable)
                        {
                            // The guid is recorded even when no user entity was found for it.
                            unavailableRecipients.Add(loggedOnUserGuid);
                            continue;
                        }

                        // boUser is non-null here because a null user sets isUnavailable above.
                        var userItem = new OnlineRecipientItem(boUser.EntityGuid, GetFriendlyUserName(boUser), boApplication.Name, EntityType.User, boUser.LogicalID);
                        onLineUserList.Add(userItem);
                    }
                }
            }

            return onLineUserList;
        }

        private static string GetFriendlyUserName(IBOUser boUser)
        {
            Guard.ArgumentNotNull(boUser, "boUser");
            string friendlyName = string.Empty;

            if (boUser != null)
            {
                // The localized first/last name format is used only when both names are present.
                // Otherwise the entity name is used.
                if (!string.IsNullOrEmpty(boUser.FirstName) && !string.IsNullOrEmpty(boUser.LastName))
                {
                    friendlyName = string.Format(TLanguage.GetString(3602), boUser.FirstName, boUser.LastName);
                }
                else
                {
                    friendlyName = boUser.Name;
                }
            }

            return friendlyName;
        }
    }
}

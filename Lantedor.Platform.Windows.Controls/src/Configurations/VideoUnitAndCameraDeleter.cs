using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Lantedor.Archiver.Common;
using Lantedor.Directory.Proxy.Helpers;
using Lantedor.Sentinel.Common;
using Lantedor.Sentinel.Common.DataSet;
using Lantedor.Sentinel.Common.Interfaces.ReportQuery;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;
using Lantedor.Synergis.Routables;
using Lantedor.Synergis.Routables.Actions;
using Lantedor.Synergis.Routables.Events;
using Lantedor.VideoSurveillance.Common;
using Lantedor.Windows.Controls;
using EntityGuidQuery = Lantedor.Sentinel.Common.DataSet.EntityQuery.EntityGuidQuery;
using Lantedor.Archiver.Common;

namespace Lantedor.Platform.Windows.Controls.Configurations
{
    /// <summary>
    /// Class helping to automate the deletion of video units and their child cameras.
    /// </summary>
    public sealed class VideoUnitAndCameraDeleter
    {
        #region Fields
        enum UserChoice
        {
            Unset,
            Yes,
            No,
            Cancel,
        }

        /// <summary>
        /// Indicates whether or not the deletion of video unit and camera must check also about delete with archives permission.
        /// </summary>
        private readonly bool m_canDeleteWithArchives;

        /// <summary>
        /// Indicates whether or not we want to delete the associated archives when we delete this entity..
        /// </summary>
        UserChoice m_userWantToDeleteGhostArchives = UserChoice.Unset;

        /// <summary>
        /// Indicates whether or not we want to delete the associated video archives when we delete this entity..
        /// </summary>
        UserChoice m_userWantToDeleteVideoArchives = UserChoice.Unset;

        /// <summary>
        /// Indicates whether or not the user want to delete the associated wearable cameras when we delete this entity.
        /// </summary>
        UserChoice m_userWantToDeleteWearableCameras = UserChoice.Unset;
        #endregion

        #region Properties
        IDatastoreProxy Proxy { get; set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Create a instance of this util class.
        /// </summary>
        /// <param name="proxy">The configuration proxy.</param>
        /// <param name="canDeleteWithArchives">if sets to <c>true</c> indicates whether or not the deletion of video unit and camera must check also about delete with archives permission.</param>
        public VideoUnitAndCameraDeleter(IDatastoreProxy proxy, bool canDeleteWithArchives)
        {
            Proxy = proxy;
            m_canDeleteWithArchives = canDeleteWithArchives;

            // Sets the starting choices from the permission; call Reset again before reusing the
            // instance for another batch.
            Reset();
        }

        /// <summary>
        /// Deletes the camera.
        /// </summary>
        /// <param name="entities">The entities.</param>
        /// <param name="deleteEntitiesActions">The delete entities actions.</param>
        /// <param name="validateIsVideoEncoderUnit">if sets to <c>true</c> [validate is video encoder unit].</param>
        /// <param name="immediateDelete">if set to <c>true</c> [immediate delete].</param>
        public void DeleteCamera(IList<IBOEntity> entities, ref List<DeleteEntitiesAction> deleteEntitiesActions, bool validateIsVideoEncoderUnit, bool immediateDelete = true)
        {
            // Without a proxy nothing is queried, asked or added; the caller's action list is
            // returned unchanged.
            if (Proxy == null) return;

            #region video unit
            // Fetch the video units' devices with their owners in one batched query, so the
            // GetEntity calls below read from the cache instead of hitting the server per item.
            EntityGuidQuery egq = new EntityGuidQuery();
            foreach (IBOEntity ibo in entities)
            {
                var boVu = ibo as IBOVideoUnit;
                if (boVu != null)
                {
                    foreach (var idevice in boVu.Devices)
                    {
                        IBODevice device = Proxy.EntityManager.GetEntity<IBODevice>(idevice);
                        if (device != null)
                            egq.AddQuery(device.EntityGuid, device.Type, ValidFlags.Types | ValidFlags.Owners | ValidFlags.OwnersRecursive);
                    }
                }
            }
            // An empty query is skipped to avoid a server round trip with no work.
            if (egq.QueryData.Count > 0)
                Proxy.EntityManager.EntityQuery(egq);
            #endregion

            #region need to prefetch the cameras
            // Second batch: cameras under video units, cameras selected directly, and the camera
            // of each encoder device, all with owners and analytics sources. The loop below needs
            // their owners and subtypes.
            egq = new EntityGuidQuery();
            foreach (IBOEntity ibo in entities)
            {
                var boVideoUnit = ibo as IBOVideoUnit;
                if (boVideoUnit != null)
                {
                    foreach (var evid in boVideoUnit.NetworkChildren)
                    {
                        IBOCamera camera = Proxy.EntityManager.GetEntity<IBOCamera>(evid);
                        if (camera != null)
                            egq.AddQuery(camera.EntityGuid, camera.Type, ValidFlags.Types | ValidFlags.Owners | ValidFlags.OwnersRecursive | ValidFlags.VideoAnalyticsSource);
                    }
                    // A video unit is handled only as a unit; the continue keeps it from also
                    // being matched as a camera or encoder.
                    continue;
                }

                var boCamera = ibo as IBOCamera;
                if (boCamera != null)
                {
                    egq.AddQuery(boCamera.EntityGuid, boCamera.Type, ValidFlags.Types | ValidFlags.Owners | ValidFlags.OwnersRecursive | ValidFlags.VideoAnalyticsSource);
                    continue;
                }

                var boVEDevice = ibo as IBOVideoEncoderDevice;
                if (boVEDevice != null)
                {
                    // The active camera can be null if the camera has never been shown to the user. We can't fetch it in that case.
                    egq.AddQuery(boVEDevice.CameraId, EntityType.Camera, ValidFlags.Types | ValidFlags.Owners | ValidFlags.OwnersRecursive | ValidFlags.VideoAnalyticsSource);
                }
            }

            if (egq.QueryData.Count > 0)
                Proxy.EntityManager.EntityQuery(egq);
            #endregion

            foreach (IBOEntity ibo in entities)
            {
                Guid guid = ibo.EntityGuid;
                List<Guid> allCamerasGuid = new List<Guid>();
                // Owners can include several roles; a delete request is built per role because
                // each role handles its own entities.
                List<Guid> allOwnersRoles = ibo.Owners.Roles;
                List<Guid> allOwnersApplications = ibo.Owners.Applications;

                bool isGhostCamera = false, isWearableCamera = false;

                var boCamera = ibo as IBOCamera;
                if (boCamera != null)
                {
                    allCamerasGuid.Add(guid);
                    isGhostCamera = boCamera.IsGhostCamera;
                    isWearableCamera = boCamera.IsWearableCamera;
                }
                else
                {
                    var encoderDevice = ibo as IBOVideoEncoderDevice;
                    if (encoderDevice != null)
                        allCamerasGuid.Add(encoderDevice.CameraId);
                }

                bool safeToDeleteVideo = true;

                // When validating, video is only handled if the entity resolves as a video unit
                // with at least one camera child; otherwise the else branch below runs.
                if (validateIsVideoEncoderUnit)
                {
                    safeToDeleteVideo = false;
                    IBOVideoUnit encoderVideoUnit = Proxy.EntityManager.GetEntity<IBOVideoUnit>(ibo.EntityGuid);

                    // Because the IBOVideoUnit might be a IBOCamera (server was too old)
                    if (encoderVideoUnit != null)
                    {
                        foreach (var evid in encoderVideoUnit.NetworkChildren)
                        {
                            IBOCamera camera = Proxy.EntityManager.GetEntity<IBOCamera>(evid);
                            if (camera != null)
                            {
                                safeToDeleteVideo = true;
                                allCamerasGuid.Add(camera.EntityGuid);
                                // These lists come from ibo.Owners, so AddRange also grows the
                                // entity's own owner lists. Duplicates are removed later by
                                // Distinct.
                                allOwnersRoles.AddRange(camera.Owners.Roles);
                                allOwnersApplications.AddRange(camera.Owners.Applications);
                            }
                        }
                    }
                }

                if (safeToDeleteVideo)
                {
                    if (isGhostCamera == false && isWearableCamera == false)
                    {
                        if (m_userWantToDeleteVideoArchives == UserChoice.Unset)
                        {
                            var res = EmoMessageBox.Show(TLanguage.GetString(7507), string.Empty, TLanguage.GetString(303), TLanguage.GetString(18), TLanguage.GetString(305));
                            // Button2 is the last label passed (305), which cancels. Button1 (303)
                            // means delete archives; anything else, including the middle button,
                            // is stored as No.
                            if (res.Input == EmoMessageBoxInput.Button2)
                            {
                                m_userWantToDeleteVideoArchives = UserChoice.Cancel;
                                return;
                            }

                            if (res.Input == EmoMessageBoxInput.Button1)
                                m_userWantToDeleteVideoArchives = UserChoice.Yes;
                            else
                                m_userWantToDeleteVideoArchives = UserChoice.No;
                        }
                    }
                    if (isWearableCamera && m_userWantToDeleteWearableCameras == UserChoice.Unset)
                    {
                        var res = EmoMessageBox.Show(
                            TLanguage.GetString(15590),
                            string.Empty, // no Title
                            TLanguage.GetString(18), // No button
                            TLanguage.GetString(305)); //Yes button
                        // In this dialog Button1 is the "No" label, so answering No cancels the
                        // whole deletion; any other answer is taken as Yes. The wearable choice is
                        // therefore never set to No here, only by Reset.
                        if (res.Input == EmoMessageBoxInput.Button1)
                        {
                            m_userWantToDeleteWearableCameras = UserChoice.Cancel;
                            return;
                        }

                        m_userWantToDeleteWearableCameras = UserChoice.Yes;
                    }
                    if (isGhostCamera && m_userWantToDeleteGhostArchives == UserChoice.Unset)
                    {
                        var res = EmoMessageBox.Show(TLanguage.GetString(9585), string.Empty, TLanguage.GetString(303), TLanguage.GetString(18), TLanguage.GetString(305));
                        if (res.Input == EmoMessageBoxInput.Button2)
                        {
                            m_userWantToDeleteGhostArchives = UserChoice.Cancel;
                            return;
                        }

                        if (res.Input == EmoMessageBoxInput.Button1)
                            m_userWantToDeleteGhostArchives = UserChoice.Yes;
                        else
                            m_userWantToDeleteGhostArchives = UserChoice.No;
                    }
                }
                else // Apparently there's only a video encoder device but no camera? We don't want to remove their archives.
                {
                    // With no camera found under the unit, both archive choices are forced to No.
                    // They stay No for the rest of this batch, so later cameras are not asked and
                    // keep their archives until Reset.
                    m_userWantToDeleteVideoArchives = UserChoice.No;
                    m_userWantToDeleteGhostArchives = UserChoice.No;
                }

                // Any Cancel stored on a field stops this call and every later call until Reset,
                // because the dialogs only run while a choice is Unset. Actions already added to
                // deleteEntitiesActions for earlier entities stay in the list.
                if (m_userWantToDeleteVideoArchives == UserChoice.Cancel ||
                    m_userWantToDeleteGhostArchives == UserChoice.Cancel ||
                    m_userWantToDeleteWearableCameras == UserChoice.Cancel)
                    return;

                // The flag is per entity, picked by camera kind: ghost cameras follow the
                // ghost-archive answer, wearable cameras the wearable answer, everything else the
                // video-archive answer. A "No" on one kind never affects another kind.
                bool deleteRelatedArchives = isGhostCamera
                    ? m_userWantToDeleteGhostArchives == UserChoice.Yes
                    : isWearableCamera
                        ? m_userWantToDeleteWearableCameras == UserChoice.Yes
                        : m_userWantToDeleteVideoArchives == UserChoice.Yes;

                foreach (Guid camguid in allCamerasGuid)
                {
                    var ibocam = Proxy.EntityManager.GetEntity<IBOCamera>(camguid);
                    Guid associatedVideoEncoderId = ibocam != null ? ibocam.VideoEncoderDevice : Guid.Empty;
                    // A camera that is not in the cache gets CameraType 0 and an empty video
                    // encoder id.
                    var cameraType = (CameraType)(ibocam == null ? 0 : (int)ibocam.CameraSubType);

                    // One delete entry per camera for every distinct owner role, so a camera owned
                    // by two roles appears in two actions, e.g. 3 cameras and 2 roles give 6
                    // entries.
                    foreach (Guid roleId in allOwnersRoles.Distinct())
                    {
                        var action = AddAction(camguid, roleId, allOwnersApplications, ref deleteEntitiesActions);
                        action.Entities.Add(new DeleteEntitiesAction.DeleteEntity(camguid, EntityType.Camera, deleteRelatedArchives, associatedVideoEncoderId, cameraType));
                    }
                }

                // The entity is removed from the cache only after its actions are built, because
                // the lookups above read it through the cache.
                if (immediateDelete)
                    Proxy.EntityManager.RemoveEntity(ibo.EntityGuid);
            }
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Without the archive permission all three choices start as No, so no dialog is shown
            // and archives are never deleted. With it they start Unset so the user is asked once
            // per batch.
            m_userWantToDeleteVideoArchives = m_canDeleteWithArchives ? UserChoice.Unset : UserChoice.No;
            m_userWantToDeleteGhostArchives = m_canDeleteWithArchives ? UserChoice.Unset : UserChoice.No;
            m_userWantToDeleteWearableCameras = m_canDeleteWithArchives ? UserChoice.Unset : UserChoice.No;
        }

        /// <summary>
        /// <para>
        /// Finds and returns the names of all cameras associated to the device.
        /// </para> 
        /// <para>
        /// NOTE: Don't get confused. Camera can be a part of a hardware device.
        /// (Fisheye camera, LPR camera, etc.). This is different than what is
        /// reported by 'IBOEntity.NetworkChildren'. Here we are returning the
        /// multi-channel devices like Fisheye or LPR.
        /// </para> 
        /// </summary>
        /// <param name="proxy">Proxy to config service.</param>
        /// <param name="devices">Instance of device from which to look for cameras.</param>
        /// <param name="videoEncodersBeingDeleted">Video encoders we are currently deleting.</param>
        /// <returns>
        /// All cameras' names.
        /// </returns>
        public static HashSet<string> GetCameraNamesFromAssociatedDevices(IDatastoreProxy proxy, List<IBODevice> devices, IEnumerable<IBOEntity> videoEncodersBeingDeleted)
        {
            // Returns an empty set rather than null when there is nothing to look at.
            if (proxy == null || devices.IsNullOrEmpty())
                return new HashSet<string>();

            // We want all cameras that are associated with the parent device, which are not being deleted
            var cameraGuids = devices.SelectMany(device => device.DeviceAssociations).Where(guid => GuidUtilities.IsCameraGuid(guid)).ToList();
            // Prefetch all associated cameras at once so the per-guid GetEntity calls do not each
            // query the server.
            PrefetchHelper.PrefetchEntitiesStandard(proxy, cameraGuids);
            return cameraGuids
                .Select(associatedDevices => proxy.EntityManager.GetEntity<IBOCamera>(associatedDevices))
                .Where(boCamera => boCamera != null && !videoEncodersBeingDeleted.Any(videoEncoder => videoEncoder.EntityGuid == boCamera.VideoEncoderDevice))
                .Select(boCamera => boCamera.Name).ToHashSet();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// if there is not already that specific action to add, it creates and add the specific action.
        /// </summary>
        /// <param name="entityId">id of the entity of the delete to execute</param>
        /// <param name="roleId">id of the role of the delete to execute</param>
        /// <param name="applications">The applications.</param>
        /// <param name="deleteEntitiesActions">List of all existing delete entity actions.</param>
        private DeleteEntitiesAction AddAction(Guid entityId, Guid roleId, List<Guid> applications, ref List<DeleteEntitiesAction> deleteEntitiesActions)
        {
            // Actions are grouped by role only: an existing action for the role is reused even if
            // it was created for another entity, and its recipient and destination applications
            // are the ones set when it was first built.
            var action = deleteEntitiesActions.FirstOrDefault(a => a.ExternalSystem == roleId);

            if (action == null)
            {
                var routableAction = ActionBuilder.Build(ActionType.Delete);
                routableAction.Recipient = entityId;
                routableAction.ExternalSystem = roleId;
                // Destination applications are deduplicated because the owner lists may hold
                // repeats after the merges above.
                routableAction.DestinationApplications.AddRange(applications.Distinct());
                InitializeManualAction(ref routableAction,
                    Proxy.ApplicationGuid,
                    Proxy.CurrentUserGuid);
                action = routableAction as DeleteEntitiesAction;

                deleteEntitiesActions.Add(action);
            }

            return action;
        }

        /// <summary>
        /// Initializes the action, indicating that it is manually launched (to the server).
        /// </summary>
        /// <param name="action">The action.</param>
        /// <param name="guidApp">The GUID app.</param>
        /// <param name="guidUser">The GUID user.</param>
        private void InitializeManualAction(ref RoutableAction action, Guid guidApp, Guid guidUser)
        {
            // Generate a manual user event to initialize the event source
            Event evt = EventBuilder.Build(EventType.ValueUpdate, true);

            // Initialize the event source with the current user and application
            evt.SourceApplication = guidApp;
            evt.SourceEntity = guidUser;
            evt.Timestamp = DateTime.UtcNow;

            action.SourceEvent = evt;
            // Attaches a source event naming the current user and application, so the server sees
            // the delete as started manually by that user.
            action.Schedule = Guids.AlwaysSchedule;

            // Check if the action should be handled by the server
            if (!action.HandleByServer)
                action.HandledByClient = true;
        }
        #endregion
    }
}

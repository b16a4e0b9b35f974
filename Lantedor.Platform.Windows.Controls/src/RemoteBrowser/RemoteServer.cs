/*
 * The root node for a remote machine. On its first expansion it fetches the drive list from
 * RemoteFileExplorer and adds one RemoteDrive per drive, with an icon chosen by drive type. It
 * then passes the requested path to PreloadSubdirectories. Later calls with a path only preload.
 * Fetch failures are logged and swallowed. LoadRoot builds a drive node from the first name and
 * hands the rest down.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Lantedor.Sentinel.Common.Enumerations;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Interfaces.Services;
using Lantedor.Threading.Tasks;

namespace Lantedor.Platform.Windows.Controls.RemoteBrowser
{
    using Images = Lantedor.Sentinel.Common.Enumerations.Images;
    public class RemoteServer : RemoteFolder
    {
        public RemoteServer(RemoteFileBrowser owner) : base(null, owner, true)
        {
            Image = ImageProvider.GetImageSource(Images.SmallImage.Server);
            ItemType = "Server";
        }

        /// <summary>
        /// Unlike RemoteFolder, the placeholder child is the only check on whether drives are
        /// fetched.
        /// </summary>
        public override async Task LoadChildren(List<string> path)
        {
            //First, if the remote server hasn't been loaded, fetch the drives.
            if (HasDummyChild)
            {
                await TaskEx.SwitchToThread(Dispatcher);
                Content.Clear();
                // The count is set to 1 directly rather than raised. It is lowered after the
                // try/catch, so it drops whether the fetch succeeds or fails.
                LoadingCountdown = 1;

                try
                {
                    var drives = await RemoteFileExplorer.GetDrivesAsync();
                    // Checked again after the await, and Children is cleared only while the
                    // placeholder is still there.
                    if (HasDummyChild)
                    {
                        Children.Clear();
                    }

                    // A null drive list adds no drives.
                    if (drives != null)
                    {
                        await SetDrives(drives, path);
                    }
                }
#pragma warning disable S2486 // Generic exceptions should not be ignored
                catch (Exception ex)
                {
                    Logger.Warning?.Trace(ex, "Failed to load children of {0}", this);
                    // Don't leak any exception
                }
#pragma warning restore S2486

                --LoadingCountdown;
            }
            else if (path != null)
            {
                await PreloadSubdirectories(path);
            }
        }

        public override void LoadRoot(List<string> items)
        {
            if (items == null || items.Count <= 0)
                return;

            Children.Clear();
            Content.Clear();
            HasRootChilds = true;

            // A drive's FullName is the bare name, whereas RemoteFolder.LoadRoot joins the name to
            // its parent's FullName.
            var newDrive = new RemoteDrive(this, Owner)
            {
                Name = items[0],
                FullName = items[0],
                IsRoot = true,
                IsSelected = true
            };
            items.RemoveAt(0);

            Children.Add(newDrive);
            newDrive.LoadRoot(items);
        }

        private async Task SetDrives(IEnumerable<DriveItemInfo> list, List<string> path)
        {
            await TaskEx.SwitchToThread(Dispatcher);

            foreach (var item in list)
            {
                var remoteItem = new RemoteDrive(this, Owner);

                // Drive types other than these three leave Image unset.
                switch (item.DriveType)
                {
                    case DriveType.Fixed:
                        remoteItem.Image = ImageProvider.GetImageSource(Images.SmallImage.Disk);
                        break;
                    case DriveType.CDRom:
                        remoteItem.Image = ImageProvider.GetImageSource(Images.SmallImage.CDROM);
                        break;
                    case DriveType.Removable:
                        remoteItem.Image = ImageProvider.GetImageSource(Images.SmallImage.MemoryStick);
                        break;
                }

                var driveName = item.Name;

                // The display name comes from PathHelper.GetDriveName, while FullName keeps the
                // raw name for later queries.
                remoteItem.Name = PathHelper.GetDriveName(driveName);
                remoteItem.FullName = item.Name;

                Children.Add(remoteItem);
                Content.Add(remoteItem);
            }

            // A null or empty path simply selects the server node itself.
            await PreloadSubdirectories(path);
        }
    }
}

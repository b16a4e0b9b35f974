using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Lantedor.Platform.Maps.Interfaces;
using Lantedor.Sentinel.Resources;
using Lantedor.Synergis.Common.Enumerations;
using Lantedor.Synergis.Routables.Actions.Diagnostic;

namespace Lantedor.Platform.Maps.Storage
{
    using Directory = System.IO.Directory;
    /// <summary>
    /// Tiles map storage on HD folder
    /// </summary>
    public class FolderTilesStorage : ITilesStorage
    {
        #region Members

        /// <summary>
        /// The output folder
        /// </summary>
        protected string m_outputFolder;

        #endregion

        #region Constructors/Destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderTilesStorage" /> class.
        /// </summary>
        protected FolderTilesStorage()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderTilesStorage" /> class.
        /// </summary>
        /// <param name="outputFolder">The output folder.</param>
        public FolderTilesStorage(string outputFolder)
        {
            // A failure to create the folder is swallowed here. IsValid repeats the attempt and
            // reports the error.
            m_outputFolder = outputFolder;

            try
            {
                if (!Directory.Exists(m_outputFolder))
                    Directory.CreateDirectory(m_outputFolder);
            }
            catch { }
        }

        #endregion

        #region ITilesStorage

        /// <summary>
        /// Deletes the entry with the specified key.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        public void Delete(string fileKey)
        {
            // A key may name a folder or a single file. A folder is deleted with everything under
            // it, and a missing path is silently ignored.
            var path = Path.Combine(m_outputFolder, fileKey);

            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
                return;
            }

            if (File.Exists(path)) // simple entry
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Exists the specified fileKey.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        public bool Exists(string fileKey)
        {
            // Only files count, so a key naming a folder returns false even though Delete and
            // Rename accept folders.
            return File.Exists(Path.Combine(m_outputFolder, fileKey));
        }

        /// <summary>
        /// Gets Generate a filename containing the entry on the disk for specific file access.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        public string GetFileAccess(string fileKey)
        {
            // The path is returned without checking that anything exists there.
            return Path.Combine(m_outputFolder, fileKey);
        }

        /// <summary>
        /// Gets the entry with the specified key.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        /// <param name="access">The access.</param>
        /// <returns></returns>
        public virtual Stream GetStream(string fileKey, FileAccess access)
        {
            // Read opens an existing file and throws if it is missing. Write creates the file or
            // replaces its content. ReadWrite creates the file when absent and keeps existing content.
            FileMode fileMode = FileMode.OpenOrCreate;
            if (access == FileAccess.Read)
            {
                fileMode = FileMode.Open;
            }
            else if (access == FileAccess.Write)
            {
                fileMode = FileMode.Create;
            }

            var path = Path.Combine(m_outputFolder, fileKey);

            if (access != FileAccess.Read)
            {
                // Missing parent folders are created for writes so that keys containing subfolders
                // work.
                var parentDir = Path.GetDirectoryName(path);
                if (parentDir != null && !Directory.Exists(parentDir))
                    Directory.CreateDirectory(parentDir);
            }

            return new FileStream(path, fileMode, access);
        }

        /// <summary>
        /// Called by the Standalone Maps Designer to indicate whether the TilesStorage object is initialized and ready to be saved and/or used.
        /// </summary>
        /// <param name="errors">[Out] This out parameter returns the list of error if the Storage object is not valid.</param>
        /// <returns>True of the Storage object is initialized and ready to be saved and/or used. False otherwise.</returns>
        public bool IsValid(out IList<DiagnosticLogItem> errors)
        {
            bool isValid = true;
            errors = new List<DiagnosticLogItem>();

            // A missing folder setting is an Error and makes the storage invalid.
            if (string.IsNullOrEmpty(m_outputFolder))
            {
                errors.Add(new DiagnosticLogItem(TLanguage.GetString(12133), Result.Error, string.Empty));
                isValid = false;
            }
            else
            {
                if (!Directory.Exists(m_outputFolder))
                {
                    try
                    {
                        // IsValid can create the folder as a side effect, including when it is
                        // called from ToString.
                        Directory.CreateDirectory(m_outputFolder);
                    }
                    catch (Exception ex)
                    {
                        errors.Add(new DiagnosticLogItem(string.Format(TLanguage.GetString(12134), ex.Message), Result.Error, ex.ToString()));
                        isValid = false;
                    }
                }

                // Missing read or write permission is reported as a Failure but leaves the result
                // true. Callers must inspect the errors as well as the return value.
                if (Directory.Exists(m_outputFolder))
                {
                    if (!HasPermissionOnDir(m_outputFolder, FileSystemRights.Read))
                        errors.Add(new DiagnosticLogItem(string.Format(TLanguage.GetString(12135), m_outputFolder), Result.Failure, string.Empty));

                    if (!HasPermissionOnDir(m_outputFolder, FileSystemRights.Write))
                        errors.Add(new DiagnosticLogItem(string.Format(TLanguage.GetString(12136), m_outputFolder), Result.Failure, string.Empty));
                }
            }

            return isValid;
        }

        /// <summary>
        /// Renames the specified fileKey.
        /// </summary>
        /// <param name="fileKey">The file key.</param>
        /// <param name="name">The name.</param>
        public void Rename(string fileKey, string name)
        {
            var path = Path.Combine(m_outputFolder, fileKey);
            var newPath = Path.Combine(m_outputFolder, name);

            // Same folder-or-file rule as Delete. A missing source is ignored.
            if (Directory.Exists(path))
            {
                Directory.Move(path, newPath);
                return;
            }

            if (File.Exists(path))
            {
                File.Move(path, newPath);
            }
        }

        /// <summary>
        /// Override the ToString to display the state of the storage
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            string status = "Invalid";

            // Runs the full validation, including folder creation and access-rule reads.
            if (IsValid(out _))
                status = "Valid";

            return string.Format("Folder storage ({0}) {1}", m_outputFolder, status);
        }
        #endregion

        #region Internal methods

        /// <summary>
        /// Determines whether [has permission on dir] [the specified path].
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        ///   <c>true</c> if [has permission on dir] [the specified path]; otherwise, <c>false</c>.
        /// </returns>
        private static bool HasPermissionOnDir(string path, FileSystemRights right)
        {
            bool allow = false;
            bool deny = false;

            var dirInfo = Directory.GetAccessControl(path);
            if (dirInfo == null)
                return false;

            // Includes explicit and inherited rules for every identity, not only the current user.
            // A rule counts only when it grants all bits of the requested right.
            foreach (FileSystemAccessRule rule in dirInfo.GetAccessRules(true, true, typeof(SecurityIdentifier)))
            {
                if ((rule.FileSystemRights & right) == right)
                {
                    if (rule.AccessControlType == AccessControlType.Allow)
                        allow = true;
                    else if (rule.AccessControlType == AccessControlType.Deny)
                        deny = true;
                }
            }
            // Any matching Deny outweighs any Allow. With no matching rule the result is false.
            return allow && !deny;
        }
        #endregion
    }
}

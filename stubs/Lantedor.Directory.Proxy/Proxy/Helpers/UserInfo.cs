// Stand-in for the host platform's Lantedor.Directory.Proxy.Helpers.UserInfo (the user's own details a new password must not contain).
using System;
using System.Collections.Generic;
using Lantedor.Epsilon.Common.Interfaces.Workspace;
using Lantedor.Synergis.Common.Interfaces.DatastoreProxy.Entities;

namespace Lantedor.Directory.Proxy.Helpers
{
    public class UserInfo
    {
        private IBOUser m_user;

        public void Initialize(IWorkspace workspace, Guid userId)
        {
            m_user = workspace?.Proxy?.EntityManager.GetEntity<IBOUser>(userId);
        }

        /// <summary>The user's name, first name, last name and e-mail address (those that are set).</summary>
        public List<string> GetUserInfos()
        {
            var infos = new List<string>();
            if (m_user != null)
            {
                foreach (var info in new[] { m_user.Name, m_user.FirstName, m_user.LastName, m_user.EmailAddress })
                {
                    if (!string.IsNullOrWhiteSpace(info))
                        infos.Add(info);
                }
            }
            return infos;
        }
    }
}

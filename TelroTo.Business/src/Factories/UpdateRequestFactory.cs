using TelroTo.Business.Model.Gpacks;
using TelroTo.Business.Model.Updates;
using TelroTo.Common.Helpers;
using System.Collections.Generic;

namespace TelroTo.Business.Factories
{
    /// <summary>
    /// Factory for <see cref="IUpdateRequestFactory"/>
    /// </summary>
    public class UpdateRequestFactory : IUpdateRequestFactory
    {
        private readonly IMappingHelper _mappingHelper;

        /// <summary>
        /// Creates a new instance of type <see cref="UpdateRequestFactory"/>
        /// </summary>
        public UpdateRequestFactory(IMappingHelper mappingHelper)
        {
            _mappingHelper = mappingHelper;
        }

        /// <summary>
        /// Returns an instance of type <see cref="UpdateRequest"/>
        /// </summary>
        /// <param name="updates">An instance of type <see cref="IEnumerable{T}"/> where T is <see cref="Update"/></param>
        /// <param name="install">Whether updates should be installed</param>
        public UpdateRequest GetUpdateRequest(IEnumerable<Update> updates, bool install)
        {
            var request = new UpdateRequest();
            // Operation order matters: each update contributes its download, then extract and
            // install, before the next update's operations.
            foreach (var update in updates)
            {
                request.Operations.Add(new DownloadOperation
                {
                    GpackId = update.Id,
                    Name = update.Name,
                    GpackType = _mappingHelper.Map<UpdateType, GpackType>(update.Type),
                    FileSize = update.FileSize,
                    DownloadUrl = update.DownloadUrl
                });

                if (install)
                {
                    // Extract and install carry no data and rely on their position right after
                    // their download operation.
                    request.Operations.Add(new ExtractOperation());
                    request.Operations.Add(new InstallOperation());
                }
            }

            return request;
        }

        /// <summary>
        /// Returns an update request that downloads the updates without installing them.
        /// </summary>
        public UpdateRequest GetUpdateRequest(IEnumerable<Update> updates)
        {
            return GetUpdateRequest(updates, false);
        }
    }
}

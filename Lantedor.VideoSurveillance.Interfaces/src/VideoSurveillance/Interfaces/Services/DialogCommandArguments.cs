using System.Collections.Generic;

namespace Lantedor.VideoSurveillance.Interfaces.Services
{
    /// <summary>
    /// Dialog command argument class.
    /// </summary>
    public class DialogCommandArguments
    {
        /// <summary>
        /// Gets or sets the begin index.
        /// </summary>
        /// <value>
        /// The begin index.
        /// </value>
        public int BeginIndex { get; set; }

        /// <summary>
        /// Gets or sets the end index.
        /// </summary>
        /// <value>
        /// The end index.
        /// </value>
        public int EndIndex { get; set; }

        /// <summary>
        /// Gets or sets the index increment.
        /// </summary>
        /// <value>
        /// The index increment.
        /// </value>
        public int IndexIncrement { get; set; }

        /// <summary>
        /// Gets or sets the suffix.
        /// </summary>
        /// <value>
        /// The suffix.
        /// </value>
        public string Suffix { get; set; }
    }

    /// <summary>
    /// Class that represents the return value of the ListCommandArgs method.
    /// </summary>
    public class GetAllDialogCommandArgsResponse
    {
        /// <summary>
        /// Gets or sets the command arguments.
        /// </summary>
        /// <value>
        /// The command arguments.
        /// </value>
        public Dictionary<uint, DialogCommandArguments> CommandArguments { get; set; }
    }

}

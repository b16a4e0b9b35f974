/*
 * Read-only snapshot of an update's operation, status, result and optional progress; a change
 * means replacing the whole object.
 */
namespace TelroTo.Business.Model.Updates
{
    public class UpdateState
    {
        public UpdateState(UpdateOperation operation, UpdateStatus status, UpdateResult result, double? progressPercentage = null)
        {
            Operation = operation;
            Status = status;
            Result = result;
            ProgressPercentage = progressPercentage;
        }

        public UpdateOperation Operation { get; }

        public UpdateStatus Status { get; }

        public UpdateResult Result { get; }

        /// <summary>
        /// Null when no progress is known.
        /// </summary>
        public double? ProgressPercentage { get; }
    }
}

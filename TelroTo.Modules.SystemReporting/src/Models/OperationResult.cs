/*
 * Outcome of an operation with an error message that defaults to empty; in JSON the result is
 * written as its enum name rather than a number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace TelroTo.Modules.SystemReporting.Models
{
    public class OperationResult
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public Result Result { get; set; }
        public string ErrorMessage { get; set; }

        public OperationResult(Result result, string errorMessage = "")
        {
            Result = result;
            ErrorMessage = errorMessage;
        }
    }
}

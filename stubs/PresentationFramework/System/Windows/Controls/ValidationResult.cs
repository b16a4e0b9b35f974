// Stand-in for WPF's System.Windows.Controls.ValidationResult (tests under Mono): a rule's verdict and its message.
namespace System.Windows.Controls
{
    public class ValidationResult
    {
        public ValidationResult(bool isValid, object errorContent)
        {
            IsValid = isValid;
            ErrorContent = errorContent;
        }

        public bool IsValid { get; }

        public object ErrorContent { get; }
    }
}

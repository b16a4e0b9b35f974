// Stand-in for WPF's System.Windows.Documents.FlowDocument (tests under Mono): only the type named in signatures of methods the tests' code calls.
namespace System.Windows.Documents
{
    public class FlowDocument
    {
    }
}

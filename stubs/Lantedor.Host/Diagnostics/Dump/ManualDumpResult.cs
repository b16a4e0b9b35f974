// Stand-in for the host platform's result of a manual memory dump: where the dump was written.
namespace Lantedor.Diagnostics.Dump
{
    public class ManualDumpResult
    {
        public ManualDumpResult(string outputFileOrFolder)
        {
            OutputFileOrFolder = outputFileOrFolder;
        }

        public string OutputFileOrFolder { get; }
    }
}

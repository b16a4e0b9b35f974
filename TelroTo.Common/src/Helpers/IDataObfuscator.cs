namespace TelroTo.Common.Helpers
{
    public interface IDataObfuscator
    {
        string ObfuscateString(string data);
        string ObfuscateLogsWithMarks(string data);
    }
}

// Stand-in for the host platform's execution context (parameter values) of a macro (Lantedor.Sentinel.Common.XmlBusinessObjects.Macro.MacroExecutionContextXml).
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Macro
{
    public class MacroExecutionContextXml
    {
    }
}

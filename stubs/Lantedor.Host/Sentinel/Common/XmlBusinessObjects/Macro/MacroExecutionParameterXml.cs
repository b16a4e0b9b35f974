// Stand-in for the host platform's one parameter of a macro's execution context: the macro property it sets, its type and value (Lantedor.Sentinel.Common.XmlBusinessObjects.Macro.MacroExecutionParameterXml).
using System;

namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Macro
{
    public class MacroExecutionParameterXml
    {
        public string PropertyName { get; set; }
    
        public Type Type { get; set; }
    
        public object Value { get; set; }
    }
}

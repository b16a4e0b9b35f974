// Stand-in for the host platform's execution context (parameter values) of a macro (Lantedor.Sentinel.Common.XmlBusinessObjects.Macro.MacroExecutionContextXml).
namespace Lantedor.Sentinel.Common.XmlBusinessObjects.Macro
{
    public class MacroExecutionContextXml
    {
        /// <summary>The parameters the macro is run with.</summary>
        public System.Collections.Generic.List<MacroExecutionParameterXml> ExecutionParameters { get; } = new System.Collections.Generic.List<MacroExecutionParameterXml>();

        /// <summary>Sets the parameter of the same property name (added when there is none).</summary>
        public void UpdateParameter(MacroExecutionParameterXml parameter)
        {
            int index = ExecutionParameters.FindIndex(p => p.PropertyName == parameter.PropertyName);
            if (index >= 0)
            {
                ExecutionParameters[index] = parameter;
            }
            else
            {
                ExecutionParameters.Add(parameter);
            }
        }

        /// <summary>The context as XML: one Parameter element per parameter, with its property name, type and invariant value text.</summary>
        public string Serialize()
        {
            var root = new System.Xml.Linq.XElement("MacroExecutionContext");
            foreach (var parameter in ExecutionParameters)
            {
                var element = new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XAttribute("PropertyName", parameter.PropertyName ?? string.Empty));
                if (parameter.Type != null)
                {
                    element.Add(new System.Xml.Linq.XAttribute("Type", parameter.Type.AssemblyQualifiedName));
                }
                if (parameter.Value != null)
                {
                    var converter = System.ComponentModel.TypeDescriptor.GetConverter(parameter.Value.GetType());
                    element.Add(new System.Xml.Linq.XAttribute("Value", converter.ConvertToInvariantString(parameter.Value)));
                }
                root.Add(element);
            }
            return root.ToString(System.Xml.Linq.SaveOptions.DisableFormatting);
        }

        /// <summary>The context written by <see cref="Serialize"/>.</summary>
        public static MacroExecutionContextXml Deserialize(string xml)
        {
            var context = new MacroExecutionContextXml();
            foreach (var element in System.Xml.Linq.XElement.Parse(xml).Elements("Parameter"))
            {
                var typeName = (string)element.Attribute("Type");
                var type = typeName == null ? null : System.Type.GetType(typeName);
                var text = (string)element.Attribute("Value");
                object value = text;
                if (text != null && type != null)
                {
                    value = System.ComponentModel.TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
                }
                context.ExecutionParameters.Add(new MacroExecutionParameterXml { PropertyName = (string)element.Attribute("PropertyName"), Type = type, Value = value });
            }
            return context;
        }

        /// <summary>A copy of the context, with copies of its parameters.</summary>
        public MacroExecutionContextXml Clone()
        {
            var copy = new MacroExecutionContextXml();
            foreach (var parameter in ExecutionParameters)
            {
                copy.ExecutionParameters.Add(new MacroExecutionParameterXml { PropertyName = parameter.PropertyName, Type = parameter.Type, Value = parameter.Value });
            }
            return copy;
        }

        /// <summary>Takes the values of the other context's parameters that this context has (same property name and type).</summary>
        public void LoadValueFrom(MacroExecutionContextXml other)
        {
            if (other == null)
            {
                return;
            }
            foreach (var parameter in ExecutionParameters)
            {
                var source = other.ExecutionParameters.Find(p => p.PropertyName == parameter.PropertyName && p.Type == parameter.Type);
                if (source != null)
                {
                    parameter.Value = source.Value;
                }
            }
        }
    }
}

/*
 * Appends an indented, XML-shaped tree to a caller's StringBuilder. AddFolder writes an opening
 * tag with ElementType 0 and steps the indent in, AddValue writes a one-line leaf with ElementType
 * 1 and a ValueType code, and EndFolder steps the indent out and writes the closing tag. Callers
 * must pair every AddFolder with an EndFolder of the same argument form, because nothing checks
 * the nesting or the names.
 */
using Lantedor.Configuration;
using System;
using System.Text;

namespace Lantedor.Archiver.Common
{
    public class OmniPersistenceXmlWriter
    {
        /// <summary>
        /// The builder belongs to the caller; this class only appends text to it.
        /// </summary>
        private readonly StringBuilder _builder;
        private Indent _indent;

        /// <summary>
        /// Level 0 with four spaces per level.
        /// </summary>
        public static Indent DefaultIndent => new Indent(0, 4);

        public Indent CurrentIndent => _indent;

        public OmniPersistenceXmlWriter(StringBuilder sb)
            : this(sb, DefaultIndent)
        {
        }

        public OmniPersistenceXmlWriter(StringBuilder sb, uint indentLevel, uint indentSpaces)
            : this(sb, new Indent(indentLevel, indentSpaces))
        {
        }

        public OmniPersistenceXmlWriter(StringBuilder sb, Indent indent)
        {
            _builder = sb;
            _indent = indent;
        }

        /// <summary>
        /// The indent string starts each line, each element ends with CRLF, and a null value leaves
        /// the element text empty.
        /// </summary>
        public void AddValue(string name, string value, int type)
        {
            // Only & and < break the element text, so only they are escaped; all else is written as given.
            _builder.AppendFormat("{2}<{0} ElementType=\"1\" ValueType=\"{3}\">{1}</{0}>\r\n", name, value?.Replace("&", "&amp;").Replace("<", "&lt;"), _indent, type);
        }

        public void AddValue(string name, string value, uint type)
        {
            AddValue(name, value, (int)type);
        }

        public void AddValue(string name, string value, XmlValueType type)
        {
            AddValue(name, value, (int)type);
        }

        /// <summary>
        /// The ValueType written with a value: a number, text, or text to keep confidential (credentials).
        /// </summary>
        public enum XmlValueType
        {
            Numeric = 0,
            String = 1,
            Confidential = 2
        }

        public void AddValue(string name, int value)
        {
            _builder.AppendFormat("{2}<{0} ElementType=\"1\" ValueType=\"0\">{1}</{0}>\r\n", name, value, _indent);
        }

        public void AddValue(string name, string value)
        {
            AddValue(name, value, (int)XmlValueType.String);
        }

        /// <summary>
        /// Here ValueType records how the name was made, as the overloads below pass it: 0 from an
        /// int, 1 from a string, 3 from a Guid.
        /// </summary>
        public void AddFolder(string name, int type)
        {
            _builder.AppendFormat("{2}<{0} ElementType=\"0\" ValueType=\"{1}\">\r\n", name, type, _indent);
            _indent = _indent.Increase();
        }

        public void AddFolder(int value)
        {
            // The underscore keeps the name from starting with a digit, which XML names may not
            // do: 42 becomes "_42".
            AddFolder("_" + value, 0);
        }

        public void AddFolder(string value)
        {
            AddFolder(value, 1);
        }

        public void AddFolder(Guid guid)
        {
            // Must build the same name as EndFolder(Guid) so that the closing tag matches.
            AddFolder("_" + guid.ToString("D").ToUpperInvariant(), 3);
        }

        public void AddValue(string name, bool value)
        {
            _builder.AppendFormat("{2}<{0} ElementType=\"1\" ValueType=\"0\">{1}</{0}>\r\n", name, value ? 1 : 0, _indent);
        }

        public void AddValue(string name, Guid value)
        {
            // Stored as text in braced uppercase form, unlike the unbraced form used for Guid
            // folder names.
            AddValue(name, value.ToString("B").ToUpperInvariant());
        }

        public void AddValueBin(string name, string value)
        {
            // ValueType 2 is Confidential, and unlike AddValue(string, string, int) the value is
            // written without escaping.
            _builder.AppendFormat("{2}<{0} ElementType=\"1\" ValueType=\"2\">{1}</{0}>\r\n", name, value, _indent);
        }

        public void EndFolder(Guid guid)
        {
            EndFolder("_" + guid.ToString("D").ToUpperInvariant());
        }

        public void EndFolder(int value)
        {
            EndFolder("_" + value);
        }

        public void EndFolder(string name)
        {
            // Decreasing before writing lines the closing tag up with its opening tag. A folder
            // opened at level 1 is written with four spaces, its children with eight, and the
            // close drops back to four.
            _indent = _indent.Decrease();
            _builder.AppendFormat("{1}</{0}>\r\n", name, _indent);
        }

        /// <summary>
        /// Used to auto indent for xml writer.
        /// Makes generated files more readable.
        /// </summary>
        public class Indent
        {
            private readonly uint _level;
            private readonly string _string;
            private readonly uint _spaces;

            public uint Level => _level;

            public uint Spaces => _spaces;

            public Indent(uint level, uint spaces)
            {
                _level = level;
                _spaces = spaces;

                // Built once per instance: level 2 with 4 spaces gives 8 blanks.
                _string = new string(' ', (int)(level * spaces));
            }

            public Indent Increase()
            {
                return new Indent(_level + 1, _spaces);
            }

            public Indent Decrease()
            {
                // At level 0 this returns itself, so an extra EndFolder writes its tag unindented
                // instead of going below zero.
                return _level <= 0 ? this : new Indent(_level - 1, _spaces);
            }

            public override string ToString()
            {
                return _string;
            }
        }
    }
}

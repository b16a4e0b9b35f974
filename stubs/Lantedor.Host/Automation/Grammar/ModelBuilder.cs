// Stand-in for the host's rule grammar front end: parses a rule body into the rule model.
//
// Grammar of a body (keywords compare case-insensitively):
//   body        := state+ | transitions                 (a body without states is one state "Initial")
//   state       := 'state' NAME ':' transitions
//   transitions := transition (';' transition)* ';'?
//   transition  := 'after' NUMBER ['goto' NAME]          (seconds)
//                | ['when'] or ('then' or)* ['goto' NAME] (an event transition, one run per condition)
//   or          := and ('or' and)*
//   and         := primary ('and' primary)*
//   primary     := '(' or ')'
//                | 'count' '(' GUID ['where' or] ')' OP INTEGER
//                | field OP value
//   field       := '[' NAME [attributes] ']' | NAME [attributes]
//   attributes  := '{' KEY '=' STRING (','? KEY '=' STRING)* '}'
//   value       := 'init' '[' INTEGER ']' '[' NAME ']'  | literal*   (a list when more than one)
//   literal     := STRING | NUMBER | GUID ({...}) | 'true' | 'false' | 'null'
// OP is any literal of OperatorMapper.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Lantedor.Automation.Grammar.Models.Rules;
using Lantedor.Automation.Grammar.Models.Rules.Conditions;
using Lantedor.Automation.Grammar.Models.Rules.Enums;
using Lantedor.Automation.Grammar.Models.Rules.Transitions;

namespace Lantedor.Automation.Grammar
{
    public static class ModelBuilder
    {
        /// <summary>Parses the body of a rule named <paramref name="ruleName"/>; throws <see cref="SyntaxException"/> on bad text.</summary>
        public static RuleSet FromRuleBody(string body, string ruleName)
        {
            var parser = new Parser(Tokenize(body ?? string.Empty));
            var states = parser.ParseBody();
            return new RuleSet(new List<Rule> { new Rule(ruleName, states) });
        }

        private enum Kind { Name, String, Number, Guid, Symbol, End }

        private sealed class Token
        {
            public Kind Kind;
            public string Text;
            public object Value;
            public int Position;

            public bool Is(string text) => (Kind == Kind.Name || Kind == Kind.Symbol) && string.Equals(Text, text, StringComparison.OrdinalIgnoreCase);
        }

        private static List<Token> Tokenize(string text)
        {
            var tokens = new List<Token>();
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }

                int start = i;
                if (c == '"')
                {
                    var sb = new StringBuilder();
                    i++;
                    while (i < text.Length && text[i] != '"')
                    {
                        if (text[i] == '\\' && i + 1 < text.Length)
                        {
                            i++;
                        }
                        sb.Append(text[i++]);
                    }
                    if (i >= text.Length)
                    {
                        throw new SyntaxException("Unterminated string", start);
                    }
                    i++;
                    tokens.Add(new Token { Kind = Kind.String, Text = sb.ToString(), Value = sb.ToString(), Position = start });
                }
                else if (c == '{' && i + 37 < text.Length && text[i + 37] == '}' && Guid.TryParseExact(text.Substring(i + 1, 36), "D", out var guid))
                {
                    i += 38;
                    tokens.Add(new Token { Kind = Kind.Guid, Text = text.Substring(start, 38), Value = guid, Position = start });
                }
                else if (char.IsDigit(c) || (c == '-' && i + 1 < text.Length && char.IsDigit(text[i + 1])))
                {
                    i++;
                    while (i < text.Length && (char.IsDigit(text[i]) || text[i] == '.'))
                    {
                        i++;
                    }
                    var number = text.Substring(start, i - start);
                    object value;
                    if (number.Contains('.'))
                    {
                        if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var d))
                        {
                            throw new SyntaxException($"Bad number '{number}'", start);
                        }
                        value = d;
                    }
                    else if (int.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out var n))
                    {
                        value = n;
                    }
                    else if (long.TryParse(number, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l))
                    {
                        value = l;
                    }
                    else
                    {
                        throw new SyntaxException($"Bad number '{number}'", start);
                    }
                    tokens.Add(new Token { Kind = Kind.Number, Text = number, Value = value, Position = start });
                }
                else if (char.IsLetter(c) || c == '_' || c == '\'')
                {
                    bool quoted = c == '\'';
                    i++;
                    while (i < text.Length && (char.IsLetterOrDigit(text[i]) || text[i] == '_' || text[i] == '.'))
                    {
                        i++;
                    }
                    if (quoted)
                    {
                        if (i >= text.Length || text[i] != '\'')
                        {
                            throw new SyntaxException("Unterminated quoted operator", start);
                        }
                        i++;
                    }
                    var name = text.Substring(start, i - start).Trim('\'');
                    tokens.Add(new Token { Kind = Kind.Name, Text = name, Position = start });
                }
                else
                {
                    var symbol = OperatorMapper.SymbolLiterals.FirstOrDefault(s => string.CompareOrdinal(text, i, s, 0, s.Length) == 0)
                                 ?? ("()[]{},;:".IndexOf(c) >= 0 ? c.ToString() : null);
                    if (symbol == null)
                    {
                        throw new SyntaxException($"Unexpected character '{c}'", start);
                    }
                    i += symbol.Length;
                    tokens.Add(new Token { Kind = Kind.Symbol, Text = symbol, Position = start });
                }
            }

            tokens.Add(new Token { Kind = Kind.End, Text = string.Empty, Position = text.Length });
            return tokens;
        }

        private sealed class Parser
        {
            private static readonly string[] s_keywords = { "and", "or", "count", "where", "state", "when", "then", "goto", "after", "init", "true", "false", "null" };
            private readonly List<Token> _tokens;
            private int _index;

            public Parser(List<Token> tokens)
            {
                _tokens = tokens;
            }

            private Token Current => _tokens[_index];

            private Token Next() => _tokens[_index++];

            private bool Accept(string text)
            {
                if (Current.Is(text))
                {
                    _index++;
                    return true;
                }
                return false;
            }

            private void Expect(string text)
            {
                if (!Accept(text))
                {
                    throw Error($"'{text}' expected");
                }
            }

            private SyntaxException Error(string message) => new SyntaxException($"{message}, found '{Current.Text}'", Current.Position);

            private string ExpectName()
            {
                if (Current.Kind != Kind.Name || s_keywords.Contains(Current.Text.ToLowerInvariant()))
                {
                    throw Error("Name expected");
                }
                return Next().Text;
            }

            public IList<State> ParseBody()
            {
                var states = new List<State>();
                if (Current.Is("state"))
                {
                    while (Accept("state"))
                    {
                        var name = ExpectName();
                        Expect(":");
                        states.Add(new State(name, ParseTransitions()));
                    }
                }
                else
                {
                    states.Add(new State("Initial", ParseTransitions()));
                }

                if (Current.Kind != Kind.End)
                {
                    throw Error("End of rule expected");
                }
                return states;
            }

            private IList<Transition> ParseTransitions()
            {
                var transitions = new List<Transition> { ParseTransition() };
                while (Accept(";"))
                {
                    if (Current.Kind == Kind.End || Current.Is("state"))
                    {
                        break;
                    }
                    transitions.Add(ParseTransition());
                }
                return transitions;
            }

            private Transition ParseTransition()
            {
                if (Accept("after"))
                {
                    if (Current.Kind != Kind.Number)
                    {
                        throw Error("Number of seconds expected");
                    }
                    var seconds = Convert.ToDouble(Next().Value, CultureInfo.InvariantCulture);
                    return new TimeoutTransition(TimeSpan.FromSeconds(seconds), ParseTarget());
                }

                Accept("when");
                var runs = new List<Run> { new Run(new List<ICondition> { ParseOr() }) };
                while (Accept("then"))
                {
                    runs.Add(new Run(new List<ICondition> { ParseOr() }));
                }
                return new EventTransition(runs, ParseTarget());
            }

            private string ParseTarget() => Accept("goto") ? ExpectName() : null;

            private ICondition ParseOr()
            {
                var left = ParseAnd();
                while (Accept("or"))
                {
                    left = new LogicalCondition(left, LogicalOperator.Disjunction, ParseAnd());
                }
                return left;
            }

            private ICondition ParseAnd()
            {
                var left = ParsePrimary();
                while (Accept("and"))
                {
                    left = new LogicalCondition(left, LogicalOperator.Conjunction, ParsePrimary());
                }
                return left;
            }

            private ICondition ParsePrimary()
            {
                if (Accept("("))
                {
                    var inner = ParseOr();
                    Expect(")");
                    return new GroupCondition(inner);
                }

                if (Current.Is("count") && _tokens[_index + 1].Is("("))
                {
                    _index += 2;
                    if (Current.Kind != Kind.Guid)
                    {
                        throw Error("Record type expected");
                    }
                    var recordType = (Guid)Next().Value;
                    var conditions = new List<ICondition>();
                    if (Accept("where"))
                    {
                        conditions.Add(ParseOr());
                    }
                    Expect(")");
                    var op = ParseOperator();
                    if (!(Current.Value is int count))
                    {
                        throw Error("Count expected");
                    }
                    Next();
                    return new RecordCondition(recordType, conditions, op, count);
                }

                var field = ParseField();
                var @operator = ParseOperator();

                if (Current.Is("init") && _tokens[_index + 1].Is("["))
                {
                    _index += 2;
                    if (!(Current.Value is int index))
                    {
                        throw Error("Index expected");
                    }
                    Next();
                    Expect("]");
                    var right = ParseField();
                    return new SelfReferenceCondition(field, @operator, index, right);
                }

                var values = new List<object>();
                while (TryParseLiteral(out var literal))
                {
                    values.Add(literal);
                }

                if (values.Count == 0 && @operator != Operator.Null && @operator != Operator.NotNull)
                {
                    throw Error("Value expected");
                }

                return new Condition(field, @operator, ToValue(values));
            }

            private static object ToValue(List<object> values)
            {
                if (values.Count == 0)
                {
                    return null;
                }
                if (values.Count == 1)
                {
                    return values[0];
                }
                if (values.All(v => v is Guid))
                {
                    return values.Cast<Guid>().ToList();
                }
                if (values.All(v => v is string))
                {
                    return values.Cast<string>().ToList();
                }
                return values;
            }

            private bool TryParseLiteral(out object value)
            {
                switch (Current.Kind)
                {
                    case Kind.String:
                    case Kind.Number:
                    case Kind.Guid:
                        value = Next().Value;
                        return true;
                }

                if (Accept("true"))
                {
                    value = true;
                    return true;
                }
                if (Accept("false"))
                {
                    value = false;
                    return true;
                }
                if (Accept("null"))
                {
                    value = null;
                    return true;
                }

                value = null;
                return false;
            }

            private Operator ParseOperator()
            {
                if ((Current.Kind == Kind.Symbol || Current.Kind == Kind.Name) && OperatorMapper.TryParse(Current.Text, out var op))
                {
                    Next();
                    return op;
                }
                throw Error("Operator expected");
            }

            private FieldName ParseField()
            {
                bool bracketed = Accept("[");
                // In brackets any word is a field name, keywords included ("[Count]").
                var name = bracketed && Current.Kind == Kind.Name ? Next().Text : ExpectName();
                IDictionary<string, string> format = new Dictionary<string, string>();
                if (Accept("{"))
                {
                    while (!Accept("}"))
                    {
                        var key = ExpectName();
                        Expect("=");
                        if (Current.Kind != Kind.String)
                        {
                            throw Error("Attribute text expected");
                        }
                        format[key] = (string)Next().Value;
                        Accept(",");
                    }
                }
                if (bracketed)
                {
                    Expect("]");
                }
                return new FieldName(name, format);
            }
        }
    }
}

// Stand-in for the host's rule grammar operator table: each operator's literal as the rule text writes it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Automation.Grammar
{
    public static class OperatorMapper
    {
        private static readonly Dictionary<Operator, string> s_literals = new Dictionary<Operator, string>
        {
            { Operator.Equal, "=" },
            { Operator.NotEqual, "!=" },
            { Operator.RelationalEqual, "==" },
            { Operator.Less, "<" },
            { Operator.LessOrEqual, "<=" },
            { Operator.Greater, ">" },
            { Operator.GreaterOrEqual, ">=" },
            { Operator.BeginWith, "beginswith" },
            { Operator.EndWith, "endswith" },
            { Operator.Like, "like" },
            { Operator.Contains, "contains" },
            { Operator.NotContains, "notcontains" },
            { Operator.ContainsAsCategory, "containscategory" },
            { Operator.NotContainsAsCategory, "notcontainscategory" },
            { Operator.ContainsAsStrings, "containsstring" },
            { Operator.In, "in" },
            { Operator.NotIn, "notin" },
            { Operator.InAnyOf, "inanyof" },
            { Operator.NotInAnyOf, "notinanyof" },
            { Operator.IsContainedIn, "iscontainedin" },
            { Operator.NotContainsIn, "notcontainsin" },
            { Operator.Null, "isnull" },
            { Operator.NotNull, "isnotnull" },
            { Operator.Within, "within" },
            { Operator.NotWithin, "notwithin" },
        };

        /// <summary>The literal of the operator in rule text.</summary>
        public static string GetLiteral(Operator op) => s_literals.TryGetValue(op, out var literal) ? literal : null;

        /// <summary>The operator written by the literal (words compare case-insensitively); false when none is.</summary>
        public static bool TryParse(string literal, out Operator op)
        {
            foreach (var pair in s_literals)
            {
                if (string.Equals(pair.Value, literal?.Trim('\''), StringComparison.OrdinalIgnoreCase))
                {
                    op = pair.Key;
                    return true;
                }
            }

            op = Operator.Equal;
            return false;
        }

        /// <summary>The literals, longest first (so that "&lt;=" is tried before "&lt;").</summary>
        internal static IEnumerable<string> SymbolLiterals => s_literals.Values.Where(l => !char.IsLetter(l[0])).OrderByDescending(l => l.Length);
    }
}

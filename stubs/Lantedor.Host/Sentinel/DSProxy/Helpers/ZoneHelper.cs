// Stand-in for the host platform's zone helper. A zone's formula is kept here (the tree's own format, no file
// gives the host's) in postfix: device Guids and the words AND, OR, NOT separated by spaces,
// e.g. "<a> <b> AND <c> NOT OR" for (a AND b) OR NOT c.
using System;
using System.Collections.Generic;
using Lantedor.Collections;

namespace Lantedor.Sentinel.DSProxy.Helpers
{
    public static class ZoneHelper
    {
        /// <summary>The expression tree of a zone formula; null when the formula is empty.</summary>
        public static ExpressionTree DecompileFormula(string formula)
        {
            if (string.IsNullOrWhiteSpace(formula))
                return null;
            var stack = new Stack<ExpressionTree>();
            foreach (var token in formula.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Enum.TryParse(token, false, out ExpressionTree.BinaryOperator binary) && !Guid.TryParse(token, out _))
                {
                    if (stack.Count < 2)
                        throw new FormatException("Zone formula: " + token + " needs two operands");
                    var right = stack.Pop();
                    stack.Push(ExpressionTree.Binary(binary, stack.Pop(), right));
                }
                else if (Enum.TryParse(token, false, out ExpressionTree.UnaryOperator unary) && !Guid.TryParse(token, out _))
                {
                    if (stack.Count < 1)
                        throw new FormatException("Zone formula: " + token + " needs an operand");
                    stack.Push(ExpressionTree.Unary(unary, stack.Pop()));
                }
                else if (Guid.TryParse(token, out var device))
                {
                    stack.Push(ExpressionTree.Device(device));
                }
                else
                {
                    throw new FormatException("Zone formula: unknown token " + token);
                }
            }
            if (stack.Count != 1)
                throw new FormatException("Zone formula: " + stack.Count + " expressions left");
            return stack.Pop();
        }
    }
}

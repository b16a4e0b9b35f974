// Stand-in for the host platform's boolean expression tree: a zone's formula over its input devices,
// leaves are device Guids, inner nodes AND/OR (two operands) or NOT (one operand).
using System;

namespace Lantedor.Collections
{
    public class ExpressionTree
    {
        public enum BinaryOperator
        {
            AND,
            OR,
        }

        public enum UnaryOperator
        {
            NOT,
        }

        private ExpressionTree(Guid leaf, Enum op, ExpressionTree left, ExpressionTree right)
        {
            Leaf = leaf;
            Operator = op;
            Left = left;
            Right = right;
        }

        public Guid Leaf { get; }

        /// <summary>The node's operator, a <see cref="BinaryOperator"/> or <see cref="UnaryOperator"/>; null on a leaf.</summary>
        public Enum Operator { get; }

        public ExpressionTree Left { get; }

        public ExpressionTree Right { get; }

        public static ExpressionTree Device(Guid device) => new ExpressionTree(device, null, null, null);

        public static ExpressionTree Binary(BinaryOperator op, ExpressionTree left, ExpressionTree right)
            => new ExpressionTree(Guid.Empty, op, left ?? throw new ArgumentNullException(nameof(left)), right ?? throw new ArgumentNullException(nameof(right)));

        public static ExpressionTree Unary(UnaryOperator op, ExpressionTree operand)
            => new ExpressionTree(Guid.Empty, op, operand ?? throw new ArgumentNullException(nameof(operand)), null);

        /// <summary>The formula as text: each leaf through <paramref name="leaf"/>, each operator through <paramref name="op"/>,
        /// binary nodes as "(a op b)", unary ones as "op(a)".</summary>
        public string Translate(Func<Guid, string> leaf, Func<Enum, string> op)
        {
            if (Operator == null)
                return leaf(Leaf);
            if (Operator is UnaryOperator)
                return op(Operator) + "(" + Left.Translate(leaf, op) + ")";
            return "(" + Left.Translate(leaf, op) + op(Operator) + Right.Translate(leaf, op) + ")";
        }

        /// <summary>The trouble condition of the formula: every leaf through <paramref name="leaf"/>, joined by the
        /// binary operators' text; a NOT does not change whether its operand is in trouble, so it is passed through.</summary>
        public string TranslateTrouble(Func<Guid, string> leaf, Func<Enum, string> op)
        {
            if (Operator == null)
                return leaf(Leaf);
            if (Operator is UnaryOperator)
                return Left.TranslateTrouble(leaf, op);
            return "(" + Left.TranslateTrouble(leaf, op) + op(Operator) + Right.TranslateTrouble(leaf, op) + ")";
        }
    }
}

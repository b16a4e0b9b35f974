// Stand-in for the host platform's boolean expression tree.
using System;

namespace Lantedor.Collections
{
    public class ExpressionTree
    {
    }
}

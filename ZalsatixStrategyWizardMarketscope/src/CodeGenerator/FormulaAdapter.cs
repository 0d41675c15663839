/*
 * Turns a parsed formula tree into expression text for the platform's scripting syntax, building
 * the output recursively. Operators, brackets, variables and literals map almost directly to text.
 * Function calls split four ways: indicators, data sources, "core.cross" calls and all other
 * functions. The handlers pass one optional StreamUsage list through every call and add pairs of
 * stream expression and bar-index expression for the streams a formula reads; passing null turns
 * this collection off. Period arguments are rewritten into getClosedPeriod index expressions tied
 * to a stream. Cross calls can also change the tree they are given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zalsatix.StrategyWizard.Interfaces.Model;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;
using Zalsatix.StrategyWizard.MarketscopeAdapter.Properties;

namespace Zalsatix.StrategyWizard.MarketscopeAdapter.CodeGenerator
{
    static partial class FormulaAdapter
    {
        /// <summary>
        /// Passes a null usage list, so this overload only builds the expression text and records
        /// no stream usages.
        /// </summary>
        public static string GenerateExpressionFromFormula(IFormula formula, IStrategyProject project, ICodeBuildErrorNotificator notificator)
        {
            return GenerateExpressionFromFormula(formula, project, null, notificator);
        }

        /// <summary>
        /// When usedEntities is not null, usages found anywhere in the tree are appended to it,
        /// including those from nested function calls.
        /// </summary>
        public static string GenerateExpressionFromFormula(IFormula formula, IStrategyProject project, List<StreamUsage> usedEntities, ICodeBuildErrorNotificator notificator)
        {
            IAbstractSyntaxTree ast = formula.AbstractSyntaxTree;
            // An invalid formula, a missing tree or a tree with no first node gives an empty
            // string rather than an exception, so callers must handle empty output.
            if (!formula.IsValid || ast == null || ast.First == null)
            {
                return string.Empty;
            }

            return GenerateForNode(ast.First, project, usedEntities, notificator);
        }

        /// <summary>
        /// Emits "left op right" with single spaces around the mapped operator. The mapped logical
        /// words carry their own spaces, so ".and." between a and b comes out as "a  and  b".
        /// </summary>
        private static string GenerateForBinaryOperator(IASTBinaryOperatorNode binOp, IStrategyProject project, List<StreamUsage> usedEntities, ICodeBuildErrorNotificator notificator)
        {
            return string.Format(
                "{0} {1} {2}",
                GenerateForNode(binOp.Leaves.First, project, usedEntities, notificator),
                TransformOperatorName(binOp.Name),
                GenerateForNode(binOp.Leaves.Last, project, usedEntities, notificator));
        }

        /// <summary>
        /// Only ".and." and ".or." are renamed; every other operator name, such as comparison or
        /// arithmetic symbols, is emitted unchanged.
        /// </summary>
        private static string TransformOperatorName(string name)
        {
            if (".and.".Equals(name))
            {
                return " and ";
            }

            if (".or.".Equals(name))
            {
                return " or ";
            }

            return name;
        }

        /// <summary>
        /// The operator is placed directly before its operand with no separator. ".not." becomes "
        /// not " so the word stays apart from the operand, while a symbol such as "-" yields "-x".
        /// </summary>
        private static string GenerateForUnaryOperator(IASTUnaryOperatorNode unOp, IStrategyProject project, List<StreamUsage> usedEntities, ICodeBuildErrorNotificator notificator)
        {
            return string.Format(
                "{0}{1}", ".not.".Equals(unOp.Name) ? " not " : unOp.Name,
                GenerateForNode(unOp.Leaves.First, project, usedEntities, notificator));
        }

        /// <summary>
        /// The checks run in a fixed order: an associated indicator definition wins over a data
        /// source, and both win over the "core.cross" name test. A function whose name starts with
        /// "core.cross" but has an indicator or data source attached never reaches the cross
        /// handler.
        /// </summary>
        private static string GenerateForFunction(IASTFunctionNode func, IStrategyProject project, List<StreamUsage> streamUsages, ICodeBuildErrorNotificator notificator)
        {
            if (func.SyntaxEntity != null && func.SyntaxEntity.AssociatedEntity != null && func.SyntaxEntity.AssociatedEntity is IIndicatorDefinition)
            {
                return GenerateForIndicatorFunction(func, project, streamUsages, notificator);
            }

            if (func.SyntaxEntity != null && func.SyntaxEntity.AssociatedEntity != null && func.SyntaxEntity.AssociatedEntity is IDataSourceDefinition)
            {
                return GenerateForDatasourceFunction(func, project, streamUsages, notificator);
            }

            // The name is lower-cased before the prefix test, so the match ignores case.
            if (func.Name.ToLower().StartsWith("core.cross"))
            {
                return GenerateForCrossFunction(func, project, streamUsages, notificator);
            }

            return GenerateForOrdinaryFunction(func, project, streamUsages, notificator);
        }

        /// <summary>
        /// Generates the call as an ordinary function, then records each stream usage twice, once
        /// at its own bar and once at the bar before it.
        /// </summary>
        private static string GenerateForCrossFunction(IASTFunctionNode func, IStrategyProject project, List<StreamUsage> streamUsages, ICodeBuildErrorNotificator notificator)
        {
            // Only the form with exactly three arguments (stream, stream, period) is extended. Any
            // other shape goes to ordinary generation unchanged.
            if (func.Leaves.Count == 3)
            {
                IEnumerator<IASTNode> en = func.Leaves.GetEnumerator();
                en.MoveNext();
                IASTNode node1 = en.Current;

                en.MoveNext();
                IASTNode node2 = en.Current;

                en.MoveNext();
                IASTNode node3 = en.Current;

                // SyntaxEntity is read on each of the three leaves without a null check, so each
                // must have one.
                if (node1.SyntaxEntity.ResultType == PlatformValueTypes.Stream && node2.SyntaxEntity.ResultType == PlatformValueTypes.Stream && node3.SyntaxEntity.ResultType == PlatformValueTypes.Period)
                {
                    // Appends the period leaf a second time, which changes the caller's tree. The
                    // ordinary generator pairs each period with the earliest waiting stream, so
                    // with two periods both streams get an offset. For arguments a, b and 3 the
                    // generated call has four arguments: a, b, getClosedPeriod(a, a:size() - 1 -
                    // 3) and getClosedPeriod(b, b:size() - 1 - 3).
                    func.Leaves.Append(node3, node3.SourceStartPosition, node3.NodeSourceLength);
                }
            }

            // A separate list keeps this call's usages apart so each can be duplicated below. When
            // the caller passes null, they are collected here and then discarded.
            List<StreamUsage> crossUsages = new List<StreamUsage>();

            string result = GenerateForOrdinaryFunction(func, project, crossUsages, notificator);

            if (streamUsages != null)
            {
                foreach (StreamUsage su in crossUsages)
                {
                    streamUsages.Add(su);
                    // Adds the previous bar as well: a usage at "X" gets a twin at "X - 1".
                    streamUsages.Add(new StreamUsage(su.StreamName, string.Format("{0} - 1", su.PeriodExpr)));
                }
            }

            return result;
        }

        /// <summary>
        /// Builds "name(arg, arg, ...)". Streams are queued as they appear, and each period
        /// argument is bound to the oldest queued stream and replaced by a getClosedPeriod index on
        /// that stream. Child leaves are generated with the same usage list, so usages from nested
        /// calls are added before this call's own usages.
        /// </summary>
        private static string GenerateForOrdinaryFunction(IASTFunctionNode func, IStrategyProject project, List<StreamUsage> streamUsages, ICodeBuildErrorNotificator notificator)
        {
            StringBuilder sb = new StringBuilder();
            bool first = true;
            // Holds this call's usages per stream expression, so a later period argument can
            // change the bar index of a stream already recorded.
            InFuncStreamUsage inFuncStreamsUsages = new InFuncStreamUsage();
            // Streams that have not yet been paired with a period argument, in argument order.
            Queue<string> streamUsagesQueue = new Queue<string>();
            string firstPeriod = string.Empty;
            string firstStream = string.Empty;

            foreach (IASTNode node in func.Leaves)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                else
                {
                    first = false;
                }

                // Generated before the type checks so every branch works with the text of the
                // argument.
                string nodeExpr = GenerateForNode(node, project, streamUsages, notificator);

                //constant                
                if (node.SyntaxEntity.Type == SyntaxEntityTypes.Constant)
                {
                    sb.Append(nodeExpr);
                }
                //stream
                else if (node.SyntaxEntity.ResultType == PlatformValueTypes.Stream)
                {
                    if (string.IsNullOrEmpty(firstStream))
                    {
                        firstStream = nodeExpr;
                    }

                    sb.Append(nodeExpr);
                    // Each stream starts out recorded at its last closed bar. A period argument
                    // that follows can overwrite this.
                    inFuncStreamsUsages.Add(nodeExpr, new StreamUsage(nodeExpr, string.Format("getClosedPeriod({0}, {0}:size() - 1)", nodeExpr)));
                    streamUsagesQueue.Enqueue(nodeExpr);
                }
                //period
                else if (node.SyntaxEntity.ResultType == PlatformValueTypes.Period)
                {
                    if (string.IsNullOrEmpty(firstPeriod))
                    {
                        firstPeriod = nodeExpr;
                    }

                    string periodExpr = string.Empty;
                    // Pairs this period with the earliest stream argument still waiting. With no
                    // stream before it, the empty check below reports the unexpected period.
                    string firstStreamExpr = streamUsagesQueue.Count > 0 ? streamUsagesQueue.Dequeue() : string.Empty;

                    // A period with no unpaired stream before it, such as a period as the first
                    // argument, throws.
                    if (string.IsNullOrEmpty(firstStreamExpr))
                    {
                        throw new Exception(Resources.ERR_CODEGEN_PERIODPARAM_NOTEXPECTED);
                    }

                    // The test is on the text "0"; any other text, including "00", takes the
                    // subtracting form.
                    if ("0".Equals(nodeExpr))
                    {
                        periodExpr = string.Format("getClosedPeriod({0}, {0}:size() - 1)", firstStreamExpr);
                    }
                    else
                    {
                        periodExpr = string.Format("getClosedPeriod({0}, {0}:size() - 1 - {1})", firstStreamExpr, nodeExpr);
                    }

                    // The raw period text is not emitted. For stream close followed by period 2,
                    // the argument becomes getClosedPeriod(close, close:size() - 1 - 2).
                    sb.Append(periodExpr);

                    StreamUsage su;

                    // Updates the usage object in place. The same object is held by
                    // InFuncStreamUsage's list, so the change appears in Values.
                    if (inFuncStreamsUsages.TryGetValue(firstStreamExpr, out su))
                    {
                        su.PeriodExpr = periodExpr;
                    }
                }
                //other
                else
                {
                    sb.Append(nodeExpr);
                }
            }

            // Runs only when at least one period argument was present. firstPeriod holds the first
            // period seen.
            if (!(string.IsNullOrEmpty(firstPeriod)))
            {
                // Streams left without their own period argument get an index built from the first
                // stream and the first period. For f(a, b, 3), b's usage becomes
                // getClosedPeriod(a, a:size() - 1 - 3).
                while (streamUsagesQueue.Count > 0)
                {
                    string periodExpr = string.Empty;
                    // The index expression is always built on the first stream, not on the stream
                    // being updated.
                    string referenceStream = firstStream;
                    string currentStream = streamUsagesQueue.Dequeue();

                    if ("0".Equals(firstPeriod))
                    {
                        periodExpr = string.Format("getClosedPeriod({0}, {0}:size() - 1)", referenceStream);
                    }
                    else
                    {
                        periodExpr = string.Format("getClosedPeriod({0}, {0}:size() - 1 - {1})", referenceStream, firstPeriod);
                    }

                    StreamUsage su;

                    if (inFuncStreamsUsages.TryGetValue(currentStream, out su))
                    {
                        su.PeriodExpr = periodExpr;
                    }
                }
            }

            // Usages are copied out only after all period pairing is done, so the caller sees the
            // final bar indexes.
            if (streamUsages != null)
            {
                foreach (StreamUsage su in inFuncStreamsUsages.Values)
                {
                    streamUsages.Add(su);
                }
            }

            // The helper is local to this call, so it is emptied right after its usages are copied
            // out.
            inFuncStreamsUsages.Clear();

            return string.Format("{0}({1})", func.Name, sb.ToString());
        }

        /// <summary>
        /// Tracks usages per stream expression text for one function call. A queue hands usages out
        /// in order to period arguments, and a parallel list keeps every usage for the final copy.
        /// Both collections hold the same objects.
        /// </summary>
        private class InFuncStreamUsage
        {
            /// <summary>
            /// Usages still open for period assignment, keyed by the exact generated stream text.
            /// </summary>
            private Dictionary<string, Queue<StreamUsage>> mStreamsUsages;
            /// <summary>
            /// Every usage added per stream, in insertion order. Dequeuing from the queue never
            /// removes anything here.
            /// </summary>
            private Dictionary<string, List<StreamUsage>> mStreamsUsagesList;

            public InFuncStreamUsage()
            {
                mStreamsUsages = new Dictionary<string, Queue<StreamUsage>>();
                mStreamsUsagesList = new Dictionary<string, List<StreamUsage>>();
            }

            public void Clear()
            {
                mStreamsUsages.Clear();
                mStreamsUsagesList.Clear();
            }

            /// <summary>
            /// Repeated stream text is grouped under one key, so two arguments both generating
            /// "close" share one queue and one list.
            /// </summary>
            public void Add(string expr, StreamUsage streamUsage)
            {
                if (mStreamsUsages.ContainsKey(expr))
                {
                    mStreamsUsages[expr].Enqueue(streamUsage);
                    mStreamsUsagesList[expr].Add(streamUsage);
                }
                else
                {
                    Queue<StreamUsage> suQueue = new Queue<StreamUsage>();
                    suQueue.Enqueue(streamUsage);

                    List<StreamUsage> usList = new List<StreamUsage>();
                    usList.Add(streamUsage);

                    mStreamsUsages.Add(expr, suQueue);
                    mStreamsUsagesList.Add(expr, usList);
                }
            }

            /// <summary>
            /// With more than one queued usage the oldest is removed and returned. The last one is
            /// only peeked, so it stays and is returned again on every further lookup of that
            /// stream.
            /// </summary>
            public bool TryGetValue(string streamExpr, out StreamUsage su)
            {
                Queue<StreamUsage> streamUsages;

                if (mStreamsUsages.TryGetValue(streamExpr, out streamUsages))
                {
                    if (streamUsages.Count > 1)
                    {
                        su = streamUsages.Dequeue();
                    }
                    else
                    {
                        su = streamUsages.Peek();
                    }

                    return true;
                }

                su = null;

                return false;
            }

            /// <summary>
            /// Builds a new flat list on each read, joining the per-stream lists.
            /// </summary>
            public List<StreamUsage> Values
            {
                get
                {
                    List<StreamUsage> result = new List<StreamUsage>();
                    foreach (List<StreamUsage> list in mStreamsUsagesList.Values)
                    {
                        result.AddRange(list);
                    }

                    return result;
                }
            }
        }

        /// <summary>
        /// A data source with no argument gives the stream itself; one argument is a bar offset;
        /// more arguments throw. An Undeterminate source is wrapped as "selectStream(&lt;source
        /// name&gt;,&lt;function name&gt;)".
        /// </summary>
        private static string GenerateForDatasourceFunction(IASTFunctionNode func, IStrategyProject project, List<StreamUsage> streamUsages, ICodeBuildErrorNotificator notificator)
        {
            // Starts from the function name. An Undeterminate source is then wrapped in
            // selectStream with the definition's name first.
            string resultingExpr = func.Name;
            IDataSourceDefinition dds = (IDataSourceDefinition)func.SyntaxEntity.AssociatedEntity;

            if (dds.CalculateKind() == CalculatedDatasourceKinds.Undeterminate)
            {
                resultingExpr = string.Format("selectStream({0},{1})", dds.Name, resultingExpr);
            }

            if (func.Leaves.Count == 0)
            {
                return resultingExpr;
            }
            else if (func.Leaves.Count == 1)
            {
                string period = GenerateForNode(func.Leaves.First, project, streamUsages, notificator);

                string result = string.Empty;

                if ("0".Equals(period))
                {
                    // Uses the same index form as in GenerateForOrdinaryFunction, but indexes the
                    // stream directly with brackets. For close and period 2 the result is
                    // close[getClosedPeriod(close, close:size() - 1 - 2)].
                    result = "{0}[getClosedPeriod({0}, {0}:size() - 1) ]";
                }
                else
                {
                    result = "{0}[getClosedPeriod({0}, {0}:size() - 1 - {1})]";
                }

                if (streamUsages != null)
                {
                    if ("0".Equals(period))
                    {
                        // The recorded usage matches the index inside the brackets, including the
                        // trailing space in the zero-offset form.
                        streamUsages.Add(new StreamUsage(resultingExpr, string.Format("getClosedPeriod({0}, {0}:size() - 1) ", resultingExpr)));
                    }
                    else
                    {
                        streamUsages.Add(new StreamUsage(resultingExpr, string.Format("getClosedPeriod({0}, {0}:size() - 1 - {1})", resultingExpr, period)));
                    }
                }

                return string.Format(result, resultingExpr, period);
            }
            else
            {
                // More than one argument is rejected with the function name in the message.
                throw new Exception(string.Format(Resources.ERR_CODEGEN_FORMULA_PROCESSING_ERROR, func.Name));
            }
        }

        /// <summary>
        /// Resolves an indicator reference. When the call name equals the definition's name, the
        /// indicator's DATA stream is used; otherwise the name itself is treated as the stream. No
        /// arguments gives the stream, one argument gives a bar offset, and more arguments throw.
        /// </summary>
        private static string GenerateForIndicatorFunction(IASTFunctionNode func, IStrategyProject project, List<StreamUsage> streamUsages, ICodeBuildErrorNotificator notificator)
        {
            IIndicatorDefinition indDef = (IIndicatorDefinition)func.SyntaxEntity.AssociatedEntity;

            if (func.Leaves.Count == 0)
            {
                if (!func.Name.Equals(indDef.Name))
                {
                    return func.Name;
                }
                else
                {
                    return string.Format("{0}.DATA", func.Name);
                }
            }
            else if (func.Leaves.Count == 1)
            {
                // Uses the same "0" text check as the other handlers to choose between the plain
                // last-bar index and the offset form.
                string period = GenerateForNode(func.Leaves.First, project, streamUsages, notificator);

                string result = string.Empty;

                if (!func.Name.Equals(indDef.Name))
                {
                    if ("0".Equals(period))
                    {
                        result = "{0}[getClosedPeriod({0}, {0}:size() - 1) ]";
                    }
                    else
                    {
                        result = "{0}[getClosedPeriod({0}, {0}:size() - 1 - {1})]";
                    }

                    if (streamUsages != null)
                    {
                        if ("0".Equals(period))
                        {
                            // In this branch the usage records only the raw index arithmetic, not
                            // wrapped in getClosedPeriod, unlike the DATA branch below.
                            streamUsages.Add(new StreamUsage(func.Name, string.Format("{0}:size() - 1 ", func.Name)));
                        }
                        else
                        {
                            streamUsages.Add(new StreamUsage(func.Name, string.Format("{0}:size() - 1 - {1}", func.Name, period)));
                        }
                    }
                }
                else
                {
                    if ("0".Equals(period))
                    {
                        // For indicator ind and period 2 this yields
                        // ind.DATA[getClosedPeriod(ind.DATA, ind.DATA:size() - 1 - 2)], and the
                        // usage is keyed by "ind.DATA".
                        result = "{0}.DATA[getClosedPeriod({0}.DATA, {0}.DATA:size() - 1)]";
                    }
                    else
                    {
                        result = "{0}.DATA[getClosedPeriod({0}.DATA, {0}.DATA:size() - 1 - {1})]";
                    }

                    if (streamUsages != null)
                    {
                        if ("0".Equals(period))
                        {
                            streamUsages.Add(new StreamUsage(string.Format("{0}.DATA", func.Name), string.Format("getClosedPeriod({0}.DATA, {0}.DATA:size() - 1)", func.Name)));
                        }
                        else
                        {
                            streamUsages.Add(new StreamUsage(string.Format("{0}.DATA", func.Name), string.Format("getClosedPeriod({0}.DATA, {0}.DATA:size() - 1 - {1})", func.Name, period)));
                        }
                    }
                }

                return string.Format(result, func.Name, period);
            }
            else
            {
                throw new Exception(string.Format(Resources.ERR_CODEGEN_FORMULA_PROCESSING_ERROR, func.Name));
            }
        }

        /// <summary>
        /// Wraps the text of the first leaf in parentheses; any other leaves of the bracket node
        /// are ignored.
        /// </summary>
        private static string GenerateForParenthess(IASTBracketsNode parenthess, IStrategyProject project, List<StreamUsage> usedEntities, ICodeBuildErrorNotificator notificator)
        {
            return string.Format("({0})", 
                GenerateForNode(parenthess.Leaves.First, project, usedEntities, notificator));
        }

        /// <summary>
        /// Maps a bare name with no arguments, using the same rules as zero-argument indicator and
        /// data-source calls. It takes no usage list, so variables add no stream usages.
        /// </summary>
        private static string GenerateForVariable(IASTVariableNode variable, IStrategyProject project, ICodeBuildErrorNotificator notificator)
        {  
            if (variable.SyntaxEntity.AssociatedEntity is IIndicatorDefinition)
            {
                IIndicatorDefinition indDef = (IIndicatorDefinition)variable.SyntaxEntity.AssociatedEntity;
                
                if (!variable.Name.Equals(indDef.Name))
                {
                    return variable.Name;
                }
                else
                {
                    return string.Format("{0}.DATA", variable.Name);
                }
            }
            else if (variable.SyntaxEntity.AssociatedEntity is IDataSourceDefinition)
            {
                IDataSourceDefinition dds = (IDataSourceDefinition)variable.SyntaxEntity.AssociatedEntity;
                string resultExpr = variable.Name;

                if (dds.CalculateKind() == CalculatedDatasourceKinds.Undeterminate)
                {
                    resultExpr = string.Format("selectStream({0},{1})", dds.Name, variable.Name);
                }

                return resultExpr;
            }

            return variable.Name;
        }

        /// <summary>
        /// Emits the literal's source text unchanged.
        /// </summary>
        private static string GenerateForLiteral(IASTNode literal, IStrategyProject project, ICodeBuildErrorNotificator notificator)
        {  
            return literal.Name;
        }
    }

    /// <summary>
    /// Pairs a generated stream expression with the bar-index expression it is read at. The fields
    /// are public and mutable because period handling in GenerateForOrdinaryFunction rewrites
    /// PeriodExpr after the object is recorded.
    /// </summary>
    class StreamUsage
    {
        public string StreamName;
        /// <summary>
        /// Holds either a full getClosedPeriod call or, for some indicator usages, bare index
        /// arithmetic; cross calls add a " - 1" variant.
        /// </summary>
        public string PeriodExpr;

        public StreamUsage(string streamName, string periodExpr)
        {
            StreamName = streamName;
            PeriodExpr = periodExpr;
        }
    }
}

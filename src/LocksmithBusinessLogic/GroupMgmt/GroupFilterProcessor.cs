/*
 * Rebuilds a group's device membership from a text filter expression such as Contains(Name,'abc')
 * and not EndsWith(Name,'x'). The criteria string is split into raw string tokens and converted to
 * typed filter tokens. The typed list is held in the tokenizedExpression field and then condensed
 * by grouping passes into one postfix list, where each operator comes after its operands. Each
 * device is run through that list with a boolean stack. NOT is handled by toggling one static flag
 * that functions and operators read, which applies De Morgan's rules instead of inverting results.
 * The matching device ids replace the group's previous membership.
 */
namespace LocksmithBusinessLogic.GroupMgmt
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    using LocksmithBusinessLogic.DeviceMgmt;

    using Common;
    using static Common.LocksmithLog;
    using BusinessObjects;

    public class GroupFilterProcessor
    {
        /// <summary>
        /// Ordered list of filter tokens; the copy constructor makes a new list that holds the same
        /// token instances.
        /// </summary>
        public class TokenList : List<FilterExpressionToken>
        {
            public TokenList()
                : base()
            {
            }

            public TokenList(TokenList other)
                : base(other)
            {
            }
        }

        /// <summary>
        /// Typed token list produced by CompileExpression and read by OptimizeCompiledExpression,
        /// so GetExecutionList must fill it before optimizing.
        /// </summary>
        private TokenList tokenizedExpression;
        /// <summary>
        /// Characters that may continue an unquoted token; the first character of a token is
        /// accepted whatever it is.
        /// </summary>
        private const string IdentiferChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_";
        /// <summary>
        /// Opening quote characters, each paired by position with the closing character at the same
        /// index in EndQuoteChars, so '[' closes with ']' and '"' with '"'.
        /// </summary>
        public const string BeginQuoteChars = "\"'[{<";
        public const string EndQuoteChars = "\"']}>";

        public GroupFilterProcessor()
        {
            ServiceLogger.Debug("GroupFilterProcessor.ctor - initializing GroupFilterProcessor.");
        }

        /// <summary>
        /// Evaluates the group's filter criteria against every supplied device and replaces the
        /// group's membership with the devices that match. Any exception, including one raised
        /// while parsing a malformed criteria string, is logged and swallowed. A parse failure
        /// happens before the removal call, so the existing membership stays as it was.
        /// </summary>
        public void ApplyFiltersOnGroup(Guid groupId, LSGroupVO group, List<DeviceDetails> devices)
        {
            try
            {
                List<Guid> deviceIds = new List<Guid>();
            
                ServiceLogger.Debug("GroupFilterProcessor.ApplyFiltersOnGroup - start creating execution list for group:" + group.Name);
                // The criteria are parsed once per call, and the resulting postfix list is reused
                // for every device.
                TokenList executionStack = GetExecutionList(group.GroupFilterCriteria);

                ServiceLogger.Debug("GroupFilterProcessor.ApplyFiltersOnGroup - processing on devices for group:" + group.Name);
                foreach (var device in devices)
                {
                    bool result = ExecuteFilter(device, executionStack);
                    if (result == true)
                    {
                        deviceIds.Add(device.Id);
                    }
                }

                ServiceLogger.Debug("GroupFilterProcessor.ApplyFiltersOnGroup - removing devices from group:" + group.Name);
                // Membership is cleared first and then rebuilt, so a device that no longer matches
                // drops out and an empty device list leaves the group empty.
                BizLogicMgr.Instance.RemoveAllDevicesFromGroup(groupId);

                ServiceLogger.Debug("GroupFilterProcessor.ApplyFiltersOnGroup - adding devices to group:" + group.Name);
                BizLogicMgr.Instance.AddDevicesToGroup(groupId, deviceIds);

                ServiceLogger.Debug("GroupFilterProcessor.ApplyFiltersOnGroup - Completed filter execution on the group:" + group.Name);
              
            }
            catch (Exception e)
            {
                ServiceLogger.ErrorFormat("GroupFilterProcessor.ApplyFiltersOnGroup - Exception in ApplyFiltersOnGroup - group{0}. Exception :{1} ", group.Name, e.Message);
            }
        }

        /// <summary>
        /// Runs the postfix list for one device. Function tokens push their match result, operators
        /// pop operands and push the result, and each NotToken flips the shared negate flag that
        /// later tokens receive. Example for [F1, NOT, F2, NOT, AND]: F1 pushes its plain result,
        /// the flag becomes true, F2 pushes its negated result, the flag returns to false, and AND
        /// combines the two. The value left on top of the stack is the answer.
        /// </summary>
        private bool ExecuteFilter(DeviceDetails device, TokenList executionList)
        {
            bool lastNegateState = false;
            // The flag is static and shared by all NotToken instances, so it must be cleared
            // before each device or a state left from the previous run would invert the result.
            NotToken.Reset();

            var operationStack = new Stack<bool>();

            foreach (FilterExpressionToken token in executionList)
            {
                if (token is FunctionToken)
                {
                    operationStack.Push((token as FunctionToken).Matches(device, NotToken.State));
                }
                else if (token is BinaryOperatorToken)
                {
                    // C# evaluates arguments left to right, so a receives the top of the stack
                    // (the right operand) and b the value beneath it; AND and OR are symmetric, so
                    // the order does not change the result.
                    operationStack.Push((token as BinaryOperatorToken).Test(operationStack.Pop(), operationStack.Pop(), NotToken.State));
                }
                else if (token is UnaryOperatorToken)
                {
                    operationStack.Push((token as UnaryOperatorToken).Test(operationStack.Pop(), NotToken.State));
                }
                else if (token is NotToken)
                {
                    // Nothing else changes the flag during this loop, so lastNegateState equals
                    // the current state here and every NotToken toggles it. NOTs come in pairs
                    // around their operand, switching negation on before it and off after it.
                    if (lastNegateState == NotToken.State)
                    {
                        (token as NotToken).ToggleState();
                    }
                    lastNegateState = NotToken.State;
                }
            }

            return operationStack.Pop();
        }
     
        /// <summary>
        /// Turns the criteria text into the flat postfix list used by ExecuteFilter: tokenize,
        /// convert to typed tokens stored in tokenizedExpression, then condense. Returns null if
        /// condensing does not yield an ExecutionListToken.
        /// </summary>
        private TokenList GetExecutionList(string filterCriteria)
        {
            ServiceLogger.Debug("GroupFilterProcessor.GetExecutionList - procesing Filter criteria. Filter = " + filterCriteria);
            string expression = filterCriteria;
            var tokenList = TokenizeExpression(expression);
            if (tokenList.Count != 0)
            {
                ServiceLogger.Debug("GroupFilterProcessor.GetExecutionList - compile tokensList to expression.");
                tokenizedExpression = CompileExpression(tokenList);
            }
            var result = OptimizeCompiledExpression();

            return result;
        }

        private TokenList CompileExpression(List<TokenInfo> tokenList)
        {
            return ConvertFromTokenListToExecutionList(tokenList);
        }
      
        /// <summary>
        /// Consumes tokenList from the front. The keywords not, and and or (matched
        /// case-insensitively) and the parentheses become operator tokens, and anything else is
        /// taken as the start of a function call. The loop stops at the null-token end marker that
        /// TokenizeExpression appends, which is what remains once every other token has been
        /// removed.
        /// </summary>
        private TokenList ConvertFromTokenListToExecutionList(List<TokenInfo> tokenList)
        {
            var executionList = new TokenList();
            var tokenInfo = tokenList[0];
            while (tokenInfo.Token != null)
            {
                if (String.Compare(tokenInfo.Token, "not", true) == 0)
                {
                    executionList.Add(new NotToken());
                    tokenList.RemoveAt(0);
                }
                else if (String.Compare(tokenInfo.Token, "and", true) == 0)
                {
                    executionList.Add(new AndToken());
                    tokenList.RemoveAt(0);
                }
                else if (String.Compare(tokenInfo.Token, "or", true) == 0)
                {
                    executionList.Add(new OrToken());
                    tokenList.RemoveAt(0);
                }
                else if (tokenInfo.Token.Equals("("))
                {
                    executionList.Add(new OpenParenToken());
                    tokenList.RemoveAt(0);
                }
                else if (tokenInfo.Token.Equals(")"))
                {
                    executionList.Add(new CloseParenToken());
                    tokenList.RemoveAt(0);
                }
                else
                {
                    // The function converter removes every token of the call, so afterwards
                    // tokenList[0] is the token that follows its closing parenthesis.
                    ConvertFunctionFromTokenListToExecutionList(tokenList, executionList);
                }
                tokenInfo = tokenList[0];
            }
            return executionList;
        }
        
        /// <summary>
        /// Reads a call of the form Name(arg, arg[, arg]) from the front of tokenList. For
        /// Contains(Name, 'abc'), the tokens Contains, (, Name, ',', 'abc', ) yield function
        /// Contains with parameters "Name" and "abc". The token right after the name is removed
        /// without being checked, on the assumption that it is the opening parenthesis.
        /// </summary>
        private void ConvertFunctionFromTokenListToExecutionList(List<TokenInfo> tokenList, TokenList executionList)
        {
            var parameters = new List<object>();
            var functionString = tokenList[0].Token;

            tokenList.RemoveAt(0);
            tokenList.RemoveAt(0);

            TokenInfo tokenInfo = tokenList[0];
            tokenList.RemoveAt(0);

            // Each argument token is followed either by a comma, which is skipped, or by the
            // closing parenthesis that ends the loop; the closing parenthesis is consumed as well.
            while (!tokenInfo.Token.Equals(")"))
            {
                parameters.Add(tokenInfo.Token);

                tokenInfo = tokenList[0];
                tokenList.RemoveAt(0);

                if (tokenInfo.Token.Equals(","))
                {
                    tokenInfo = tokenList[0];
                    tokenList.RemoveAt(0);
                }
            }

            // At least two arguments are required; with fewer, the indexing here throws and the
            // whole parse fails.
            string propertyName = GetParameterValue(parameters[0]);
            parameters[0] = propertyName;
            parameters[1] = GetParameterValue(parameters[1]);
            // Options parameter is case insensitive, but we store these as exact case
            if (parameters.Count > 2)
            {
                parameters[2] = GetParameterValue(parameters[2]);
            }
            FilterFunction Function = 0;
            // Function names are matched case-sensitively against FilterFunction; if parsing
            // fails, TryParse leaves Function at the enum's zero value.
            Enum.TryParse(functionString, out Function);
            executionList.Add(new FunctionToken(Function, parameters));
        }

        private static string GetParameterValue(object parameter)
        {
            return UnquoteString(parameter.ToString());
        }

        /// <summary>
        /// Strips one pair of matching outer quotes and unescapes backslash-escaped quote
        /// characters of that pair. Text that does not start and end with a matching pair is
        /// returned unchanged. Example: 'it\'s' becomes it's, and [a\]b] becomes a]b.
        /// </summary>
        private static string UnquoteString(string text)
        {
            if (text.Length > 0)
            {
                char begin = text[0];
                int index = BeginQuoteChars.IndexOf(begin);
                if (index != -1)
                {
                    char end = text[text.Length - 1];
                    if (end == EndQuoteChars[index])
                    {
                        text = text.Substring(1, text.Length - 2).Replace("\\" + begin, begin.ToString()).Replace("\\" + end, end.ToString());
                    }
                }
            }
            return text;
        }
      
        /// <summary>
        /// Drops leading whitespace from the builder and advances pos by one per character, keeping
        /// pos equal to the number of characters consumed from the original string.
        /// </summary>
        private static void SkipWhitespace(ref StringBuilder expression, ref int pos)
        {
            while (expression.Length > 0 && Char.IsWhiteSpace(expression[0]))
            {
                expression.Remove(0, 1);
                pos++;
            }
        }

        /// <summary>
        /// Splits the expression into string tokens. Each is recorded with the offset reached after
        /// the previous token (0 for the first), measured before the whitespace in front of it was
        /// skipped. A TokenInfo with a null token is always appended as the end marker that the
        /// converter stops on.
        /// </summary>
        private static List<TokenInfo> TokenizeExpression(string expression)
        {
            List<TokenInfo> tokenList = new List<TokenInfo>();

            var expressionBuilder = new StringBuilder(expression);

            int pos = 0;
            int lastPos = pos;
            string token = GetNextToken(ref expressionBuilder, ref pos);

            while (token != null)
            {
                tokenList.Add(new TokenInfo(token, lastPos));

                lastPos = pos;
                token = GetNextToken(ref expressionBuilder, ref pos);
            }
            tokenList.Add(new TokenInfo(null, pos));
            return tokenList;
        }

        /// <summary>
        /// Removes and returns the next token from the front of expression, or null once only
        /// whitespace remains. Parentheses and commas are single-character tokens, and a token
        /// starting with a quote character runs to its matching close quote. Any other token starts
        /// with one character of any kind and continues while the following characters are
        /// identifier characters.
        /// </summary>
        private static string GetNextToken(ref StringBuilder expression, ref int pos)
        {
            SkipWhitespace(ref expression, ref pos);

            if (expression.Length == 0)
            {
                return null;
            }

            if (expression[0] == '(')
            {
                expression.Remove(0, 1);
                pos++;
                return "(";
            }

            if (expression[0] == ')')
            {
                expression.Remove(0, 1);
                pos++;
                return ")";
            }
            if (expression[0] == ',')
            {
                expression.Remove(0, 1);
                pos++;
                return ",";
            }

            string token = expression[0].ToString();
            expression.Remove(0, 1);
            pos++;

            char c = token[0];
            // quoteState counts open quotes. For pairs with distinct characters such as [ and ] it
            // tracks nesting, so [a[b]c] is one token; for identical pairs such as ' it only
            // switches between 1 and 0.
            int quoteState = 0;
            char beginQuote = '\0';
            char endQuote = '\0';
            
            int index = BeginQuoteChars.IndexOf(c);
            if (index != -1)
            {
                quoteState = 1;
                beginQuote = BeginQuoteChars[index];
                endQuote = EndQuoteChars[index];
            }

            while (expression.Length > 0)
            {
                char n = expression[0];

                if (quoteState != 0)
                {
                    token += n;
                    expression.Remove(0, 1);
                    pos++;
                    // A backslash copies the following character into the token, so an escaped
                    // close quote does not end the string; this only happens while more than two
                    // characters remain after the backslash.
                    if (n.Equals('\\'))
                    {
                        // translate \' into '
                        if (expression.Length > 2)
                        {
                            n = expression[0];
                            token += n;
                            expression.Remove(0, 1);
                            pos++;
                        }
                    }
                    else if (beginQuote == endQuote)
                    {
                        if (n.Equals(endQuote))
                        {
                            quoteState = 0;
                            break;
                        }
                    }
                    else
                    {
                        if (n.Equals(beginQuote))
                        {
                            quoteState++;
                        }
                        else if (n.Equals(endQuote))
                        {
                            quoteState--;

                            if (quoteState == 0)
                            {
                                break;
                            }
                        }
                    }
                    continue;
                }

                // The first non-identifier character, such as a space, comma or parenthesis, ends
                // the token and is left in the builder for the next call.
                if (IdentiferChars.IndexOf(n) == -1)
                {
                    break;
                }

                // handle \ in an identifier
                if (n.Equals('\\'))
                {
                    token += n;
                    expression.Remove(0, 1);
                    pos++;
                    if (expression.Length > 0)
                    {
                        n = expression[0];
                        token += n;
                        expression.Remove(0, 1);
                        pos++;
                    }
                    continue;
                }

                token += n;
                expression.Remove(0, 1);
                pos++;
            }

            // Input ran out inside a quoted string, so an unterminated quote makes tokenizing
            // throw.
            if (quoteState != 0)
            {
                throw new ArgumentException();
            }

            return token;
        }
     
        /// <summary>
        /// Condenses the typed list held in tokenizedExpression into one ExecutionListToken and
        /// returns its inner postfix list.
        /// </summary>
        private TokenList OptimizeCompiledExpression()
        {
            ServiceLogger.Debug("GroupFilterProcessor.OptimizeCompiledExpression - condense and optimize expression.");
            var token = CondenseExpression(tokenizedExpression) as ExecutionListToken;
            if (token == null)
                return null;
            return token.ExecutionList;
        }
     
        /// <summary>
        /// Groups an already ordered postfix run of tokens, so that the condensing passes can treat
        /// a function call, a parenthesized subexpression or a combined operation as a single
        /// operand.
        /// </summary>
        private class ExecutionListToken : FilterExpressionToken
        {
            private TokenList executionList;

            public ExecutionListToken()
                : base()
            {
                executionList = new TokenList();
            }

            public TokenList ExecutionList { get { return executionList; } }

            public void Add(FilterExpressionToken token)
            {
                executionList.Add(token);
            }

            public override object Clone()
            {
                var executionListClone = new TokenList();

                foreach (var item in executionList)
                {
                    executionListClone.Add(item.Clone() as FilterExpressionToken);
                }

                return executionListClone;
            }
        }

        /// <summary>
        /// Works on a copy of the list and applies the passes in precedence order: parentheses,
        /// function wrapping, NOT, AND and finally OR, so AND binds tighter than OR. For A or B and
        /// C, the AND pass produces [A, OR, (B C AND)] and the OR pass then yields (A B C AND OR).
        /// A well-formed expression ends as a single element, and element 0 is returned.
        /// </summary>
        private ExecutionListToken CondenseExpression(TokenList executionList)
        {
            var executionListClone = new TokenList();
            foreach (var item in executionList)
            {
                executionListClone.Add(item.Clone() as FilterExpressionToken);
            }
            OptimizeSubexpressions(executionListClone);
            OptimizeFunctions(executionListClone);
            OptimizeNots(executionListClone);
            OptimizeAnds(executionListClone);
            OptimizeOrs(executionListClone);

            return executionListClone[0] as ExecutionListToken;
        }
     
        /// <summary>
        /// Replaces each outermost parenthesized range with the condensed result of its contents,
        /// finding the closing parenthesis by counting nesting depth. Inner parentheses are handled
        /// by the recursive CondenseExpression call. An unmatched open parenthesis runs past the
        /// end of the list and throws.
        /// </summary>
        private void OptimizeSubexpressions(TokenList executionList)
        {
            int index = 0;
            ServiceLogger.Debug("GroupFilterProcessor.OptimizeSubexpressions - Optimize tokens for =sub expressions, mostly used in advanced filter criteria.");
            while (index < executionList.Count)
            {
                FilterExpressionToken token = executionList[index];
                if (token is OpenParenToken)
                {
                    int openParen = index;
                    int closeParen = index;
                    int depth = 1;
                    while (depth > 0)
                    {
                        closeParen++;
                        token = executionList[closeParen];
                        if (token is OpenParenToken)
                        {
                            depth++;
                        }
                        else if (token is CloseParenToken)
                        {
                            depth--;
                        }
                    }

                    TokenList subexpressionTokenList = new TokenList();
                    for (int i = openParen + 1; i < closeParen; i++)
                    {
                        subexpressionTokenList.Add(executionList[i]);
                    }
                    executionList.RemoveRange(openParen, closeParen - openParen + 1);
                    // The condensed subexpression takes the position of the open parenthesis, and
                    // the following increment moves past it.
                    executionList.Insert(index, CondenseExpression(subexpressionTokenList));
                }
                index++;
            }
        }
       
        /// <summary>
        /// Wraps each function call in its own ExecutionListToken, so later passes see every
        /// operand as an execution list.
        /// </summary>
        private void OptimizeFunctions(TokenList executionList)
        {
            int index = 0;

            ServiceLogger.Debug("GroupFilterProcessor.OptimizeFunctions - Optimize tokens for Functions");
            while (index < executionList.Count)
            {
                FunctionToken token = executionList[index] as FunctionToken;
                if (token != null)
                {
                    if (token.Parameters.Count > 1)
                    {
                        token.Parameters[1] = token.Parameters[1];
                    }
                    ExecutionListToken subExecutionList = new ExecutionListToken();
                    subExecutionList.Add(token);
                    executionList.RemoveAt(index);
                    executionList.Insert(index, subExecutionList);
                }
                index++;
            }
        }
  
        /// <summary>
        /// Encloses the operand following each NOT between two copies of the NotToken, giving NOT
        /// operand NOT, which ExecuteFilter reads as switching negation on and then off. When the
        /// operand is already an execution list, the NOTs go inside it at both ends. Otherwise a
        /// new list of three tokens replaces the NOT and its operand. A NOT as the last token has
        /// no operand, and indexing past it throws.
        /// </summary>
        private void OptimizeNots(TokenList executionList)
        {
            int index = 0;

            ServiceLogger.Debug("GroupFilterProcessor.OptimizeNots - Optimize tokens for NOTs");
            while (index < executionList.Count)
            {
                FilterExpressionToken token = executionList[index];
                if (token is NotToken)
                {
                    FilterExpressionToken nextToken = executionList[index + 1];
                    ExecutionListToken subExecutionList = nextToken as ExecutionListToken;
                    if (subExecutionList != null)
                    {
                        subExecutionList.ExecutionList.Insert(0, token);
                        subExecutionList.ExecutionList.Add(token);
                        executionList.RemoveAt(index);
                    }
                    else
                    {
                        subExecutionList = new ExecutionListToken();
                        subExecutionList.Add(token);
                        subExecutionList.Add(nextToken);
                        subExecutionList.Add(token);
                        executionList.RemoveRange(index, 2);
                        executionList.Insert(index, subExecutionList);
                    }
                }
                index++;
            }
        }
    
        /// <summary>
        /// Merges each OR with its neighbours into one postfix list made of the left operand's
        /// tokens, the right operand's tokens and OR. Because index steps back to the merged
        /// element, a chain such as A or B or C folds left to right into (A B OR C OR). An OR at
        /// either end of the list has a missing neighbour and throws.
        /// </summary>
        private void OptimizeOrs(TokenList executionList)
        {
            int index = 0;

            ServiceLogger.Debug("GroupFilterProcessor.OptimizeOrs - Optimize tokens for OR");
            while (index < executionList.Count)
            {
                FilterExpressionToken token = executionList[index];
                if (token is OrToken)
                {
                    FilterExpressionToken previousToken = executionList[index - 1];
                    FilterExpressionToken nextToken = executionList[index + 1];
                    ExecutionListToken subExecutionList = new ExecutionListToken();

                    // Execution-list operands are spliced in by their contents rather than nested,
                    // so the result stays a flat postfix list.
                    if (previousToken is ExecutionListToken)
                    {
                        foreach (var item in (previousToken as ExecutionListToken).ExecutionList)
                        {
                            subExecutionList.Add(item);
                        }
                    }
                    else
                    {
                        subExecutionList.Add(previousToken);
                    }
                    if (nextToken is ExecutionListToken)
                    {
                        foreach (var item in (nextToken as ExecutionListToken).ExecutionList)
                        {
                            subExecutionList.Add(item);
                        }
                    }
                    else
                    {
                        subExecutionList.Add(nextToken);
                    }
                    subExecutionList.Add(token);

                    index--;
                    executionList.RemoveRange(index, 3);
                    executionList.Insert(index, subExecutionList);
                }
                index++;
            }
        }
      
        /// <summary>
        /// Does the same merging as the OR pass, but for AND; it runs first, so AND operands are
        /// grouped before OR sees them. Example: A and B and C becomes (A B AND) after the first
        /// merge, then (A B AND C AND).
        /// </summary>
        private void OptimizeAnds(TokenList executionList)
        {
            int index = 0;

            ServiceLogger.Debug("GroupFilterProcessor.OptimizeAnds - Optimize tokens for And");
            while (index < executionList.Count)
            {
                FilterExpressionToken token = executionList[index];
                if (token is AndToken)
                {
                    FilterExpressionToken previousToken = executionList[index-1];
                    FilterExpressionToken nextToken = executionList[index + 1];
                    ExecutionListToken subExecutionList = new ExecutionListToken();
                    if (previousToken is ExecutionListToken)
                    {
                        foreach (var item in (previousToken as ExecutionListToken).ExecutionList)
                        {
                            subExecutionList.Add(item);
                        }
                    }
                    else
                    {
                        subExecutionList.Add(previousToken);
                    }
                    if (nextToken is ExecutionListToken)
                    {
                        foreach (var item in (nextToken as ExecutionListToken).ExecutionList)
                        {
                            subExecutionList.Add(item);
                        }
                    }
                    else
                    {
                        subExecutionList.Add(nextToken);
                    }
                    subExecutionList.Add(token);

                    // Stepping back to the left operand lets RemoveRange take out the left
                    // operand, the operator and the right operand. The merged list then serves as
                    // the left operand for any following AND.
                    index--;
                    executionList.RemoveRange(index, 3);
                    executionList.Insert(index, subExecutionList);
                }
                index++;
            }
        }

        public abstract class FilterExpressionToken : ICloneable
        {
            public abstract object Clone();
        }
      
        /// <summary>
        /// A filter call holding its function kind and raw arguments: property name, value and an
        /// optional options string.
        /// </summary>
        public class FunctionToken : FilterExpressionToken
        {
            private FilterFunction filterFunctionInfo;
            private List<Object> parameters;

            public FunctionToken(FilterFunction filterFunctionInfo, List<Object> parameters)
            {
                this.filterFunctionInfo = filterFunctionInfo;
                this.parameters = parameters;
            }

            public FilterFunction FilterFunctionInfo { get { return filterFunctionInfo; } }
            public List<Object> Parameters { get { return parameters; } }

            public string PropertyName
            {
                get
                {
                    if (parameters.Count > 0)
                    {
                        return parameters[0] as string;
                    }
                    return null;
                }
            }

            public object PropertyValue
            {
                get
                {
                    if (parameters.Count > 1)
                    {
                        return parameters[1];
                    }
                    return null;
                }
            }

            /// <summary>
            /// Only a third argument is parsed, case-insensitively, into GroupFilterOption; an
            /// absent or unparseable option gives the zero value.
            /// </summary>
            public GroupFilterOption Options
            {
                get
                {
                    GroupFilterOption result = 0;
                    if (parameters.Count == 3)
                    {
                        Enum.TryParse(parameters[2].ToString(), true, out result);                    
                    }
                    return result;
                }
            }

            /// <summary>
            /// Delegates to the OperationHelper routine for the function kind, passing the full
            /// parameter list and the current negate flag. A function kind outside the four handled
            /// cases yields false whatever the flag.
            /// </summary>
            public bool Matches(DeviceDetails device, bool negate)
            {
                bool result = false;
                switch (filterFunctionInfo)
                {
                    case (FilterFunction.Contains):
                        result = OperationHelper.Contains(device, parameters, negate);
                        break;

                    case (FilterFunction.StartsWith):
                        result = OperationHelper.StartsWith(device, parameters, negate);
                        break;

                    case (FilterFunction.EndsWith):
                        result = OperationHelper.EndsWith(device, parameters, negate);
                        break;

                    case (FilterFunction.Eq):
                        result = OperationHelper.EQ(device, parameters, negate);
                        break;
                }
                return result;
            }

            /// <summary>
            /// Copies the parameter list, so changes to the clone's list do not affect the
            /// original; the parameter objects themselves are shared.
            /// </summary>
            public override object Clone()
            {
                var newParameterList = new List<object>();
                foreach (var item in parameters)
                {
                    newParameterList.Add(item);
                }
                return new FunctionToken(filterFunctionInfo, newParameterList);
            }
        }
    
        /// <summary>
        /// Operator tokens hold no per-instance data, so a clone is the same instance.
        /// </summary>
        public abstract class OperatorToken : FilterExpressionToken
        {
            public override object Clone ()
			{
				return this;				
			}
        }
      
        public abstract class BinaryOperatorToken : OperatorToken
        {
            public abstract bool Test(bool a, bool b, bool negate);
        }
      
        public abstract class UnaryOperatorToken : OperatorToken
        {
            public abstract bool Test(bool a, bool negate);
        }

        public abstract class UnaryStateOperatorToken : OperatorToken
        {
            public abstract void ToggleState();
        }
       
        /// <summary>
        /// The negate flag is static, so every NotToken and every GroupFilterProcessor share one
        /// flag; toggling any instance changes it for all.
        /// </summary>
        public class NotToken : UnaryStateOperatorToken
        {
            static private bool negate = false;

            static public void Reset()
            {
                negate = false;
            }

            static public bool State
            {
                get { return negate; }
            }

            public override void ToggleState()
            {
                negate = !negate;
            }

            public override string ToString()
            {
                return "NOT";
            }
        }
      
        public class AndToken : BinaryOperatorToken
        {
            /// <summary>
            /// With negate set, the operands already arrive negated, so by De Morgan's rule NOT(x
            /// AND y) is computed as a OR b. For a=false and b=true it returns b, which is true.
            /// </summary>
            public override bool Test(bool a, bool b, bool negate)
            {
                if (negate == true)
                {
                    return (!a) ? (b) : (true);
                }
                else
                {
                    return (a) ? (b) : (false);
                }
            }

            public override string ToString()
            {
                return "AND";
            }
        }
       
        public class OrToken : BinaryOperatorToken
        {
            /// <summary>
            /// With negate set, this computes a AND b, since NOT(x OR y) equals NOT x AND NOT y and
            /// the operands already arrive negated; otherwise it is a plain OR.
            /// </summary>
            public override bool Test(bool a, bool b, bool negate)
            {
                if (negate == true)
                {
                    return (a) ? (b) : (false);
                }
                else
                {
                    return (!a) ? (b) : (true);
                }
            }

            public override string ToString()
            {
                return "OR";
            }
        }
   
        /// <summary>
        /// Parenthesis tokens carry no data and are removed during condensing, so clones share the
        /// instance.
        /// </summary>
        public abstract class ParenToken : FilterExpressionToken
        {
            public override object Clone()
            {
                return this;
            }
        }
     
        public class OpenParenToken : ParenToken
        {
            public override string ToString()
            {
                return "(";
            }
        }
      
        public class CloseParenToken : ParenToken
        {
            public override string ToString()
            {
                return ")";
            }
        }
        
        /// <summary>
        /// A raw string token with the character offset recorded by TokenizeExpression; a null
        /// Token marks the end of the list.
        /// </summary>
        private class TokenInfo
        {
            private string token;
            private int pos;

            public TokenInfo(string token, int pos)
            {
                this.token = token;
                this.pos = pos;
            }

            public string Token { get { return token; } }
            public int Position { get { return pos; } }
        }
    }
}

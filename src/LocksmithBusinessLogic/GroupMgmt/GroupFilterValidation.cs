/*
 * Checks a filter-criteria expression and reports failure only by throwing ArgumentException; it
 * returns nothing. The text is first split into tokens, then checked for balanced parentheses,
 * then walked by a flag-driven checker for the grammar. For each function call, that checker tests
 * the function, property, option and value against the filter enums and the group filter metadata.
 * Every token list ends with a TokenInfo whose Token is null, and the checkers stop on it instead
 * of running past the end. The syntax checkers share one list and remove what they consume from
 * index 0, so the next unread token is always tokenList[0].
 */
using Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using LocksmithBusinessLogic;
using System.Linq.Expressions;

namespace LocksmithBusinessLogic.GroupMgmt
{
    public static class GroupFilterValidation
    {
        /// <summary>
        /// Pairs a token's text with the offset in the original expression where its scan began; a
        /// null Token marks the end of the expression.
        /// </summary>
        public class TokenInfo
        {
            private string token;
            private int pos;
            public TokenInfo(string token, int pos)
            {
                this.token = token;
                this.pos = pos;
            }

            public string Token
            {
                get
                {
                    return token;
                }
            }

            public int Position
            {
                get
                {
                    return pos;
                }
            }
        }

        /// <summary>
        /// Characters that extend an unquoted token after its first character; any other character
        /// ends it, so "EQ(" yields "EQ" and leaves "(" for the next call.
        /// </summary>
        private const string IdentiferChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_";
        /// <summary>
        /// Begin and end quote characters are paired by index: '[' closes with ']', '{' with '}',
        /// '&lt;' with '&gt;', and each quote mark closes with itself. GetNextToken and
        /// UnquoteString both rely on this index pairing.
        /// </summary>
        private const string BeginQuoteChars = "\"'[{<";
        private const string EndQuoteChars = "\"']}>";

        /// <summary>
        /// Perform basic checking on filter expression. Applied to single filter.
        /// </summary>
        /// <param name="expression"> Filter Criteria Expression for SF filter</param>   
        public static void ValidateFilterExpression(string expression)
        {                        
            // Nothing is returned; a normal return means the expression passed, and any problem
            // arrives as an exception.
            ConvertExpressionToTokenList(expression);            
        }

        /// <summary>
        /// Convert filter expression to list of token
        /// </summary>
        private static void ConvertExpressionToTokenList(string expression)
        {            
            // Tokenizing runs before the try block, so errors it throws (for example '(' not
            // followed by '[') propagate without being logged here.
            List<TokenInfo> tokenList = TokenizeExpression(expression);
            // Created fresh for each expression, so the cap of 10 accepted functions counts only
            // calls within this one expression.
            List<string> totalValidFilters = new List<string>();

            //Check for empty filter expression
            try
            {
                if (tokenList.Count() != 0)
                {
                    CheckParentheses(expression, tokenList);
                    // A copy is passed because SyntaxCheckExpression removes tokens as it consumes
                    // them.
                    SyntaxCheckExpression(new List<TokenInfo>(tokenList), ref totalValidFilters);
                }
            }
            catch (Exception ex)
            {
                LocksmithLog.ServiceLogger.ErrorFormat("Failed to validate filter criteria: {0}", ex.Message);
                // A bare throw rethrows the same exception with its original stack after logging.
                throw;
            }
        }

        /// <summary>
        /// Parse filter expression into corresponding tokens. This doesn't perform any syntax validation.
        /// </summary>
        /// <param name="expression">Filter criteria expression</param>
        private static List<TokenInfo> TokenizeExpression(string expression)
        {
            var tokens = new List<TokenInfo>();
            var expressionSb = new StringBuilder(expression);
            var pos = 0;
            string token;

            // The position is taken before GetNextToken skips whitespace, so it marks where the
            // scan began. For "  EQ" the token "EQ" is recorded at 0, not 2.
            int tokenPos = pos;
            token = GetNextToken (ref expressionSb, ref pos);

            while (token != null)
            {
                tokens .Add(new TokenInfo(token, tokenPos));
                tokenPos = pos;

                token = GetNextToken(ref expressionSb, ref pos);
            }

            // The sentinel carries a null token, and its position equals the number of characters
            // consumed, which is the full length of the input.
            tokens.Add(new TokenInfo(null, pos)); // End of expression

            return tokens;
        }

        /// <summary>
        /// Get next token from filter expression.
        /// </summary>
        /// <param name="expression">Filter expression.</param>
        /// <param name="pos">Position in filter expression.</param>
        /// <returns>Next token in filter expression.</returns>
        private static string GetNextToken(ref StringBuilder expression, ref int pos)
        {
            // Leading whitespace is consumed first, so spaces never become tokens and pos still
            // counts them.
            SkipWhitespace(ref expression, ref pos);
            if (expression.Length == 0)
            {
                return null; //There are no more tokens
            }
            else if (expression[0].Equals('('))
            {
                char ch;
                // A '(' must be followed immediately by '[' when more text follows. "EQ([a],[b])"
                // passes, while "EQ( [a],[b])" throws; a '(' at the very end passes this check.
                if (expression.Length > 1)
                {
                    ch = expression[1];
                    if (!ch.Equals('['))
                    {
                        string error = "Missing beggining [ in the filter criteria.";
                        throw new ArgumentException(error);
                    }
                }

                expression.Remove(0, 1);
                pos++;

                return "(";
            }
            else if (expression[0].Equals(')'))
            {
                expression.Remove(0, 1);
                pos++;

                return ")";
            }
            else if (expression[0].Equals(')'))
            {
                expression.Remove(0, 1);
                pos++;

                return ",";
            }

            // The first character always starts the token, whatever it is: a letter, ',', ']' or a
            // begin quote.
            var token = expression[0].ToString();
            expression.Remove(0, 1);
            pos++;

            //handling of parameters. Parameters are mostly arguments to function (not filter criterias though).
            char firstChar = token[0];
            char endQuote = '\0';
            int quoteLevel = 0;
            char beginQuote = '\0';

            // A token starting with a begin quote is read in quoted mode until its matching end
            // quote.
            int quoteCharIndex = BeginQuoteChars.IndexOf(firstChar);
            if (quoteCharIndex != -1)
            {
                quoteLevel = 1;
                beginQuote = BeginQuoteChars[quoteCharIndex];
                endQuote = EndQuoteChars[quoteCharIndex];
            }

            while (expression.Length > 0)
            {
                char ch = expression[0];
                // After a ',' token the very next character must be '['. So "[a],[b]" is accepted
                // and "[a], [b]" throws. A comma at the very end skips this loop and the check.
                if (token.Equals(",") && !ch.Equals('['))
                {
                    string error = "Space after , or missing [ in the filter criteria expression";
                    throw new ArgumentException(error);
                }

                // In quoted mode every character is appended, including spaces and characters
                // outside IdentiferChars.
                if (quoteLevel > 0)
                {
                    token += ch;
                    expression.Remove(0, 1);
                    pos++;

                    //handling for escape sequence
                    if (ch.Equals('\\') && expression.Length > 2)
                    {
                        ch = expression[0];
                        token += ch;
                        expression.Remove(0, 1);
                        pos++;
                    }
                    else
                    {
                        // When the open and close characters are the same, the first unescaped
                        // match closes the token. Distinct brackets nest instead: "[a[b]c]" moves
                        // the level 1, 2, 1, 0 and stops after the last ']'.
                        if (beginQuote == endQuote)
                        {
                            if (ch .Equals(endQuote))
                            {
                                quoteLevel = 0;
                                break;
                            }
                        }
                        else if (ch.Equals(beginQuote))
                            quoteLevel++;
                        else if (ch.Equals(endQuote))
                        {
                            quoteLevel--;
                            if (quoteLevel == 0)
                                break;
                        }
                    }
                }
                else if (IdentiferChars.IndexOf(ch) != -1)
                {
                    if (ch.Equals('\\'))
                    {
                        token += ch;
                        expression.Remove(0, 1);
                        pos++;
                        
                        if (expression.Length > 0)
                        {
                            ch = expression[0];
                            token += ch;
                            expression.Remove(0, 1);
                            pos++;
                        }
                    }
                    else
                    {
                        token += ch;
                        expression.Remove(0, 1);
                        pos++;
                    }
                }
                else 
                {
                    // The stopping character is left in the builder for the next GetNextToken
                    // call.
                    break;
                }                
            }

            // Input that ends while a quote is still open, such as "[abc", is rejected here.
            if (quoteLevel != 0)
                throw new ArgumentException("Missing end quote in the filter criteria expression.");

            return token;
        }

        /// <summary>
        /// Skip whitespace in filter expression.
        /// </summary>
        /// <param name="expression">Filter Expression.</param>
        /// <param name="pos">Position in filter expression.</param>
        private static void SkipWhitespace(ref StringBuilder expression, ref int pos)
        {
            // pos advances once per removed character so recorded positions stay aligned with the
            // original string.
            while (expression.Length > 0 && Char.IsWhiteSpace(expression[0]))
            {
                expression.Remove(0, 1);
                pos++;
            }
        }

        /// <summary>
        /// Performs basic syntax checks on '(' and ')'
        /// </summary>
        private static void CheckParentheses(string expression, List<TokenInfo> tokenList)
        {
            // Counts both grouping and function-call parentheses. In "EQ([a],[b]))" the count goes
            // 1, 0, -1 and throws at the extra ')'; any count left open at the end also throws.
            int parenCount = 0;
            foreach (var tokenInfo in tokenList)
            {
                // Stops at the null-token sentinel.
                if (tokenInfo.Token == null)
                    break;

                if (tokenInfo.Token .Equals ("("))
                    parenCount++;
                else if (tokenInfo.Token .Equals(")"))
                {
                    parenCount--;
                    if (parenCount < 0)
                        throw new ArgumentException("Mismatched parentheses in the filter criteria expression");
                }
            }

            if (parenCount > 0)
                throw new ArgumentException("Mismatched parentheses in the filter criteria expression");
        }

        /// <summary>
        /// Perform syntax validation on filter expression
        /// </summary>
        /// <param name="tokenList">List of tokens parsed from filter expression</param>
        /// <param name="totalValidFilters">Functions validated so far</param>
        private static void SyntaxCheckExpression(List<TokenInfo> tokenList, ref List<string> totalValidFilters )
        {
            //Checks for the following syntax: 
            // expr := term { OrOperator term }
            // term := factor { AndOperator factor }                                 
            // factor := [ NotOperator ] (functionName(paramter { ,parameter }) | '(' expr ')')
            // parameter := '[' expr ']'

            bool expectTerm = true;
            // The flags say which token kinds are accepted next. expectTerm means the expression
            // cannot end yet. The start state accepts "not", "(" or a function name.
            bool expectOperator = false;
            bool expectOpenBracket = true;
            bool expectFunction = true;
            bool expectCloseBracket = false;
            bool expectNotOperator = true;
            int parenLevel = 0; // # of open parentheses

            // Every branch removes what it consumed, so the loop advances by re-reading index 0
            // until it reaches the sentinel.
            TokenInfo token = tokenList[0];
            while (token.Token != null)
            {
                // "not" is matched case-insensitively and only where an operand may begin;
                // afterwards expectNotOperator is false, so "not not" is rejected.
                if (expectNotOperator && String.Compare(token.Token, "not", true) == 0)
                {
                    expectTerm = true;
                    expectOperator = false;
                    expectOpenBracket = true;
                    expectFunction = true;
                    expectCloseBracket = false;
                    expectNotOperator = false;

                    tokenList.RemoveAt(0);
                }
                else if (expectOperator && String.Compare(token.Token, "and", true) == 0)
                {
                    expectTerm = true;
                    expectOperator = false;
                    expectOpenBracket = true;
                    expectFunction = true;
                    expectCloseBracket = false;
                    expectNotOperator = true;

                    tokenList.RemoveAt(0);
                }
                else if (expectOperator && String.Compare(token.Token, "or", true) == 0)
                {
                    expectTerm = true;
                    expectOperator = false;
                    expectOpenBracket = true;
                    expectFunction = true;
                    expectCloseBracket = false;
                    expectNotOperator = true;

                    tokenList.RemoveAt(0);
                }
                else if (expectOpenBracket && token.Token.Equals("("))
                {
                    parenLevel++;

                    expectTerm = true;
                    expectOperator = false;
                    expectOpenBracket = true;
                    expectFunction = true;
                    expectCloseBracket = false;
                    expectNotOperator = true;

                    tokenList.RemoveAt(0);
                }

                else if (expectCloseBracket && token.Token.Equals(")"))
                {
                    parenLevel--;

                    expectTerm = false;
                    expectOperator = true;
                    expectOpenBracket = false;
                    expectFunction = false;
                    expectCloseBracket = (parenLevel > 0);
                    expectNotOperator = false;

                    tokenList.RemoveAt(0);
                }

                else if (expectFunction)
                {
                    expectTerm = false;
                    expectOperator = true;
                    expectOpenBracket = false;
                    expectFunction = false;
                    expectCloseBracket = (parenLevel > 0);
                    expectNotOperator = false;

                    SyntaxCheckFunction(tokenList, ref totalValidFilters);
                }

                else // Unexpected token
                {
                    // Reached, for example, by two calls with no operator between them, or by
                    // "and" at the start.
                    throw new ArgumentException();                    
                }


                token = tokenList[0];
            }   // End of loop processing token list. 

            // The expression is valid only if it ends after a complete operand with all groups
            // closed. A trailing "and" leaves expectTerm true and throws.
            if (expectTerm || parenLevel > 0)
            {
                throw new ArgumentException("Unexpected token.");                 
            }
        }

        /// <summary>
        /// Performs basic syntax check on a function.
        /// This method doesn't verify if property or function are really supported. It just make sure there are right number and type of tokens 
        /// </summary>
        /// <param name="tokenList">List of tokens.</param>
        private static void SyntaxCheckFunction(List<TokenInfo> tokenList, ref List<string> totalValidFilters)
        {   
            // Value<Type> Name(prptyName, value, option)
            string propertyName = string.Empty, propertyValue = string.Empty;
            // The first token is the function name. It must parse as a FilterFunction; no
            // ignore-case flag is passed to TryParse.
            string functionName = tokenList[0].Token;
            GroupFilterMetadata filterMetaData = GroupFilterManager.getGroupFilterMetaData();
                      
            FilterFunction enumFunctionName;
            if (!Enum.TryParse(functionName, out enumFunctionName))
            {
                throw new ArgumentException("Specified function " + functionName + " does not exist as part of supported filter functions");
            }

            tokenList.RemoveAt(0);
            TokenInfo token = tokenList[0];
            // The token right after the name must be "(".
            if (token.Token == null || !token.Token.Equals("("))
                throw new ArgumentException("Missing opening parenthese in the filter criteria expression");

            tokenList.RemoveAt(0);
            // Consumes parameter and comma tokens up to, but not including, the closing ")".
            List<TokenInfo> parameters = SyntaxCheckFunctionParameters(functionName, tokenList);
            if (parameters.Count < 1)
            {
                throw new ArgumentException("Missing function parameters for :" + functionName);
            }
            else 
            {
                // Only two or three parameters are accepted: property, value and an optional
                // option. For example EQ([DEVICE_NAME],[lab 1]) has two.
                if (parameters.Count != 2 && parameters.Count != 3)
                {
                    throw new ArgumentException("Wrong number of parameters are passed to function : " + functionName);
                }
                
            }

            // The closing ")" left by the parameter parser is checked and consumed here.
            token = tokenList[0];
            if (token.Token == null || !token.Token.Equals(")"))
                throw new ArgumentException("Missing closing parenthese in the filter criteria expression.");

            tokenList.RemoveAt(0);
            // Unquoting turns "[DEVICE_NAME]" into "DEVICE_NAME" before the enum lookups.
            propertyName = GetParameterValue(parameters[0]);
            propertyValue = GetParameterValue(parameters[1]);
            string propertyOption;
            if (parameters.Count == 3)
            {
                propertyOption = GetParameterValue(parameters[2]);
                GroupFilterOption enumFilterOption;
                // The third parameter must name a GroupFilterOption member.
                if (!Enum.TryParse(propertyOption, out enumFilterOption))
                {
                    throw new ArgumentException("Filter option " + propertyOption + " is not valid option.");
                }
            }
            else if (parameters.Count > 3)
            {
                throw new ArgumentException("More than 3 parameters are passed to function: " + functionName);
            }

            //propertyName has to be one of the property of SF
            FilterProperty enumPropertyNam;
            // The property must parse as FilterProperty and match exactly one metadata entry; null
            // metadata also fails this check.
            if (Enum.TryParse(propertyName, out enumPropertyNam))
            {                                                    
                List<GroupFilterProperty> filterProperties = filterMetaData != null ? filterMetaData.GroupFilterProperties.Where(d => d.Name == enumPropertyNam).ToList() : null;

                if (filterProperties == null || filterProperties.Count != 1)
                {
                    throw new ArgumentException("Filter property " + propertyName +  " does not exist as part of supported properties.");
                }

                // The function must appear exactly once in that property's SupportedFunctions.
                List<FilterFunction> supportedFunctions = filterProperties[0].SupportedFunctions.Where(f => f == enumFunctionName).ToList();
                if (supportedFunctions.Count != 1)
                    throw new ArgumentException("Filter function " + functionName + " is not supported for " + propertyName);

                // Validate property value
                if (!String.IsNullOrEmpty(propertyValue) )
                {
                    if (!ValidateFilterValue(filterProperties[0].Name, propertyValue, enumFunctionName))
                    { 
                        throw new ArgumentException("Filter value " + propertyValue + " is not supported for: " + filterProperties[0].Name);
                    }
                    else
                    {
                        // The function is counted only after its value passes, so the 11th
                        // accepted call in one expression throws.
                        totalValidFilters.Add(functionName);
                        if (totalValidFilters.Count > 10)
                            throw new ArgumentException("Total number of valid filters for auto group is exceeding max supported value " + 10); 
                    }
                }
                else
                {
                    throw new ArgumentException("Property value is null or empty.");
                }
            }
            else
            {
                throw new ArgumentException("Filter property " + propertyName + " is not part of supported filter properties.");
            }           
        }

        /// <summary>
        /// Get token value as string.
        /// </summary>
        private static string GetParameterValue(TokenInfo tokenInfo)
        {
            return UnquoteString(tokenInfo.Token.ToString());
        }

        /// <summary>
        /// Unquote token.
        /// </summary>
        private static string UnquoteString(string text)
        {
            // Strips the outer pair only when the first and last characters are a matching pair,
            // then unescapes backslash-escaped copies of that pair. "[a\]b]" becomes "a]b"; "[abc"
            // is returned unchanged.
            if (text.Length > 0)
            {
                var chBeginQuote = text[0];

                int index = BeginQuoteChars.IndexOf(chBeginQuote);
                if (index != -1)
                {
                    char chEnd = text[text.Length - 1];

                    if (chEnd == EndQuoteChars[index])
                    {
                        text = text.Substring(1, text.Length - 2).Replace(@"\" + chBeginQuote, chBeginQuote.ToString()).Replace(@"\" + chEnd, chEnd.ToString());
                    }
                }
            }

            return text;
        }

        /// <summary>
        /// Check syntax on function parameters.
        /// </summary>
        /// <param name="functionName">Function name</param>
        /// <param name="tokenList">List of tokens</param>
        private static List<TokenInfo> SyntaxCheckFunctionParameters(string functionName, List<TokenInfo> tokenList)
        {
            // Parse parameters: '(' nameOrValue { ',' nameOrValue } ')'
            var parameters = new List<TokenInfo>();
            // Any token is accepted as a parameter, and each must be followed by ',' or ')'.
            // "[a],[b])" yields [a] and [b]; an immediate ")" yields an empty list; reaching the
            // sentinel throws.
            TokenInfo token = tokenList[0];
            string expectError = "Missing parenthese or comma in filter criteria expression.";

            if (token.Token == null)
            {
                throw new ArgumentException(expectError);
            }
            while (!token.Token.Equals(")"))
            {
                parameters.Add(token);
                tokenList.RemoveAt(0);
                token = tokenList[0];
                if (token .Token == null)
                    throw new ArgumentException(expectError);
                if (token.Token.Equals(","))
                {
                    tokenList.RemoveAt(0);
                    token = tokenList[0];
                    if (token .Token == null)
                        throw new ArgumentException(expectError);
                }
                else if (!token.Token.Equals(")"))
                    throw new ArgumentException(expectError);
            };  // while !(Token == ")")            

            return parameters;
        }

        /// <summary>
        ///  Validate filter values based on property and function used for the property.
        /// </summary>
        private static bool ValidateFilterValue(FilterProperty property, string value, FilterFunction functionName)
        {
            // Applies the rule for each property. Properties without a case here return false.
            bool isValid = true;
            switch (property)
            {
                case FilterProperty.DEVICE_NAME:
                    {
                        //Device name regex. Device name contain a-z, A-Z, 0-9 and spaces.
                        string deviceNameRegEx = "^[a-zA-Z0-9 ]*$";
                        if (!Regex.IsMatch(value, deviceNameRegEx))
                        {
                            isValid = false;
                        }
                        break;
                    }
                case FilterProperty.DEVICE_STATUS:
                    {
                        UIDeviceStatusExtended enumFilterValue; 
                        // The value must parse as UIDeviceStatusExtended and must not be UNKNOWN,
                        // INITIAL_SETTING or PENDING. The inner break leaves only the inner
                        // switch.
                        if (Enum.TryParse(value, out enumFilterValue))
                        {
                            switch (enumFilterValue)
                            {                                
                                case UIDeviceStatusExtended.UNKNOWN:
                                case UIDeviceStatusExtended.INITIAL_SETTING:
                                case UIDeviceStatusExtended.PENDING:
                                    {
                                        isValid = false;                                        
                                        break;
                                    }

                            }
                        }    
                        else
                        {
                            isValid = false;
                        }                        
                        break;
                    }

                case FilterProperty.IP_ADDRESS:
                    {
                        // Which IP format is required depends on the function.
                        if (!ValidateIPAddress(functionName, value))
                        {
                            return false;
                        }                        
                        break;
                    }
                case FilterProperty.DEVICE_ENABLED:
                    {
                        bool enumFilterValue = false;
                        // Only text that Boolean.TryParse accepts, such as "true" or "False",
                        // passes.
                        if (!Boolean.TryParse(value, out enumFilterValue))
                        {
                            isValid = false;
                        }
                        break;
                    }

                case FilterProperty.MODEL_TYPE:
                case FilterProperty.VENDOR_TYPE:
                    {
                        //Model & Vendor regex. contains a-z, A-Z, 0-9, '.', '-', ' ' (no leading/trailing '.', '-')
                        string modelNameRegEx = "^(([a-zA-Z0-9]|[a-zA-Z0-9][a-zA-Z0-9-]*[a-zA-Z0-9]).)*([A-Za-z0-9]|[A-Za-z0-9][A-Za-z0-9-]*[A-Za-z0-9])$";
                        if (!Regex.IsMatch(value, modelNameRegEx))
                        {
                            isValid = false;
                        }
                        break;
                    }
                default:
                    return false;
            }
            return isValid;
        }

        /// <summary>
        /// Validates IP Address specified in filter with function used for the property.
        /// Partial addresses such as 10 or 10.45 or 10.45.23 are accepted for Contains, StartsWith and EndsWith.
        /// </summary>
        private static bool ValidateIPAddress(FilterFunction functionName, string value)
        {
            bool isValid = true;
            switch (functionName)
            {
                case FilterFunction.EQ:
                    {
                        // IP Address = 255.255.255.255
                        string ipAddressRegEx = @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$";
                        if (!Regex.IsMatch(value, ipAddressRegEx))
                        {
                            isValid = false;
                        }
                        break;
                    }
                case FilterFunction.Contains:
                case FilterFunction.EndsWith:
                case FilterFunction.StartsWith:
                    {
                        // IP Address = 255.255.255.255 or 255.255
                        string ipAddressRegEx = "^[0-9]{0,3}([.][0-9]{0,3})*$";
                        if (!Regex.IsMatch(value, ipAddressRegEx))
                        {
                            isValid = false;
                        }
                        break;
                    }
                // Functions other than EQ, Contains, EndsWith and StartsWith make any IP value
                // invalid.
                default:
                    return false;
            }

            return isValid;

        }
    }
}

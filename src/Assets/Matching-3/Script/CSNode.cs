/*
 * Parses an infix expression string into a binary tree and evaluates it, reading and writing
 * scenario flags along the way. Parse uses GetOperatorPos to find the loosest-binding operator
 * outside brackets, and GetOperatorPos relies on OperandPriority to match tokens at each position.
 * Parse then splits the text into left and right child Nodes, strips wrapping brackets with
 * RemoveBracket and recurses, leaving only the operator text in the parent. Parse must run before
 * Calculate or any Traverse method, because until then every node is a leaf holding the whole
 * text. Calculate walks the finished tree bottom-up and returns each result as a string.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// A node has either no children or both: Parse sets mLeftFlag and mRightFlag together, and
/// Calculate only evaluates an operator when both are set.
/// </summary>
class Node
{
    /// <summary>
    /// Every new node starts as a leaf; children appear only when Parse finds an operator in its
    /// text.
    /// </summary>
    public Node(string expression)
    {
        mExpression = expression;
        mLeft = null;
        mRight = null;
        mLeftFlag = false;
        mRightFlag = false;
    }

    /// <summary>
    /// Result carrier for GetOperatorPos: mPos and mSize give the start and length of the chosen
    /// operator inside mExpression, and both are -1 when none is found.
    /// </summary>
    class OperandInfo
    {
        public OperandInfo()
        {
        }

        //--
        public string mExpression { get; set; }
        public int mPos { get; set; }
        public int mSize { get; set; }
    }

    /// <summary>
    /// Tries to recognise an operator token at one position of the expression and report its
    /// priority, while tracking bracket depth in mNest. A lower priority binds more loosely, so
    /// logical and comparison operators split the text before arithmetic ones.
    /// </summary>
    class OperandPriority : OperandInfo
    {
        /// <summary>
        /// Maps each token, in lower case, to its priority; brackets are listed at 0 only so that
        /// they are recognised and counted, never returned as operators.
        /// </summary>
        public Dictionary<string, int> OperandPriorityParam;

        public OperandPriority()
        {
            OperandPriorityParam = new Dictionary<string, int>()
            {
                {">", 2},
                {"<", 2},
                {"=", 3},
                {"+", 4},
                {"-", 4},
                {"*", 5},
                {"/", 5},
                {"(", 0},
                {")", 0},
                {"&&", 1},
                {"||", 1},
                {"==", 2},
                {"!=", 2},
                {">=", 2},
                {"<=", 2},
                {"and", 1},
                {"or", 1},
            };
        }
        /// <summary>
        /// Starts a match at pos with the bracket depth reached so far; mSize defaults to 1 so that
        /// a character matching no token advances the caller's scan by one.
        /// </summary>
        public OperandPriority(string expression,
                               int nest,
                               int pos)
        {
            OperandPriorityParam = new Dictionary<string, int>()
            {
                {">", 2},
                {"<", 2},
                {"=", 3},
                {"+", 4},
                {"-", 4},
                {"*", 5},
                {"/", 5},
                {"(", 0},
                {")", 0},
                {"&&", 1},
                {"||", 1},
                {"==", 2},
                {"!=", 2},
                {">=", 2},
                {"<=", 2},
                {"and", 1},
                {"or", 1},
            };

            mExpression = expression;
            mNest = nest;
            mPos = pos;
            mSize = 1;
        }

        public int mPriority { get; set; }
        public int mNest { get; set; }

        /// <summary>
        /// Tries the longest window first and shortens it by one per recursive call, so
        /// two-character tokens such as '&gt;=' and '==' win over '&gt;' and '='. For the text
        /// '&gt;=1' and size 3: '&gt;=1' misses, '&gt;=' matches, mSize becomes 2 and mPriority 2.
        /// Returns true only for a real operator; brackets adjust mNest and return false, and a
        /// position matching nothing ends at size 0 with false and mSize still 1.
        /// </summary>
        public bool GetOperandPriority(int size)
        {
            if (size < 1)
            {
                return false;
            }

            // Clamps the window near the end of the text so Substring does not run past it.
            if (mPos + size > mExpression.Length)
            {
                size = mExpression.Length - mPos;
            }
            var str = mExpression.Substring(mPos, size);

            // The lookup lowercases the candidate, so 'AND' and 'Or' are recognised too.
            if (OperandPriorityParam.ContainsKey(str.ToLowerInvariant()))
            {
                mSize = size;
                if (str == "(")
                {
                    mNest += 1;
                    return false;
                }
                else if (str == ")")
                {
                    mNest -= 1;
                    return false;
                }
                else
                {
                    mPriority = OperandPriorityParam[str.ToLowerInvariant()];
                    return true;
                }
            }
            else
            {
                return GetOperandPriority(size - 1);
            }
        }
    }

    //--
    public string mExpression { get; set; }
    public Node mLeft { get; set; }
    public Node mRight { get; set; }
    public bool mLeftFlag { get; set; }
    public bool mRightFlag { get; set; }

    /// <summary>
    /// Builds the subtree for this node: the left part is everything before the operator and the
    /// right part everything after it, each stripped of enclosing brackets and then parsed in turn.
    /// For '1+2*3' the split is at '+', giving the leaf '1' and a subtree for '2*3'.
    /// </summary>
    public void Parse()
    {
        var operandInfo = new OperandInfo();
        operandInfo.mExpression = mExpression;

        GetOperatorPos(operandInfo);

        // No operator outside brackets, so this node stays a leaf holding its text, such as a
        // number, 'true' or a flag key.
        if (operandInfo.mPos < 0)
        {
            mLeftFlag = false;
            mRightFlag = false;
            return;
        }

        mLeft = new Node(RemoveBracket(mExpression.Substring(0, operandInfo.mPos)));
        mLeftFlag = true;
        mLeft.Parse();

        mRight = new Node(RemoveBracket(mExpression.Substring(operandInfo.mPos + operandInfo.mSize)));
        mRightFlag = true;
        mRight.Parse();

        // Must come after both Substring calls above, which still need the full text; afterwards
        // the node holds only its operator.
        mExpression = mExpression.Substring(operandInfo.mPos, operandInfo.mSize);
    }

    /// <summary>
    /// Removes brackets that enclose the whole string, repeatedly, so '((a+b))' becomes 'a+b'. A
    /// string that does not both start with '(' and end with ')' comes back unchanged.
    /// </summary>
    static private string RemoveBracket(string str)
    {
        //--括弧で囲われている場合以外
        if (!str.StartsWith("(") ||
            !str.EndsWith(")"))
        {
            return str;
        }

        //--括弧の数が閉じていないかチェック
        int bracketCount = 1;
        // Scans only the inner characters, with the count starting at 1 for the opening bracket.
        // If it reaches 0 before the last character, the first bracket closes early, as in
        // '(a)+(b)', and the string is returned untouched because the outer pair does not enclose
        // everything.
        for(int i = 1; i < str.Length-1; i++)
        {
            if (str[i] == '(')
            {
                bracketCount += 1;
            }
            else if (str[i] == ')')
            {
                bracketCount -= 1;
            }

            if (bracketCount == 0)
            {
                return str;
            }
        }

        //--括弧の数チェック
        if (bracketCount != 1)
        {
            // Reached when the inner characters leave the count above 1, so the final ')' cannot
            // close the opening bracket; '((a)' ends the scan at 2 and throws here.
            throw new System.Exception(string.Format("unbalanced bracket: {0}", str));
        }
        
        // An input of '()' yields an empty string here.
        str = str.Substring(1, str.Length-2);

        if (str.StartsWith("("))
        {
            return RemoveBracket(str);
        }

        return str;
    }

    /// <summary>
    /// Scans left to right, stepping over each matched token, and keeps the operator outside
    /// brackets with the lowest priority. Because a tie replaces the earlier choice (&lt;=), the
    /// rightmost of equally low operators wins, so 'a-b-c' splits into 'a-b' and 'c', grouping from
    /// the left. maxPriority starts at 5, the highest priority in the table, so any operator
    /// qualifies at first.
    /// </summary>
    static private void GetOperatorPos(OperandInfo operandInfo)
    {
        operandInfo.mSize = -1;
        operandInfo.mPos = -1;

        if ( string.IsNullOrEmpty( operandInfo.mExpression ) )
        {
            return;
        }

        //--
        int nest = 0;
        int priority = 0;
        int maxPriority = 0 + 5;

        int size = 1;
        for (int i = 0; i < operandInfo.mExpression.Length; i += size)
        {
            size = 1;
            var operandPriority = new OperandPriority(operandInfo.mExpression, nest, i);
            var isGetPriority = operandPriority.GetOperandPriority(3);

            priority = operandPriority.mPriority;
            size = operandPriority.mSize;
            // Carries the bracket depth forward to the next position's OperandPriority.
            nest = operandPriority.mNest;

            if (isGetPriority == false)
            {
                continue;
            }

            // Operators inside brackets are skipped here; they are found later, when the bracketed
            // part is parsed on its own.
            if (nest == 0)
            {
                if (priority <= maxPriority)
                {
                    maxPriority = priority;
                    operandInfo.mPos = i;
                    operandInfo.mSize = size;
                }
            }
        }
    }

    /// <summary>
    /// Appends operands before their operator with no separators, so the tree for '1+2*3' yields
    /// '123*+'. The argument is the text to append to.
    /// </summary>
    public string TraversePostorder(string traverseExpression)
    {
        //--左ノード
        if (mLeftFlag == true)
        {
            traverseExpression = mLeft.TraversePostorder(traverseExpression);
        }

        //--右ノード
        if (mRightFlag == true)
        {
            traverseExpression = mRight.TraversePostorder(traverseExpression);
        }

        //--自ノード
        traverseExpression += mExpression;

        return traverseExpression;
    }

    /// <summary>
    /// Rebuilds infix text with every operator node wrapped in brackets, so '1+2*3' comes back as
    /// '(1+(2*3))'.
    /// </summary>
    public string TraverseInorder(string traverseExpression)
    {
        //--左ノードに子ノードがある場合は括弧書き
        if (mLeftFlag == true && mRightFlag == true)
        {
            traverseExpression += "(";
        }

        //--左ノード
        if (mLeftFlag == true)
        {
            traverseExpression = mLeft.TraverseInorder(traverseExpression);
        }

        //--自ノード
        traverseExpression += mExpression;

        //--右ノード
        if (mRightFlag == true)
        {
            traverseExpression = mRight.TraverseInorder(traverseExpression);
        }

        //--括弧をつける
        if (mLeftFlag == true && mRightFlag == true)
        {
            traverseExpression += ")";
        }

        return traverseExpression;
    }
    
    /// <summary>
    /// Appends the operator first, then the left and right subtrees, so '1+2*3' gives '+1*23'.
    /// </summary>
    public string TraversePreorder(string traverseExpression)
    {
        //--自ノード
        traverseExpression += mExpression;

        //--左ノード
        if (mLeftFlag == true)
        {
            traverseExpression = mLeft.TraversePreorder(traverseExpression);
        }

        //--右ノード
        if (mRightFlag == true)
        {
            traverseExpression = mRight.TraversePreorder(traverseExpression);
        }

        return traverseExpression;
    }

    /// <summary>
    /// 四則演算
    /// </summary>
    public string Calculate()
    {
        //--子ノードが無ければ終了
        if (mLeftFlag == true && mRightFlag == true)
        {
            // Flag access goes through a new ScenarioFlagInfo, but every call below works on the
            // shared CSBaseParam.mScenarioFlagInfo store.
            var scenarioFlagInfo = new ScenarioFlagInfo();

            string leftExpression;
            // A left leaf whose text contains ':' after its first character is treated as a
            // scenario flag key rather than a literal; only leaves can match, since an operator
            // node holds just its operator.
            if (mLeft.mExpression.IndexOf(":") > 0)
            {
                // Assignment stores the right side's computed value under the key by passing
                // 'key:value' to SetScenarioFlag, and returns the text 'true' instead of a number.
                if (mExpression.ToLowerInvariant() == "=")
                {
                    scenarioFlagInfo.SetScenarioFlag(CSBaseParam.mScenarioFlagInfo,
                                                     mLeft.mExpression + ":" + mRight.Calculate());
                    return "true";
                }
                else
                {
                    // Otherwise the flag's current value is read and turned into invariant-culture
                    // text, so the switch below can parse it like any other operand.
                    leftExpression = Convert.ToString(scenarioFlagInfo.GetScenarioFlag(CSBaseParam.mScenarioFlagInfo, mLeft.mExpression), CultureInfo.InvariantCulture);
                }
            }
            else
            {
                // Recurses; for a leaf this returns its text unchanged.
                leftExpression = mLeft.Calculate();
            }

            string rightExpression;
            if (mRight.mExpression.IndexOf(":") > 0)
            {
                rightExpression = Convert.ToString(scenarioFlagInfo.GetScenarioFlag(CSBaseParam.mScenarioFlagInfo, mRight.mExpression), CultureInfo.InvariantCulture);
            }
            else
            {
                rightExpression = mRight.Calculate();
            }

            // Arithmetic parses both sides as double with the invariant culture and returns
            // invariant text, so '7/2' gives '3.5' whatever the device locale. Comparison and
            // logical cases return 'True' or 'False', which bool.Parse accepts again when the
            // result feeds a parent node.
            switch (mExpression.ToLowerInvariant())
            {
                case "+":
                    return (double.Parse(leftExpression, CultureInfo.InvariantCulture) + double.Parse(rightExpression, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);

                case "-":
                    return (double.Parse(leftExpression, CultureInfo.InvariantCulture) - double.Parse(rightExpression, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);

                case "*":
                    return (double.Parse(leftExpression, CultureInfo.InvariantCulture) * double.Parse(rightExpression, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);

                case "/":
                    return (double.Parse(leftExpression, CultureInfo.InvariantCulture) / double.Parse(rightExpression, CultureInfo.InvariantCulture)).ToString(CultureInfo.InvariantCulture);

                // Both sides were already evaluated above; '||' and '&&' only skip parsing the
                // right text, while 'and' and 'or' use the non-short-circuit & and | and parse
                // both.
                case "||":
                    return (bool.Parse(leftExpression) || bool.Parse(rightExpression)).ToString();

                case "&&":
                    return (bool.Parse(leftExpression) && bool.Parse(rightExpression)).ToString();

                //--gotoのみ
                case ">":
                    return ((double.Parse(leftExpression, CultureInfo.InvariantCulture) > double.Parse(rightExpression, CultureInfo.InvariantCulture)) ? true : false).ToString();

                //--gotoのみ
                case "<":
                    return ((double.Parse(leftExpression, CultureInfo.InvariantCulture) < double.Parse(rightExpression, CultureInfo.InvariantCulture)) ? true : false).ToString();

                //--gotoのみ
                case ">=":
                    return ((double.Parse(leftExpression, CultureInfo.InvariantCulture) >= double.Parse(rightExpression, CultureInfo.InvariantCulture)) ? true : false).ToString();

                //--gotoのみ
                case "<=":
                    return ((double.Parse(leftExpression, CultureInfo.InvariantCulture) <= double.Parse(rightExpression, CultureInfo.InvariantCulture)) ? true : false).ToString();

                //--gotoのみ
                case "==":
                    return ((double.Parse(leftExpression, CultureInfo.InvariantCulture) == double.Parse(rightExpression, CultureInfo.InvariantCulture)) ? true : false).ToString();

                //--gotoのみ
                case "!=":
                    return ((double.Parse(leftExpression, CultureInfo.InvariantCulture) != double.Parse(rightExpression, CultureInfo.InvariantCulture)) ? true : false).ToString();

                //--gotoのみ
                case "and":
                    return (bool.Parse(leftExpression) & bool.Parse(rightExpression)).ToString();

                //--gotoのみ
                case "or":
                    return (bool.Parse(leftExpression) | bool.Parse(rightExpression)).ToString();

                // Any other operator, including '=' whose left side is not a flag key, yields
                // '0.0'.
                default:
                    return "0.0";
            }
        }

        // Leaf: returns its literal text, which parent nodes parse as needed.
        return mExpression;
    }
}

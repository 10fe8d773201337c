using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Foundation.Serialization.Json
{
    /// <summary>
    /// Provides shared parsing features to convert JSON documents into usable data structures.
    /// </summary>
    public static class JsonParser
    {
        /// <summary>
        /// Gets the numeric format to use when parsing numbers into POCO presentations.
        /// </summary>
        public static CultureInfo NumericCulture { get; private set; } = new CultureInfo("en-US");

        /// <summary>
        /// Gets or sets the string decoding service to use when encoding special string characters or byte data.
        /// </summary>
        public static IJsonStringEncoder StringEncoding
        {
            get { return _encoding; }
            set { _encoding = value; }
        }
        private static IJsonStringEncoder _encoding = new JsonStringEncoder();

        #region Parse
        /// <summary>
        /// Parses a text document to locate and decode any JSON messages within it, producing a decoded version of the data for use.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="options">The option.</param>
        /// <returns>Returns the parsed and formatted data structure representing the data, otherwise returns Nothing.</returns>
        public static Object Parse(String message, JsonParseOptions options = null)
        {
            if (message == null || message.Length == 0) { return null; }
            return Parse(new JsonString(message), options);
        }
        /// <summary>
        /// Parses a text document to locate and decode any JSON messages within it, producing a decoded version of the data for use.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="options">The option.</param>
        /// <returns>Returns the parsed and formatted data structure representing the data, otherwise returns Nothing.</returns>
        public static Object Parse(System.IO.Stream message, JsonParseOptions options = null)
        {
            if (message == null) { return null; }
            return Parse(new JsonStream(message), options);   
        }
        /// <summary>
        /// Parses a text document to locate and decode any JSON messages within it, producing a decoded version of the data for use.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="options">The option.</param>
        /// <returns>Returns the parsed and formatted data structure representing the data, otherwise returns Nothing.</returns>
        public static Object Parse(IJsonInput input, JsonParseOptions options = null)
        {
            //start
            if (options == null) { options = new JsonParseOptions(); }
            // Parsing starts at depth 0; each non-empty array or object adds one before the limit
            // check, so a MaximumDepth of 1 allows one level of container but throws on a nested
            // one like [[1]].
            var result = ParseFragment(input, 0, options);
            // After the top-level value, anything but whitespace is rejected, so "1 2" or "{} x"
            // fails here instead of silently ignoring the tail. Empty or whitespace-only input
            // gives null from ParseFragment and reaches here with nothing left.
            if (input.MoveOverWhitespace() != null)
            {
                throw JsonParser.ThrowUnexpectedCharacter(input);
            }

            return result;
        }
        /// <summary>
        /// Parses a fragment of a bigger JSON object at the point it is encountered and returns the value of that fragment.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="depth">The current depth of the JSON document being parsed.</param>
        /// <param name="options">The option/settings to use when formatting values and limiting the depth of the parser.</param>
        /// <returns>Returns the parsed and formatted data structure representing the data, otherwise returns Nothing.</returns>
        public static Object ParseFragment(IJsonInput input, Int32 depth, JsonParseOptions options)
        {
            Char? c = input.MoveOverWhitespace();
            if (c == null) { return null; }

            switch (c.Value)
            {
                case '"':
                case '\'': return ParseString(input);
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9': return ParseNumeric(input, false);
                case '-': return ParseNumeric(input, true);
                case '{': return ParseDictionary(input, depth, options);
                case '[': return ParseArray(input, depth, options);
                case 'f': ParseFalse(input); return false;
                case 't': ParseTrue(input); return true;
                case 'n': ParseNull(input); return null;
                case '/': ParseComment(input); return ParseFragment(input, depth, options);
            }

            throw ThrowUnexpectedCharacter(input);
        }
        /// <summary>
        /// Validates and builds an exception providing details about an unexpected character and its position within a message body sequence.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <returns>Returns a new exception with details of the parser failure.</returns>        
        public static JsonParserException ThrowUnexpectedCharacter(IJsonInput input)
        {
            // The message and the Position and Character properties are filled from the same input
            // state, so callers can rely on the properties instead of reading the text.
            return new JsonParserException(String.Format("Unexpected character [{0}] encountered within JSON message as position {1}", input.Current, input.Position))
            {
                Position = input.Position,
                Character = input.Current
            };
        }
        /// <summary>
        /// Validates and builds an exception providing details about an unexpected character and its position within a message body sequence.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="expected">The character that was expected to exist at that location in the body.</param>
        /// <returns>Returns a new exception with details of the parser failure.</returns>
        public static JsonParserException ThrowUnexpectedCharacter(IJsonInput input, Char expected)
        {
            return new JsonParserException(String.Format("Unexpected character [{0}] encountered within JSON message as position {1} while looking for [{2}]", input.Current, input.Position, expected))
            {
                Position = input.Position,
                Character = input.Current
            };
        }
        /// <summary>
        /// Validates and builds an exception to announce the end of the JSON message body has been encountered as per a missing JSON document closure statement.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="expected">The final character that was expected to exist at the end of the sequence.</param>
        /// <returns>Returns a new exception with details of the parser failure.</returns>
        public static JsonParserException ThrowEndOfMessage(IJsonInput input, Char expected)
        {
            // No position or character is recorded here, because at the end of input Current no
            // longer points at a real character.
            return new JsonParserException(String.Format("End of JSON message encountered before finding expected character [{0}]", expected));
        }
        #endregion

        #region Keywords
        static readonly Char[] _true = { 't', 'r', 'u', 'e' };
        static readonly Char[] _false = { 'f', 'a', 'l', 's', 'e' };
        static readonly Char[] _null = { 'n', 'u', 'l', 'l' };

        /// <summary>
        /// Moves along the text sequence until the next possible character and attempts to match a trivial keyword.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        public static void ParseTrue(IJsonInput input)
        {
            ParseKeyword(input, _true);
        }
        /// <summary>
        /// Moves along the text sequence until the next possible character and attempts to match a trivial keyword.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        public static void ParseFalse(IJsonInput input)
        {
            ParseKeyword(input, _false);
        }
        /// <summary>
        /// Moves along the text sequence until the next possible character and attempts to match a trivial keyword.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        public static void ParseNull(IJsonInput input)
        {
            ParseKeyword(input, _null);
        }
        /// <summary>
        /// Processes and validates a keyword within a body of text.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="word">The keyword being look for within the text.</param>
        public static void ParseKeyword(IJsonInput input, Char[] word)
        {
            // Starts from Current, not the next character, because ParseFragment has already
            // stopped on the keyword's first letter. Only the exact letters are checked, so
            // "nullx" passes here and the trailing "x" is caught by the caller.
            Char? c = input.Current;
            for (Int32 index = 0; index < word.Length; index += 1)
            {
                if (c == null)
                {
                    throw ThrowEndOfMessage(input, word[index]);
                }
                if (c.Value != word[index])
                {
                    throw ThrowUnexpectedCharacter(input, word[index]);
                }

                //next
                c = input.MoveNext();
            }
        }
        #endregion

        #region Strings
        /// <summary>
        /// Parses a text quoted string within a text sequence according to JSON rules for processing either single or double quoted string values.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <returns>Returns a parsed and formatted string value.</returns>
        public static String ParseString(IJsonInput input)
        {
            // GetEnclosedString returns null when the closing quote is missing; the quote
            // character is then still Current and is reported as the expected closing character.
            String token = input.GetEnclosedString();
            if (token == null)
            {
                throw ThrowEndOfMessage(input, input.Current.Value);
            }

            //next
            input.MoveNext();

            // Decoding goes through the shared StringEncoding service, which starts out as a
            // JsonStringEncoder and may be replaced.
            return JsonParser.StringEncoding.Decode(token);
        }
        #endregion

        #region Numerics
        /// <summary>
        /// Parses a block of characters within a text sequence according to JSON rules for extracting numeric values while confirming the format.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="isNegative">Indicates whether the start of the numeric has been notified and confirmed as being negative.</param>
        /// <returns>Returns a parsed and formatted numeric value object.</returns>
        public static Object ParseNumeric(IJsonInput input, Boolean isNegative)
        {
            Char? c;
            if (isNegative)
            {
                // Whitespace is allowed between the minus sign and the first digit, so "- 5"
                // yields -5. A minus followed by anything but a digit, or by end of input, is
                // rejected.
                c = input.MoveNextOverWhitespace();
                if (c == null || c.Value < '0' || c.Value > '9')
                {
                    throw ThrowInvalidNegative(input);
                }
            }
            else
            {
                c = input.Current;
            }

            Boolean dotted = false;
            // The block begins at the first digit, after any minus sign and gap, so the minus is
            // added back as text below rather than captured.
            input.StartBlock(true);
            while (c != null)
            {
                if (c.Value >= '0' && c.Value <= '9')
                {
                    c = input.MoveNext();
                    continue;
                }
                // Only digits and one dot are consumed. Exponents such as "1e5" are not read here,
                // so the "e" is left for the caller, which then rejects it as an unexpected
                // character.
                if (c.Value == '.')
                {
                    if (dotted)
                        throw ThrowInvalidFraction(input);
                    else
                    {
                        c = input.MoveNext();
                        dotted = true;
                    }
                    continue;
                }

                break;
            }

            //done
            String token = input.EndBlock(false);
            // Rebuilding the sign as text lets Int32 or Int64 parse the full negative range, such
            // as -2147483648, which the positive digits alone would overflow.
            if (isNegative) { token = "-" + token; }

            //find types
            if (dotted)
            {
                // A number with a dot always becomes a Decimal, even "1.0", so callers can tell
                // fractional input from integers by the returned type.
                Decimal d;
                if (Decimal.TryParse(token, NumberStyles.Number, NumericCulture, out d))
                {
                    return d;
                }

                //not a legal numeric value
                throw ThrowNumericParse(token);
            }
            else
            {
                // Integers are returned in the narrowest type that fits: 42 becomes Int32,
                // 3000000000 becomes Int64, and 20 or more digits fall back to Decimal. Parsing
                // uses NumericCulture so the result does not depend on the machine's culture.
                Int32 i;
                if (Int32.TryParse(token, NumberStyles.Integer, NumericCulture, out i))
                {
                    return i;
                }

                Int64 l;
                if (Int64.TryParse(token, NumberStyles.Integer, NumericCulture, out l))
                {
                    return l;
                }

                Decimal d;
                if (Decimal.TryParse(token, NumberStyles.Number, NumericCulture, out d))
                {
                    //use the most appropritate type 
                    return d;
                }

                //not a legal numeric value
                throw ThrowNumericParse(token);
            }
        }
        /// <summary>
        /// Validates and builds an exception informing about an invalid numeric negative symbol detection.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <returns>Returns a new exception with details of the parser failure.</returns>
        public static Exception ThrowInvalidNegative(IJsonInput input)
        {
            return new JsonParserException(String.Format("Invalid negative numeric value found at position {0}", input.Position))
            {
                Position = input.Position
            };
        }
        /// <summary>
        /// Validates and builds an exception informing about a numeric fraction mis-use within a numeric value block as per JSON rules.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <returns>Returns a new exception with details of the parser failure.</returns>
        public static Exception ThrowInvalidFraction(IJsonInput input)
        {
            return new JsonParserException(String.Format("Numeric value with multiple fraction references found at position {0}", input.Position))
            {
                Position = input.Position
            };
        }
        /// <summary>
        /// Builds an exception to report that a numeric value could not be parsed.
        /// </summary>
        /// <param name="token">The numeric text that failed to parse.</param>
        /// <returns>Returns a new exception with details of the parser failure.</returns>
        public static JsonParserException ThrowNumericParse(String token)
        {
            return new JsonParserException("Cannot parse numeric value '" + token + "'");
        }
        /// <summary>
        /// Builds an exception to report on the fact that the message document digging has excceed the permitted document processing depth.
        /// </summary>
        /// <param name="depth">The maximum depth permitted.</param>
        /// <returns>Returns a new exception with details of the parser failure.</returns>
        public static JsonParserException ThrowMaximumDepth(Int32 depth)
        {
            return new JsonParserException(String.Format("JSON document has exceeded the maximum permitted depth of {0}", depth));
        }
        #endregion

        #region Lists
        /// <summary>
        /// Parses a text sequence matching a complex array object as designated by the JSON message block and builds a collection of the collected or parsed values.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="depth">The current depth of the JSON document being parsed.</param>
        /// <param name="options">The option/settings to use when formatting values and limiting the depth of the parser.</param>
        /// <returns>Returns a parsed and formatted collection.</returns>
        public static List<Object> ParseArray(IJsonInput input, Int32 depth, JsonParseOptions options)
        {
            input.MoveNextOverWhitespace();
            Char? c = CheckForComment(input);
            if (c == null)
            {
                throw ThrowEndOfMessage(input, ']');
            }
            // An empty array returns before the depth check, so "[]" is accepted even at the
            // maximum depth.
            if (c.Value == ']')
            {
                input.MoveNext();
                return new List<Object>(0);
            }

            depth += 1;
            // A null options falls back to no limit. The depth that fails the check is passed on,
            // so with a limit of 2 the message reports 3.
            if (depth > (options?.MaximumDepth ?? Int32.MaxValue))
            {
                throw ThrowMaximumDepth(depth);
            }

            //create array
            List<Object> items = new List<Object>();
            Object value;
            // Each element is read through ParseFragment, so a missing value, as in "[1,,2]", is
            // handled by JumpThroughCommas collapsing the repeated commas rather than by adding a
            // null.
            do
            {
                //parse next value
                value = ParseFragment(input, depth, options);
                items.Add(value);
            }
            while (JumpThroughCommas(input));

            //finished
            if (input.Current != ']')
            {
                throw ThrowUnexpectedCharacter(input, ']');
            }

            input.MoveNext();
            return items;
        }
        /// <summary>
        /// Parses a text sequence matching a complex dictionary object as designated by the JSON message block and builds a collection of the collected or parsed values.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="depth">The current depth of the JSON document being parsed.</param>
        /// <param name="options">The option/settings to use when formatting values and limiting the depth of the parser.</param>
        /// <returns>Returns a parsed and formatted collection.</returns>
        public static Dictionary<String, Object> ParseDictionary(IJsonInput input, Int32 depth, JsonParseOptions options)
        {
            // Keys default to case-insensitive comparison, so "Id" and "id" are the same key
            // unless options supply another comparer.
            StringComparer comparer = options?.Comparison ?? StringComparer.OrdinalIgnoreCase;

            Char? c = input.MoveNextOverWhitespace();
            if (c == null)
            {
                throw ThrowEndOfMessage(input, '}');
            }
            // As with arrays, an empty object returns before the depth check and keeps the chosen
            // comparer.
            if (c.Value == '}')
            {
                input.MoveNext();
                return new Dictionary<String, Object>(0, comparer);
            }

            depth += 1;
            if (depth > (options?.MaximumDepth ?? Int32.MaxValue))
            {
                throw ThrowMaximumDepth(depth);
            }

            //create dictionary
            Dictionary<String, Object> items = new Dictionary<String, Object>(comparer);
            KeyValuePair<String, Object> pair;
            do
            {
                //parse next value
                pair = ParseKeyValue(input, depth, options);
                // A repeated key, including one differing only in case under the default comparer,
                // overwrites the earlier value instead of throwing, so the last occurrence wins.
                if (!items.ContainsKey(pair.Key))
                {
                    items.Add(pair.Key, pair.Value);
                }
                else
                {
                    items[pair.Key] = pair.Value;
                }
            }
            while (JumpThroughCommas(input));

            //finished
            if (input.Current != '}')
            {
                throw ThrowUnexpectedCharacter(input, '}');
            }

            input.MoveNext();
            return items;
        }
        /// <summary>
        /// Parses a text sequence matching a complex dictionary object as designated by the JSON message block and builds a collection of the collected or parsed values.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="depth">The current depth of the JSON document being parsed.</param>
        /// <param name="options">The option/settings to use when formatting values and limiting the depth of the parser.</param>
        /// <returns>Returns a parsed and formatted collection.</returns>
        public static IEnumerable<KeyValuePair<String, Object>> EnumeratePairs(IJsonInput input, Int32 depth, JsonParseOptions options)
        {
            // This runs lazily: nothing is read until the sequence is enumerated, and the input
            // must already be positioned on the first key. No depth check or closing brace check
            // is done here; the caller is responsible for both.
            do
            {
                yield return ParseKeyValue(input, depth, options);
            }
            while (JsonParser.JumpThroughCommas(input));
        }
        /// <summary>
        /// Parses a single key-value pair within a text-sequence and returns the parsed data as a pari or key and value.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <param name="depth">The current depth of the JSON document being parsed.</param>
        /// <param name="options">The option/settings to use when formatting values and limiting the depth of the parser.</param>
        /// <returns>Returns a parsed and formatted key-value pair.</returns>
        public static KeyValuePair<String, Object> ParseKeyValue(IJsonInput input, Int32 depth, JsonParseOptions options)
        {
            Char? c = CheckForComment(input);

            // Keys must be quoted with either quote style; a bare name such as {a:1} fails here.
            if (c.Value != '"' && c.Value != '\'')
            {
                throw ThrowUnexpectedCharacter(input, '"');
            }

            String key = JsonParser.ParseString(input);

            //parse key
            c = input.MoveOverWhitespace();
            if (c == null)
            {
                throw ThrowEndOfMessage(input, ':');
            }
            if (c.Value != ':')
            {
                throw ThrowUnexpectedCharacter(input, ':');
            }

            //parse value
            c = input.MoveNextOverWhitespace();
            c = CheckForComment(input);
            // A comma right after the colon, as in {"a":,"b":1}, gives the key a null value
            // instead of failing.
            if (c.Value == ',')
            {
                return new KeyValuePair<String, Object>(key, null);
            }

            Object value = ParseFragment(input, depth, options);
            // Skips a comment that follows the value, so the comma check that comes next sees the
            // real separator.
            CheckForComment(input);

            return new KeyValuePair<String, Object>(key, value);
        }
        /// <summary>
        /// Moves the text sequence forward across whitespace and comma charcters in order to indicate whether another element needs to be parsed.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <returns>Returns true if another element needs parsing within the sequence.</returns>
        public static Boolean JumpThroughCommas(IJsonInput input)
        {
            Char? c = input.MoveOverWhitespace();
            if (c == null) { return false; }

            // The result only records whether at least one comma was found. Any run of commas and
            // whitespace is skipped, so "1,,,2" reads as "1,2", and a trailing comma before a
            // closing bracket is accepted.
            var result = c.Value == ',';
            while (c.Value == ',')
            {
                c = input.MoveNextOverWhitespace();
            }
            return result;
        }
        #endregion

        #region Comment
        /// <summary>
        /// Processes a text sequence character to check if it is a comment, then allows the parser to process the comment and continue.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        /// <returns>Returns the character no longer regarded as a comment.</returns>
        public static Char? CheckForComment(IJsonInput input)
        {
            // Current is read without a null check, so this must only be called while the input
            // still has a character.
            Char? c = input.Current;
            if (c.Value == '/')
            {
                ParseComment(input);
            }
            else
            {
                return c;
            }
            // Returns whatever follows the comment and its trailing whitespace, since both comment
            // readers already move past them.
            return input.Current;
        }
        /// <summary>
        /// Processes a text sequence character to check if it is a comment, then allows the parser to process the comment and continue.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        public static void ParseComment(IJsonInput input)
        {
            // Current is the first "/"; the next character decides between a line comment, a block
            // comment, or an error.
            Char? c = input.MoveNext();
            if (c == null)
            {
                throw JsonParser.ThrowEndOfMessage(input, '/');
            }
            if (c.Value == '/')
            {
                //// comment line
                ParseLineComment(input);
            }
            else if (c.Value == '*')
            {
                //** block comment
                ParseCommentBlock(input);
            }
            else
            {
                throw JsonParser.ThrowUnexpectedCharacter(input, '/');
            }
        }
        /// <summary>
        /// Performs the necessary parsing logic and evaluation to remove a line of comment inside a JSON message document.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        static void ParseLineComment(IJsonInput input)
        {
            //comment line found, orientate to the next line
            Char? c;
            // A line comment runs up to and including the newline. A document that ends inside a
            // line comment, with no final newline, is treated as unfinished input.
            while ((c = input.MoveNext()) != null)
            {
                if (c.Value == '\n')
                {
                    //moved to next line, check for comments here too
                    input.MoveNextOverWhitespace();
                    // Chained comments are handled recursively, so several comments in a row are
                    // all skipped before returning.
                    CheckForComment(input);
                    break;
                }
            }
            if (c == null)
            {
                //missing end of JSON document
                throw JsonParser.ThrowEndOfMessage(input, '/');
            }
        }
        /// <summary>
        /// Performs the necessary parsing logic and evaluation to remove a block of comments enclosed within a JSON message document.
        /// </summary>
        /// <param name="input">The input text sequence being scanned for JSON messages.</param>
        static void ParseCommentBlock(IJsonInput input)
        {
            //go through comment block
            Char LastCharacter = '/';
            Char? c;
            while ((c = input.MoveNext()) != null)
            {
                if (c.Value == '/' && LastCharacter == '*')
                {
                    //found end of comment block, move next
                    input.MoveNextOverWhitespace();
                    //check for another comment
                    CheckForComment(input);
                    break;
                }
                LastCharacter = c.Value;
            }
            if (c == null)
            {
                //missing end of JSON document
                throw JsonParser.ThrowEndOfMessage(input, '/');
            }
        }
        #endregion
    }
}

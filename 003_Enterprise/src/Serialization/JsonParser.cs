namespace Enterprise.Serialization {
   using System;
   using System.Collections.Generic;
   using System.Globalization;

   /// <summary>
   /// Provides the ability to parse JsonData to similarly structured types in
   /// the object model.
   /// </summary>
   public class JsonParser {
      /// <summary>
      /// Gets the numeric culture.
      /// </summary>
      /// <value>The numeric culture.</value>
      public static CultureInfo NumericCulture { get; private set; } = new CultureInfo("en-US");

      /// <summary>
      /// 2097152 characters, so 2 MB only at one byte per character.
      /// </summary>
      private int _maxLength = 2097152; // 2 megabytes
      /// <summary>
      /// Each nested object or array counts one level; 101 levels throw.
      /// </summary>
      private int _maxRecursion = 100;
      /// <summary>
      /// Per-parse state, so one instance cannot be used by several threads at once.
      /// </summary>
      private int _depth;

      private static readonly char[] _false = "false".ToCharArray();
      private static readonly char[] _true = "true".ToCharArray();
      private static readonly char[] _null = "null".ToCharArray();

      /// <summary>
      /// Gets or sets the maximum length of a JSON message which can be parsed.
      /// </summary>
      /// <value>The length of the max JSON.</value>
      public int MaxJsonLength {
         get { return _maxLength; }
         set {
            // Zero is rejected too, not just negative values.
            if (value <= 0) {
               throw new ArgumentOutOfRangeException("The maximum length of a JSON string cannot be less than zero.");
            }

            _maxLength = value;
         }
      }

      /// <summary>
      /// Gets or sets the recursion limit which is the maximum number
      /// of nested objects classes (DataDivisions) which may be encountered
      /// in the data.
      /// </summary>
      /// <value>The recursion limit.</value>
      public int RecursionLimit {
         get { return _maxRecursion; }
         set {
            // Zero is rejected too, so at least one level of nesting is always allowed.
            if (value <= 0) {
               throw new ArgumentOutOfRangeException("The recursion limit of a JSON object cannot be less than zero.");
            }
            _maxRecursion = value;
         }
      }

      #region Parse code
      /// <summary>
      /// Parses the specified message.
      /// </summary>
      /// <param name="message">The message.</param>
      /// <returns>A <see cref="System.Collections.Generic.Dictionary<TKey, TValue>"/> containing the meta-data deserialized from the message.</returns>
      public object Parse(string message) {
         // Both null and empty input yield null rather than an error.
         if ((message == null) || (message.Length == 0)) { return null; }

         if (message.Length > MaxJsonLength) {
            throw new ArgumentException(string.Format("Message cannot exceed {0} characters", MaxJsonLength));
         }

         JsonString manager = new JsonString(message);
         // Reset so a parser reused after an exception starts at depth zero.
         _depth = 0;
         var output = ParseObject(manager);

         // Anything but whitespace after the first value fails, so "1 2" throws.
         if (manager.MoveOverWhitespace()) {
            throw ThrowUnexpectedCharacter(manager);
         }

         return output;
      }

      // method is purely for convenience
      private object ParseObject(JsonString manager) {
         // Whitespace-only remaining input yields null.
         if (!manager.MoveOverWhitespace()) { return null; }

         var token = manager.Current;

         // Single quotes are accepted as string delimiters as well as double quotes.
         if ((token == '"') || (token == '\'')) {
            return ParseString(manager);
         }

         // A leading '+' or '.' is not accepted as a number.
         if ((token >= '0' && token <= '9') || (token == '-')) {
            return ParseNumeric(manager);
         }

         if (token == '{') {
            EnterNested(manager);
            var dictionary = ParseDictionary(manager);
            // Depth is only unwound on success; a throw leaves it raised until the next Parse
            // resets it.
            _depth--;
            return dictionary;
         }

         if (token == '[') {
            EnterNested(manager);
            var array = ParseArray(manager);
            _depth--;
            return array;
         }

         if (token == 'f') {
            // Checks the whole word, so "fals" or "tru" throws rather than returning.
            ParseKeyword(manager, _false);
            return false;
         }

         if (token == 't') {
            ParseKeyword(manager, _true);
            return true;
         }

         if (token == 'n') {
            ParseKeyword(manager, _null);
            return null;
         }

         throw ThrowUnexpectedCharacter(manager);
      }

      private void EnterNested(JsonString manager) {
         // Pre-increment: with a limit of 100 the 101st nested level throws.
         if (++_depth > RecursionLimit) {
            throw new JsonParserException(string.Format("Nesting depth of JSON message exceeds the recursion limit of {0} at position {1}", RecursionLimit, manager.Position)) {
               Position = manager.Position
            };
         }
      }

      private static JsonParserException ThrowUnexpectedCharacter(JsonString manager) {
         return new JsonParserException(string.Format("Unexpected character [{0}] encountered within JSON message as position {1}", manager.Current, manager.Position)) {
            Position = manager.Position,
            Character = manager.Current
         };

      }
      private static JsonParserException ThrowUnexpectedCharacter(JsonString manager, char expected) {
         return new JsonParserException(string.Format("Unexpected character [{0}] encountered within JSON message as position {1} while looking for [{2}]", manager.Current, manager.Position, expected)) {
            Position = manager.Position,
            Character = manager.Current
         };

      }

      private static JsonParserException ThrowEndOfMessage(JsonString manager, char expected) {
         return new JsonParserException(string.Format("End of JSON message encountered before finding expected character [{0}]", expected));
      }

      private void ParseKeyword(JsonString manager, char[] word) {
         for (int i = 0; i < word.Length; i++) {
            // Input ending mid-word, as in "tr", reports which character was expected.
            if (!manager.Current.HasValue) { throw ThrowEndOfMessage(manager, word[i]); }
            if (manager.Current.Value != word[i]) {
               throw ThrowUnexpectedCharacter(manager, word[i]);
            }

            manager.MoveNext();
         }
      }

      private string ParseString(JsonString manager) {
         // Searches for the same quote character that opened the string, skipping escaped ones.
         var closureIndex = manager.FindClosure();

         if (closureIndex < 0) { throw ThrowEndOfMessage(manager, manager.Current.Value); }

         // Cut drops both quotes and leaves the cursor just past the closing quote.
         var output = manager.Cut(closureIndex, true);
         output = JsonObject.Encoding.Decode(output);

         return output;
      }

      private object ParseNumeric(JsonString manager) {
         int currentIndex = 1;
         bool isNegative = false;
         bool isFraction = false;

         // Whitespace between the minus and the digits is allowed, so "- 5" reads as -5.
         if (manager.Current == '-') {
            isNegative = true;

            manager.MoveNext();
            manager.MoveOverWhitespace();

            if ((manager.Current == null) || ((manager.Current < '0') || (manager.Current > '9'))) {
               throw ThrowInvalidNegative(manager);
            }
         }

         // we scan ahead with int index values because we need to keep
         // the manager hanging at the last character processed in the 
         // event of a span being identified. This 'primes' the manager for the
         // next operation. Once it's indicated that we have found what we 
         // believe is a numeric, we spin off the complete piece of element via
         // the Cut method which automatically moves the manager to the position+1 point.
         //
         // While this is (marginally) more complex that other approaches, it's by
         // far the fastest due to using minimal string instances which could be 
         // altogether quite cumbersome of larger objects.
         while (true) {
            // Peek is relative to the current digit, so offset 1 is the next character; null at
            // the end ends the loop.
            char? peek = manager.Peek(currentIndex);

            if ((peek >= '0') && (peek <= '9')) { currentIndex++; continue; }
            if (peek != '.') { break; }
            // A second dot, as in "1.2.3", throws.
            if (isFraction) { throw ThrowInvalidFraction(manager); }

            currentIndex++;
            isFraction = true;
         }

         // at this point we can harvest the data we found
         string token = manager.Cut(manager.Position + currentIndex, false);

         // but because we can also have a negative numeric, we treat it as such by
         // padding the token with a minus sign
         if (isNegative) { token = '-' + token; }

         // at this point, we know we have a catch
         if (isFraction) {
            decimal resultDecimal;

            // A trailing dot, as in "5.", still parses as decimal 5.
            if (decimal.TryParse(token, NumberStyles.Number, NumericCulture, out resultDecimal)) { return resultDecimal; }
            throw ThrowNumericParse(token);
         }

         // fall back is that it's not a fraction
         if (int.TryParse(token, NumberStyles.Integer, NumericCulture, out int resultInt)) { return resultInt; }
         // Exponent notation is not scanned, so "1e5" stops at "1" and the "e" then fails the
         // parse.
         if (long.TryParse(token, NumberStyles.Integer, NumericCulture, out long resultLong)) { return resultLong; }
         if (decimal.TryParse(token, NumberStyles.Number, NumericCulture, out decimal resultDec)) { return resultDec; }

         throw ThrowNumericParse(token);
      }

      private Exception ThrowInvalidNegative(JsonString manager) {
         return new JsonParserException(string.Format("Invalid negative numeric value found at position {0}", manager.Position)) {
            Position = manager.Position
         };
      }

      private Exception ThrowInvalidFraction(JsonString manager) {
         return new JsonParserException(string.Format("Numeric value with multiple fraction references found at position {0}", manager.Position)) {
            Position = manager.Position
         };
      }

      private JsonParserException ThrowNumericParse(string token) {
         return new JsonParserException(string.Format("Cannot parse numeric value '{0}'", token));
      }

      /// <summary>
      /// Entered with the cursor on '['.
      /// </summary>
      private List<object> ParseArray(JsonString manager) {
         // move into array first key/value pair
         if (!manager.MoveNext() || !manager.MoveOverWhitespace()) { throw ThrowEndOfMessage(manager, ']'); }

         // Returns a new empty list and moves past ']'.
         if (manager.Current == ']') {
            manager.MoveNext();
            return new List<object>(0);
         }

         var facade = new List<object>();

         do {
            object element = ParseObject(manager);

            // A null from ParseObject is kept as a null element.
            facade.Add(element);
         } while (JumpThroughCommas(manager));

         // Missing commas surface here, since the loop stops as soon as no comma follows.
         if (manager.Current != ']') { throw ThrowUnexpectedCharacter(manager, ']'); }
         manager.MoveNext();

         return facade;
      }

      /// <summary>
      /// Entered with the cursor on '{'.
      /// </summary>
      private Dictionary<string, object> ParseDictionary(JsonString manager) {
         // move into object first key/value pair
         if (!manager.MoveNext() || !manager.MoveOverWhitespace()) { throw ThrowEndOfMessage(manager, '}'); }

         if (manager.Current == '}') {
            manager.MoveNext();
            return new Dictionary<string, object>(0);
         }

         var facade = new Dictionary<string, object>();

         do {
            KeyValuePair<string, object> element = ParseKeyValue(manager);

            // Repeated keys do not throw; the last value wins, so {"a":1,"a":2} gives a = 2.
            if (!facade.ContainsKey(element.Key)) {
               facade.Add(element.Key, element.Value);
            } else {
               facade[element.Key] = element.Value;
            }
         } while (JumpThroughCommas(manager));

         if (manager.Current != '}') { throw ThrowUnexpectedCharacter(manager, '}'); }
         manager.MoveNext();

         return facade;
      }

      private KeyValuePair<string, object> ParseKeyValue(JsonString manager) {
         // Unquoted keys throw.
         if ((manager.Current != '"') && (manager.Current != '\'')) {
            throw ThrowUnexpectedCharacter(manager, '"');
         }

         // harvest key
         var key = ParseString(manager);

         if (!manager.MoveOverWhitespace()) { throw ThrowEndOfMessage(manager, ':'); }
         if (manager.Current != ':') { throw ThrowUnexpectedCharacter(manager, ':'); }

         manager.MoveNext();
         manager.MoveOverWhitespace();

         // A key followed straight by a comma, as in {"a":,"b":1}, takes a null value.
         if (manager.Current == ',') {
            return new KeyValuePair<string, object>(key, null);
         }

         object value = ParseObject(manager);

         return new KeyValuePair<string, object>(key, value);
      }

      private bool JumpThroughCommas(JsonString manager) {
         if (!manager.MoveOverWhitespace()) { return false; }

         bool found = manager.Current == ',';

         while (manager.Current == ',') {
            manager.MoveNext();
            manager.MoveOverWhitespace();
         }

         return found;
      }
      #endregion
   }
}

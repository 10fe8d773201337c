/*
 * Holds a JSON message and a cursor that the parser moves forward through it. Current and Peek
 * return null past the end instead of throwing. FindClosure finds the matching unescaped quote,
 * and Cut then takes the text up to it and moves the cursor past it.
 */
namespace Enterprise.Serialization {
   internal class JsonString {
      private string _message;
      private int _position;

      internal JsonString(string message) {
         _message = message;
      }

      internal int Position {
         get { return _position; }
      }

      internal char? Current {
         get {
            if (_position >= _message.Length) {
               return null;
            }

            return _message[Position];
         }
      }

      internal bool MoveOverWhitespace() {
         while (_position < _message.Length) {
            if (!char.IsWhiteSpace(_message[_position])) {
               return true;
            }
            _position++;
         }

         return false;
      }

      /// <summary>
      /// Advances even when already at the end; the result says whether the new position is still
      /// inside the message.
      /// </summary>
      internal bool MoveNext() {
         _position++;

         return _position < _message.Length;
      }

      internal char? Peek(int offset) {
         int index = (Position + offset);

         if ((index >= 0) && (index < _message.Length)) {
            return _message[index];
         }

         return null;
      }

      internal int FindClosure() {
         return FindClosure(Current.Value);
      }

      internal int FindClosure(char expected) {
         for (int index = _position + 1; index < _message.Length; index++) {
            if (_message[index] == expected) {
               // Counts the backslashes just before the quote: an odd count means the quote is
               // escaped, so in a\\" the two backslashes cancel and the quote closes the string.
               int test = index - 1;
               bool escaped = false;

               // handle the case of escapes
               while ((test >= 0) && (_message[test] == '\\')) {
                  escaped = !escaped;
                  test--;
               }

               if (!escaped) {
                  return index;
               }
            }
         }

         return -1;
      }

      /// <summary>
      /// When enclosed is true, the cursor is on the opening quote and index is on the closing one:
      /// for 'ab' at position 0 with index 3, this returns ab and leaves the cursor at 4. Otherwise
      /// the character at index becomes the new Current.
      /// </summary>
      internal string Cut(int index, bool enclosed) {
         int beginCut = _position;
         int count = index - _position;

         if (enclosed) {
            beginCut++;
            count--;
         }

         if (count < 0) { return string.Empty; }

         var cut = _message.Substring(beginCut, count);

         _position = index;

         if (enclosed) { _position++; }

         return cut;
      }
   }
}

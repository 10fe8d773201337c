using System;

namespace Foundation.Serialization.Json
{
	/// <summary>
	/// Reads JSON from a string held in memory. Reading past the end returns null, never throws.
	/// </summary>
	public class JsonString : IJsonInput
	{
		private string _message;
		private int _position;
		private int? _blockStart;

		public JsonString(string message)
		{
			_message = message;
		}

		public int Position { get { return _position; } }

		public char? Current
		{
			get
			{
				if (_position < _message.Length)
					return _message[_position];
				return null;
			}
		}

		public char? MoveOverWhitespace()
		{
			while (_position < _message.Length)
			{
				var current = _message[_position];
				if (!char.IsWhiteSpace(current))
					return current;
				_position++;
			}

			return null;
		}

		public char? MoveNext()
		{
			_position++;
			if (_position < _message.Length)
				return _message[_position];
			return null;
		}

		public char? MoveNextOverWhitespace()
		{
			_position++;
			while (_position < _message.Length)
			{
				var current = _message[_position];
				if (!char.IsWhiteSpace(current))
					return current;
				_position++;
			}

			return null;
		}

		public string GetEnclosedString()
		{
			return GetEnclosedString(Current.Value);
		}

		public string GetEnclosedString(char expected)
		{
			// this method scans until it reaches the
			// expected character, so if strings like 
			// '{"key": "{value}"}' or  '{"key": "\"{value}\""}' 
			// 'expected' characters inside of the string 
			// will not be misinterpreted as a closing 'expected' character
			// in this case, the string would incorrectly be parsed as `{"key": "{value}"}'
			var count = FindClosure(expected);
			if (count < 0)
				return null;

			var start = _position + 1;
			var length = count - start;
			// The position is left on the closing quote, so the caller's next MoveNext steps past
			// it.
			_position = count;
			if (length <= 0)
				return string.Empty;
			return _message.Substring(start, length);
		}

		internal int FindClosure(char expected)
		{
			for (int offset = _position + 1; offset < _message.Length; offset++)
				if (_message[offset] == expected)
				{
					// check if this character is escaped
					var found = offset - 1;
					var escaped = false;
					for (; found >= 0 && _message[found] == '\\'; found--)
						escaped = !escaped;

					// if we didn't find an escape character we're done
					if (!escaped)
						return offset;
				}

			return -1;
		}

		public void StartBlock(bool includeCurrent)
		{
			if (includeCurrent)
				_blockStart = _position;
			else
				_blockStart = _position + 1;
		}

		public string EndBlock(bool includeCurrent)
		{
			var start = _blockStart.Value;
			// An inclusive span from the block start to the current character. For start 3 and
			// position 7 that is 5 characters, or 4 when includeCurrent is false.
			var length = _position - start + 1;
			if (!includeCurrent)
				length--;

			if (length <= 0)
				return string.Empty;
			return _message.Substring(start, length);
		}
	}
}

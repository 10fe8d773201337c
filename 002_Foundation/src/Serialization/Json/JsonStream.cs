/*
 * Forward-only character reader over a TextReader, refilling a 1024-character buffer as it goes.
 * The first character is loaded lazily by MoveOverWhitespace, which must come first; MoveNext and
 * MoveNextOverWhitespace return null until a read has happened. _position is the index inside the
 * current buffer, _total counts characters passed overall and is exposed as Position. StartBlock
 * and EndBlock capture a raw span of text; before each refill, CheckBlock copies the pending part
 * of that span into _block, so a span can cross buffer boundaries.
 */
using System;
using System.Text;
using System.IO;

namespace Foundation.Serialization.Json
{
	public class JsonStream : IJsonInput
	{
		private TextReader _message;
		private char[] _buffer;
		private int _read;
		private int _position;
		private int _total;
		private StringBuilder _block;
		private int? _blockStart = null;

		public JsonStream(Stream message)
			: this(new StreamReader(message))
		{ }

		public JsonStream(TextReader message)
		{
			_message = message;
			_buffer = new char[1024];
		}

		public int Position { get { return _total; } }

		/// <summary>
		/// Reads straight from the buffer at the current index without checking for end of input.
		/// </summary>
		public char? Current { get { return _buffer[_position]; } }

		public char? MoveOverWhitespace()
		{
			// Lazy first fill: only when nothing has been read or moved yet; a later call after
			// end of input returns null.
			if (_total == 0 && _read == 0)
			{
				_read = _message.Read(_buffer, 0, _buffer.Length);
				if (_read <= 0)
					return null;
			}
			else if (_read <= 0)
				return null;

			while (_position < _read)
			{
				var current = _buffer[_position];
				// Stops on the current character if it is not whitespace, so it does not advance
				// past a non-space character.
				if (!char.IsWhiteSpace(current))
					return current;
				_position++;
				_total++;

				if (_position >= _read)
				{
					CheckBlock();

					_read = _message.Read(_buffer, 0, _buffer.Length);
					_position = 0;
					if (_read == 0)
						return null;
				}
			}

			return null;
		}

		public char? MoveNext()
		{
			if (_read <= 0)
				return null;

			_position++;
			if (_position < _read)
			{
				_total++;
				return _buffer[_position];
			}

			// Saves any open block before the buffer is overwritten.
			CheckBlock();

			_read = _message.Read(_buffer, 0, _buffer.Length);
			if (_read == 0)
				return null;

			_position = 0;
			_total++;
			return _buffer[0];
		}

		public char? MoveNextOverWhitespace()
		{
			if (_read <= 0)
				return null;

			// Always advances at least one character before skipping whitespace, unlike
			// MoveOverWhitespace.
			_position++;
			if (_position >= _read)
			{
				CheckBlock();

				_read = _message.Read(_buffer, 0, _buffer.Length);
				_position = 0;
				if (_read == 0)
					return null;
			}

			while (_position < _read)
			{
				var current = _buffer[_position];
				if (!char.IsWhiteSpace(current))
					return current;
				_position++;
				_total++;

				if (_position >= _read)
				{
					CheckBlock();

					_read = _message.Read(_buffer, 0, _buffer.Length);
					_position = 0;
					if (_read == 0)
						return null;
				}
			}

			return null;
		}

		public string GetEnclosedString()
		{
			return GetEnclosedString(Current.Value);
		}

		/// <summary>
		/// Expects the stream to sit on the opening quote and leaves it on the closing one. Escape
		/// sequences are returned as written, not decoded: for input "a\"b", the result is a\"b.
		/// </summary>
		public string GetEnclosedString(char expected)
		{
			// read out quoted string
			_position++;
			if (_position >= _read)
			{
				_read = _message.Read(_buffer, 0, _buffer.Length);
				_position = 0;
				if (_read == 0)
					return null;
			}

			var builder = (StringBuilder)null;
			var escaped = false;
			int start = _position;
			while (_position < _read)
			{
				var current = _buffer[_position];
				// A backslash toggles the escaped state, so in \\" the quote is not escaped and
				// ends the string.
				if (current == expected)
				{
					if (!escaped)
					{
						if (builder == null)
							return new string(_buffer, start, _position - start);

						builder.Append(_buffer, start, _position - start);
						return builder.ToString();
					}

					escaped = false;
				}
				else if (current == '\\')
					escaped = !escaped;
				else if (escaped)
					escaped = false;

				_position++;
				_total++;

				// refil the buffer and save the previous input
				if (_position >= _read)
				{
					// Keeps the part read so far before the refill overwrites the buffer; the next
					// chunk continues from index 0.
					if (builder == null)
						builder = new StringBuilder();
					builder.Append(_buffer, start, _read - start);
					start = 0;

					_read = _message.Read(_buffer, 0, _buffer.Length);
					_position = 0;
					// Returns null at end of input when no closing character was found.
					if (_read == 0)
						return null;
				}
			}

			if (builder == null)
				return null;

			return builder.ToString();
		}

		/// <summary>
		/// Records the span start as a buffer index, either on the current character or just after
		/// it.
		/// </summary>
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
			_blockStart = null;

			// With a start of 5 and the current index 9, includeCurrent gives characters 5 to 9,
			// which is 5 characters.
			var length = _position;
			if (includeCurrent)
				length++;

			if (_block == null)
				return new string(_buffer, start, length - start);

			_block.Append(_buffer, start, length - start);
			var result = _block.ToString();
			_block = null;
			return result;
		}

		private void CheckBlock()
		{
			if (_blockStart == null)
				return;

			if (_block == null)
				_block = new StringBuilder();
			// When the block starts just past the last read character, there is nothing yet to
			// save.
			if (_blockStart < _read)
				_block.Append(_buffer, _blockStart.Value, _read - _blockStart.Value);
			// After a refill, the rest of the block starts at the beginning of the new buffer.
			_blockStart = 0;
		}
	}
}

/*
 * Character reader over JSON text. It gives a nullable current character, moves that can skip
 * whitespace, enclosed string reads, and block capture between StartBlock and EndBlock.
 */
using System;

namespace Foundation.Serialization.Json
{
    public interface IJsonInput
    {
        int Position { get; }
        char? Current { get; }
        
        char? MoveOverWhitespace();
        char? MoveNext();
        char? MoveNextOverWhitespace();

        String GetEnclosedString();

        String GetEnclosedString(char expected);
        void StartBlock(bool includeCurrent);
        String EndBlock(bool includeCurrent);
    }
}

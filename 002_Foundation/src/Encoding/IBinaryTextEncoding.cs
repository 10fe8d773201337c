/*
 * Text encoding over a character set that combines byte-array and integer encoding with character
 * lookup by position.
 */
using System.Text;

namespace Foundation.Encoding {
    public interface IBinaryTextEncoding : IByteArrayEncoding,IIntegerEncoding
    {
        int CharacterSetSize { get; }
        char[] GetCharacterSet();
        char GetCharacter(int position);
    }
}

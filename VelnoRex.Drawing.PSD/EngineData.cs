/*
 * Parses a type layer's text engine data into nested objects. The constructor copies the
 * length-prefixed block into memory, and a recursive-descent parser then moves one shared cursor
 * over it. ReadValue looks at the byte under the cursor to pick a dictionary, array, string, name
 * or bare token, and calls itself for nested values. Dictionaries are stored in Properties, whose
 * indexer also resolves keys written with an array index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace VelnoRex.Drawing.PSD
{
    /// <summary>
    /// Text engine data of a type layer: a 4-byte length, then a PostScript-like text of
    /// dictionaries (&lt;&lt; /Key value &gt;&gt;), arrays ([ ... ]), strings ((...), UTF-16 after
    /// FE FF), numbers and true/false. Dictionaries become Properties, arrays ArrayList.
    /// </summary>
    public class EngineData
    {
        /// <summary>
        /// The whole block, walked by pos. Every parse method reads from pos and leaves it just
        /// past what it consumed.
        /// </summary>
        private readonly byte[] data;
        private int pos;

        public Properties Root { get; private set; }

        public EngineData(BinaryReverseReader reader)
        {
            int length = reader.ReadInt32();
            data = reader.ReadBytes(Descriptor.Check(reader, length));
            // ReadValue expects the cursor on a value's first byte, so leading whitespace is
            // skipped first.
            SkipSpace();
            // When the top-level value is not a dictionary, Root is an empty Properties. An empty
            // block throws instead, since ReadValue has nothing to read.
            Root = ReadValue() as Properties ?? new Properties();
        }

        public object this[string key]
        {
            // Follows the same lookup rules as Properties, including indexed keys.
            get { return Root[key]; }
        }

        private void SkipSpace()
        {
            // Any byte up to 32 counts as space, including NUL and other control bytes.
            while (pos < data.Length && (data[pos] <= 32))
            {
                pos++;
            }
        }

        private bool IsDelimiter(byte b)
        {
            return b <= 32 || b == '/' || b == '[' || b == ']' || b == '<' || b == '>' || b == '(' || b == ')';
        }

        private string ReadToken()
        {
            int start = pos;
            while (pos < data.Length && !IsDelimiter(data[pos]))
            {
                pos++;
            }
            // Bytes above 127 become '?' in ASCII decoding. The token is empty when the cursor
            // already sits on a delimiter.
            return Encoding.ASCII.GetString(data, start, pos - start);
        }

        private object ReadValue()
        {
            if (pos >= data.Length)
            {
                throw new IOException("Engine data ends early");
            }
            byte b = data[pos];
            // A lone '<' is not a dictionary. It falls through to the token path, where the empty
            // token throws.
            if (b == '<' && pos + 1 < data.Length && data[pos + 1] == '<')
            {
                pos += 2;
                Properties props = new Properties();
                while (true)
                {
                    SkipSpace();
                    // The closing '>>' is tested before a key, so an empty dictionary '<< >>' is
                    // accepted.
                    if (pos + 1 < data.Length && data[pos] == '>' && data[pos + 1] == '>')
                    {
                        pos += 2;
                        return props;
                    }
                    if (pos >= data.Length || data[pos] != '/')
                    {
                        throw new IOException("Engine data: key expected at " + pos);
                    }
                    pos++;
                    // The key runs to the next delimiter: '/FontSize 12' gives key FontSize with
                    // int 12. A repeated key replaces the earlier value.
                    string key = ReadToken();
                    SkipSpace();
                    props[key] = ReadValue();
                }
            }
            if (b == '[')
            {
                pos++;
                ArrayList list = new ArrayList();
                while (true)
                {
                    SkipSpace();
                    // If the data ends without ']', the next ReadValue throws rather than looping
                    // forever.
                    if (pos < data.Length && data[pos] == ']')
                    {
                        pos++;
                        return list;
                    }
                    list.Add(ReadValue());
                }
            }
            if (b == '(')
            {
                pos++;
                return ReadText();
            }
            if (b == '/')
            {
                pos++;
                // A name value such as /Bold is returned without its slash, as a plain string that
                // cannot be told apart from a bare token.
                return ReadToken();
            }
            string token = ReadToken();
            if (token.Length == 0)
            {
                throw new IOException("Engine data: unexpected character at " + pos);
            }
            // Bare tokens are tried as boolean, then int, then double, and are otherwise kept as
            // the string. '12' gives int 12, '2147483648' is too big for int and gives a double,
            // '.5' gives 0.5 and '1e3' gives 1000.0.
            if (token == "true" || token == "false")
            {
                return token == "true";
            }
            int i;
            if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            double d;
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            return token;
        }

        /// <summary>
        /// A string up to the closing parenthesis; a backslash takes the next byte as it is.
        /// </summary>
        private string ReadText()
        {
            List<byte> bytes = new List<byte>();
            while (true)
            {
                if (pos >= data.Length)
                {
                    throw new IOException("Engine data: unclosed string");
                }
                byte b = data[pos++];
                if (b == ')')
                {
                    break;
                }
                // The escape takes the next byte literally, so '\)' gives ')' and '\n' gives 'n',
                // not a newline. A backslash as the last byte is kept, and the loop then throws.
                if (b == '\\' && pos < data.Length)
                {
                    b = data[pos++];
                }
                bytes.Add(b);
            }
            byte[] raw = bytes.ToArray();
            // Escapes are removed before decoding, so bytes inside UTF-16 units are restored
            // first. Without the FE FF mark, each byte becomes the character with the same code.
            if (raw.Length >= 2 && raw[0] == 0xFE && raw[1] == 0xFF)
            {
                return Encoding.BigEndianUnicode.GetString(raw, 2, raw.Length - 2);
            }
            return new string(System.Array.ConvertAll(raw, c => (char)c));
        }
    }

    /// <summary>
    /// One engine data dictionary. "Key[i]" gives item i of an array value (item 0 of any other
    /// value is the value itself).
    /// </summary>
    public class Properties
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public object this[string key]
        {
            get
            {
                object value;
                if (items.TryGetValue(key, out value))
                {
                    return value;
                }
                // For 'Runs[2]' the last '[' is at 4, the index is 2 and the base key is 'Runs'.
                // Only the last bracket is parsed, so 'A[0][1]' looks up the base 'A[0]' exactly
                // and fails. The open > 0 test requires at least one character before the bracket.
                int open = key.LastIndexOf('[');
                int index;
                if (open > 0 && key.EndsWith("]")
                    && int.TryParse(key.Substring(open + 1, key.Length - open - 2), out index)
                    && items.TryGetValue(key.Substring(0, open), out value))
                {
                    IList list = value as IList;
                    if (list != null)
                    {
                        // An index outside the list throws from the list itself, not as
                        // KeyNotFoundException.
                        return list[index];
                    }
                    if (index == 0)
                    {
                        return value;
                    }
                }
                throw new KeyNotFoundException(key);
            }
            set { items[key] = value; }
        }

        /// <summary>
        /// Tests exact keys only, so indexed forms that the indexer resolves report false.
        /// </summary>
        public bool Contains(string key)
        {
            return items.ContainsKey(key);
        }
    }
}

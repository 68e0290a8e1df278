namespace Fenlelio.LanguageFile
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Provides a way of mapping characters which cannot be accepted on the LCD display to alternative, displayable, values.
    /// Each instance corresponds to a single Language Mapping file which is a separate XML file which contains the list of
    /// available characters for display on the LCD and this is then projected via the <see cref="GetCharacterFromLcdByte"/> and
    /// reversed with the <see cref="GetLcdByteFromUnicodeCharacter"/>.
    /// 
    /// In addition, the may be a list of unicode characters which are used within language properties file which are not supported
    /// by the LCD and these characters can be remapped to (single) characters which are mapped to alternative characters (via
    /// the use of the CharacterMapping nodes in the xml input file).
    /// </summary>
    public class LanguageMapping
    {
        /// <summary>
        /// Constant defining the Unicode Character 
        /// </summary>
        private const string UNICODE_CHAR_ATTRIBUTE = "unicode";

        /// <summary>
        /// Constant defining the encoded lcd character.
        /// </summary>
        private const string ENCODED_CHAR_ATTRIBUTE = "char";

        /// <summary>
        /// Private variable for the mapping filename (without path).
        /// </summary>
        private string m_MappingName;

        /// <summary>
        /// Private variable storing the friendly name (stored in the XML) for this mapping.
        /// </summary>
        private string m_FriendlyName;

        /// <summary>
        /// Private variable containing the version number.
        /// </summary>
        private string m_Version;

        /// <summary>
        /// Private variable containing the description for the overall set of mappings.
        /// </summary>
        private string m_Description;

        /// <summary>
        /// The Code Page (used to specify the character encoding to be applied).
        /// </summary>
        private string m_CodePage;

        /// <summary>
        /// Gets the name of the mapping file used by this instance.
        /// </summary>
        public string MappingFileName
        {
            get
            {
                return m_MappingName;
            }
        }

        /// <summary>
        /// Gets the friendly name of this mapping .
        /// </summary>
        /// <remarks>A separate property to provide filename as well as the descrition (and version numbers).</remarks>
        public string Name
        {
            get
            {
                return m_FriendlyName;
            }
        }

        /// <summary>
        /// Gets the version of the mapping file.
        /// </summary>
        /// <seealso cref="m_Version"/>
        public string Version
        {
            get
            {
                return m_Version;
            }
        }

        /// <summary>
        /// Gets the code page of associated character encoding.
        /// </summary>
        public string CodePage
        {
            get
            {
                return m_CodePage;
            }
        }

        /// <summary>
        /// Gets the overall description of this mapping file.
        /// </summary>
        /// <seealso cref="m_Description"/>
        public string Description
        {
            get
            {
                return m_Description;
            }
        }

        /// <summary>
        /// Private storage for the character mappings (source lcd value, mapped to an alternative lcd value).
        /// </summary>
        private Dictionary<byte, byte> m_CharacterMappings = new Dictionary<byte, byte>();

        /// <summary>
        /// Private collection of available Unicode characters which can actually be displayed on the LCD.
        /// </summary>
        private Dictionary<char, byte> m_AvailableCharacters = new Dictionary<char, byte>();

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageMapping"/> class.
        /// </summary>
        /// <param name="mappingFileName">Name (including path) of the mapping file to open.</param>
        /// <exception cref="FormatException">File could not be correctly interpreted</exception>
        /// <exception cref="FileNotFoundException">The nominated file could not be found (only partially
        /// used for building input to this library).</exception>
        public LanguageMapping(string mappingFileName)
        {
            // OpenMappingFile throws for a missing or malformed file, so the constructor throws
            // and no half-built instance exists.
            OpenMappingFile(mappingFileName);
            // Only the file name is kept. LngFileForLcd writes it into the LanguageMappingFile
            // header, and the pool later looks it up by that name.
            m_MappingName = Path.GetFileName(mappingFileName);
        }

        /// <summary>
        /// Converts an LCD character encoded data byte to a utf8 character.
        /// </summary>
        /// <param name="lcdByte">The LCD encoded data byte.</param>
        /// <returns>Unicode character (or char.Zero if not valid)</returns>
        public char GetCharacterFromLcdByte(byte lcdByte)
        {
            char returnValue = char.MinValue;

            // This is a reverse lookup by linear scan, with no remapping applied. If several
            // characters share one byte, whichever the dictionary enumerates first wins.
            // char.MinValue doubles as the not-found marker, so a table entry for '\0' cannot be
            // told apart from a miss.
            foreach (KeyValuePair<char, byte> kvp in m_AvailableCharacters)
            {
                if (kvp.Value == lcdByte)
                {
                    returnValue = kvp.Key;
                    break;
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Converts a Unicode character into a LCD-encoded data byte.
        /// </summary>
        /// <param name="unicode">The unicode character.</param>
        /// <returns>LCD-encoded byte (or 0 if not valid)</returns>
        /// <remarks>This method first looks up the encoded byte based on the unicode character, then if a character
        /// mapping is available, applies the remapping before returning the final LCD-encoding to use.</remarks>
        /// <seealso cref="GetRemappedByteFromFileEncoding"/>
        public byte GetLcdByteFromUnicodeCharacter(char unicode)
        {
            byte returnValue = 0;

            // Characters absent from the table give 0. A table byte is then passed through the
            // CharacterMapping remap: with table byte 0x80 and a mapping 0x80 -> 0x41, the result
            // is 0x41.
            if (m_AvailableCharacters.ContainsKey(unicode))
            {
                returnValue = m_AvailableCharacters[unicode];
                returnValue = GetRemappedByteFromFileEncoding(returnValue);
            }

            return returnValue;
        }

        /// <summary>
        /// Converts an array of LCD-encoded data bytes into a string of unicode characters.
        /// </summary>
        /// <param name="lcdBytes">The array of lcd-encoded data bytes.</param>
        /// <param name="charIfNotPresent">The character to insert into the output string if the data didn't have an
        /// appropriate matching unicode character.</param>
        /// <returns>The unicode string with (possibly) the <paramref name="charIfNotPresent"/> inserted if there is
        /// no known (Unicode) cross-reference.</returns>
        public string GetStringFromLcdBytes(byte[] lcdBytes, char charIfNotPresent)
        {
            StringBuilder output = new StringBuilder();

            foreach (byte b in lcdBytes)
            {
                char c = GetCharacterFromLcdByte(b);
                
                // '\0' means the byte has no table entry. Each such byte becomes exactly one
                // charIfNotPresent, so the output has one char per input byte.
                if(c == '\0')
                {
                    c = charIfNotPresent;
                }

                output.Append(c);
            }

            return output.ToString(); 
        }

        /// <summary>
        /// Creates an lcd-encoded string from an unicode string.
        /// </summary>
        /// <param name="unicodeString">The unicode string.</param>
        /// <param name="lcdCharacterIfNotPresent">The lcd character to output if there is not a matching unicode to lcd character mapping.</param>
        /// <returns>byte array.</returns>
        public byte[] GetLcdStringFromUnicodeString(string unicodeString, byte lcdCharacterIfNotPresent)
        {
            List<byte> output = new List<byte>();

            foreach (char c in unicodeString)
            {
                byte lcdByte = GetLcdByteFromUnicodeCharacter(c);

                // 0 is the not-found marker, so a character whose final byte is 0x00 is also
                // replaced by the fallback. The output always holds one byte per UTF-16 char.
                if (lcdByte == 0)
                {
                    lcdByte = lcdCharacterIfNotPresent;
                }

                output.Add(lcdByte);
            }

            return output.ToArray();
        }

        /// <summary>
        /// Converts a unicode character into the character code as per the character encoding specified in the mapping file using
        /// the character encoding mappings.
        /// </summary>
        /// <param name="c">The character to convert.</param>
        /// <returns>Character.</returns>
        public char ConvertUnicodeToMappedRelayCharacter(char c)
        {
            byte unconvertedByteCode, mappedByteCode;
            char outputCharacter = char.MinValue;

            // Characters missing from the table return '\0'. Available characters without a
            // remapping come back unchanged.
            if (m_AvailableCharacters.TryGetValue(c, out unconvertedByteCode))
            {
                outputCharacter = c;

                if (m_CharacterMappings.TryGetValue(unconvertedByteCode, out mappedByteCode))
                {
                    // The remapped byte is decoded through the codePage named in the mapping file,
                    // so that attribute must name an encoding Encoding.GetEncoding accepts
                    // whenever CharacterMapping nodes exist. A decode that does not yield exactly
                    // one char keeps the original character.
                    char[] convertedCharacters = Encoding.GetEncoding(this.m_CodePage).GetChars(new byte[] { mappedByteCode });

                    if (convertedCharacters.Length == 1)
                    {
                        outputCharacter = convertedCharacters[0];
                    }
                }
            }

            return outputCharacter;
        }

        /// <summary>
        /// Converts an unicode string into the character code as per the character encoding specified in the mapping file using
        /// the character encoding mappings for the character set.
        /// </summary>
        /// <param name="s">The input string (unicode).</param>
        /// <returns>String</returns>
        public string ConvertUnicodeToMappedRelayString(string s)
        {
            string outputString = string.Empty;

            foreach (char c in s)
            {
                char mappedCharacter = ConvertUnicodeToMappedRelayCharacter(c);

                // Unsupported characters are dropped rather than substituted, so the result can be
                // shorter. For example, "aXb" with X missing from the table gives "ab".
                if (mappedCharacter != 0)
                {
                    outputString += mappedCharacter.ToString();
                }
            }

            return outputString;
        }

        /// <summary>
        /// Gets the language mapping to use for converting the language file into the relay encoding.
        /// </summary>
        /// <param name="MappingPool">Mapping pool - this will be the project folder, or the diagram data block.</param>
        /// <param name="projectMappingFile">The project mapping file (used if the mappings are from the PC rather than a diagram data block).</param>
        /// <param name="mappingFileToFind">The mapping file which need to be found (could be the same as the project mapping file).</param>
        /// <returns>LanguageMapping instance, or null if the file could not be loaded.</returns>
        public static LanguageMapping GetLanguageMapping(IMappingPool MappingPool, string projectMappingFile, string mappingFileToFind)
        {
            LanguageMapping mapping = null;

            // The project mapping file is used only when its file name matches the requested name
            // (ignoring case) and it exists on disk. Otherwise the pool is asked by file name
            // alone, and it may return null.
            if (String.Compare(Path.GetFileName(projectMappingFile), mappingFileToFind, true) == 0 &&
                File.Exists(projectMappingFile))
            {
                mapping = new LanguageMapping(projectMappingFile);
            }
            else
            {
                mapping = MappingPool.LoadMappingFile(Path.GetFileName(mappingFileToFind));
            }

            return mapping;
        }

        /// <summary>
        /// Opens the mapping file.
        /// </summary>
        /// <param name="mappingFileName">Name of the mapping file.</param>
        /// <exception cref="FileNotFoundException">The nominated file couldn't be found.</exception>
        private void OpenMappingFile(string mappingFileName)
        {
            XmlDocument lcdMappingFile = new XmlDocument();
            // Load throws for a missing file or malformed XML, and nothing in this class catches
            // it.
            lcdMappingFile.Load(mappingFileName);

            // Every root attribute is optional and defaults to string.Empty.
            m_FriendlyName = string.Empty;
            m_Version = string.Empty;
            m_CodePage = string.Empty;
            m_Description = string.Empty;

            if(lcdMappingFile.DocumentElement.Attributes["name"] != null)
            { 
                m_FriendlyName = lcdMappingFile.DocumentElement.Attributes["name"].InnerText;
            }

            if(lcdMappingFile.DocumentElement.Attributes["version"] != null)
            {
                m_Version = lcdMappingFile.DocumentElement.Attributes["version"].InnerText;
            }

            if (lcdMappingFile.DocumentElement.Attributes["codePage"] != null)
            {
                m_CodePage = lcdMappingFile.DocumentElement.Attributes["codePage"].InnerText;
            }

            if (lcdMappingFile.DocumentElement.Attributes["desc"] != null)
            {
                m_Description = lcdMappingFile.DocumentElement.Attributes["desc"].InnerText;
            }

            // The "//" paths select matching elements at any depth, not only children of the root.
            XmlNodeList mappingNodes = lcdMappingFile.SelectNodes("//CharacterMapping");
            XmlNodeList lcdCharacterNodes = lcdMappingFile.SelectNodes("//AvailableCharacter");
            
            m_CharacterMappings = ReadCharacterMappings(mappingNodes);
            m_AvailableCharacters = ReadAvailableLcdCharacters(lcdCharacterNodes);
        }

        /// <summary>
        /// Reads the character mappings from the xml node collection.
        /// </summary>
        /// <param name="mappingNodes">The mapping nodes.</param>
        /// <returns><see cref="Dictionary{TKey,TValue}"/> of the mappings, where the Key is the source byte value in the language file and the value is the lcd displayable byte value.</returns>
        private Dictionary<byte, byte> ReadCharacterMappings(XmlNodeList mappingNodes)
        {
            Dictionary<byte, byte> mappings = new Dictionary<byte, byte>();

            foreach (XmlNode node in mappingNodes)
            {
                AddCharacterMapping(mappings, node);
            }

            return mappings;
        }

        /// <summary>
        /// Adds the character mapping node if it exists to the mappings.
        /// </summary>
        /// <param name="mappings">The mappings.</param>
        /// <param name="characterMappingNode">The character mapping node containing the character to convert to another (displayable) character.</param>
        /// <remarks>This reads the data within the node and converts the hexadecimal string characters into byte values.</remarks>
        private void AddCharacterMapping(Dictionary<byte, byte> mappings, XmlNode characterMappingNode)
        {
            byte toBeReplaced;
            byte replacement;

            // Nodes with a missing attribute, or with a value that is not one-byte hex, are
            // skipped silently.
            if (characterMappingNode.Attributes["originalChar"] != null && characterMappingNode.Attributes["charToUseOnLcd"] != null &&
                ConvertHexStringToByte(characterMappingNode.Attributes["originalChar"].Value, out toBeReplaced) &&
                ConvertHexStringToByte(characterMappingNode.Attributes["charToUseOnLcd"].Value, out replacement))
            {
                // When originalChar values repeat, the first node wins and later ones are ignored.
                if (!mappings.ContainsKey(toBeReplaced))
                {
                    mappings.Add(toBeReplaced, replacement);
                }
            }
        }

        /// <summary>
        /// Converts the hexadecimal string into a byte value.
        /// </summary>
        /// <param name="hexString">The hexadecimal string to convert.</param>
        /// <param name="value">The value (set to 0 if conversion fails).</param>
        /// <returns>True if the conversion was successful, False if there was an error.</returns>
        private bool ConvertHexStringToByte(string hexString, out byte value)
        {
            bool converted = false;
            value = 0;

            if (!string.IsNullOrEmpty(hexString))
            {
                // NumberStyles.HexNumber rejects a "0x" prefix, so it is stripped after
                // lowercasing, which also covers "0X". For example, "0x41" becomes "41" and parses
                // to 65. Values above "ff" overflow a byte and return false. Leading and trailing
                // whitespace is accepted.
                hexString = hexString.ToLower().Replace("0x","");
                converted = byte.TryParse(hexString, System.Globalization.NumberStyles.HexNumber, null, out value);
            }

            return converted;
        }

        /// <summary>
        /// Reads the available LCD characters from the xml node collection.
        /// </summary>
        /// <param name="lcdCharacterNodes">The LCD character nodes.</param>
        /// <returns><see cref="Dictionary{TKey,TValue}"/> of the LCD mappings, where the Key is the source unicode character and the value is the lcd byte value.</returns>
        private Dictionary<char, byte> ReadAvailableLcdCharacters(XmlNodeList lcdCharacterNodes)
        {
            Dictionary<char, byte> mappings = new Dictionary<char, byte>();

            foreach(XmlNode node in lcdCharacterNodes)
            {
                AddLcdMapping(mappings, node);
            }

            return mappings;
        }

        /// <summary>
        /// Adds the LCD character mapping node into the collection.
        /// </summary>
        /// <param name="mappings">The mappings.</param>
        /// <param name="lcdMapping">The lcd mapping node containing the unicode character to lcd representation.</param>
        private void AddLcdMapping(Dictionary<char, byte> mappings, XmlNode lcdMapping)
        {
            byte encodedUnicodeValue;

            // The char attribute is read as hex. The unicode attribute is taken literally as text,
            // not as a code point.
            if (lcdMapping.Attributes[ENCODED_CHAR_ATTRIBUTE] != null && lcdMapping.Attributes[UNICODE_CHAR_ATTRIBUTE] != null &&
                !string.IsNullOrEmpty(lcdMapping.Attributes[UNICODE_CHAR_ATTRIBUTE].Value) &&
                ConvertHexStringToByte(lcdMapping.Attributes[ENCODED_CHAR_ATTRIBUTE].Value, out encodedUnicodeValue))
            {
                char decodedUnicodeValue = ConvertStringToChar(lcdMapping.Attributes[UNICODE_CHAR_ATTRIBUTE].Value);
                // Add throws on a repeated unicode character, so a mapping file listing the same
                // character twice fails to load. Unlike CharacterMapping duplicates, these are not
                // skipped.
                mappings.Add(decodedUnicodeValue, encodedUnicodeValue);
            }
        }

        /// <summary>
        /// Converts a string to a unicode character.
        /// </summary>
        /// <param name="s">The string.</param>
        /// <returns>The first character of the string, or char.Zero if the string is null or empty.</returns>
        private char ConvertStringToChar(string s)
        {
            char outputChar = char.MinValue;

            if (!string.IsNullOrEmpty(s))
            {
                // Only the first UTF-16 code unit is kept, so a character outside the Basic
                // Multilingual Plane reduces to its high surrogate.
                outputChar = s[0];
            }

            return outputChar;
        }

        /// <summary>
        /// Gets the remapped byte from the file specified encoding byte to the lcd displayable encoded byte.
        /// </summary>
        /// <param name="encodedByte">The encoded byte (from the processing language strings logic or otherwise).</param>
        /// <returns>remapped byte if the character exists in the Character Mapping, or the original value.</returns>
        private byte GetRemappedByteFromFileEncoding(byte encodedByte)
        {
            // Bytes without a CharacterMapping entry pass through unchanged. The remap is applied
            // once, not chained: with 0x80 -> 0x81 and 0x81 -> 0x41, 0x80 gives 0x81.
            if (m_CharacterMappings.ContainsKey(encodedByte))
            {
                encodedByte = m_CharacterMappings[encodedByte];
            }

            return encodedByte;
        }

        /// <summary>
        /// Gets the remapped byte from the lcd character displayable encoded byte lcd unconverted encoded byte.
        /// </summary>
        /// <param name="lcdByte">The lcd displayable encoded byte (as read from the file).</param>
        /// <returns>original value for the byte, or the remapped byte character if this exists.</returns>
        private byte GetRemappedByteFromLcdEncoding(byte lcdByte)
        {
            foreach (KeyValuePair<byte, byte> characterMapping in m_CharacterMappings)
            {
                if (characterMapping.Value == lcdByte)
                {
                    lcdByte = characterMapping.Key;
                }
            }

            return lcdByte;
        }
    }
}

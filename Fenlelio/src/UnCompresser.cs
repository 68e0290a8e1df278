/*
 * Decompresses a byte array that may carry a text header followed by 12-bit LZW codes, and passes
 * input without a recognised header through unchanged. Uncompress drives LZWUnCompress, which
 * yields one output byte per call. That method first lets LookForHeader match the header and pick
 * a version, then ReadCode unpacks codes and ExtractNextCharacter expands each code through the
 * dictionary built by InitialiseTable and UpdateTable. All working state lives in static fields
 * shared by these methods, and StartLZWUnCompression must reset them before each pass. The input
 * is decoded twice, once to count the output bytes and once to fill an array of that size.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Fenlelio
{
    /// <summary>
    /// Apart from Uncompress, all fields and methods are private and static, so concurrent calls
    /// share one decoding state.
    /// </summary>
    public class UnCompresser
    {
        #region vars

        /// <summary>
        /// Version markers that may follow the header: '\0' selects Version1, and '2' selects
        /// Version2, which also consumes one further byte after the marker.
        /// </summary>
        private static readonly List<VI> _VersionInformation = new List<VI>
        {
            new VI('\0', eVersionNumber.Version1, false),
            new VI('2', eVersionNumber.Version2, true)
        };

        /// <summary>
        /// Input bytes are matched against this sequence one at a time, and on any mismatch the
        /// buffered bytes become part of the output.
        /// </summary>
        private static readonly byte[] LZWHeader = Encoding.ASCII.GetBytes(";FenlelioCompressedFile-");
        private static tHeader Header = new tHeader();
        private static tOutput Out = new tOutput();
        /// <summary>
        /// The two spare entries beyond TABLE_SIZE let Version1 write index TABLE_SIZE, since its
        /// limit test uses &lt;= where Version2 uses &lt;.
        /// </summary>
        private static tTableEntry[] Table = new tTableEntry[TABLE_SIZE + 2];
        private static byte[] _Src = null;

        private static int _SrcPos = 0;

        #endregion vars

        #region props

        /// <summary>
        /// Reads _Src directly, so Uncompress must set _Src first.
        /// </summary>
        private static bool IsCharAvailable => _SrcPos < _Src.Length;

        #endregion props

        #region methods

        /// <summary>
        /// At end of input this returns 0 and sets the flag; every successful read clears the flag,
        /// so it reflects only the latest call.
        /// </summary>
        private static byte GetChar(ref bool EndOfFileFlag)
        {
            byte Char = 0;
            if (IsCharAvailable)
            {
                EndOfFileFlag = false;
                Char = _Src[_SrcPos];
                _SrcPos++;
            }
            else
            {
                EndOfFileFlag = true;
            }

            return Char;
        }

        /// <summary>
        /// Entry 0 decodes to a space and entries 1 to 256 to bytes 0 to 255, so code 66 yields
        /// byte 65. Each root is its own First, and a Next of 0 ends a chain. New entries start at
        /// 257, and the next code is treated as a lone root.
        /// </summary>
        private static void InitialiseTable()
        {
            /* Space 32 Always Code 0 */
            Table[0].Symbol = 32;
            Table[0].Next = 0;
            Table[0].First = 0;

            for (ushort i = 1; i < START_TABLE_INDEX; i++)
            {
                Table[i].Symbol = (byte)(i - 1);
                Table[i].Next = 0;
                Table[i].First = i;
            }

            _NextEntry = START_TABLE_INDEX;
            _State = tStates.VeryFirstChar;
            _LastCode = 0;
        }

        /// <summary>
        /// Adds the string of LastCode extended by the first byte of Code's string, storing only
        /// the new last symbol and a Next link to the prefix. First is set before Symbol, so when
        /// Code equals NextEntry, an entry not yet defined, Symbol reads the prefix's first byte.
        /// Once the limit is reached nothing is added and NextEntry comes back unchanged.
        /// </summary>
        private static ushort UpdateTable(ushort LastCode, ushort Code, ushort NextEntry)
        {
            if (_LZWFile == eVersionNumber.Version1 ? NextEntry <= TABLE_SIZE :
                                                      NextEntry < TABLE_SIZE)
            {
                Table[NextEntry].Next = LastCode;
                Table[NextEntry].First = Table[LastCode].First;
                Table[NextEntry].Symbol = Table[Table[Code].First].Symbol;
                _LastCode = Code;
                NextEntry++;
            }

            return NextEntry;
        }

        /// <summary>
        /// Two 12-bit codes share three bytes. For 0x12 0x34 0x56, the first call reads 0x12 and
        /// 0x34 and returns 0x123, keeping 0x34; the next call reads 0x56 and returns 0x456 using
        /// the kept low nibble.
        /// </summary>
        private static ushort ReadCode()
        {
            ushort Code;
            ushort Char;

            Char = GetChar(ref _EndOfFileFlag);

            if (_ReadByteFirst)
            {
                _LastChar = GetChar(ref _EndOfFileFlag);
                Code = (ushort)(((Char << 8 | _LastChar) >> 4));
                _ReadByteFirst = false;
            }
            else
            {
                Code = (ushort)((_LastChar << 8 | Char) & 0xfff);
                _ReadByteFirst = true;
            }


            return Code;
        }

        /// <summary>
        /// Header bytes read so far are kept in HeaderBuffer; HeaderIndex counts how many are still
        /// to be replayed and HeaderCount points at the next one. For input ";Fx" all three bytes
        /// are buffered and the mismatch on 'x' ends the scan. This call then returns ';', and the
        /// next two return 'F' and 'x' from the buffer before matching restarts.
        /// </summary>
        private static byte LookForHeader()
        {
            byte WorkingChar = 0;
            bool NotDone;
            int i, IS;
            if (Header.HeaderIndex > 0)
            {
                Header.HeaderIndex--;
                WorkingChar = Header.HeaderBuffer[Header.HeaderCount++];
            }
            else
            {
                Header.HeaderCount = 0;
                NotDone = true;
                while ((NotDone) && (_LZWFile == eVersionNumber.NotACompressedFile) && (!_EndOfFileFlag))
                {
                    WorkingChar = GetChar(ref _EndOfFileFlag);
                    Header.HeaderBuffer[Header.HeaderIndex] = WorkingChar;

                    if (WorkingChar == LZWHeader[Header.HeaderIndex])
                    {
                        // Once the whole header has matched, the following byte is looked up among
                        // the version markers, and a match sets _LZWFile, which stops the outer
                        // loop.
                        if (Header.HeaderIndex == (LZWHeader.Length - 1))
                        {
                            WorkingChar = GetChar(ref _EndOfFileFlag);

                            i = 0;
                            IS = _VersionInformation.Count;
                            _LZWFile = eVersionNumber.NotACompressedFile;
                            NotDone = false;

                            while ((!NotDone) && (i < IS))
                            {
                                if (WorkingChar == _VersionInformation[i].VersionId)
                                {
                                    NotDone = true;
                                    _LZWFile = _VersionInformation[i].Version;

                                    if (_VersionInformation[i].ReadSlashZero)
                                    {
                                        WorkingChar = GetChar(ref _EndOfFileFlag);
                                    }
                                }
                                i++;
                            }
                        }
                    }
                    else
                    {
                        NotDone = false;
                    }

                    Header.HeaderIndex++;
                }

                // Reached on a mismatch or an unknown marker; the first buffered byte is returned
                // and the rest are replayed on later calls.
                if (!NotDone)
                {
                    Header.HeaderIndex--;
                    WorkingChar = Header.HeaderBuffer[Header.HeaderCount++];
                }
            }

            return WorkingChar;
        }
        /// <summary>
        /// The current string is held right-aligned in OutputBuffer, ending at TABLE_SIZE - 1, and
        /// BufferIndex marks the last byte handed out. While BufferIndex is below that end, the
        /// next byte comes from the buffer without reading a code. A new code's string is written
        /// backwards by following Next links from its last symbol, then returned from its front.
        /// NewCodeRequired becomes true once the final byte has been returned.
        /// </summary>
        private static byte ExtractNextCharacter(ushort Code, ref bool NewCodeRequired)
        {
            byte Char;
            ushort Next;

            ushort BufferIndex = Out.BufferIndex;
            if (BufferIndex < TABLE_SIZE - 1)
            {
                Char = Out.OutputBuffer[++BufferIndex];
            }
            else
            {
                if (_State == tStates.VeryFirstChar)
                {
                    /* First symbol now use it unchanged */
                    _LastCode = Code;
                    Char = Table[Code].Symbol;
                    _State = tStates.LookForCodes;
                    BufferIndex = TABLE_SIZE - 1;
                }
                else
                {
                    _NextEntry = UpdateTable(_LastCode, Code, _NextEntry);
                    BufferIndex = TABLE_SIZE - 1;
                    Out.OutputBuffer[BufferIndex--] = Table[Code].Symbol;
                    Next = Table[Code].Next;

                    while (Next > 0)
                    {
                        Out.OutputBuffer[BufferIndex--] = Table[Next].Symbol;
                        Next = Table[Next].Next;
                    }
                    Char = Out.OutputBuffer[++BufferIndex];
                }
            }

            NewCodeRequired = BufferIndex == TABLE_SIZE - 1;
            Out.BufferIndex = BufferIndex;

            // The dictionary is cleared when full; the string already copied into OutputBuffer is
            // unaffected, so its remaining bytes are still returned.
            if (_LZWFile == eVersionNumber.Version1 ? _NextEntry > TABLE_SIZE :
                                                      _NextEntry >= TABLE_SIZE)
            {
                InitialiseTable();
            }

            return Char;
        }

        /// <summary>
        /// Rewinds the input to position 0 and clears the header and code-reading state, so both
        /// passes in Uncompress decode the same bytes.
        /// </summary>
        private static void StartLZWUnCompression()
        {
            InitialiseTable();
            _NewCodeRequired = true;
            _ReadByteFirst = true;
            _LastChar = 0;
            _EndOfFileFlag = false;
            Out.BufferIndex = TABLE_SIZE - 1;
            _LZWFile = eVersionNumber.NotACompressedFile;
            Header.HeaderIndex = 0;
            Header.HeaderCount = 0;
            _SrcPos = 0;
        }

        /// <summary>
        /// Finished is set only when input is exhausted and the returned byte is 0, so a zero byte
        /// read while input remains is returned as data.
        /// </summary>
        private static byte LZWUnCompress(ref bool Finished)
        {
            ushort InputCode = 0;
            byte ReturnChar = 0;

            if (_LZWFile == eVersionNumber.NotACompressedFile)
            {
                ReturnChar = LookForHeader();
            }

            if (_LZWFile != eVersionNumber.NotACompressedFile)
            {
                if (_NewCodeRequired)
                {
                    InputCode = ReadCode();
                }

                if (!_EndOfFileFlag)
                {
                    ReturnChar = ExtractNextCharacter(InputCode, ref _NewCodeRequired);
                }
            }

            if ((ReturnChar == 0) && _EndOfFileFlag)
            {
                Finished = _EndOfFileFlag;
            }
            else
            {
                Finished = false;
            }

            return ReturnChar;
        }

        public static byte[] Uncompress(byte[] Src, int Length)
        {
            byte[] Answer = null;

            try
            {
                bool Finished = false;
                int i;
                // tTableEntry is a class, so every slot must be allocated before InitialiseTable
                // writes to it.
                for (i = 0; i < Table.Length; i++)
                {
                    Table[i] = new tTableEntry();
                }

                // Only the first Length bytes are decoded; a Length beyond Src makes Array.Copy
                // throw, and the method then returns null.
                _Src = new byte[Length];
                Array.Copy(Src, _Src, _Src.Length);

                i = 0;
                StartLZWUnCompression();
                do
                {
                    LZWUnCompress(ref Finished);
                    if (!Finished)
                    {
                        i++;
                    }
                }
                while (!Finished);

                // The first pass counted the bytes returned before Finished, and that count sizes
                // the result.
                Answer = new byte[i];

                i = 0;
                StartLZWUnCompression();

                do
                {
                    byte Byte = LZWUnCompress(ref Finished);
                    // The last call, which reports Finished, arrives with i equal to the count, so
                    // this check skips its byte.
                    if (i < Answer.Length)
                    {
                        Answer[i] = Byte;
                    }
                    if (!Finished)
                    {
                        i++;
                    }
                }
                while (!Finished);
            }
            catch (Exception)
            {
                // Any exception in either pass gives null rather than a partial result.
                Answer = null;
            }

            return Answer;
        }
        #endregion methods

        #region access_vars

        private static UnCompresser.tStates _State;
        /// <summary>
        /// _LastCode is the previous code, used as the prefix for the next dictionary entry;
        /// _NextEntry is the next free index.
        /// </summary>
        private static ushort _LastCode, _NextEntry;

        private static bool _NewCodeRequired;

        /// <summary>
        /// Holds the second byte of a three-byte group between ReadCode calls.
        /// </summary>
        private static ushort _LastChar;
        private static bool _EndOfFileFlag, _ReadByteFirst;

        private static eVersionNumber _LZWFile;

        private enum eVersionNumber
        {
            NotACompressedFile = 0,
            Version1,
            Version2
        }

        private class VI
        {
            public char VersionId;
            public eVersionNumber Version;
            public bool ReadSlashZero;

            public VI(char VerId, eVersionNumber Ver, bool rsz)
            {
                VersionId = VerId;
                Version = Ver;
                ReadSlashZero = rsz;
            }
        }

        private const int END_OF_LIST = 0;

        private const int START_TABLE_INDEX = 257;

        private const int TABLE_SIZE = 4096;

        private enum tStates
        {
            VeryFirstChar = 0,
            LookForCodes
        }

        #endregion access_vars
        #region inner_class_types

        private class tHeader
        {
            public byte HeaderIndex;
            public byte HeaderCount;
            public byte[] HeaderBuffer = new byte[LZWHeader.Length + 5];
        }
        private class tOutput
        {
            public ushort BufferIndex;
            public byte[] OutputBuffer = new byte[TABLE_SIZE + 2];
        }
        /// <summary>
        /// Next links an entry to its prefix code, First is the root code of its string, and Symbol
        /// is the entry's last byte.
        /// </summary>
        private class tTableEntry
        {
            public ushort Next, First;
            public byte Symbol;
        }

        #endregion inner_class_types
    }
}

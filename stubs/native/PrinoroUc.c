/* Stand-in for the native PrinoroUc.dll that Class103.SendCommand calls on every relay reply:
 * PrinoroUcRunUnCompressor decompresses the reply in place and returns its new length.
 * The format is the project's own LZW file, ported from Fenlelio.UnCompresser
 * (Fenlelio/src/UnCompresser.cs): ";FenlelioCompressedFile-", a version character
 * ('\0' version 1, '2' version 2 followed by one more byte), then 12-bit codes.
 * Data without the header comes back unchanged. */
#include <stdlib.h>
#include <string.h>

#define TABLE_SIZE 4096
#define START_TABLE_INDEX 257

static const char Header[] = ";FenlelioCompressedFile-";
#define HEADER_LEN ((int)sizeof(Header) - 1)

static struct { unsigned short Next, First; unsigned char Symbol; } Table[TABLE_SIZE + 2];
static unsigned char Out[TABLE_SIZE + 2], HeaderBuffer[HEADER_LEN + 5];
static const unsigned char *Src;
static int SrcLength, SrcPos, Version, FirstChar, EndOfFile, NewCodeRequired, ReadByteFirst;
static unsigned short LastCode, NextEntry, LastChar, BufferIndex;
static unsigned char HeaderIndex, HeaderCount;

static unsigned char GetChar(void)
{
    EndOfFile = SrcPos >= SrcLength;
    return EndOfFile ? 0 : Src[SrcPos++];
}

static void InitialiseTable(void)
{
    unsigned short i;
    Table[0].Symbol = 32; Table[0].Next = 0; Table[0].First = 0;
    for (i = 1; i < START_TABLE_INDEX; i++)
    {
        Table[i].Symbol = (unsigned char)(i - 1); Table[i].Next = 0; Table[i].First = i;
    }
    NextEntry = START_TABLE_INDEX;
    FirstChar = 1;
    LastCode = 0;
}

static int TableFull(unsigned short Entry)
{
    return Version == 1 ? Entry > TABLE_SIZE : Entry >= TABLE_SIZE;
}

static unsigned short ReadCode(void)
{
    unsigned short Char = GetChar(), Code;
    if (ReadByteFirst)
    {
        LastChar = GetChar();
        Code = (unsigned short)(((Char << 8) | LastChar) >> 4);
    }
    else
    {
        Code = (unsigned short)(((LastChar << 8) | Char) & 0xfff);
    }
    ReadByteFirst = !ReadByteFirst;
    return Code;
}

static unsigned char LookForHeader(void)
{
    unsigned char Char = 0;
    int NotDone = 1;
    if (HeaderIndex > 0)
    {
        HeaderIndex--;
        return HeaderBuffer[HeaderCount++];
    }
    HeaderCount = 0;
    while (NotDone && !Version && !EndOfFile)
    {
        Char = HeaderBuffer[HeaderIndex] = GetChar();
        if (Char != (unsigned char)Header[HeaderIndex])
        {
            NotDone = 0;
        }
        else if (HeaderIndex == HEADER_LEN - 1)
        {
            Char = GetChar();
            NotDone = Char == 0 || Char == '2';
            if (NotDone)
            {
                Version = Char == 0 ? 1 : 2;
                if (Version == 2)
                {
                    Char = GetChar();
                }
            }
        }
        HeaderIndex++;
    }
    if (!NotDone)
    {
        HeaderIndex--;
        Char = HeaderBuffer[HeaderCount++];
    }
    return Char;
}

static unsigned char ExtractNextCharacter(unsigned short Code)
{
    unsigned char Char;
    unsigned short Index = BufferIndex, Next;
    if (Index < TABLE_SIZE - 1)
    {
        Char = Out[++Index];
    }
    else if (FirstChar)
    {
        LastCode = Code;
        Char = Table[Code].Symbol;
        FirstChar = 0;
    }
    else
    {
        if (!TableFull(NextEntry))
        {
            Table[NextEntry].Next = LastCode;
            Table[NextEntry].First = Table[LastCode].First;
            Table[NextEntry].Symbol = Table[Table[Code].First].Symbol;
            LastCode = Code;
            NextEntry++;
        }
        Index = TABLE_SIZE - 1;
        Out[Index--] = Table[Code].Symbol;
        for (Next = Table[Code].Next; Next > 0 && Index < TABLE_SIZE; Next = Table[Next].Next)
        {
            Out[Index--] = Table[Next].Symbol;
        }
        Char = Out[++Index];
    }
    NewCodeRequired = Index == TABLE_SIZE - 1;
    BufferIndex = Index;
    if (TableFull(NextEntry))
    {
        InitialiseTable();
    }
    return Char;
}

/* One character of output; *Finished once the source is used up. */
static unsigned char UnCompress(int *Finished)
{
    unsigned short Code = 0;
    unsigned char Char = 0;
    if (!Version)
    {
        Char = LookForHeader();
    }
    if (Version)
    {
        if (NewCodeRequired)
        {
            Code = ReadCode();
        }
        if (!EndOfFile)
        {
            Char = ExtractNextCharacter(Code);
        }
    }
    *Finished = Char == 0 && EndOfFile;
    return Char;
}

int PrinoroUcRunUnCompressor(unsigned char *data, int length, int max)
{
    unsigned char *copy = malloc(length > 0 ? length : 1), Char;
    int count = 0, finished;

    memcpy(copy, data, length > 0 ? length : 0);
    Src = copy; SrcLength = length; SrcPos = 0;
    memset(Table, 0, sizeof(Table));
    InitialiseTable();
    NewCodeRequired = ReadByteFirst = 1;
    LastChar = 0; EndOfFile = 0; Version = 0;
    BufferIndex = TABLE_SIZE - 1;
    HeaderIndex = HeaderCount = 0;

    for (Char = UnCompress(&finished); !finished; Char = UnCompress(&finished))
    {
        if (count < max)
        {
            data[count] = Char;
        }
        count++;
    }
    free(copy);
    return count < max ? count : max;
}

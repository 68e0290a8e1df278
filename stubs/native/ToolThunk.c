/* Stand-in for the native ToolThunk.dll whose CreateBin builds a device's IEC 61850 (EN100)
 * binary for CompileEN100Binary (002). Written from its caller only: it reads the CHR XML,
 * takes the named IED's element from the IXD and from the SCD/CID, and writes the binary:
 * "EN100BIN", then the IED name, the CHR text, the IXD's IED element and the SCD's IED element,
 * each as a 4-byte little-endian length and its bytes.
 * Results as the caller's switch reads them: 0 done, -6 CHR file not found, -4 CHR file not
 * XML, -1 an IXD/SCD that can't be read or lacks the IED, or an output that can't be written
 * (the reason goes to "<ixd>.ERR", as the caller's message says). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static char *ReadFile(const char *path, long *length)
{
    FILE *f = fopen(path, "rb");
    char *text;
    if (f == NULL) return NULL;
    fseek(f, 0, SEEK_END);
    *length = ftell(f);
    fseek(f, 0, SEEK_SET);
    text = malloc(*length + 1);
    *length = (long)fread(text, 1, *length, f);
    text[*length] = 0;
    fclose(f);
    return text;
}

/* The <IED name="NAME" ...> element in the text: from its start to its "/>" or "</IED>". */
static const char *FindIed(const char *text, const char *iedName, long *length)
{
    char name[512];
    const char *p = text;
    snprintf(name, sizeof name, "name=\"%s\"", iedName);
    while ((p = strstr(p, "<IED")) != NULL)
    {
        const char *tagEnd = strchr(p, '>'), *at = strstr(p, name), *end;
        if (tagEnd == NULL) return NULL;
        if (strchr(" \t\r\n", p[4]) != NULL && at != NULL && at < tagEnd && strchr(" \t\r\n", at[-1]) != NULL)
        {
            end = tagEnd[-1] == '/' ? tagEnd + 1 : strstr(tagEnd, "</IED>");
            if (end == NULL) return NULL;
            if (end != tagEnd + 1) end += 6;
            *length = end - p;
            return p;
        }
        p = tagEnd;
    }
    return NULL;
}

static void WriteSection(FILE *f, const char *data, long length)
{
    unsigned char size[4] = { length & 0xFF, (length >> 8) & 0xFF, (length >> 16) & 0xFF, (length >> 24) & 0xFF };
    fwrite(size, 1, 4, f);
    fwrite(data, 1, length, f);
}

static int Fail(const char *ixdPath, const char *reason, const char *path)
{
    char errPath[4096];
    FILE *f;
    snprintf(errPath, sizeof errPath, "%s.ERR", ixdPath);
    f = fopen(errPath, "w");
    if (f != NULL)
    {
        fprintf(f, "%s: %s\n", reason, path);
        fclose(f);
    }
    return -1;
}

int CreateBin(char *iedName, char *chrPath, char *ixdPath, char *scdPath, char *binPath)
{
    long chrLength, ixdLength, scdLength, ixdIedLength, scdIedLength;
    char *chr, *ixd = NULL, *scd = NULL;
    const char *ixdIed, *scdIed;
    FILE *bin;
    int result = -1;

    chr = ReadFile(chrPath, &chrLength);
    if (chr == NULL) return -6;
    if (strchr(chr, '<') == NULL) { free(chr); return -4; }

    if ((ixd = ReadFile(ixdPath, &ixdLength)) == NULL) result = Fail(ixdPath, "IXD file can't be read", ixdPath);
    else if ((ixdIed = FindIed(ixd, iedName, &ixdIedLength)) == NULL) result = Fail(ixdPath, "IED not found in IXD file", iedName);
    else if ((scd = ReadFile(scdPath, &scdLength)) == NULL) result = Fail(ixdPath, "SCD file can't be read", scdPath);
    else if ((scdIed = FindIed(scd, iedName, &scdIedLength)) == NULL) result = Fail(ixdPath, "IED not found in SCD file", iedName);
    else if ((bin = fopen(binPath, "wb")) == NULL) result = Fail(ixdPath, "Binary file can't be written", binPath);
    else
    {
        fwrite("EN100BIN", 1, 8, bin);
        WriteSection(bin, iedName, (long)strlen(iedName));
        WriteSection(bin, chr, chrLength);
        WriteSection(bin, ixdIed, ixdIedLength);
        WriteSection(bin, scdIed, scdIedLength);
        result = fclose(bin) == 0 ? 0 : Fail(ixdPath, "Binary file can't be written", binPath);
    }
    free(chr);
    free(ixd);
    free(scd);
    return result;
}

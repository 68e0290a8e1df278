/* Stand-in for SChange.dll, the relay link of CommsEditor (RelayCommunications.cs), written from
 * the calls that file makes. The relay on the USB port is a folder that stands for its file
 * system (\USER\x.cmd is <folder>/USER/x.cmd), named by the environment variable SCHANGE_RELAY;
 * unset, or not a folder, means no relay is connected. The relay's password is SCHANGE_PASSWORD
 * (unset: "NONE", a relay without a password). Loading, deleting and warm starts need a login;
 * a warm start ends it and is written as a line to the relay's event record <folder>/Events.log.
 * Local file names are used as given. Results as RelayCommunications.cs lists them: 0 success,
 * negative SC_* codes on failure, and 1 from scSetupRelayComms when the port is set up. */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <unistd.h>

#define SC_SUCCESS 0
#define SC_LOGON_TO_RELAY_ERROR -4
#define SC_DIDNT_OPEN_PORT -11
#define SC_PARAM_FAILED -102
#define SC_NO_LOGIN_FAILED -103

static int logged_in = 0;

static const char *relay_folder(void)
{
    const char *folder = getenv("SCHANGE_RELAY");
    struct stat st;
    return folder != NULL && stat(folder, &st) == 0 && S_ISDIR(st.st_mode) ? folder : NULL;
}

/* \USER\x.cmd -> <folder>/USER/x.cmd */
static int relay_path(const char *name, char *path, size_t size)
{
    const char *folder = relay_folder();
    char *p;
    if (folder == NULL || snprintf(path, size, "%s/%s", folder, name) >= (int)size)
        return 0;
    for (p = path + strlen(folder); *p; p++)
        if (*p == '\\')
            *p = '/';
    return 1;
}

static int copy_file(const char *from, const char *to)
{
    char buffer[4096];
    size_t n;
    int ok = 1;
    FILE *in = fopen(from, "rb"), *out;
    if (in == NULL)
        return SC_PARAM_FAILED;
    if ((out = fopen(to, "wb")) == NULL)
    {
        fclose(in);
        return SC_PARAM_FAILED;
    }
    while ((n = fread(buffer, 1, sizeof buffer, in)) > 0)
        ok &= fwrite(buffer, 1, n, out) == n;
    fclose(in);
    return fclose(out) == 0 && ok ? SC_SUCCESS : SC_PARAM_FAILED;
}

int scFindUsbComPort(void)
{
    return relay_folder() != NULL ? 3 : 0;
}

int scSetupRelayComms(int port, int baud, unsigned char parity, unsigned char data_bits, unsigned char stop_bits, unsigned char address, int group)
{
    return port != 0 && relay_folder() != NULL ? 1 : 0;
}

int scPollDevice(void)
{
    return relay_folder() != NULL ? SC_SUCCESS : SC_DIDNT_OPEN_PORT;
}

/* One line per file: "<size>\t<name>\r\n" */
int scDir(const char *folder, char *buffer, int size)
{
    char path[4096], file[8192];
    struct dirent *entry;
    struct stat st;
    int used = 0, n;
    DIR *dir;
    if (!relay_path(folder, path, sizeof path) || (dir = opendir(path)) == NULL)
        return SC_PARAM_FAILED;
    buffer[0] = 0;
    while ((entry = readdir(dir)) != NULL)
    {
        snprintf(file, sizeof file, "%s/%s", path, entry->d_name);
        if (stat(file, &st) != 0 || !S_ISREG(st.st_mode))
            continue;
        n = snprintf(buffer + used, size - used, "%ld\t%s\r\n", (long)st.st_size, entry->d_name);
        if (n >= size - used)
            break;
        used += n;
    }
    closedir(dir);
    return SC_SUCCESS;
}

int scGetFileToFile(const char *src, const char *dest)
{
    char path[4096];
    return relay_path(src, path, sizeof path) ? copy_file(path, dest) : SC_DIDNT_OPEN_PORT;
}

int scLoadFileWithProgress(void *progress, const char *src, const char *dest)
{
    char path[4096];
    if (!relay_path(dest, path, sizeof path))
        return SC_DIDNT_OPEN_PORT;
    return logged_in ? copy_file(src, path) : SC_NO_LOGIN_FAILED;
}

int scDeleteFile(const char *name)
{
    char path[4096];
    if (!relay_path(name, path, sizeof path))
        return SC_DIDNT_OPEN_PORT;
    if (!logged_in)
        return SC_NO_LOGIN_FAILED;
    return unlink(path) == 0 ? SC_SUCCESS : SC_PARAM_FAILED;
}

int scLogin(const char *password)
{
    const char *expected = getenv("SCHANGE_PASSWORD");
    if (relay_folder() == NULL)
        return SC_DIDNT_OPEN_PORT;
    logged_in = strcmp(password, expected != NULL ? expected : "NONE") == 0;
    return logged_in ? SC_SUCCESS : SC_LOGON_TO_RELAY_ERROR;
}

int scLogout(void)
{
    logged_in = 0;
    return SC_SUCCESS;
}

int scWarmstart(void)
{
    char path[4096];
    FILE *events;
    if (!relay_path("Events.log", path, sizeof path))
        return SC_DIDNT_OPEN_PORT;
    if (!logged_in)
        return SC_NO_LOGIN_FAILED;
    if ((events = fopen(path, "a")) == NULL)
        return SC_PARAM_FAILED;
    fputs("WARMSTART\r\n", events);
    fclose(events);
    logged_in = 0;
    return SC_SUCCESS;
}

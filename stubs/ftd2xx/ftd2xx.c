/*
 * Stand-in for the FTDI D2XX driver (FTD2XX64.dll / libftd2xx), which Linux does not have here.
 * Mono maps the project's P/Invoke calls to this library through the dllmap in ZenraVex.exe.config.
 * It exports the FT_* functions that FTD2XX.cs declares and relays them to the device stand-in
 * (stubs/DeviceStandIn) on 127.0.0.1, relay port = STANDIN_PORT_BASE + 2 (default base 12345):
 *   FT_CreateDeviceInfoList  sends "FTDI LIST\n" and reads "<id hex> <serial> <description>" lines
 *                            up to an empty line; no stand-in running means no device attached.
 *   FT_OpenEx (by serial)    opens a connection with "FTDI OPEN <serial>\n", answered "OK" or "NO";
 *                            after that the connection carries the raw bytes of the device.
 *   FT_Read / FT_Write       read (blocking up to the read timeout) and write those bytes.
 *   FT_Purge                 RX drops the bytes that have arrived and not been read; TX has nothing
 *                            to drop, every write is sent at once.
 *   FT_SetTimeouts, FT_Close, FT_GetQueueStatus as the driver defines them.
 * FT_STATUS values are those of FTD2XX.cs (FT_OK = 0, ...).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <poll.h>
#include <sys/ioctl.h>
#include <sys/socket.h>
#include <sys/time.h>
#include <netinet/in.h>
#include <netinet/tcp.h>
#include <arpa/inet.h>

typedef int FT_STATUS;
#define FT_OK 0
#define FT_INVALID_HANDLE 1
#define FT_DEVICE_NOT_FOUND 2
#define FT_DEVICE_NOT_OPENED 3
#define FT_IO_ERROR 4
#define FT_INVALID_PARAMETER 6
#define FT_INVALID_ARGS 16
#define FT_OPEN_BY_SERIAL_NUMBER 1
#define FT_PURGE_RX 1
#define FT_DEVICE_232R 5

#define MAX_DEVICES 16

struct device
{
    unsigned int id;
    char serial[16];
    char description[64];
};

struct handle
{
    int fd;
    unsigned int readTimeout;
    unsigned int writeTimeout;
};

static struct device s_devices[MAX_DEVICES];
static unsigned int s_deviceCount;

/* Connects to the relay port of the device stand-in and sends the first line. */
static int relay_connect(const char *line)
{
    const char *env = getenv("STANDIN_PORT_BASE");
    int base = (env != NULL && *env != 0) ? atoi(env) : 12345;
    struct sockaddr_in addr;
    int one = 1;
    int fd = socket(AF_INET, SOCK_STREAM, 0);
    if (fd < 0)
        return -1;
    memset(&addr, 0, sizeof(addr));
    addr.sin_family = AF_INET;
    addr.sin_port = htons((unsigned short)(base + 2));
    addr.sin_addr.s_addr = htonl(INADDR_LOOPBACK);
    if (connect(fd, (struct sockaddr *)&addr, sizeof(addr)) != 0
        || send(fd, line, strlen(line), MSG_NOSIGNAL) != (ssize_t)strlen(line))
    {
        close(fd);
        return -1;
    }
    setsockopt(fd, IPPROTO_TCP, TCP_NODELAY, &one, sizeof(one));
    return fd;
}

/* Reads one line up to '\n' (not stored); returns its length or -1 when the connection ends. */
static int read_line(int fd, char *buf, int size)
{
    int n = 0;
    char c;
    while (recv(fd, &c, 1, 0) == 1)
    {
        if (c == '\n')
        {
            buf[n] = 0;
            return n;
        }
        if (c != '\r' && n < size - 1)
            buf[n++] = c;
    }
    return -1;
}

FT_STATUS FT_CreateDeviceInfoList(unsigned int *lpdwNumDevs)
{
    char line[128];
    int fd;
    s_deviceCount = 0;
    fd = relay_connect("FTDI LIST\n");
    if (fd >= 0)
    {
        while (read_line(fd, line, sizeof(line)) > 0 && s_deviceCount < MAX_DEVICES)
        {
            struct device *d = &s_devices[s_deviceCount];
            int consumed = 0;
            memset(d, 0, sizeof(*d));
            if (sscanf(line, "%x %15s %n", &d->id, d->serial, &consumed) >= 2)
            {
                strncpy(d->description, line + consumed, sizeof(d->description) - 1);
                s_deviceCount++;
            }
        }
        close(fd);
    }
    *lpdwNumDevs = s_deviceCount;
    return FT_OK;
}

FT_STATUS FT_GetDeviceInfoDetail(unsigned int dwIndex, unsigned int *lpdwFlags, unsigned int *lpdwType,
    unsigned int *lpdwID, unsigned int *lpdwLocId, void *pcSerialNumber, void *pcDescription, void **ftHandle)
{
    if (dwIndex >= s_deviceCount)
        return FT_DEVICE_NOT_FOUND;
    *lpdwFlags = 0;
    *lpdwType = FT_DEVICE_232R;
    *lpdwID = s_devices[dwIndex].id;
    *lpdwLocId = dwIndex + 1;
    memcpy(pcSerialNumber, s_devices[dwIndex].serial, sizeof(s_devices[dwIndex].serial));
    memcpy(pcDescription, s_devices[dwIndex].description, sizeof(s_devices[dwIndex].description));
    *ftHandle = NULL;
    return FT_OK;
}

FT_STATUS FT_OpenEx(void *pvArg1, unsigned int dwFlags, void **ftHandle)
{
    char line[64];
    int fd;
    struct handle *h;
    *ftHandle = NULL;
    if (dwFlags != FT_OPEN_BY_SERIAL_NUMBER || pvArg1 == NULL || strlen((const char *)pvArg1) > 15)
        return FT_INVALID_PARAMETER;
    snprintf(line, sizeof(line), "FTDI OPEN %s\n", (const char *)pvArg1);
    fd = relay_connect(line);
    if (fd < 0)
        return FT_DEVICE_NOT_FOUND;
    if (read_line(fd, line, sizeof(line)) < 0 || strcmp(line, "OK") != 0)
    {
        close(fd);
        return FT_DEVICE_NOT_FOUND;
    }
    h = (struct handle *)calloc(1, sizeof(struct handle));
    h->fd = fd;
    *ftHandle = h;
    return FT_OK;
}

FT_STATUS FT_Close(void *ftHandle)
{
    struct handle *h = (struct handle *)ftHandle;
    if (h == NULL)
        return FT_INVALID_HANDLE;
    close(h->fd);
    free(h);
    return FT_OK;
}

FT_STATUS FT_SetTimeouts(void *ftHandle, unsigned int dwReadTimeout, unsigned int dwWriteTimeout)
{
    struct handle *h = (struct handle *)ftHandle;
    if (h == NULL)
        return FT_INVALID_HANDLE;
    h->readTimeout = dwReadTimeout;
    h->writeTimeout = dwWriteTimeout;
    return FT_OK;
}

static long long now_ms(void)
{
    struct timeval tv;
    gettimeofday(&tv, NULL);
    return (long long)tv.tv_sec * 1000 + tv.tv_usec / 1000;
}

/* Blocks until dwBytesToRead bytes came or the read timeout (0: none) has passed; a short read is
   FT_OK with fewer bytes returned, as with the driver. */
FT_STATUS FT_Read(void *ftHandle, void *lpBuffer, unsigned int dwBytesToRead, unsigned int *lpdwBytesReturned)
{
    struct handle *h = (struct handle *)ftHandle;
    unsigned int got = 0;
    long long deadline;
    *lpdwBytesReturned = 0;
    if (h == NULL)
        return FT_INVALID_HANDLE;
    deadline = now_ms() + h->readTimeout;
    while (got < dwBytesToRead)
    {
        struct pollfd p;
        long long left = deadline - now_ms();
        ssize_t n;
        if (h->readTimeout > 0 && left <= 0)
            break;
        p.fd = h->fd;
        p.events = POLLIN;
        p.revents = 0;
        if (poll(&p, 1, h->readTimeout > 0 ? (int)left : -1) <= 0)
            continue;
        n = recv(h->fd, (char *)lpBuffer + got, dwBytesToRead - got, 0);
        if (n <= 0)
        {
            *lpdwBytesReturned = got;
            return FT_IO_ERROR;
        }
        got += (unsigned int)n;
    }
    *lpdwBytesReturned = got;
    return FT_OK;
}

FT_STATUS FT_Write(void *ftHandle, void *lpBuffer, unsigned int dwBytesToWrite, unsigned int *lpdwBytesWritten)
{
    struct handle *h = (struct handle *)ftHandle;
    unsigned int sent = 0;
    *lpdwBytesWritten = 0;
    if (h == NULL)
        return FT_INVALID_HANDLE;
    while (sent < dwBytesToWrite)
    {
        ssize_t n = send(h->fd, (char *)lpBuffer + sent, dwBytesToWrite - sent, MSG_NOSIGNAL);
        if (n <= 0)
            break;
        sent += (unsigned int)n;
    }
    *lpdwBytesWritten = sent;
    return sent == dwBytesToWrite ? FT_OK : FT_IO_ERROR;
}

FT_STATUS FT_Purge(void *ftHandle, unsigned int dwMask)
{
    struct handle *h = (struct handle *)ftHandle;
    char buf[4096];
    if (h == NULL)
        return FT_INVALID_HANDLE;
    if (dwMask & FT_PURGE_RX)
        while (recv(h->fd, buf, sizeof(buf), MSG_DONTWAIT) > 0)
            ;
    return FT_OK;
}

FT_STATUS FT_GetQueueStatus(void *ftHandle, unsigned int *lpdwAmountInRxQueue)
{
    struct handle *h = (struct handle *)ftHandle;
    int n = 0;
    if (h == NULL)
        return FT_INVALID_HANDLE;
    if (ioctl(h->fd, FIONREAD, &n) != 0)
        return FT_IO_ERROR;
    *lpdwAmountInRxQueue = (unsigned int)n;
    return FT_OK;
}

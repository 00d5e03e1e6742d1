/*
 * Stand-in for the Windows DLL calls that stand on the main program's job paths (gdi32,
 * user32, wininet, rasapi32, winmm), for running under Mono on Linux. It is not the Windows
 * API: App.exe.config maps those DLL names to this library with <dllmap>, and the build compiles
 * it with gcc next to App.exe. It does the real work where Linux can (a region, the machine's
 * connection state, a sound file handed to the machine's player) and otherwise answers as the
 * Windows call answers when it fails, which the program already handles.
 */
#include <dlfcn.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <spawn.h>
#include <stddef.h>
#include <sys/wait.h>
#include <unistd.h>

#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define ERROR_NOT_CONNECTED 2250
#define INTERNET_CONNECTION_LAN 0x02

/* A function of libgdiplus, the library Mono's System.Drawing stands on; NULL without it. */
static void *GdiplusFunction(const char *name)
{
	void *gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY);
	return gdiplus ? dlsym(gdiplus, name) : NULL;
}

/* gdi32: the region is the rectangle the code asks for (no rounded corners). Mono's
   Region.FromHrgn takes a libgdiplus region, so the region is made there. */
void *CreateRoundRectRgn(int left, int top, int right, int bottom, int ellipseWidth, int ellipseHeight)
{
	typedef int (*create_region)(const int *rect, void **region);
	static create_region create;
	int rect[4] = { left, top, right - left, bottom - top };
	void *region = NULL;
	if (!create)
		create = (create_region)GdiplusFunction("GdipCreateRegionRectI");
	if (!create || create(rect, &region) != 0)
		return NULL;
	return region;
}

/* Gdi32: deletes a region made by CreateRoundRectRgn. */
int DeleteObject(void *region)
{
	typedef int (*delete_region)(void *region);
	static delete_region release;
	if (!release)
		release = (delete_region)GdiplusFunction("GdipDeleteRegion");
	return release && release(region) == 0;
}

/* user32: Mono's icon handles are not Windows icons, so nothing is destroyed: the call fails. */
int DestroyIcon(void *icon)
{
	return 0;
}

/* wininet: connected when a network interface other than loopback is up and running. */
static int HasNetwork(void)
{
	struct ifaddrs *list, *entry;
	int up = 0;
	if (getifaddrs(&list) != 0)
		return 0;
	for (entry = list; entry; entry = entry->ifa_next)
		if ((entry->ifa_flags & IFF_UP) && (entry->ifa_flags & IFF_RUNNING) && !(entry->ifa_flags & IFF_LOOPBACK))
			up = 1;
	freeifaddrs(list);
	return up;
}

int InternetGetConnectedState(int *flags, int reserved)
{
	int connected = HasNetwork();
	*flags = connected ? INTERNET_CONNECTION_LAN : 0;
	return connected;
}

int InternetAttemptConnect(unsigned int reserved)
{
	return HasNetwork() ? ERROR_SUCCESS : ERROR_NOT_CONNECTED;
}

/* Dial-up: this machine has no phonebook, so dialling finds no entry and hanging up finds no
   connection, as on Windows without one. */
int InternetDial(void *parent, const char *connectionName, unsigned int flags, int *connection, unsigned int reserved)
{
	*connection = 0;
	return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
}

int InternetHangUp(int connection, int reserved)
{
	return ERROR_INVALID_HANDLE;
}

int InternetAutodialHangup(int reserved)
{
	return 0;
}

int RasDial(void *extensions, const char *phonebook, void *dialParams, int notifierType, void *notifier, void **connection)
{
	return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
}

unsigned int RasHangUp(void *connection)
{
	return ERROR_INVALID_HANDLE;
}

unsigned int RasEnumEntries(const char *reserved, const char *phonebook, void *entries, int *bufferSize, int *entryCount)
{
	*entryCount = 0;
	return ERROR_SUCCESS;
}

/* winmm: no sound device is rebuilt here. The file goes to the machine's player (aplay, when
   there is one), started by a short-lived child so that the call returns without waiting, as
   SND_ASYNC does, and leaves no process behind. TRUE when the file exists and the player
   started, else FALSE. */
int PlaySound(const char *sound, void *module, unsigned int flags)
{
	extern char **environ;
	char *argv[] = { "aplay", "-q", (char *)sound, NULL };
	pid_t child, player;
	int status;
	if (!sound || access(sound, R_OK) != 0)
		return 0;
	child = fork();
	if (child == 0)
		_exit(posix_spawnp(&player, "aplay", NULL, NULL, argv, environ) != 0);
	if (child < 0 || waitpid(child, &status, 0) != child)
		return 0;
	return WIFEXITED(status) && WEXITSTATUS(status) == 0;
}

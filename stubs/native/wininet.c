/*
 * Stand-in for wininet.dll (see ../../../shared/DESIGN.md), mapped by Mono's dllmap: the entry
 * points 012's Classes/Dialer.cs imports. The machine is on a LAN and has no modem and no dial-up
 * (phonebook) entries: InternetGetConnectedState reports a LAN connection, InternetDial finds no
 * entry to dial, and there is never a dialled connection to hang up.
 */
#include <stdint.h>
#include <stddef.h>

#define INTERNET_CONNECTION_LAN 0x02
/* RAS error: the phonebook entry named does not exist. */
#define ERROR_CANNOT_FIND_PHONEBOOK_ENTRY 623
#define ERROR_INVALID_HANDLE 6

/* bool in the import is Win32 BOOL (4 bytes). */
int32_t InternetGetConnectedState(int32_t *flags, int32_t reserved)
{
	(void)reserved;
	if (flags)
		*flags = INTERNET_CONNECTION_LAN;
	return 1;
}

int32_t InternetDial(void *hwnd_parent, const char *connectoid, int32_t flags, intptr_t *connection, int32_t reserved)
{
	(void)hwnd_parent;
	(void)connectoid;
	(void)flags;
	(void)reserved;
	if (connection)
		*connection = 0;
	return ERROR_CANNOT_FIND_PHONEBOOK_ENTRY;
}

int32_t InternetHangUp(intptr_t connection, int32_t reserved)
{
	(void)connection;
	(void)reserved;
	return ERROR_INVALID_HANDLE;
}

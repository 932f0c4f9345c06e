/*
 * Stand-in for Kernel32.dll (see ../../../shared/DESIGN.md), mapped by Mono's dllmap: the entry
 * points 002 imports, doing the real work on Linux.
 *
 * QueryPerformanceCounter/Frequency count nanoseconds of CLOCK_MONOTONIC. WaitForSingleObject and
 * WaitForMultipleObjects wait on the handles a caller can have under Mono: the Handle of a .NET
 * WaitHandle, which is a handle of Mono's own handle table, so the wait goes through Mono (see
 * monohandles.c). The imports declare Win32 BOOL (4 bytes) for bool, uint for the enum result.
 */
#include <stdint.h>
#include <time.h>
#include "monohandles.h"

int32_t QueryPerformanceFrequency(int64_t *frequency)
{
	if (!frequency)
		return 0;
	*frequency = 1000000000LL;
	return 1;
}

int32_t QueryPerformanceCounter(int64_t *count)
{
	struct timespec now;

	if (!count || clock_gettime(CLOCK_MONOTONIC, &now) != 0)
		return 0;
	*count = (int64_t)now.tv_sec * 1000000000LL + now.tv_nsec;
	return 1;
}

/* dwMilliseconds is int in the import; INFINITE (0xFFFFFFFF) arrives as -1. */
uint32_t WaitForSingleObject(void *handle, int32_t milliseconds)
{
	return stub_mono_wait(&handle, 1, 0, milliseconds);
}

uint32_t WaitForMultipleObjects(uint32_t count, void *const *handles, int32_t wait_all, uint32_t milliseconds)
{
	return stub_mono_wait(handles, count, wait_all, (int32_t)milliseconds);
}

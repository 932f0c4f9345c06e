/*
 * Stand-in support for stubs/native (see ../../../shared/DESIGN.md): Win32 wait handles on Mono.
 *
 * Under Mono on Linux a WaitHandle's Handle is not an OS handle but a handle of Mono's own
 * handle table, and Mono's WaitHandle.WaitAny dereferences any handle given to it, so a handle
 * made up in C would crash the process. These helpers therefore make and wait on handles through
 * Mono itself, by its public embedding API, found in the running process with dlsym.
 */
#ifndef STUB_MONOHANDLES_H
#define STUB_MONOHANDLES_H

#include <stdint.h>

/* Win32 wait results. */
#define STUB_WAIT_OBJECT_0 0x00000000u
#define STUB_WAIT_TIMEOUT 0x00000102u
#define STUB_WAIT_FAILED 0xFFFFFFFFu

/* A new unsignalled manual-reset event of Mono's handle table, or NULL when Mono's API is not at hand. */
void *stub_mono_event_create(void);

/* Closes a handle that stub_mono_event_create made. */
void stub_mono_event_close(void *handle);

/* Waits as WaitForMultipleObjects does on Mono handles; ms -1 waits for ever. */
uint32_t stub_mono_wait(void *const *handles, uint32_t count, int wait_all, int32_t ms);

#endif

/*
 * Stand-in support for stubs/native (see ../../../shared/DESIGN.md): Win32 wait handles on Mono.
 * See monohandles.h. Compiled into libstub_kernel32.so and libstub_tapi32.so with hidden symbols.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stddef.h>
#include "monohandles.h"

#define HIDDEN __attribute__((visibility("hidden")))

/* Mono's public embedding API, with opaque pointers in place of its types. */
typedef void *(*domain_get_fn)(void);
typedef void *(*get_corlib_fn)(void);
typedef void *(*class_from_name_fn)(void *image, const char *name_space, const char *name);
typedef void *(*method_from_name_fn)(void *klass, const char *name, int param_count);
typedef void *(*runtime_invoke_fn)(void *method, void *obj, void **params, void **exc);
typedef void *(*object_unbox_fn)(void *obj);

static runtime_invoke_fn runtime_invoke;
static object_unbox_fn object_unbox;
/* NativeEventCalls.CreateEvent_internal(bool, bool, string, out int), CloseEvent_internal(IntPtr)
 * and WaitHandle.Wait_internal(IntPtr*, int, bool, int): what ManualResetEvent, its Close and
 * WaitHandle.WaitAny use inside Mono's corlib. */
static void *create_event;
static void *close_event;
static void *wait_internal;
static int bound;
static pthread_once_t bind_once = PTHREAD_ONCE_INIT;

static void bind_mono(void)
{
	domain_get_fn domain_get = (domain_get_fn)dlsym(RTLD_DEFAULT, "mono_domain_get");
	get_corlib_fn get_corlib = (get_corlib_fn)dlsym(RTLD_DEFAULT, "mono_get_corlib");
	class_from_name_fn class_from_name = (class_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_from_name");
	method_from_name_fn method_from_name = (method_from_name_fn)dlsym(RTLD_DEFAULT, "mono_class_get_method_from_name");
	void *corlib, *events, *wait_handle;

	runtime_invoke = (runtime_invoke_fn)dlsym(RTLD_DEFAULT, "mono_runtime_invoke");
	object_unbox = (object_unbox_fn)dlsym(RTLD_DEFAULT, "mono_object_unbox");
	if (!domain_get || !get_corlib || !class_from_name || !method_from_name || !runtime_invoke || !object_unbox)
		return;
	if (!domain_get() || !(corlib = get_corlib()))
		return;
	events = class_from_name(corlib, "System.Threading", "NativeEventCalls");
	wait_handle = class_from_name(corlib, "System.Threading", "WaitHandle");
	if (!events || !wait_handle)
		return;
	create_event = method_from_name(events, "CreateEvent_internal", 4);
	close_event = method_from_name(events, "CloseEvent_internal", 1);
	wait_internal = method_from_name(wait_handle, "Wait_internal", 4);
	bound = create_event && close_event && wait_internal;
}

static int have_mono(void)
{
	pthread_once(&bind_once, bind_mono);
	return bound;
}

HIDDEN void *stub_mono_event_create(void)
{
	uint8_t manual = 1, initial = 0;
	int32_t error = 0;
	void *args[4];
	void *exc = NULL, *boxed;

	if (!have_mono())
		return NULL;
	args[0] = &manual;
	args[1] = &initial;
	args[2] = NULL; /* no name */
	args[3] = &error;
	boxed = runtime_invoke(create_event, NULL, args, &exc);
	if (exc || !boxed || error != 0)
		return NULL;
	return *(void **)object_unbox(boxed);
}

HIDDEN void stub_mono_event_close(void *handle)
{
	void *args[1];
	void *exc = NULL;

	if (!handle || !have_mono())
		return;
	args[0] = &handle;
	runtime_invoke(close_event, NULL, args, &exc);
}

HIDDEN uint32_t stub_mono_wait(void *const *handles, uint32_t count, int wait_all, int32_t ms)
{
	int32_t n = (int32_t)count;
	uint8_t all = wait_all ? 1 : 0;
	void *args[4];
	void *exc = NULL, *boxed;
	int32_t ret;
	uint32_t i;

	if (count == 0 || count > 64 || !handles || !have_mono())
		return STUB_WAIT_FAILED;
	/* Mono takes every handle for an entry of its table and would crash on these two; Win32
	 * fails the wait with ERROR_INVALID_HANDLE. Any other handle must be a live Mono handle. */
	for (i = 0; i < count; i++)
		if (handles[i] == NULL || handles[i] == (void *)-1)
			return STUB_WAIT_FAILED;
	/* A pointer parameter is passed to mono_runtime_invoke as the pointer itself. */
	args[0] = (void *)handles;
	args[1] = &n;
	args[2] = &all;
	args[3] = &ms;
	boxed = runtime_invoke(wait_internal, NULL, args, &exc);
	if (exc || !boxed)
		return STUB_WAIT_FAILED;
	ret = *(int32_t *)object_unbox(boxed);
	/* Mono reports a failed wait as int.MaxValue; the other results are Win32's already. */
	return ret == 0x7FFFFFFF ? STUB_WAIT_FAILED : (uint32_t)ret;
}

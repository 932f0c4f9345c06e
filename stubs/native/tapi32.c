/*
 * Stand-in for Tapi32.dll (see ../../../shared/DESIGN.md), mapped by Mono's dllmap: TAPI is up
 * but the machine has no modem, so there are no line devices.
 *
 * lineInitializeExW succeeds with 0 devices and, as asked with LINEINITIALIZEEXOPTION_USEEVENT,
 * hands back an event that signals pending messages. With no lines no message ever comes, so the
 * event stays unsignalled. It is an event of Mono's handle table (see monohandles.c), because 002's
 * TAPI thread waits on it with WaitHandle.WaitAny; TAPI owns it and closes it in lineShutdown.
 * Calls naming a device get LINEERR_BADDEVICEID, calls on a line or call handle the invalid-handle
 * error, since none can have been opened. Signatures follow 002's Tapi/TapiWrapper.cs.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include "monohandles.h"

#define LINEERR_OK 0
#define LINEERR_BADDEVICEID ((int32_t)0x80000002)
#define LINEERR_INVALAPPHANDLE ((int32_t)0x80000014)
#define LINEERR_INVALCALLHANDLE ((int32_t)0x80000018)
#define LINEERR_INVALLINEHANDLE ((int32_t)0x8000002B)
#define LINEERR_INVALPARAM ((int32_t)0x80000032)
#define LINEERR_INVALPOINTER ((int32_t)0x80000035)
#define LINEERR_NOMEM ((int32_t)0x80000044)
#define LINEERR_OPERATIONFAILED ((int32_t)0x80000048)
#define LINEERR_STRUCTURETOOSMALL ((int32_t)0x8000004D)

#define LINEINITIALIZEEXOPTION_USEEVENT 2u

/* TapiWrapper.LineInitializeExParams: the VarLenStructHeaderEx fields, then the options. */
typedef struct {
	uint32_t dwTotalSize;
	uint32_t dwNeededSize;
	uint32_t dwUsedSize;
	uint32_t dwOptions;
	void *hEvent;
	uint32_t dwCompletionKey;
} LineInitializeExParams;

/* One application handle per lineInitializeExW, kept in a list so that a stale or foreign handle
 * is told apart from a live one. */
typedef struct LineApp {
	void *event;
	struct LineApp *next;
} LineApp;

static LineApp *apps;
static pthread_mutex_t apps_lock = PTHREAD_MUTEX_INITIALIZER;

static int app_is_live(void *handle)
{
	LineApp *app;
	int live = 0;

	pthread_mutex_lock(&apps_lock);
	for (app = apps; app; app = app->next)
		if (app == handle)
			live = 1;
	pthread_mutex_unlock(&apps_lock);
	return live;
}

int32_t lineInitializeExW(void **hLineApp, void *hInstance, void *callback, const void *friendlyAppName,
	uint32_t *numDevs, uint32_t *apiVersion, LineInitializeExParams *params)
{
	LineApp *app;

	(void)hInstance;
	(void)callback;
	(void)friendlyAppName;
	if (!hLineApp || !numDevs || !apiVersion || !params)
		return LINEERR_INVALPOINTER;
	params->dwNeededSize = sizeof(LineInitializeExParams);
	if (params->dwTotalSize < sizeof(LineInitializeExParams))
		return LINEERR_STRUCTURETOOSMALL;
	params->dwUsedSize = sizeof(LineInitializeExParams);
	if (params->dwOptions != LINEINITIALIZEEXOPTION_USEEVENT)
		return LINEERR_INVALPARAM;

	app = calloc(1, sizeof(LineApp));
	if (!app)
		return LINEERR_NOMEM;
	app->event = stub_mono_event_create();
	if (!app->event) {
		free(app);
		return LINEERR_OPERATIONFAILED;
	}
	pthread_mutex_lock(&apps_lock);
	app->next = apps;
	apps = app;
	pthread_mutex_unlock(&apps_lock);

	params->hEvent = app->event;
	*hLineApp = app;
	*numDevs = 0;
	/* *apiVersion keeps the version asked for. */
	return LINEERR_OK;
}

int32_t lineShutdown(void *hLineApp)
{
	LineApp **link, *app = NULL;

	pthread_mutex_lock(&apps_lock);
	for (link = &apps; *link; link = &(*link)->next)
		if (*link == hLineApp) {
			app = *link;
			*link = app->next;
			break;
		}
	pthread_mutex_unlock(&apps_lock);
	if (!app)
		return LINEERR_INVALAPPHANDLE;
	stub_mono_event_close(app->event);
	free(app);
	return LINEERR_OK;
}

/* TapiWrapper.LineMessage: six DWORDs. No line, so no message is ever queued. */
int32_t lineGetMessage(void *hLineApp, uint32_t *message, uint32_t timeout)
{
	(void)message;
	(void)timeout;
	if (!app_is_live(hLineApp))
		return LINEERR_INVALAPPHANDLE;
	return LINEERR_OPERATIONFAILED;
}

int32_t lineNegotiateAPIVersion(void *hLineApp, uint32_t deviceId, uint32_t lowVersion, uint32_t highVersion,
	uint32_t *apiVersion, void *extensionId)
{
	(void)deviceId;
	(void)lowVersion;
	(void)highVersion;
	(void)apiVersion;
	(void)extensionId;
	return app_is_live(hLineApp) ? LINEERR_BADDEVICEID : LINEERR_INVALAPPHANDLE;
}

int32_t lineNegotiateExtVersion(void *hLineApp, uint32_t deviceId, uint32_t apiVersion, uint32_t lowVersion,
	uint32_t highVersion, uint32_t *extVersion)
{
	(void)deviceId;
	(void)apiVersion;
	(void)lowVersion;
	(void)highVersion;
	(void)extVersion;
	return app_is_live(hLineApp) ? LINEERR_BADDEVICEID : LINEERR_INVALAPPHANDLE;
}

int32_t lineGetDevCapsW(void *hLineApp, uint32_t deviceId, uint32_t apiVersion, uint32_t extVersion, void *lineDevCaps)
{
	(void)deviceId;
	(void)apiVersion;
	(void)extVersion;
	(void)lineDevCaps;
	return app_is_live(hLineApp) ? LINEERR_BADDEVICEID : LINEERR_INVALAPPHANDLE;
}

int32_t lineOpenW(void *hLineApp, uint32_t deviceId, void **hLine, uint32_t apiVersion, uint32_t extVersion,
	void *callbackInstance, uint32_t privileges, uint32_t mediaModes, void *callParams)
{
	(void)deviceId;
	(void)apiVersion;
	(void)extVersion;
	(void)callbackInstance;
	(void)privileges;
	(void)mediaModes;
	(void)callParams;
	if (hLine)
		*hLine = NULL;
	return app_is_live(hLineApp) ? LINEERR_BADDEVICEID : LINEERR_INVALAPPHANDLE;
}

int32_t lineClose(void *hLine)
{
	(void)hLine;
	return LINEERR_INVALLINEHANDLE;
}

/* Returns a request id (> 0) or an error (< 0). */
int32_t lineMakeCallW(void *hLine, void *phCall, const void *destAddress, uint32_t countryCode, void *callParams)
{
	(void)hLine;
	(void)phCall;
	(void)destAddress;
	(void)countryCode;
	(void)callParams;
	return LINEERR_INVALLINEHANDLE;
}

int32_t lineTranslateAddressW(void *hLineApp, uint32_t deviceId, uint32_t apiVersion, const void *addressIn,
	uint32_t card, uint32_t translateOptions, void *translateOutput)
{
	(void)deviceId;
	(void)apiVersion;
	(void)addressIn;
	(void)card;
	(void)translateOptions;
	(void)translateOutput;
	return app_is_live(hLineApp) ? LINEERR_BADDEVICEID : LINEERR_INVALAPPHANDLE;
}

int32_t lineGetAddressCapsW(void *hLineApp, uint32_t deviceId, uint32_t addressId, uint32_t apiVersion,
	uint32_t extVersion, void *addressCaps)
{
	(void)deviceId;
	(void)addressId;
	(void)apiVersion;
	(void)extVersion;
	(void)addressCaps;
	return app_is_live(hLineApp) ? LINEERR_BADDEVICEID : LINEERR_INVALAPPHANDLE;
}

/* Returns a request id (> 0) or an error (< 0). */
int32_t lineDrop(void *hCall, const void *userUserInfo, uint32_t size)
{
	(void)hCall;
	(void)userUserInfo;
	(void)size;
	return LINEERR_INVALCALLHANDLE;
}

int32_t lineGetID(void *hLine, uint32_t addressId, void *hCall, uint32_t select, void *deviceId, const void *deviceClass)
{
	(void)hLine;
	(void)addressId;
	(void)hCall;
	(void)select;
	(void)deviceId;
	(void)deviceClass;
	return LINEERR_INVALLINEHANDLE;
}

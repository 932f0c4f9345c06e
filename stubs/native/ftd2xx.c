/*
 * Stand-in for the FTDI USB driver Ftd2xx.dll (see ../../../shared/DESIGN.md), mapped by Mono's
 * dllmap: no USB device is attached. Listing finds 0 devices, opening finds none, and every call
 * on a handle gets FT_INVALID_HANDLE since no handle can have been opened.
 *
 * Signatures follow the imports in 002's IO/FTDI/_Driver.cs: the handle is an int there, the
 * status an uint enum (Consts.Status), strings are ANSI.
 */
#include <stdint.h>
#include <stddef.h>

#define FT_OK 0u
#define FT_INVALID_HANDLE 1u
#define FT_DEVICE_NOT_FOUND 2u

#define FT_LIST_NUMBER_ONLY 0x80000000u
#define FT_LIST_BY_INDEX 0x40000000u

/*
 * Bound twice by the code: (out int count, IntPtr, flags) with FT_LIST_NUMBER_ONLY, and
 * (int index, StringBuilder, flags) with FT_LIST_BY_INDEX.
 */
uint32_t FT_ListDevices(void *arg1, void *arg2, uint32_t flags)
{
	if (flags & FT_LIST_NUMBER_ONLY) {
		if (arg1)
			*(int32_t *)arg1 = 0;
		return FT_OK;
	}
	if ((flags & FT_LIST_BY_INDEX) && arg2)
		*(char *)arg2 = '\0';
	return FT_DEVICE_NOT_FOUND;
}

uint32_t FT_Open(int32_t device, int32_t *handle)
{
	(void)device;
	if (handle)
		*handle = 0;
	return FT_DEVICE_NOT_FOUND;
}

uint32_t FT_OpenEx(const char *info, uint32_t flags, int32_t *handle)
{
	(void)info;
	(void)flags;
	if (handle)
		*handle = 0;
	return FT_DEVICE_NOT_FOUND;
}

uint32_t FT_Close(int32_t handle)
{
	(void)handle;
	return FT_INVALID_HANDLE;
}

uint32_t FT_Read(int32_t handle, uint8_t *buffer, int32_t count, int32_t *read)
{
	(void)handle;
	(void)buffer;
	(void)count;
	if (read)
		*read = 0;
	return FT_INVALID_HANDLE;
}

uint32_t FT_Write(int32_t handle, const uint8_t *buffer, int32_t count, int32_t *written)
{
	(void)handle;
	(void)buffer;
	(void)count;
	if (written)
		*written = 0;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetBaudRate(int32_t handle, int32_t baud_rate)
{
	(void)handle;
	(void)baud_rate;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetDivisor(int32_t handle, uint16_t divisor)
{
	(void)handle;
	(void)divisor;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetDataCharacteristics(int32_t handle, uint8_t word_length, uint8_t stop_bits, uint8_t parity)
{
	(void)handle;
	(void)word_length;
	(void)stop_bits;
	(void)parity;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetFlowControl(int32_t handle, uint16_t flow_control, uint8_t xon, uint8_t xoff)
{
	(void)handle;
	(void)flow_control;
	(void)xon;
	(void)xoff;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetDTR(int32_t handle)
{
	(void)handle;
	return FT_INVALID_HANDLE;
}

uint32_t FT_ClrDTR(int32_t handle)
{
	(void)handle;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetRTS(int32_t handle)
{
	(void)handle;
	return FT_INVALID_HANDLE;
}

uint32_t FT_ClrRTS(int32_t handle)
{
	(void)handle;
	return FT_INVALID_HANDLE;
}

/* The import passes modemStatus by value (uint), so there is nothing to write to. */
uint32_t FT_GetModemStatus(int32_t handle, uint32_t *modem_status)
{
	(void)handle;
	(void)modem_status;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetChars(int32_t handle, uint8_t event_ch, uint8_t event_ch_en, uint8_t error_ch, uint8_t error_ch_en)
{
	(void)handle;
	(void)event_ch;
	(void)event_ch_en;
	(void)error_ch;
	(void)error_ch_en;
	return FT_INVALID_HANDLE;
}

uint32_t FT_Purge(int32_t handle, uint8_t mask)
{
	(void)handle;
	(void)mask;
	return FT_INVALID_HANDLE;
}

uint32_t FT_GetQueueStatus(int32_t handle, int32_t *rx_queue_count)
{
	(void)handle;
	if (rx_queue_count)
		*rx_queue_count = 0;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetBreakOn(int32_t handle)
{
	(void)handle;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetBreakOff(int32_t handle)
{
	(void)handle;
	return FT_INVALID_HANDLE;
}

uint32_t FT_GetStatus(int32_t handle, uint32_t *rx_queue_count, uint32_t *tx_queue_count, uint32_t *event_status)
{
	(void)handle;
	if (rx_queue_count)
		*rx_queue_count = 0;
	if (tx_queue_count)
		*tx_queue_count = 0;
	if (event_status)
		*event_status = 0;
	return FT_INVALID_HANDLE;
}

/* evt is a SafeWaitHandle, marshalled as its handle value. */
uint32_t FT_SetEventNotification(int32_t handle, uint32_t event_mask, void *evt)
{
	(void)handle;
	(void)event_mask;
	(void)evt;
	return FT_INVALID_HANDLE;
}

uint32_t FT_SetTimeouts(int32_t handle, uint32_t read_timeout, uint32_t write_timeout)
{
	(void)handle;
	(void)read_timeout;
	(void)write_timeout;
	return FT_INVALID_HANDLE;
}

/*
 * Stand-in for the volume calls of Windows CE's coredll.dll, built into libcoredll.so
 * beside iMulator.exe. It keeps the volume that was set and hands it back; no sound device.
 */
#include <stdint.h>

static uint32_t volume = 0xFFFFFFFF;

int waveOutGetVolume(void *hwo, uint32_t *dwVolume)
{
    *dwVolume = volume;
    return 0;
}

int waveOutSetVolume(void *hwo, uint32_t dwVolume)
{
    volume = dwVolume;
    return 0;
}

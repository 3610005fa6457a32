/*
 * Stand-in for usbcr.dll, the driver library of the USB cash drawers that 001_cash (CashDrawer.exe)
 * drives. The device is not on this machine. This library keeps the state of drawers 1 to 7 in a
 * small text file instead: one number per drawer, 0 = closed, 1 = open, a negative number = no
 * drawer at that slot. The file is USBCR_STATE when that variable is set, else usbcr.state in the
 * temp folder; a missing file means seven closed drawers.
 * Exports the four functions CashDrawer.cs imports (ulong is 64-bit there; the int result is 32-bit).
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define DRAWERS 7

static const char *state_path(void)
{
    static char path[4096];
    const char *p = getenv("USBCR_STATE");
    const char *tmp;
    if (p != NULL && p[0] != '\0')
        return p;
    tmp = getenv("TMPDIR");
    snprintf(path, sizeof path, "%s/usbcr.state", tmp != NULL && tmp[0] != '\0' ? tmp : "/tmp");
    return path;
}

static void load(int states[DRAWERS])
{
    FILE *f = fopen(state_path(), "r");
    int i;
    for (i = 0; i < DRAWERS; i++)
        states[i] = 0;
    if (f == NULL)
        return;
    for (i = 0; i < DRAWERS; i++)
        if (fscanf(f, "%d", &states[i]) != 1)
            break;
    fclose(f);
}

static int save(const int states[DRAWERS])
{
    FILE *f = fopen(state_path(), "w");
    int i;
    if (f == NULL)
        return 0;
    for (i = 0; i < DRAWERS; i++)
        fprintf(f, "%d\n", states[i]);
    return fclose(f) == 0;
}

/* Opens the driver; the state file is read at each call, so there is nothing to set up. */
uint64_t OpenUSBcr(void)
{
    return 1;
}

uint64_t CloseUSBcr(void)
{
    return 1;
}

/* Opens drawer ID (1 to 7): nonzero on success, 0 when there is no drawer at that slot. */
uint64_t DrawerOpen(uint64_t id)
{
    int states[DRAWERS];
    if (id < 1 || id > DRAWERS)
        return 0;
    load(states);
    if (states[id - 1] < 0)
        return 0;
    states[id - 1] = 1;
    return (uint64_t)save(states);
}

/* The state of drawer ID: 0 closed, 1 open, -1 no drawer. */
int DrawerState(uint64_t id)
{
    int states[DRAWERS];
    if (id < 1 || id > DRAWERS)
        return -1;
    load(states);
    return states[id - 1];
}

/*
 * Stand-in for the vendor touch pad driver library (a device), for Linux. It keeps the touch
 * pad's status (1 on, 0 off) and its high-priority status (0 by the user's setting, 1 force
 * disabled) in the state file that STUB_TOUCHPAD_STATE names (default: touchpad.state in the
 * working folder), so a later run reads what the last one wrote. Built without the high-priority
 * pair (-DNO_HIGH_PRIORITY), or without the init export (-DNO_HW_INIT), for the program's other
 * branches. Every export returns a BOOL.
 */
#include <stdio.h>
#include <stdlib.h>

struct touchpad { int status; int high_priority; };

static const char *state_path(void)
{
    const char *path = getenv("STUB_TOUCHPAD_STATE");
    return path && *path ? path : "touchpad.state";
}

static struct touchpad load(void)
{
    struct touchpad tp = { 1, 0 };
    FILE *f = fopen(state_path(), "r");
    if (f) {
        if (fscanf(f, "status %d highpriority %d", &tp.status, &tp.high_priority) != 2)
            tp = (struct touchpad){ 1, 0 };
        fclose(f);
    }
    return tp;
}

static int save(struct touchpad tp)
{
    FILE *f = fopen(state_path(), "w");
    if (!f)
        return 0;
    fprintf(f, "status %d\nhighpriority %d\n", tp.status, tp.high_priority);
    return fclose(f) == 0;
}

#ifndef NO_HW_INIT
int ATPDLL_AsusTPHwInit(void) { return 1; }
#endif
int ATPDLL_AsusTPHwDeInit(void) { return 1; }

int ATPDLL_GetTPStatus(int *status)
{
    *status = load().status;
    return 1;
}

int ATPDLL_SetTPStatus(int status)
{
    struct touchpad tp = load();
    tp.status = status;
    return save(tp);
}

#ifndef NO_HIGH_PRIORITY
int ATPDLL_GetTPStatusHighPriority(int *status)
{
    *status = load().high_priority;
    return 1;
}

int ATPDLL_SetTPStatusHighPriority(int status)
{
    struct touchpad tp = load();
    tp.high_priority = status;
    return save(tp);
}
#endif

/* Stand-in for the Windows wtsapi32.dll function that 001 calls under Mono: registering a window for session-change
 * messages succeeds; no session changes come. */
#include <stdint.h>

int WTSRegisterSessionNotification(intptr_t hWnd, int dwFlags)
{
    return 1;
}

/* Stand-in for the Windows user32.dll entry points that the programs call under Mono.
 * Mono's Windows Forms has no native window handles to message, so each call does nothing
 * and answers as Windows does when there is nothing to act on. */
#include <stdint.h>

intptr_t SendMessage(intptr_t hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
    return 0;
}

int32_t GetWindowLong(intptr_t hWnd, int32_t index)
{
    return 0;
}

int32_t SetForegroundWindow(intptr_t hWnd)
{
    return 0;
}

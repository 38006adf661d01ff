/*
 * Stand-in for user32.dll under Mono (built into libuser32.so): the list-view and rich-text
 * helpers send window messages through SendMessage; Mono's own controls need none of them, so
 * it answers 1 (success) without doing anything.
 */
#include <stdint.h>

intptr_t SendMessage(void *hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
	return 1;
}

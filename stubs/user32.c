/* A plain stand-in for user32.dll, for Mono off Windows: it takes the two calls with which
   ReferenceSkin starts dragging a borderless form by its title strip, and moves nothing.
   The build compiles it into libuser32.so beside ReferenceSkin.dll; Windows uses the real user32. */
#include <stdint.h>

int ReleaseCapture(void) { return 1; }

intptr_t SendMessage(void *window, int message, intptr_t wParam, intptr_t lParam) {
	(void)window; (void)message; (void)wParam; (void)lParam;
	return 0;
}

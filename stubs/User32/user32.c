/* Stand-in for the user32.dll functions the Windows adapter calls (the pointer and the window manager, which this machine lacks): the pointer is not moved and no window is found. */
int SetCursorPos(int x, int y) { return 1; }
void *FindWindow(const char *className, const char *windowName) { return 0; }
void *FindWindowEx(void *parent, unsigned int childAfter, const char *className, const char *windowName) { return 0; }
unsigned int SendMessage(void *window, unsigned int message, unsigned int wParam, void *lParam) { return 0; }

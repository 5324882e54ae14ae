/* Stand-in for the Windows session-notification library wtsapi32.dll: there are no sessions to
   watch here, so both calls just succeed. */
int WTSRegisterSessionNotification(void *hWnd, int dwFlags) { return 1; }
int WTSUnRegisterSessionNotification(void *hWnd) { return 1; }

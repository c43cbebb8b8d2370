/*
 * Stand-in for the Windows HTML Help viewer (hhctrl.ocx), which is a host program this machine lacks.
 * Mono maps DllImport("hhctrl.ocx") to this library (see Mivotor.Torrerix.DDK.dll.config). It opens no
 * window: it reports the help file, command and topic it was asked for, one line per call, to the file
 * named by HHCTRL_LOG, or to standard error, and answers that the help was shown.
 */
#include <stdio.h>
#include <stdlib.h>

int HtmlHelp(void *owner, const char *file, int command, int data)
{
    const char *log = getenv("HHCTRL_LOG");
    FILE *out = (log != NULL && *log != '\0') ? fopen(log, "a") : stderr;
    if (out == NULL)
        return 0;
    fprintf(out, "HtmlHelp file=%s command=%d topic=%d\n", file != NULL ? file : "", command, data);
    if (out != stderr)
        fclose(out);
    return 1;
}

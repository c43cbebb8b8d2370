/*
 * Stand-in for FlexnetUtil.dll, the native FLEXnet licensing wrapper of the label-free analysis program
 * (part 041), which this machine lacks. Mono maps DllImport("FlexnetUtil.dll") to this library (see
 * Fiona.exe.config). It grants nothing: no feature is licensed (every expiry query answers -5, "no such
 * feature"), the feature list is empty, and a site activation changes nothing. The host id is this
 * machine's host name.
 */
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define NO_SUCH_FEATURE (-5)

int FlexnetInitTS(void) { return 0; }

void FlexnetDeInit(void) { }

int FLEXnetGetExpireDate(const char *feature) { (void)feature; return NO_SUCH_FEATURE; }

int GetNumFeatures(void) { return 0; }

/* Mono frees a returned string with free(): hand back a malloc'd copy, or NULL. */
char *FLEXnetGetFeature(int idx) { (void)idx; return NULL; }

char *FLEXnetHostId(void)
{
    char name[256];
    if (gethostname(name, sizeof name) != 0)
        return NULL;
    name[sizeof name - 1] = '\0';
    return strdup(name);
}

void FlexnetSiteActivation(const char *actCode, const char *expiry) { (void)actCode; (void)expiry; }

/* Stand-in for the plugin service's native connecter library, which is not available here.
 * It is an echo service: each message is answered with its own text, as a newly allocated copy
 * that the caller frees. It keeps each reply it gives until that reply is released. */
#include <stdlib.h>
#include <string.h>

typedef struct Kept { char *text; char *id; struct Kept *next; } Kept;
static Kept *kept;

static char *reply(const char *szInfo, const char *szResultId)
{
    Kept *k = malloc(sizeof *k);
    k->text = strdup(szInfo);
    k->id = szResultId ? strdup(szResultId) : NULL;
    k->next = kept;
    kept = k;
    return strdup(szInfo);
}

/* Drops the first kept reply whose text (byId 0) or id (byId 1) is key, or every one when key is NULL. */
static void drop(const char *key, int byId)
{
    for (Kept **p = &kept; *p;) {
        Kept *k = *p;
        const char *field = byId ? k->id : k->text;
        if (key && !(field && strcmp(field, key) == 0)) { p = &k->next; continue; }
        *p = k->next;
        free(k->text); free(k->id); free(k);
        if (key) return;
    }
}

char *PSC_SendMsg(const char *szInfo) { return reply(szInfo, NULL); }
char *PSC_SendMsg2(const char *szInfo) { return reply(szInfo, NULL); }
char *PSC_SendMsg3(const char *szInfo, const char *szResultId) { return reply(szInfo, szResultId); }
void PSC_ReleaseBuff(const char *szBuff) { drop(szBuff, 0); }
void PSC_ReleaseBuff3(const char *szId) { drop(szId, 1); }
void PSC_ReleaseConnecter(void) { drop(NULL, 0); }

/*
 * Stand-in for AFS3AT3.DLL, the native Japanese speech engine (with its dictionaries in dic\) that
 * FineSpeechWrapper drives through AFS3AT3. Written from the callers only: it exports the ATTS_*
 * calls the wrapper makes, with the signatures of Cydevex/src/Voices/FineSpeech/Wrapper/
 * DefaultDelegates.cs. A language dictionary holds the line "AFS3LNG"; a voice dictionary holds
 * "AFS3WAV <base frequency in Hz>". Each spoken character becomes a tone (22050 Hz, 16-bit, mono)
 * from the voice's base frequency, the character and the wave parameters. User dictionaries are
 * text files, one "word<TAB>reading<TAB>kind" a line; a loaded word is spoken as its reading.
 * With the text command mode on, "＜発音：：reading＞" speaks the reading and other ＜…＞ are skipped.
 * Built by tests/JukeDoX.Tests/JukeDoX.Tests.csproj with gcc into the test output.
 */
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#ifdef _WIN32
#define API __declspec(dllexport)
#else
#define API __attribute__((visibility("default")))
#endif

enum {
    OK = 0, CONTINUE = 1, E_HANDLE = -1, E_PARAM = -2, E_SEQ = -3, E_NOMEM = -4, E_LNG = -5,
    E_WAVE = -7, E_DICMAX = -9, E_OPEN = -12, E_NOTSUPPORTED = -16, E_WSTR = -52, E_RSTR = -53,
    E_KIND = -56, E_WFILE = -63, E_NOTFOUND = -64, E_ALREADY = -65
};
enum { DIC_LNG = 1, DIC_USER = 2, DIC_WAVE = 3 };
enum { P_SPEED, P_PITCH, P_VOLUME, P_INTONATION, P_TONE, P_COUNT = 8 };
enum { M_SIGN = 2, M_TEXTCMD = 4, SIGN_ON = 2 };
#define RATE 22050
#define MAX_USER 8
#define PI 3.14159265358979

/* The user word of Define.cs (TATTSUserWord): sequential, fixed-size ANSI strings. */
typedef struct { char word[128]; char reading[256]; unsigned int kind; } Word;
typedef struct { char path[1024]; Word *words; int n; } UserDic;

typedef struct {
    int lng, pcmType, mode[6];
    double base, param[P_COUNT];
    UserDic user[MAX_USER];
    int nuser;
    short *pcm;
    size_t len, cap, pos;
    int prepared;
} Inst;

/* speed, pitch, volume, intonation, tone, emphasis, wave make ratio, speed rate */
static const double pmin[P_COUNT] = {1, 1, 1, 1, 0, 0, 0, 0};
static const double pmax[P_COUNT] = {9, 9, 9, 9, 9, 9, 9, 9};
static const double pdef[P_COUNT] = {5, 3, 7, 3, 0, 0, 0, 0};

static int read_words(const char *path, Word **out, int *n)
{
    FILE *f = fopen(path, "r");
    char line[512];
    if (!f) return E_OPEN;
    *out = NULL;
    *n = 0;
    while (fgets(line, sizeof line, f)) {
        char *w = strtok(line, "\t\r\n"), *r = strtok(NULL, "\t\r\n"), *k = strtok(NULL, "\t\r\n");
        Word *grown;
        if (!w || !r || !k) continue;
        grown = realloc(*out, (*n + 1) * sizeof(Word));
        if (!grown) { fclose(f); return E_NOMEM; }
        *out = grown;
        memset(&grown[*n], 0, sizeof(Word));
        strncpy(grown[*n].word, w, sizeof grown->word - 1);
        strncpy(grown[*n].reading, r, sizeof grown->reading - 1);
        grown[*n].kind = (unsigned int)atoi(k);
        (*n)++;
    }
    fclose(f);
    return OK;
}

static UserDic *find_user(Inst *in, const char *path)
{
    int i;
    for (i = 0; i < in->nuser; i++)
        if (strcmp(in->user[i].path, path) == 0) return &in->user[i];
    return NULL;
}

API int ATTS_create(void **instance)
{
    Inst *in;
    int i;
    if (!instance) return E_PARAM;
    in = calloc(1, sizeof(Inst));
    if (!in) return E_NOMEM;
    for (i = 0; i < P_COUNT; i++) in->param[i] = pdef[i];
    *instance = in;
    return OK;
}

API int ATTS_destroy(void *instance)
{
    Inst *in = instance;
    int i;
    if (!in) return E_HANDLE;
    for (i = 0; i < in->nuser; i++) free(in->user[i].words);
    free(in->pcm);
    free(in);
    return OK;
}

API int ATTS_loadDictionaryA(void *instance, int kind, const char *path, int priority)
{
    Inst *in = instance;
    char head[16] = "";
    double base = 0;
    FILE *f;
    if (!in || !path) return E_HANDLE;
    if (kind == DIC_USER) {
        UserDic *u;
        int r;
        if (in->nuser == MAX_USER) return E_DICMAX;
        u = &in->user[in->nuser];
        r = read_words(path, &u->words, &u->n);
        if (r != OK) return r;
        strncpy(u->path, path, sizeof u->path - 1);
        in->nuser++;
        return OK;
    }
    f = fopen(path, "r");
    if (!f) return E_OPEN;
    if (fscanf(f, "%15s %lf", head, &base) < 1) head[0] = 0;
    fclose(f);
    if (kind == DIC_LNG) {
        if (strcmp(head, "AFS3LNG") != 0) return E_LNG;
        in->lng = 1;
        return OK;
    }
    if (kind == DIC_WAVE) {
        if (strcmp(head, "AFS3WAV") != 0 || base <= 0) return E_WAVE;
        in->base = base;
        return OK;
    }
    return E_NOTSUPPORTED;
}

API int ATTS_unloadDictionaryA(void *instance, int kind, const char *path)
{
    Inst *in = instance;
    UserDic *u;
    if (!in || !path) return E_HANDLE;
    if (kind != DIC_USER) return E_NOTSUPPORTED;
    u = find_user(in, path);
    if (!u) return E_PARAM;
    free(u->words);
    memmove(u, u + 1, (size_t)(&in->user[--in->nuser] - u) * sizeof(UserDic));
    return OK;
}

API int ATTS_setPcmType(void *instance, int type)
{
    Inst *in = instance;
    if (!in) return E_HANDLE;
    if (type != 1) return E_NOTSUPPORTED;
    in->pcmType = type;
    return OK;
}

API int ATTS_setLngParameter(void *instance, int mode, int value)
{
    Inst *in = instance;
    if (!in) return E_HANDLE;
    if (mode < 1 || mode > 5) return E_PARAM;
    in->mode[mode] = value;
    return OK;
}

API int ATTS_setWaveParameter(void *instance, int mode, double value)
{
    Inst *in = instance;
    if (!in) return E_HANDLE;
    if (mode < 1 || mode > P_COUNT || value < pmin[mode - 1] || value > pmax[mode - 1]) return E_PARAM;
    in->param[mode - 1] = value;
    return OK;
}

API int ATTS_getWaveParameter(void *instance, int mode, double *min, double *max, double *value)
{
    Inst *in = instance;
    if (!in) return E_HANDLE;
    if (mode < 1 || mode > P_COUNT) return E_PARAM;
    *min = pmin[mode - 1];
    *max = pmax[mode - 1];
    *value = in->param[mode - 1];
    return OK;
}

/* Appends n samples of a tone at freq (silence when freq is 0). */
static int tone(Inst *in, double freq, size_t n)
{
    double amp = 32000.0 * in->param[P_VOLUME] / 9, harm = in->param[P_TONE] / 9;
    size_t k;
    if (in->len + n > in->cap) {
        size_t cap = (in->len + n) * 2;
        short *p = realloc(in->pcm, cap * sizeof(short));
        if (!p) return E_NOMEM;
        in->pcm = p;
        in->cap = cap;
    }
    for (k = 0; k < n; k++) {
        double t = (double)k / RATE, env = sin(PI * k / n);
        double s = freq > 0 ? (sin(2 * PI * freq * t) + harm * sin(4 * PI * freq * t)) / (1 + harm) : 0;
        in->pcm[in->len++] = (short)(amp * env * s);
    }
    return OK;
}

static int is_sign(unsigned int c)
{
    return (c > 0x20 && c < 0x30) || (c >= 0x3A && c <= 0x40) || (c >= 0x5B && c <= 0x60) ||
           (c >= 0x7B && c <= 0x7E) || (c >= 0xFF01 && c <= 0xFF0F) || (c >= 0xFF1A && c <= 0xFF20);
}

static int is_pause(unsigned int c)
{
    return c <= 0x20 || c == 0x3000 || c == 0x3001 || c == 0x3002 || c == 0xFF0C || c == 0xFF0E || c == 0xFF3F;
}

/* Renders the UTF-8 span [s, e): one tone per character, silence for pauses and unread signs. */
static int speak(Inst *in, const unsigned char *s, const unsigned char *e)
{
    size_t mora = (size_t)(RATE * 0.6 / in->param[P_SPEED]);
    double base = in->base * (1 + (in->param[P_PITCH] - 3) * 0.08);
    while (s < e) {
        unsigned int c = *s;
        int len = c < 0x80 ? 1 : c < 0xE0 ? 2 : c < 0xF0 ? 3 : 4, i, r;
        if (len > 1) c &= 0x3F >> (len - 1);
        for (i = 1; i < len && s + i < e; i++) c = (c << 6) | (s[i] & 0x3F);
        s += len;
        if (c == 0x2019) continue; /* ’ accent mark */
        if (is_pause(c) || (is_sign(c) && in->mode[M_SIGN] != SIGN_ON))
            r = tone(in, 0, mora / 2);
        else
            r = tone(in, base * (1 + ((int)(c % 7) - 3) * 0.02 * in->param[P_INTONATION]), mora);
        if (r != OK) return r;
    }
    return OK;
}

static const Word *user_match(Inst *in, const char *s, size_t left)
{
    const Word *best = NULL;
    int i, j;
    for (i = 0; i < in->nuser; i++)
        for (j = 0; j < in->user[i].n; j++) {
            const Word *w = &in->user[i].words[j];
            size_t l = strlen(w->word);
            if (l <= left && strncmp(s, w->word, l) == 0 && (!best || l > strlen(best->word))) best = w;
        }
    return best;
}

API int ATTS_prepareA(void *instance, int inputKind, const char *input, size_t size, void *ext)
{
    static const char open[] = "＜", close[] = "＞", say[] = "発音：：";
    Inst *in = instance;
    const char *p, *end;
    int r = OK;
    if (!in) return E_HANDLE;
    if (!in->lng || in->base <= 0 || !in->pcmType) return E_SEQ;
    if (inputKind != 1) return E_NOTSUPPORTED;
    if (!input && size) return E_PARAM;
    in->len = in->pos = 0;
    for (p = input, end = input + size; p < end && r == OK;) {
        const char *q;
        const Word *w;
        if (in->mode[M_TEXTCMD] && (size_t)(end - p) > strlen(open) && strncmp(p, open, strlen(open)) == 0) {
            for (q = p + strlen(open); q + strlen(close) <= end && strncmp(q, close, strlen(close)) != 0; q++)
                ;
            if (q + strlen(close) <= end) {
                const char *v = p + strlen(open);
                if ((size_t)(q - v) >= strlen(say) && strncmp(v, say, strlen(say)) == 0)
                    r = speak(in, (const unsigned char *)v + strlen(say), (const unsigned char *)q);
                p = q + strlen(close);
                continue;
            }
        }
        w = user_match(in, p, (size_t)(end - p));
        if (w) {
            r = speak(in, (const unsigned char *)w->reading, (const unsigned char *)w->reading + strlen(w->reading));
            p += strlen(w->word);
            continue;
        }
        q = p + 1;
        while (q < end && (*q & 0xC0) == 0x80) q++;
        r = speak(in, (const unsigned char *)p, (const unsigned char *)q);
        p = q;
    }
    in->prepared = r == OK;
    return r;
}

API int ATTS_generateA(void *instance, void *pcm, size_t bufferSize, size_t *generated, void *ext)
{
    Inst *in = instance;
    size_t n;
    if (!in) return E_HANDLE;
    if (!in->prepared) return E_SEQ;
    if (!pcm || bufferSize < 2) return E_PARAM;
    n = bufferSize / 2;
    if (n > in->len - in->pos) n = in->len - in->pos;
    memcpy(pcm, in->pcm + in->pos, n * 2);
    in->pos += n;
    *generated = n * 2;
    if (in->pos < in->len) return CONTINUE;
    in->prepared = 0;
    return OK;
}

API int ATTS_createUserDictionaryA(void *instance, const char *path)
{
    FILE *f;
    if (!instance) return E_HANDLE;
    f = path ? fopen(path, "w") : NULL;
    if (!f) return E_OPEN;
    fclose(f);
    return OK;
}

API int ATTS_registWordA(void *instance, int udicKind, const char *path, const Word *w)
{
    Inst *in = instance;
    Word *words;
    int n, i, r;
    FILE *f;
    UserDic *u;
    if (!in) return E_HANDLE;
    if (udicKind != 1) return E_NOTSUPPORTED;
    if (!w || !path) return E_PARAM;
    if (!w->word[0] || strpbrk(w->word, "\t\r\n")) return E_WSTR;
    if (!w->reading[0] || strpbrk(w->reading, "\t\r\n")) return E_RSTR;
    if (w->kind < 1 || w->kind > 16) return E_KIND;
    r = read_words(path, &words, &n);
    if (r != OK) return r;
    for (i = 0; i < n && strcmp(words[i].word, w->word) != 0; i++)
        ;
    free(words);
    if (i < n) return E_ALREADY;
    f = fopen(path, "a");
    if (!f || fprintf(f, "%s\t%s\t%u\n", w->word, w->reading, w->kind) < 0) {
        if (f) fclose(f);
        return E_WFILE;
    }
    fclose(f);
    u = find_user(in, path);
    if (u) {
        Word *grown = realloc(u->words, (u->n + 1) * sizeof(Word));
        if (!grown) return E_NOMEM;
        u->words = grown;
        grown[u->n++] = *w;
    }
    return OK;
}

/* An empty word and kind 0 in key match every entry. */
API int ATTS_findWordA(void *instance, int udicKind, const char *path, const Word *key, Word **found, int *num)
{
    Word *words;
    int n, i, m = 0, r;
    if (!instance) return E_HANDLE;
    if (udicKind != 1) return E_NOTSUPPORTED;
    if (!key || !path || !found || !num) return E_PARAM;
    r = read_words(path, &words, &n);
    if (r != OK) return r;
    for (i = 0; i < n; i++)
        if ((!key->word[0] || strcmp(key->word, words[i].word) == 0) && (!key->kind || key->kind == words[i].kind))
            words[m++] = words[i];
    *num = m;
    if (!m) {
        free(words);
        *found = NULL;
        return E_NOTFOUND;
    }
    *found = words;
    return OK;
}

API void ATTS_freeWordListA(Word *word)
{
    free(word);
}

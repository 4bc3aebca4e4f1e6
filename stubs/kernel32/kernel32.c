/*
 * 代替 Windows kernel32.dll 的 GetPrivateProfileString / WritePrivateProfileString
 * （NTKernel32.cs，Unicode 版）与 SetThreadExecutionState（SystemSleep.cs）。
 * Mono 经 Syrorix.Video.Base.dll.config 的 dllmap 把 kernel32.dll 指到本库。
 * 字符串为 UTF-16（uint16_t）；INI 文件按 UTF-8 读写；路径中的反斜杠换成斜杠。
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <pthread.h>

typedef uint16_t wchar16;

static pthread_mutex_t ini_lock = PTHREAD_MUTEX_INITIALIZER;

/* UTF-16 → UTF-8（新分配；NULL 入 NULL 出） */
static char *to_utf8(const wchar16 *s)
{
    if (!s) return NULL;
    size_t n = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1), *p = out;
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        }
        if (c < 0x80) *p++ = (char)c;
        else if (c < 0x800) { *p++ = 0xC0 | (c >> 6); *p++ = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { *p++ = 0xE0 | (c >> 12); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
        else { *p++ = 0xF0 | (c >> 18); *p++ = 0x80 | ((c >> 12) & 0x3F); *p++ = 0x80 | ((c >> 6) & 0x3F); *p++ = 0x80 | (c & 0x3F); }
    }
    *p = 0;
    return out;
}

/* UTF-8（len 字节）→ UTF-16，写入 out，最多 max 个单元；返回写入单元数 */
static size_t from_utf8(const char *s, size_t len, wchar16 *out, size_t max)
{
    size_t k = 0;
    const unsigned char *u = (const unsigned char *)s;
    for (size_t i = 0; i < len && k < max;) {
        uint32_t c = u[i];
        int extra = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        c = extra == 3 ? c & 0x07 : extra == 2 ? c & 0x0F : extra == 1 ? c & 0x1F : c;
        i++;
        for (int e = 0; e < extra && i < len; e++, i++) c = (c << 6) | (u[i] & 0x3F);
        if (c >= 0x10000) {
            if (k + 2 > max) break;
            c -= 0x10000;
            out[k++] = 0xD800 + (c >> 10);
            out[k++] = 0xDC00 + (c & 0x3FF);
        } else {
            out[k++] = (wchar16)c;
        }
    }
    return k;
}

static char *unix_path(const wchar16 *path)
{
    char *p = to_utf8(path);
    for (char *q = p; q && *q; q++) if (*q == '\\') *q = '/';
    return p;
}

/* 整个文件读入内存（没有文件时返回空串） */
static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return strdup("");
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *buf = malloc(n + 1);
    n = (long)fread(buf, 1, n, f);
    buf[n] = 0;
    fclose(f);
    if ((unsigned char)buf[0] == 0xEF && (unsigned char)buf[1] == 0xBB && (unsigned char)buf[2] == 0xBF)
        memmove(buf, buf + 3, strlen(buf + 3) + 1);
    return buf;
}

/* 去掉首尾空白，返回起点并设置长度 */
static const char *trim(const char *s, size_t len, size_t *outLen)
{
    while (len && isspace((unsigned char)*s)) { s++; len--; }
    while (len && isspace((unsigned char)s[len - 1])) len--;
    *outLen = len;
    return s;
}

static int same(const char *a, size_t alen, const char *b)
{
    return strlen(b) == alen && strncasecmp(a, b, alen) == 0;
}

/* 逐行扫描的一行 */
typedef struct {
    const char *line; size_t len;      /* 原行（不含换行） */
    const char *name; size_t nameLen;  /* 节名或键名 */
    const char *val; size_t valLen;    /* 值 */
    int isSection, isKey;
} IniLine;

static int next_line(const char **cur, IniLine *l)
{
    const char *s = *cur;
    if (!*s) return 0;
    const char *e = strchr(s, '\n');
    size_t len = e ? (size_t)(e - s) : strlen(s);
    *cur = e ? e + 1 : s + len;
    memset(l, 0, sizeof(*l));
    l->line = s;
    l->len = (len && s[len - 1] == '\r') ? len - 1 : len;
    size_t tl;
    const char *t = trim(s, l->len, &tl);
    if (tl && *t == '[') {
        const char *close = memchr(t, ']', tl);
        if (close) {
            l->isSection = 1;
            l->name = trim(t + 1, close - t - 1, &l->nameLen);
        }
    } else if (tl && *t != ';') {
        const char *eq = memchr(t, '=', tl);
        if (eq) {
            l->isKey = 1;
            l->name = trim(t, eq - t, &l->nameLen);
            l->val = trim(eq + 1, t + tl - eq - 1, &l->valLen);
            if (l->valLen >= 2 && (l->val[0] == '"' || l->val[0] == '\'') && l->val[l->valLen - 1] == l->val[0]) {
                l->val++;
                l->valLen -= 2;
            }
        }
    }
    return 1;
}

/* 把以 \0 分隔的名称列表写入缓冲区（末尾双 \0）；返回不含最后一个 \0 的长度 */
static uint32_t put_list(wchar16 *ret, uint32_t size, const char *names, size_t len)
{
    if (size < 2) { if (size) ret[0] = 0; return 0; }
    size_t k = from_utf8(names, len, ret, size - 2);
    if (k == size - 2 && len) {
        ret[size - 2] = 0; ret[size - 1] = 0;
        return size - 2;
    }
    ret[k] = 0; ret[k + 1] = 0;
    return (uint32_t)(k ? k : 0);
}

static uint32_t put_string(wchar16 *ret, uint32_t size, const char *s, size_t len)
{
    if (!size) return 0;
    size_t k = from_utf8(s, len, ret, size - 1);
    ret[k] = 0;
    return (uint32_t)k;
}

uint32_t GetPrivateProfileString(const wchar16 *section, const wchar16 *key, const wchar16 *def,
                                  wchar16 *ret, uint32_t size, const wchar16 *file)
{
    char *path = unix_path(file), *sec = to_utf8(section), *k = to_utf8(key), *d = to_utf8(def);
    pthread_mutex_lock(&ini_lock);
    char *text = read_all(path);
    pthread_mutex_unlock(&ini_lock);

    /* 名称列表（节名或键名），以 \0 分隔 */
    char *names = malloc(strlen(text) + 2);
    size_t nlen = 0;
    const char *found = NULL;
    size_t foundLen = 0;
    int inSection = 0;
    const char *cur = text;
    IniLine l;
    while (next_line(&cur, &l)) {
        if (l.isSection) {
            inSection = sec && same(l.name, l.nameLen, sec);
            if (!sec) { memcpy(names + nlen, l.name, l.nameLen); nlen += l.nameLen; names[nlen++] = 0; }
        } else if (l.isKey && inSection) {
            if (!k) { memcpy(names + nlen, l.name, l.nameLen); nlen += l.nameLen; names[nlen++] = 0; }
            else if (!found && same(l.name, l.nameLen, k)) { found = l.val; foundLen = l.valLen; }
        }
    }

    uint32_t n;
    if (!sec || !k) n = put_list(ret, size, names, nlen);
    else if (found) n = put_string(ret, size, found, foundLen);
    else {
        size_t dl;
        const char *dt = trim(d ? d : "", d ? strlen(d) : 0, &dl);
        n = put_string(ret, size, dt, dl);
    }
    free(names); free(text); free(path); free(sec); free(k); free(d);
    return n;
}

int64_t WritePrivateProfileString(const wchar16 *section, const wchar16 *key, const wchar16 *value,
                                  const wchar16 *file)
{
    if (!section) return 0;
    char *path = unix_path(file), *sec = to_utf8(section), *k = to_utf8(key), *v = to_utf8(value);
    pthread_mutex_lock(&ini_lock);
    char *text = read_all(path);
    size_t cap = strlen(text) + (sec ? strlen(sec) : 0) + (k ? strlen(k) : 0) + (v ? strlen(v) : 0) + 16;
    char *out = malloc(cap);
    size_t olen = 0;
    int inSection = 0, sectionSeen = 0, done = 0;
    const char *cur = text;
    IniLine l;

#define EMIT(p, n) do { memcpy(out + olen, (p), (n)); olen += (n); } while (0)
#define EMIT_KEY() do { EMIT(k, strlen(k)); EMIT("=", 1); EMIT(v, strlen(v)); EMIT("\r\n", 2); } while (0)

    while (next_line(&cur, &l)) {
        if (l.isSection) {
            if (inSection && !done && k && v) { EMIT_KEY(); done = 1; }
            inSection = same(l.name, l.nameLen, sec);
            if (inSection) sectionSeen = 1;
            if (inSection && !k) continue;                 /* 键为空：删除整节 */
        } else if (inSection) {
            if (!k) continue;
            if (l.isKey && same(l.name, l.nameLen, k)) {
                if (v && !done) { EMIT_KEY(); done = 1; }     /* 改写；值为空：删除键 */
                continue;
            }
            if (l.len == 0 && !done && v) {                 /* 节后的空行前补上新键 */
                EMIT_KEY(); done = 1;
            }
        }
        EMIT(l.line, l.len);
        EMIT("\r\n", 2);
    }
    if (!done && k && v) {
        if (!sectionSeen) {
            EMIT("[", 1); EMIT(sec, strlen(sec)); EMIT("]\r\n", 3);
        }
        EMIT_KEY();
    }

    int ok = 0;
    FILE *f = fopen(path, "wb");
    if (f) {
        ok = fwrite(out, 1, olen, f) == olen;
        ok = (fclose(f) == 0) && ok;
    }
    pthread_mutex_unlock(&ini_lock);
    free(out); free(text); free(path); free(sec); free(k); free(v);
    return ok;
}

static uint32_t execution_state = 0x80000000u;

uint32_t SetThreadExecutionState(uint32_t flags)
{
    uint32_t previous = execution_state;
    execution_state = flags;
    return previous;
}

/* Заменитель (stand-in) функций INI-файлов из Windows kernel32
 * (GetPrivateProfileString, GetPrivateProfileInt, WritePrivateProfileString) для запуска под Mono: собирается в libkernel32.so рядом с exe,
 * [DllImport("kernel32")] в CIniFiles находит его. Поведение как в Windows: чтение даёт
 * значение ключа в секции, иначе значение по умолчанию; запись создаёт файл, секцию и ключ
 * или заменяет значение, остальные секции и ключи остаются как были. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

static char *read_all(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (!f) return NULL;
    fseek(f, 0, SEEK_END);
    long n = ftell(f);
    fseek(f, 0, SEEK_SET);
    char *s = malloc(n + 1);
    n = (long)fread(s, 1, n, f);
    s[n] = 0;
    fclose(f);
    return s;
}

static void trim(const char **b, const char **e)
{
    while (*b < *e && isspace((unsigned char)**b)) (*b)++;
    while (*e > *b && isspace((unsigned char)(*e)[-1])) (*e)--;
}

static int same(const char *b, const char *e, const char *name)
{
    size_t n = strlen(name);
    return (size_t)(e - b) == n && strncasecmp(b, name, n) == 0;
}

/* Ищет ключ в секции: начало и конец значения; *sec_end - конец секции (для вставки) */
static int find(const char *s, const char *section, const char *key,
                const char **vb, const char **ve, const char **line_b, const char **line_e,
                const char **sec_end)
{
    int in = 0;
    *sec_end = NULL;
    for (const char *p = s; *p;) {
        const char *le = strchr(p, '\n');
        if (!le) le = p + strlen(p);
        const char *b = p, *e = le;
        trim(&b, &e);
        if (b < e && *b == '[') {
            const char *nb = b + 1, *ne = memchr(nb, ']', e - nb);
            if (in) return 0;
            if (ne) { trim(&nb, &ne); in = same(nb, ne, section); }
            if (in) *sec_end = *le ? le + 1 : le;
        } else if (in && b < e && *b != ';') {
            const char *eq = memchr(b, '=', e - b);
            if (eq) {
                const char *kb = b, *ke = eq;
                trim(&kb, &ke);
                if (same(kb, ke, key)) {
                    *vb = eq + 1; *ve = e;
                    trim(vb, ve);
                    *line_b = p; *line_e = *le ? le + 1 : le;
                    return 1;
                }
            }
            *sec_end = *le ? le + 1 : le;
        } else if (in) {
            *sec_end = *le ? le + 1 : le;
        }
        p = *le ? le + 1 : le;
    }
    return 0;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def,
                            char *ret, int size, const char *path)
{
    const char *vb = NULL, *ve = NULL, *lb, *lend, *se;
    char *s = (section && key && path) ? read_all(path) : NULL;
    const char *src = def ? def : "";
    size_t n = strlen(src);
    if (s && find(s, section, key, &vb, &ve, &lb, &lend, &se)) { src = vb; n = ve - vb; }
    if (size <= 0) { free(s); return 0; }
    if (n > (size_t)size - 1) n = size - 1;
    memcpy(ret, src, n);
    ret[n] = 0;
    free(s);
    return (int)n;
}

int GetPrivateProfileInt(const char *section, const char *key, int def, const char *path)
{
    char buf[64];
    if (GetPrivateProfileString(section, key, "", buf, sizeof buf, path) == 0) return def;
    return atoi(buf);
}

long WritePrivateProfileString(const char *section, const char *key, const char *value,
                               const char *path)
{
    const char *vb, *ve, *lb, *lend, *se;
    char *s = read_all(path);
    if (!s) s = calloc(1, 1);
    FILE *f = fopen(path, "wb");
    if (!f) { free(s); return 0; }
    if (find(s, section, key, &vb, &ve, &lb, &lend, &se)) {
        fwrite(s, 1, lb - s, f);
        fprintf(f, "%s=%s\n", key, value ? value : "");
        fputs(lend, f);
    } else if (se) {
        fwrite(s, 1, se - s, f);
        if (se > s && se[-1] != '\n') fputc('\n', f);
        fprintf(f, "%s=%s\n", key, value ? value : "");
        fputs(se, f);
    } else {
        fputs(s, f);
        if (*s && s[strlen(s) - 1] != '\n') fputc('\n', f);
        fprintf(f, "[%s]\n%s=%s\n", section, key, value ? value : "");
    }
    fclose(f);
    free(s);
    return 1;
}

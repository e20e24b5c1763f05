/*
 * STAND-IN for the FlashMAX II card driver's user library welrobex.dll (a device that this
 * machine does not have).  This file keeps the simulated cards: it reads them from the state
 * file named by the environment variable WELROBEX_STATE and writes changes back to it.
 *
 * The file holds "key = value" lines.  Lines before the first "[card]" are global settings;
 * each "[card]" starts one card.  Comments (#) and blank lines are kept when the file is
 * written back.  See stubs/cards.ini for the keys.
 */
#include "welrobex.h"

#include <errno.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>

__thread section_t g_global;
__thread section_t g_cards[MAX_CARDS];
__thread int g_ncards;

static void section_clear(section_t *s)
{
	for (int i = 0; i < s->n; i++) {
		free(s->e[i].key);
		free(s->e[i].val);
	}
	free(s->e);
	memset(s, 0, sizeof(*s));
}

static void section_add(section_t *s, const char *key, const char *val)
{
	if (s->n == s->cap) {
		s->cap = s->cap ? s->cap * 2 : 16;
		s->e = realloc(s->e, s->cap * sizeof(entry_t));
	}
	s->e[s->n].key = key ? strdup(key) : NULL;
	s->e[s->n].val = strdup(val);
	s->n++;
}

static char *trim(char *p)
{
	while (isspace((unsigned char)*p))
		p++;
	char *end = p + strlen(p);
	while (end > p && isspace((unsigned char)end[-1]))
		*--end = '\0';
	return p;
}

const char *state_path(void)
{
	const char *p = getenv("WELROBEX_STATE");
	return (p && *p) ? p : "welrobex-cards.ini";
}

/* Parses a state file into the given sections; returns 0 or an errno value. */
static int parse_file(const char *path, section_t *global, section_t *cards, int *ncards)
{
	FILE *f = fopen(path, "r");
	if (!f)
		return errno ? errno : ENOENT;
	char line[1024];
	section_t *cur = global;
	*ncards = 0;
	while (fgets(line, sizeof(line), f)) {
		line[strcspn(line, "\r\n")] = '\0';
		char *t = trim(line);
		if (strcmp(t, "[card]") == 0) {
			if (*ncards == MAX_CARDS)
				break;
			cur = &cards[(*ncards)++];
			continue;
		}
		char *eq = strchr(t, '=');
		if (*t == '#' || *t == ';' || *t == '\0' || !eq) {
			section_add(cur, NULL, line);
			continue;
		}
		*eq = '\0';
		section_add(cur, trim(t), trim(eq + 1));
	}
	fclose(f);
	return 0;
}

static void clear_all(section_t *global, section_t *cards, int *ncards)
{
	section_clear(global);
	for (int i = 0; i < *ncards; i++)
		section_clear(&cards[i]);
	*ncards = 0;
}

int state_load(void)
{
	clear_all(&g_global, g_cards, &g_ncards);
	return parse_file(state_path(), &g_global, g_cards, &g_ncards);
}

static void write_section(FILE *f, const section_t *s)
{
	for (int i = 0; i < s->n; i++) {
		if (s->e[i].key)
			fprintf(f, "%s = %s\n", s->e[i].key, s->e[i].val);
		else
			fprintf(f, "%s\n", s->e[i].val);
	}
}

/* Renders the state as the file's text (the caller frees it). */
static char *render(const section_t *global, const section_t *cards, int ncards)
{
	char *buf = NULL;
	size_t len = 0;
	FILE *f = open_memstream(&buf, &len);
	write_section(f, global);
	for (int i = 0; i < ncards; i++) {
		fprintf(f, "[card]\n");
		write_section(f, &cards[i]);
	}
	fclose(f);
	return buf;
}

/* Writes the state; the device-change watcher takes it as known (no notification of one's own writes). */
int state_save(void)
{
	char *text = render(&g_global, g_cards, g_ncards);
	char tmp[4096];
	int err = 0;
	snprintf(tmp, sizeof(tmp), "%s.tmp", state_path());
	own_write_begin();
	FILE *f = fopen(tmp, "w");
	if (f) {
		fputs(text, f);
		fclose(f);
		if (rename(tmp, state_path()) != 0)
			err = errno;
	} else {
		err = errno;
	}
	free(text);
	own_write_end();
	return err;
}

/* Reads the state file into a private copy and renders it: the watcher compares these. */
char *state_snapshot(int *ncards, int gws[], char *cardtext[])
{
	section_t global = {0}, cards[MAX_CARDS];
	memset(cards, 0, sizeof(cards));
	int n = 0;
	if (parse_file(state_path(), &global, cards, &n) != 0) {
		*ncards = -1;
		return NULL;
	}
	char *all = render(&global, cards, n);
	*ncards = n;
	for (int i = 0; i < n; i++) {
		gws[i] = (int)get_int(&cards[i], "gw", i);
		cardtext[i] = render(&(section_t){0}, &cards[i], 1);
	}
	clear_all(&global, cards, &n);
	return all;
}

const char *get_str(const section_t *s, const char *key, const char *def)
{
	for (int i = 0; i < s->n; i++)
		if (s->e[i].key && strcmp(s->e[i].key, key) == 0)
			return s->e[i].val;
	return def;
}

long long get_int(const section_t *s, const char *key, long long def)
{
	const char *v = get_str(s, key, NULL);
	return v && *v ? strtoll(v, NULL, 0) : def;
}

double get_double(const section_t *s, const char *key, double def)
{
	const char *v = get_str(s, key, NULL);
	return v && *v ? strtod(v, NULL) : def;
}

void set_str(section_t *s, const char *key, const char *fmt, ...)
{
	char val[1024];
	va_list ap;
	va_start(ap, fmt);
	vsnprintf(val, sizeof(val), fmt, ap);
	va_end(ap);
	for (int i = 0; i < s->n; i++) {
		if (s->e[i].key && strcmp(s->e[i].key, key) == 0) {
			free(s->e[i].val);
			s->e[i].val = strdup(val);
			return;
		}
	}
	section_add(s, key, val);
}

void remove_key(section_t *s, const char *key)
{
	for (int i = 0; i < s->n; i++) {
		if (s->e[i].key && strcmp(s->e[i].key, key) == 0) {
			free(s->e[i].key);
			free(s->e[i].val);
			memmove(&s->e[i], &s->e[i + 1], (s->n - i - 1) * sizeof(entry_t));
			s->n--;
			return;
		}
	}
}

section_t *card_by_gw(int gw)
{
	for (int i = 0; i < g_ncards; i++)
		if (get_int(&g_cards[i], "gw", i) == gw)
			return &g_cards[i];
	return NULL;
}

section_t *card_by_pci(int bus, int dev, int fn)
{
	for (int i = 0; i < g_ncards; i++)
		if (get_int(&g_cards[i], "bus", 0) == bus && get_int(&g_cards[i], "device", 0) == dev &&
		    get_int(&g_cards[i], "function", 0) == fn)
			return &g_cards[i];
	return NULL;
}

/* A partition's key: p0_mode, p1_state, ... */
const char *part_key(int p, const char *name)
{
	static __thread char key[64];
	snprintf(key, sizeof(key), "p%d_%s", p, name);
	return key;
}

/* Gateway letters as the tools name them: 0 -> a, 25 -> z, 26 -> aa. */
int gw_from_name(const char *name)
{
	size_t n = strlen(name);
	if (n == 1 && islower((unsigned char)name[0]))
		return name[0] - 'a';
	if (n == 2 && islower((unsigned char)name[0]) && islower((unsigned char)name[1]))
		return name[1] - 'a' + 26 * (name[0] - 'a' + 1);
	return -1;
}

/* Windows-style paths arrive with backslashes: this machine uses slashes. */
void unix_path(const char *in, char *out, size_t size)
{
	snprintf(out, size, "%s", in ? in : "");
	for (char *p = out; *p; p++)
		if (*p == '\\')
			*p = '/';
}

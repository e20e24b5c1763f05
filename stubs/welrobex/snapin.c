/*
 * STAND-IN for the FlashMAX II card driver's user library welrobex.dll (a device that this machine
 * does not have): the calls of the management snap-in, answered from the simulated cards in the state
 * file, their changes written back to it, and the device-change notification when the file changes.
 */
#include "welrobex.h"

#include <errno.h>
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
#define MAX_GW 256
#define MAX_PATH_W 260

/* di_health_t, di_card_details_t, di_action_reqd_t as the snap-in declares them */
enum { H_CRITICAL = 1, H_WARNING, H_GOOD, H_OFFLINE, H_UNKNOWN };
enum { D_GOOD, D_MISSING_FLASH_SLICES, D_CANNOT_ACCESS_FLASH_MODULES, D_CARD_FROZEN, D_SHUTDOWN_HIGH_TEMP,
       D_TEMP_THRESHOLD_EXCEEDED, D_ADMIN_OFFLINE, D_PARTITION_STATE_NOT_READY, D_LOW_FLASH_RESERVES,
       D_LOW_REMAINING_LIFE, D_UNKNOWN, D_FIRMWARE_MISMATCH, D_UNRECOVERABLE_DPP_RAID_ERROR };
enum { A_GOOD, A_CAPTUREDIAGS_REPLACE, A_RUNDIAGS_SEND2SUPPORT, A_CAPTUREDIAGS_REPLACE_REBOOT,
       A_IMPAIRFLOW_BIOS_FANSPEED_DIFFPCISLOT, A_RUNRESTART, A_PLANREPLACE, A_UPDATECTRLRFW,
       A_INSTALL_UPDATEDDRIVER_UTILS, A_INSTALL_ADDL_DRAM, A_CONTACTSUPPORT, A_FIRMWRE_UPDATE };
enum { NOTIF_DEV_ARRIVAL, NOTIF_DEV_REMOVAL, NOTIF_DEV_CHANGE, NOTIF_INTERNAL_ERROR };
enum { BOOTABLE_UNSPECIFIED, BOOTABLE_ENABLE, BOOTABLE_DISABLE };
#define DEBUG_LOG_ALL_CARDS 128

typedef struct {
	uint64_t total_reported_ue;
} drive_smart_stats_t;

typedef struct {
	uint64_t gatewayId;
	uint64_t partCount;
	uint64_t PartitionNumber[2];
	uint64_t DiskNumber[2];
	uint64_t PhysicalDriveNumber[2];
} per_partition_disknumlist;

typedef struct {
	uint64_t gwCount;
	per_partition_disknumlist disklist[MAX_GW];
} disk_num_list;

static int started(const section_t *card)
{
	return (get_int(card, "devnode_status", 0xA) & 8) != 0;
}

EXPORT int DaltevikIsGwExist(int id)
{
	return state_load() == 0 && card_by_gw(id) && started(card_by_gw(id)) ? 0 : 1;
}

EXPORT int DaltevikIsGwBusDeviceExist(int id)
{
	return state_load() == 0 && card_by_gw(id) ? 0 : 1;
}

EXPORT int DaltevikGetFirmwareVersion(int id, intptr_t *gwRtlRev)
{
	if (state_load() != 0 || !card_by_gw(id))
		return WELROBEX_STATUS_INVALID_CONTROLLER_ID;
	*gwRtlRev = (intptr_t)get_int(card_by_gw(id), "fw", 0);
	return WELROBEX_STATUS_SUCCESS;
}

EXPORT int DaltevikIsDiskMgmtStuck(void)
{
	return state_load() == 0 && get_int(&g_global, "disk_mgmt_stuck", 0) ? 1 : 0;
}

/* The health, state details and action required of a card, from the health codes of the card and of its partitions. */
EXPORT int DaltevikGetHealthSummary(const welrobex_user_card_info_t *info, int *health, int *details, int *action)
{
	static const struct { int code, health, details, action; } rules[] = {
		{ DI_HC_FREEZE_ATTN, H_CRITICAL, D_CARD_FROZEN, A_CAPTUREDIAGS_REPLACE },
		{ DI_HC_MISSING_DB, H_CRITICAL, D_MISSING_FLASH_SLICES, A_CAPTUREDIAGS_REPLACE },
		{ DI_HC_PARTITION_STATE_RO, H_CRITICAL, D_CANNOT_ACCESS_FLASH_MODULES, A_RUNDIAGS_SEND2SUPPORT },
		{ DI_HC_PARTITION_STATE_ADMIN_OFFLINE, H_OFFLINE, D_ADMIN_OFFLINE, A_CONTACTSUPPORT },
		{ DI_HC_PARTITION_STATE_NOT_READY, H_WARNING, D_PARTITION_STATE_NOT_READY, A_RUNRESTART },
		{ DI_HC_TEMP_ABOVE_THRESHOLD, H_WARNING, D_TEMP_THRESHOLD_EXCEEDED, A_IMPAIRFLOW_BIOS_FANSPEED_DIFFPCISLOT },
		{ DI_HC_LIFE_LEFT_PCTAGE, H_WARNING, D_LOW_REMAINING_LIFE, A_PLANREPLACE },
		{ DI_HC_SPARE_LEFT_PCT, H_WARNING, D_LOW_FLASH_RESERVES, A_PLANREPLACE },
		{ DI_HC_FIRMWARE_UPGRADE, H_GOOD, D_FIRMWARE_MISMATCH, A_FIRMWRE_UPDATE },
		{ DI_HC_GOOD, H_GOOD, D_GOOD, A_GOOD },
	};
	int codes = info->health_status;
	for (int p = 0; p < info->num_zones && p < MAX_PARTITIONS; p++)
		codes |= info->parts[p].health_status;
	for (size_t i = 0; i < sizeof(rules) / sizeof(rules[0]); i++) {
		if (codes & rules[i].code) {
			*health = rules[i].health;
			*details = rules[i].details;
			*action = rules[i].action;
			return 0;
		}
	}
	*health = H_UNKNOWN;
	*details = D_UNKNOWN;
	*action = A_CONTACTSUPPORT;
	return 0;
}

EXPORT welrobex_status welrobex_drive_get_smart_stats(int controller_id, int drive_id, drive_smart_stats_t *stats, welrobex_result *result)
{
	section_t *card;
	welrobex_status st = sdk_card(controller_id, result, &card);
	if (st != WELROBEX_STATUS_SUCCESS)
		return st;
	if (drive_id < 0 || drive_id >= get_int(card, "partitions", 1)) {
		set_result(result, 0, "No drive %s on the controller", drive_id ? "1" : "0");
		return WELROBEX_STATUS_INVALID_DRIVE_ID;
	}
	stats->total_reported_ue = (uint64_t)get_int(card, part_key(drive_id, "ue"), 0);
	return WELROBEX_STATUS_SUCCESS;
}

EXPORT welrobex_status welrobex_controller_is_mode_balanced(int controller_id, welrobex_result *result)
{
	section_t *card;
	welrobex_status st = sdk_card(controller_id, result, &card);
	if (st != WELROBEX_STATUS_SUCCESS)
		return st;
	if (get_int(card, "balanced", 0))
		return WELROBEX_STATUS_SUCCESS;
	set_result(result, 0, "The controller is not in balanced mode", NULL);
	return WELROBEX_STATUS_INVALID_MODE;
}

EXPORT welrobex_status welrobex_controller_set_bootable(int controller_id, int config, int persistent, welrobex_result *result)
{
	(void)persistent;
	section_t *card;
	welrobex_status st = sdk_card(controller_id, result, &card);
	if (st != WELROBEX_STATUS_SUCCESS)
		return st;
	if (config != BOOTABLE_ENABLE && config != BOOTABLE_DISABLE) {
		set_result(result, 0, "Invalid boot configuration", NULL);
		return WELROBEX_STATUS_INVALID_PARAMETER;
	}
	if (get_int(card, "rom", 0) <= 0) {
		set_result(result, 0, "The controller has no Boot ROM", NULL);
		return WELROBEX_STATUS_CONTROLLER_STATE_ERROR;
	}
	set_str(card, "bootable", "%d", config == BOOTABLE_ENABLE);
	return saved(result);
}

/* A reconfigured drive is a new, empty disk: no data, no volume, no storage pool. */
static void new_drive(section_t *card, int p, int mode)
{
	set_str(card, part_key(p, "mode"), "%s", mode ? "performance" : "capacity");
	set_str(card, part_key(p, "state"), "READY");
	set_str(card, part_key(p, "read_bytes"), "0");
	set_str(card, part_key(p, "written_bytes"), "0");
	set_str(card, part_key(p, "life"), "%g", get_double(card, "p0_life", 100));
	if (!get_str(card, part_key(p, "disk"), NULL))
		set_str(card, part_key(p, "disk"), "%lld", get_int(card, "p0_disk", 1) + p);
	remove_key(card, part_key(p, "drives"));
	remove_key(card, part_key(p, "folders"));
	remove_key(card, part_key(p, "pool"));
}

static void remove_drive(section_t *card, int p)
{
	static const char *keys[] = { "mode", "state", "life", "reserve", "spare_left", "read_bytes", "written_bytes",
				      "ue", "disk", "drives", "folders", "pool" };
	for (size_t i = 0; i < sizeof(keys) / sizeof(keys[0]); i++)
		remove_key(card, part_key(p, keys[i]));
}

/* The checks of every configuration call: the card may be configured now (fail_config refuses it). */
static welrobex_status config_card(int controller_id, welrobex_result *result, section_t **card)
{
	welrobex_status st = sdk_card(controller_id, result, card);
	if (st != WELROBEX_STATUS_SUCCESS)
		return st;
	const char *fail = get_str(*card, "fail_config", NULL);
	if (fail) {
		set_result(result, EIO, "%s", fail);
		return WELROBEX_STATUS_PLATFORM_ERROR;
	}
	return WELROBEX_STATUS_SUCCESS;
}

/* Configures the controller as num_drives drives (1, or 2 on a double-decker card) of one mode. */
EXPORT welrobex_status welrobex_controller_config_drives(int controller_id, int num_drives, int mode, welrobex_result *result)
{
	section_t *card;
	welrobex_status st = config_card(controller_id, result, &card);
	if (st != WELROBEX_STATUS_SUCCESS)
		return st;
	if (num_drives < 1 || num_drives > 2 || (num_drives == 2 && get_int(card, "decker", 1) != 2)) {
		set_result(result, 0, "The controller cannot be configured as %s drive(s)", num_drives == 2 ? "2" : "these");
		return WELROBEX_STATUS_INVALID_DRIVES;
	}
	if (mode != 0 && mode != 1) {
		set_result(result, 0, "Invalid mode", NULL);
		return WELROBEX_STATUS_INVALID_MODE;
	}
	for (int p = 0; p < 2; p++)
		if (p < num_drives)
			new_drive(card, p, mode);
		else
			remove_drive(card, p);
	set_str(card, "partitions", "%d", num_drives);
	set_str(card, "balanced", "0");
	return saved(result);
}

EXPORT welrobex_status welrobex_drive_set_mode(int controller_id, int drive_id, int mode, welrobex_result *result)
{
	section_t *card;
	welrobex_status st = config_card(controller_id, result, &card);
	if (st != WELROBEX_STATUS_SUCCESS)
		return st;
	if (drive_id < 0 || drive_id >= get_int(card, "partitions", 1)) {
		set_result(result, 0, "No such drive on the controller", NULL);
		return WELROBEX_STATUS_INVALID_DRIVE_ID;
	}
	if (mode != 0 && mode != 1) {
		set_result(result, 0, "Invalid mode", NULL);
		return WELROBEX_STATUS_INVALID_MODE;
	}
	new_drive(card, drive_id, mode);
	return saved(result);
}

/* Factory settings: one drive in maximum capacity mode. */
EXPORT welrobex_status welrobex_controller_factory_reset(int controller_id, welrobex_result *result)
{
	return welrobex_controller_config_drives(controller_id, 1, 0, result);
}

/* Whether the card's disks (check 0: all of them; 1: that partition's) may be configured now:
 * 0, or the Win32 error that the disk state gives (the card's config_check). */
EXPORT int DaltevikDiskStateAllowsConfig(const char *gw_name, int partition, int check)
{
	(void)partition;
	(void)check;
	if (state_load() != 0 || !card_by_gw(gw_from_name(gw_name)))
		return -1;
	return (int)get_int(card_by_gw(gw_from_name(gw_name)), "config_check", 0);
}

/* Writes a diagnostics report of one card, or of all cards (id 128), into <data_dir>/welrobex-diags-data. */
EXPORT welrobex_status welrobex_controller_extract_debug_log(int controller_id, int level, const char *data_dir, const char *temp_dir,
							       welrobex_result *result)
{
	(void)temp_dir;
	section_t *card = NULL;
	if (controller_id != DEBUG_LOG_ALL_CARDS) {
		welrobex_status st = sdk_card(controller_id, result, &card);
		if (st != WELROBEX_STATUS_SUCCESS)
			return st;
	} else if (state_load() != 0) {
		set_result(result, ENOENT, "Unable to read the card state", NULL);
		return WELROBEX_STATUS_PLATFORM_ERROR;
	}
	char dir[4096], path[4200];
	unix_path(data_dir, dir, sizeof(dir));
	strncat(dir, "/welrobex-diags-data", sizeof(dir) - strlen(dir) - 1);
	if (mkdir(dir, 0755) != 0 && errno != EEXIST) {
		set_result(result, errno, "Unable to create %s", dir);
		return WELROBEX_STATUS_PLATFORM_ERROR;
	}
	char stamp[32];
	time_t now = time(NULL);
	strftime(stamp, sizeof(stamp), "%Y%m%d-%H%M%S", localtime(&now));
	snprintf(path, sizeof(path), "%s/welrobex-diags-%s-%s.txt", dir, card ? get_str(card, "serial", "card") : "all", stamp);
	FILE *f = fopen(path, "w");
	if (!f) {
		set_result(result, errno, "Unable to write %s", path);
		return WELROBEX_STATUS_PLATFORM_ERROR;
	}
	fprintf(f, "welrobex diagnostics (%s), driver %s\n", level ? "verbose" : "normal", get_str(&g_global, "driver_version", "3.3.0"));
	for (int i = 0; i < g_ncards; i++) {
		if (card && card != &g_cards[i])
			continue;
		fprintf(f, "\n[welrobex gateway %lld]\n", get_int(&g_cards[i], "gw", i));
		for (int k = 0; k < g_cards[i].n; k++)
			if (g_cards[i].e[k].key && (level || strncmp(g_cards[i].e[k].key, "p", 1) != 0 || g_cards[i].e[k].key[2] != '_'))
				fprintf(f, "%s = %s\n", g_cards[i].e[k].key, g_cards[i].e[k].val);
	}
	fclose(f);
	return WELROBEX_STATUS_SUCCESS;
}

/* Drive mapping: the Windows disk of each partition, its drive letters, mounted folders and storage pools. */
EXPORT int DaltevikGetDriveList(disk_num_list *list)
{
	int err = state_load();
	if (err)
		return err;
	memset(list, 0, sizeof(*list));
	for (int i = 0; i < g_ncards && i < MAX_GW; i++) {
		section_t *card = &g_cards[i];
		if (!started(card))
			continue;
		per_partition_disknumlist *ppd = &list->disklist[list->gwCount++];
		ppd->gatewayId = (uint64_t)get_int(card, "gw", i);
		for (int p = 0; p < get_int(card, "partitions", 1) && p < 2; p++) {
			if (!get_str(card, part_key(p, "disk"), NULL))
				continue;
			ppd->PartitionNumber[ppd->partCount] = p;
			ppd->DiskNumber[ppd->partCount] = ppd->PhysicalDriveNumber[ppd->partCount] = (uint64_t)get_int(card, part_key(p, "disk"), 0);
			ppd->partCount++;
		}
	}
	return 0;
}

/* The partition (of a started card) that is this Windows disk. */
static const char *disk_value(uint64_t disk, const char *name)
{
	for (int i = 0; i < g_ncards; i++)
		for (int p = 0; p < get_int(&g_cards[i], "partitions", 1) && p < 2; p++)
			if (started(&g_cards[i]) && get_str(&g_cards[i], part_key(p, "disk"), NULL) &&
			    (uint64_t)get_int(&g_cards[i], part_key(p, "disk"), 0) == disk)
				return get_str(&g_cards[i], part_key(p, name), "");
	return NULL;
}

EXPORT int DaltevikGetMountedDrives(uint64_t disk, uint64_t *drives)
{
	*drives = 0;
	int err = state_load();
	if (err)
		return err;
	const char *letters = disk_value(disk, "drives");
	if (!letters)
		return ENODEV;
	for (const char *c = letters; *c; c++)
		if (*c >= 'A' && *c <= 'Z')
			*drives |= 1ULL << (*c - 'A');
	return 0;
}

EXPORT int DaltevikGetVolumeNames(uint64_t disk, int32_t *size, int32_t count, uint16_t *names)
{
	int err = state_load();
	if (err)
		return err;
	const char *folders = disk_value(disk, "folders");
	if (!folders)
		return ENODEV;
	int n = 0;
	for (const char *start = folders; *start; n++) {
		const char *end = strchr(start, ';');
		size_t len = end ? (size_t)(end - start) : strlen(start);
		if (names && n < count) {
			uint16_t *name = names + (size_t)n * MAX_PATH_W;
			size_t i = 0;
			for (; i < len && i < MAX_PATH_W - 1; i++)
				name[i] = (unsigned char)start[i];
			name[i] = 0;
		}
		start = end ? end + 1 : start + len;
	}
	*size = names && count < n ? count : n;
	return 0;
}

/* Device-change notification: while an application is registered, a thread watches the state file;
 * a change made by another process calls the callback (a card changed, arrived or was removed).
 * Changes written by this process (state_save) are taken as known. */
typedef void (*dev_event_cb)(void *context, int reason, uint64_t dev_id);

static pthread_t g_watcher;
static pthread_mutex_t g_watch_lock = PTHREAD_MUTEX_INITIALIZER;
static volatile int g_watching;
static dev_event_cb g_callback;
static void *g_context;
static char *g_known;
static int g_known_n = -1, g_known_gw[MAX_CARDS];
static char *g_known_card[MAX_CARDS];

static void forget_known(void)
{
	free(g_known);
	for (int i = 0; i < g_known_n; i++)
		free(g_known_card[i]);
	g_known = NULL;
	g_known_n = -1;
}

static void take_as_known(void)
{
	forget_known();
	g_known = state_snapshot(&g_known_n, g_known_gw, g_known_card);
}

/* The watcher waits while this process writes the state file, then takes what it wrote as known. */
void own_write_begin(void)
{
	pthread_mutex_lock(&g_watch_lock);
}

void own_write_end(void)
{
	if (g_watching)
		take_as_known();
	pthread_mutex_unlock(&g_watch_lock);
}

static int index_of(int gw, const int gws[], int n)
{
	for (int i = 0; i < n; i++)
		if (gws[i] == gw)
			return i;
	return -1;
}

static void *watch(void *unused)
{
	(void)unused;
	while (g_watching) {
		usleep(300000);
		int n, gws[MAX_CARDS], events = 0, reasons[2 * MAX_CARDS], ids[2 * MAX_CARDS];
		char *cards[MAX_CARDS];
		pthread_mutex_lock(&g_watch_lock);
		char *now = state_snapshot(&n, gws, cards);
		if (now && g_known && strcmp(now, g_known) != 0) {
			for (int i = 0; i < n; i++) {
				int k = index_of(gws[i], g_known_gw, g_known_n);
				if (k < 0 || strcmp(cards[i], g_known_card[k]) != 0) {
					reasons[events] = k < 0 ? NOTIF_DEV_ARRIVAL : NOTIF_DEV_CHANGE;
					ids[events++] = gws[i];
				}
			}
			for (int k = 0; k < g_known_n; k++)
				if (index_of(g_known_gw[k], gws, n) < 0) {
					reasons[events] = NOTIF_DEV_REMOVAL;
					ids[events++] = g_known_gw[k];
				}
		}
		if (now) {
			forget_known();
			g_known = now;
			g_known_n = n;
			memcpy(g_known_gw, gws, sizeof(gws[0]) * n);
			memcpy(g_known_card, cards, sizeof(cards[0]) * n);
		}
		pthread_mutex_unlock(&g_watch_lock);
		for (int e = 0; e < events && g_watching; e++)
			g_callback(g_context, reasons[e], (uint64_t)ids[e]);
	}
	return NULL;
}

EXPORT int welrobexRegisterDevAppEvent(dev_event_cb callback, void *context)
{
	if (g_watching || !callback)
		return EINVAL;
	g_callback = callback;
	g_context = context;
	pthread_mutex_lock(&g_watch_lock);
	g_watching = 1;
	take_as_known();
	pthread_mutex_unlock(&g_watch_lock);
	return pthread_create(&g_watcher, NULL, watch, NULL);
}

EXPORT int welrobexUnregisterDevAppEvent(void)
{
	if (!g_watching)
		return EINVAL;
	g_watching = 0;
	pthread_join(g_watcher, NULL);
	pthread_mutex_lock(&g_watch_lock);
	forget_known();
	pthread_mutex_unlock(&g_watch_lock);
	return 0;
}

/*
 * STAND-IN for the FlashMAX II card driver's user library welrobex.dll (a device that this
 * machine does not have).  Every function answers from the simulated cards in the state file
 * (see state.c and stubs/cards.ini) and writes what it changes back to that file.
 */
#include "welrobex.h"

#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))

typedef struct {
	int32_t numCards;
	int32_t gwIds[MAX_CARDS];
	int32_t pciBuses[MAX_CARDS];
	int32_t pciDevices[MAX_CARDS];
} card_data_t;

typedef struct {
	uint32_t statusCode;
	uint32_t problemCode;
} devnode_status_t;

typedef void (*progress_cb)(int *cursor, uint32_t numerator, uint32_t denom, const char *msg);

static int g_initialized;
static void *g_mapped[MAX_CARDS * 4];

#define BEACON_LOCATION 0x500
#define MAPPED_SIZE 0x1000

void set_result(welrobex_result *r, int platform_error, const char *fmt, const char *arg)
{
	if (!r)
		return;
	r->platform_error = platform_error;
	snprintf(r->reason, REASON_LEN, fmt, arg ? arg : "");
}

static void copy_str(char *dst, size_t size, const char *src)
{
	memset(dst, 0, size);
	strncpy(dst, src ? src : "", size - 1);
}

/* Loads the state and finds the card; a welrobex status for the SDK's calls. */
welrobex_status sdk_card(int gw, welrobex_result *r, section_t **card)
{
	if (!g_initialized) {
		set_result(r, 0, "SDK is not initialized", NULL);
		return WELROBEX_STATUS_SDK_NOT_INITIALIZED;
	}
	int err = state_load();
	if (err) {
		set_result(r, err, "Unable to read the card state: %s", strerror(err));
		return WELROBEX_STATUS_PLATFORM_ERROR;
	}
	*card = card_by_gw(gw);
	if (!*card) {
		char id[16];
		snprintf(id, sizeof(id), "%d", gw);
		set_result(r, 0, "No controller with id %s", id);
		return WELROBEX_STATUS_INVALID_CONTROLLER_ID;
	}
	set_result(r, 0, "", NULL);
	return WELROBEX_STATUS_SUCCESS;
}

/* Writes the changed state; a welrobex status for the SDK's calls. */
welrobex_status saved(welrobex_result *result)
{
	int err = state_save();
	if (err) {
		set_result(result, err, "Unable to write the card state: %s", strerror(err));
		return WELROBEX_STATUS_PLATFORM_ERROR;
	}
	return WELROBEX_STATUS_SUCCESS;
}

EXPORT int DaltevikGetGWIDandPCI(card_data_t **cardData)
{
	int err = state_load();
	if (err)
		return err;
	card_data_t *c = *cardData;
	memset(c, 0, sizeof(*c));
	c->numCards = g_ncards;
	for (int i = 0; i < g_ncards; i++) {
		c->gwIds[i] = (int32_t)get_int(&g_cards[i], "gw", i);
		c->pciBuses[i] = (int32_t)get_int(&g_cards[i], "bus", 0);
		c->pciDevices[i] = (int32_t)((get_int(&g_cards[i], "device", 0) << 16) | get_int(&g_cards[i], "function", 0));
	}
	return 0;
}

EXPORT void DaltevikGetCardTypeGUI(int bus, int dev, int fn, int num_cards, char *cardtype, int *isB4, uint16_t *devId)
{
	(void)num_cards;
	cardtype[0] = '\0';
	if (state_load() != 0)
		return;
	section_t *card = card_by_pci(bus, dev, fn);
	if (!card)
		return;
	snprintf(cardtype, 10, "%s", get_str(card, "type", ""));
	*isB4 = (int)get_int(card, "b4", 0);
	*devId = (uint16_t)get_int(card, "devid", 0);
}

EXPORT int DaltevikGetFirmwareVerAndFlashTypeVerGUI(int gw, int bus, int dev, int fn, int isB4, uint64_t *gwRtlRev,
						     uint64_t *sydRtlRev, uint16_t *flashId, int *beacon, uint16_t devId)
{
	(void)isB4;
	(void)devId;
	int err = state_load();
	if (err)
		return err;
	section_t *card = card_by_gw(gw);
	if (!card || card != card_by_pci(bus, dev, fn))
		return ENODEV;
	*gwRtlRev = (uint64_t)get_int(card, "fw", 0);
	*sydRtlRev = (uint64_t)get_int(card, "flash_rev", 0);
	*flashId = (uint16_t)get_int(card, "flash_id", 0);
	*beacon = get_int(card, "beacon", 0) != 0;
	return 0;
}

EXPORT int DaltevikGetNumPlatters(int controller_id, int *no_of_platters)
{
	*no_of_platters = 0;
	int err = state_load();
	if (err)
		return err;
	if (!card_by_gw(controller_id))
		return ENODEV;
	*no_of_platters = (int)get_int(card_by_gw(controller_id), "platters", 1);
	return 0;
}

EXPORT int welrobexGetCardStatus(int id, devnode_status_t *status)
{
	int err = state_load();
	if (err)
		return err;
	section_t *card = card_by_gw(id);
	if (!card)
		return ENODEV;
	status->statusCode = (uint32_t)get_int(card, "devnode_status", 0xA);
	status->problemCode = (uint32_t)get_int(card, "problem_code", 0);
	return 0;
}

static int is_performance(const section_t *card, int p)
{
	char key[32];
	snprintf(key, sizeof(key), "p%d_mode", p);
	return strcmp(get_str(card, key, "capacity"), "performance") == 0;
}

static int partition_health_code(const section_t *card, int p)
{
	const char *state = get_str(card, part_key(p, "state"), "READY");
	if (strstr(state, "OFFLINE"))
		return DI_HC_PARTITION_STATE_ADMIN_OFFLINE;
	if (strstr(state, "NOT READY"))
		return DI_HC_PARTITION_STATE_NOT_READY;
	if (strstr(state, "READ ONLY"))
		return DI_HC_PARTITION_STATE_RO;
	if (get_double(card, part_key(p, "life"), 100) < 10)
		return DI_HC_LIFE_LEFT_PCTAGE;
	if (get_double(card, part_key(p, "spare_left"), 100) < 10)
		return DI_HC_SPARE_LEFT_PCT;
	return DI_HC_GOOD;
}

static int card_health_code(const section_t *card)
{
	int codes = (int)get_int(card, "attention", 0);
	if (get_int(card, "freeze", 0))
		codes |= DI_HC_FREEZE_ATTN;
	if (get_int(card, "temperature", 40) >= get_int(card, "high_temp_warn", 78))
		codes |= DI_HC_TEMP_ABOVE_THRESHOLD;
	if (get_int(card, "fw", 0) < get_int(card, "latest_fw", 0))
		codes |= DI_HC_FIRMWARE_UPGRADE;
	return codes ? codes : DI_HC_GOOD;
}

static const char *health_text(int codes)
{
	if (codes & (DI_HC_FREEZE_ATTN | DI_HC_MISSING_DB | DI_HC_PARTITION_STATE_RO))
		return "CRITICAL";
	if (codes & ~(DI_HC_GOOD | DI_HC_FIRMWARE_UPGRADE))
		return "WARNING";
	return "GOOD";
}

uint64_t partition_usable_bytes(const section_t *card, int p)
{
	int parts = (int)get_int(card, "partitions", 1);
	double raw = get_double(card, "raw_gb", 0) * 1e9 / (parts > 0 ? parts : 1);
	return (uint64_t)(raw * (is_performance(card, p) ? 0.6 : 0.8));
}

static void fill_partition(const section_t *card, int p, part_info_t *part)
{
	int parts = (int)get_int(card, "partitions", 1);
	part->part = (uint16_t)p;
	part->db_count = (uint16_t)(get_int(card, "dbs", 8) / parts);
	part->flags = is_performance(card, p) ? 2u : 0u;
	part->valid = 1;
	part->raw_capacity = (uint64_t)(get_double(card, "raw_gb", 0) * 1e9 / parts);
	part->usable_capacity = partition_usable_bytes(card, p);
	part->read_bytes = part->user_read_bytes = (uint64_t)get_int(card, part_key(p, "read_bytes"), 0);
	part->write_bytes = part->user_write_bytes = (uint64_t)get_int(card, part_key(p, "written_bytes"), 0);
	part->flash_read_bytes = part->read_bytes;
	part->flash_write_bytes = part->write_bytes;
	part->num_unrecoverable_errors = (uint64_t)get_int(card, part_key(p, "ue"), 0);
	part->remaining_life = get_double(card, part_key(p, "life"), 100);
	part->spare_left_pct = get_double(card, part_key(p, "spare_left"), 100);
	part->spare_reserve_pct = get_double(card, part_key(p, "reserve"), 100);
	part->health_status = partition_health_code(card, p);
	copy_str(part->health, STR_LEN, health_text(part->health_status));
	copy_str(part->state, STR_LEN, get_str(card, part_key(p, "state"), "READY"));
}

EXPORT int DaltevikQueryGatewayUserInformation(const char *gw_name, welrobex_user_card_info_t *info)
{
	int err = state_load();
	if (err)
		return err;
	section_t *card = card_by_gw(gw_from_name(gw_name));
	if (!card)
		return ENODEV;
	memset(info, 0, sizeof(*info));
	info->version = 1;
	info->gw = (uint16_t)gw_from_name(gw_name);
	info->num_zones = (uint16_t)get_int(card, "partitions", 1);
	info->temperature = (int32_t)get_int(card, "temperature", 40);
	info->low_temp_warn = (int32_t)get_int(card, "low_temp_warn", 0);
	info->low_temp_shutdown = (int32_t)get_int(card, "low_temp_shutdown", -10);
	info->high_temp_warn = (int32_t)get_int(card, "high_temp_warn", 78);
	info->high_temp_shutdown = (int32_t)get_int(card, "high_temp_shutdown", 85);
	info->freeze = (int32_t)get_int(card, "freeze", 0);
	info->temperature_status = info->temperature >= info->high_temp_warn ? 2 : 1;
	info->num_dbs = info->max_flash_modules = (uint32_t)get_int(card, "dbs", 8);
	info->module_controller_revision = (uint32_t)get_int(card, "fw", 0);
	info->health_status = card_health_code(card);
	info->decker_type = (uint32_t)get_int(card, "decker", 1);
	info->temp_throttle_status = (uint32_t)get_int(card, "throttle", 0);
	info->perf_ratio = (uint32_t)get_int(card, "perf_ratio", 100);
	info->raw_capacity = (uint64_t)(get_double(card, "raw_gb", 0) * 1e9);
	info->current_fw_revision = (uint64_t)get_int(card, "fw", 0);
	info->latest_fw_revision = (uint64_t)get_int(card, "latest_fw", 0);
	info->rom_svn_rev = (uint32_t)get_int(card, "rom", 0);
	info->bootable = (uint32_t)get_int(card, "bootable", 0);
	copy_str(info->card_health, STR_LEN, health_text(info->health_status));
	copy_str(info->card_serial, STR_LEN, get_str(card, "serial", ""));
	copy_str(info->manufacturer, STR_LEN, get_str(card, "manufacturer", ""));
	copy_str(info->board_type, STR_LEN, get_str(card, "type", ""));
	copy_str(info->flash_type, STR_LEN, get_str(card, "flash_type", "MLC"));
	copy_str(info->marketing_name, STR_LEN, get_str(card, "model", ""));
	copy_str(info->vendor_spec, 64, get_str(card, "vendor_spec", ""));
	for (int p = 0; p < info->num_zones && p < MAX_PARTITIONS; p++) {
		fill_partition(card, p, &info->parts[p]);
		info->logical_size += info->parts[p].usable_capacity;
	}
	for (uint32_t d = 0; d < info->num_dbs && d < MAX_PARTITIONS; d++) {
		info->db_info[d].fm_id = d;
		info->db_info[d].raw_cap = info->raw_capacity / info->num_dbs;
		info->db_info[d].life_left = info->parts[0].remaining_life;
		copy_str(info->db_info[d].health, STR_LEN, "GOOD");
	}
	info->flash_info.flash_type = 2;
	info->pci_id.device = (uint16_t)get_int(card, "devid", 0);
	return 0;
}

EXPORT welrobex_status welrobex_sdk_init(uint64_t api_version, welrobex_version *version, welrobex_result *result)
{
	unsigned major = (unsigned)(api_version >> 16), minor = (unsigned)(api_version & 0xffff);
	memset(result, 0, sizeof(*result));
	if (major != SDK_MAJOR || minor > SDK_MINOR) {
		snprintf(result->reason, REASON_LEN, "API version %u.%u is not supported by SDK %d.%d", major, minor,
			 SDK_MAJOR, SDK_MINOR);
		return WELROBEX_STATUS_API_MISMATCH;
	}
	int err = state_load();
	if (err) {
		snprintf(result->reason, REASON_LEN, "Driver is not loaded (%s: %s)", state_path(), strerror(err));
		return WELROBEX_STATUS_DRIVER_NOT_LOADED;
	}
	version->sdk_version = ((uint64_t)SDK_MAJOR << 16) | SDK_MINOR;
	copy_str(version->sw_version, SW_VERSION_LEN, get_str(&g_global, "driver_version", "3.3.0"));
	g_initialized = 1;
	return WELROBEX_STATUS_SUCCESS;
}

EXPORT welrobex_status welrobex_sdk_uninit(welrobex_result *result)
{
	memset(result, 0, sizeof(*result));
	if (!g_initialized) {
		copy_str(result->reason, REASON_LEN, "SDK is not initialized");
		return WELROBEX_STATUS_SDK_NOT_INITIALIZED;
	}
	g_initialized = 0;
	return WELROBEX_STATUS_SUCCESS;
}

EXPORT const char *welrobex_sdk_get_platform_error(int platform_error)
{
	return strerror(platform_error);
}

/* The number that follows the marker in the image's name: svn61033, -73841. */
static long revision_from_name(const char *path, const char *marker)
{
	const char *base = strrchr(path, '/');
	base = base ? base + 1 : path;
	const char *m = strstr(base, marker);
	return m ? strtol(m + strlen(marker), NULL, 10) : 0;
}

/* Writes one image region, reporting each step and the progress through the callback. */
static int flash_region(const unsigned char *image, long size, const char *region, const char *fail, progress_cb cb)
{
	static const char *steps[] = {"Erasing", "Programming", "Verifying"};
	int cursor = 0;
	char msg[64];
	snprintf(msg, sizeof(msg), "Flashing the image%s", region);
	cb(&cursor, 0, 1, msg);
	for (int s = 0; s < 3; s++) {
		snprintf(msg, sizeof(msg), "%s ...", steps[s]);
		cb(&cursor, 0, 1, msg);
		unsigned long sum = 0;
		for (long done = 0; done < size;) {
			long chunk = size / 16 + 1;
			for (long i = done; i < done + chunk && i < size; i++)
				sum += image[i];
			done = done + chunk < size ? done + chunk : size;
			cb(&cursor, (uint32_t)done, (uint32_t)size, NULL);
			usleep(15000);
			if (fail && s == 1 && done * 2 >= size)
				return -1;
		}
		(void)sum;
	}
	return 0;
}

EXPORT welrobex_status welrobex_controller_do_firmware_update_ex(int controller_id, const char *fw_filename,
								 welrobex_result *result, progress_cb cb)
{
	section_t *card;
	welrobex_status st = sdk_card(controller_id, result, &card);
	if (st != WELROBEX_STATUS_SUCCESS)
		return st;
	char path[4096];
	unix_path(fw_filename, path, sizeof(path));
	FILE *f = fopen(path, "rb");
	if (!f) {
		set_result(result, errno, "Unable to open the firmware image %s", fw_filename);
		return WELROBEX_STATUS_INVALID_FIRMWARE;
	}
	fseek(f, 0, SEEK_END);
	long size = ftell(f);
	fseek(f, 0, SEEK_SET);
	unsigned char *image = size > 0 ? malloc(size) : NULL;
	if (size <= 0 || fread(image, 1, size, f) != (size_t)size) {
		fclose(f);
		free(image);
		set_result(result, 0, "The firmware image %s is empty", fw_filename);
		return WELROBEX_STATUS_INVALID_FIRMWARE;
	}
	fclose(f);

	const char *fail = get_str(card, "fail_update", NULL);
	int rom = strstr(path, ".romx") != NULL;
	int rc = rom ? flash_region(image, size, "", fail, cb)
		     : flash_region(image, size / 2, " (P)", fail, cb) ?: flash_region(image + size / 2, size - size / 2, " (S)", fail, cb);
	free(image);
	if (rc != 0) {
		set_result(result, EIO, "%s", fail);
		return WELROBEX_STATUS_PLATFORM_ERROR;
	}
	if (rom)
		set_str(card, "rom", "%ld", revision_from_name(path, "-"));
	else
		set_str(card, "fw", "%ld", revision_from_name(path, "svn"));
	return saved(result);
}

EXPORT int welrobex_controller_do_nor_migration_from_v6_to_v5(int gwID, welrobex_result *result)
{
	section_t *card;
	welrobex_status st = sdk_card(gwID, result, &card);
	if (st != WELROBEX_STATUS_SUCCESS)
		return st;
	set_str(card, "nor", "v5");
	return saved(result);
}

/* Maps the card's memory: a block per card whose beacon word is at 0x500. */
EXPORT int DaltevikInitBusFirmwareGUI(int gw, int bus, int dev, int fn, void **addr)
{
	if (state_load() != 0 || gw < 0 || gw >= MAX_CARDS * 4)
		return 0;
	section_t *card = card_by_gw(gw);
	if (!card || card != card_by_pci(bus, dev, fn))
		return 0;
	if (!g_mapped[gw])
		g_mapped[gw] = calloc(1, MAPPED_SIZE);
	*(uint64_t *)((char *)g_mapped[gw] + BEACON_LOCATION) = (uint64_t)get_int(card, "beacon", 0);
	*addr = g_mapped[gw];
	return 1;
}

/* Unmaps it: what was written to the beacon word stays on the card. */
EXPORT int DaltevikUnmapDeviceGUI(int gw, int bus, int dev, int fn)
{
	(void)bus;
	(void)dev;
	(void)fn;
	if (gw < 0 || gw >= MAX_CARDS * 4 || !g_mapped[gw] || state_load() != 0)
		return 0;
	uint64_t beacon = *(uint64_t *)((char *)g_mapped[gw] + BEACON_LOCATION);
	free(g_mapped[gw]);
	g_mapped[gw] = NULL;
	section_t *card = card_by_gw(gw);
	if (!card)
		return 0;
	if ((uint64_t)get_int(card, "beacon", 0) != beacon) {
		set_str(card, "beacon", "%llu", (unsigned long long)beacon);
		return state_save() == 0;
	}
	return 1;
}

/* Whether the card's drive is in a Storage Pool: names are UTF-16, as Windows gives them. */
static void put_wide(uint16_t *dst, int len, const char *src)
{
	int i = 0;
	for (; src && src[i] && i < len - 1; i++)
		dst[i] = (unsigned char)src[i];
	if (len > 0)
		dst[i] = 0;
}

EXPORT int DaltevikGetConcreteStorPoolInfo(int ctrl_id, int drive_id, int *csp_usage, uint16_t *disk_name, int disk_len,
					   uint16_t *csp_name, int csp_len)
{
	*csp_usage = 0;
	int err = state_load();
	if (err)
		return err;
	section_t *card = card_by_gw(ctrl_id);
	if (!card)
		return ENODEV;
	const char *pool = get_str(card, part_key(drive_id, "pool"), "");
	if (drive_id >= get_int(card, "partitions", 1) || !*pool)
		return 0;
	char disk[64];
	snprintf(disk, sizeof(disk), "PhysicalDisk%lld", get_int(card, part_key(drive_id, "disk"), 0));
	*csp_usage = 1;
	put_wide(disk_name, disk_len, disk);
	put_wide(csp_name, csp_len, pool);
	return 0;
}

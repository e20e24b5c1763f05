/*
 * STAND-IN for the FlashMAX II card driver's user library welrobex.dll (a device that this
 * machine does not have): its types, laid out exactly as the firmware tool and the snap-in
 * declare them (welrobex_user_card_info_t is 18568 bytes), and the simulated cards' state.
 */
#ifndef WELROBEX_STUB_H
#define WELROBEX_STUB_H

#include <stddef.h>
#include <stdint.h>

#define MAX_CARDS 64
#define MAX_PARTITIONS 16
#define STR_LEN 128
#define REASON_LEN 255
#define SW_VERSION_LEN 255

#define SDK_MAJOR 3
#define SDK_MINOR 3

typedef enum {
	WELROBEX_STATUS_SUCCESS = 0,
	WELROBEX_STATUS_INVALID_PARAMETER,
	WELROBEX_STATUS_SDK_NOT_INITIALIZED,
	WELROBEX_STATUS_INVALID_DEVICE_NAME,
	WELROBEX_STATUS_INVALID_MODE,
	WELROBEX_STATUS_INVALID_REQUEST,
	WELROBEX_STATUS_INVALID_CONTROLLER_ID,
	WELROBEX_STATUS_INVALID_DRIVE_ID,
	WELROBEX_STATUS_INVALID_DRIVES,
	WELROBEX_STATUS_INVALID_BEACON_STATE,
	WELROBEX_STATUS_CONTROLLER_STATE_ERROR,
	WELROBEX_STATUS_OPERATION_IN_PROGRESS,
	WELROBEX_STATUS_API_MISMATCH,
	WELROBEX_STATUS_FILE_SIGN_ERROR,
	WELROBEX_STATUS_INVALID_LOGGING_LEVEL,
	WELROBEX_STATUS_DRIVER_NOT_LOADED,
	WELROBEX_STATUS_INVALID_FIRMWARE,
	WELROBEX_STATUS_PLATFORM_ERROR,
} welrobex_status;

/* Card health codes (di_health_code_t) */
#define DI_HC_MISSING_DB 0x20
#define DI_HC_FREEZE_ATTN 0x100
#define DI_HC_PARTITION_STATE_NOT_READY 0x800
#define DI_HC_PARTITION_STATE_RO 0x1000
#define DI_HC_SPARE_LEFT_PCT 0x2000
#define DI_HC_PARTITION_STATE_ADMIN_OFFLINE 0x100000
#define DI_HC_TEMP_ABOVE_THRESHOLD 0x200000
#define DI_HC_LIFE_LEFT_PCTAGE 0x400000
#define DI_HC_FIRMWARE_UPGRADE 0x800000
#define DI_HC_GOOD 0x40000000

#pragma pack(push, 1)
typedef struct {
	uint64_t sdk_version;
	char sw_version[SW_VERSION_LEN];
} welrobex_version;

typedef struct {
	int32_t platform_error;
	char reason[REASON_LEN];
} welrobex_result;
#pragma pack(pop)

typedef struct {
	uint16_t part;
	uint16_t db_count;
	uint32_t flags;
	uint64_t valid;
	uint64_t raw_capacity;
	uint64_t read_bytes;
	uint64_t write_bytes;
	uint64_t usable_capacity;
	uint64_t dbs_belongs_to_part;
	uint64_t flash_read_bytes;
	uint64_t flash_write_bytes;
	uint64_t user_read_bytes;
	uint64_t user_write_bytes;
	uint64_t num_unrecoverable_errors;
	uint64_t num_recovered_errors;
	double remaining_life;
	uint32_t gc_spare_pct;
	uint32_t data_attribute;
	uint64_t ftl_sector;
	char health[STR_LEN];
	char state[STR_LEN];
	double spare_left_pct;
	double spare_reserve_pct;
	int32_t consolidated_health;
	int32_t health_status;
} part_info_t;

typedef struct {
	uint32_t fm_id;
	uint64_t raw_cap;
	double life_left;
	uint32_t status;
	char health[STR_LEN];
} db_info_t;

typedef struct {
	uint16_t version;
	uint16_t gw;
	uint16_t num_zones;
	int32_t temperature;
	int32_t low_temp_warn;
	int32_t low_temp_shutdown;
	int32_t high_temp_warn;
	int32_t high_temp_shutdown;
	int32_t freeze;
	int32_t temperature_status;
	uint32_t max_flash_modules;
	uint32_t module_controller_revision;
	uint32_t module_ucode_revision;
	uint32_t tachion_controller_freq;
	int32_t health_status;
	uint32_t num_dbs;
	uint32_t decc_enable;
	uint32_t working_slicemask;
	uint32_t watermark_slicemask;
	uint32_t slices_per_db;
	uint32_t channels_per_slice;
	uint32_t subchannels_per_channel;
	uint32_t decker_type;
	uint32_t num_raid_groups;
	uint32_t temp_throttle_status;
	uint32_t perf_ratio;
	uint64_t max_pe_count;
	uint64_t slice_size;
	uint64_t raw_capacity;
	uint64_t logical_size;
	uint64_t current_fw_revision;
	uint64_t latest_fw_revision;
	uint32_t rom_svn_rev;
	uint32_t bootable;
	char card_health[STR_LEN];
	char card_serial[STR_LEN];
	char manufacturer[STR_LEN];
	char board_type[STR_LEN];
	char flash_type[STR_LEN];
	char marketing_name[STR_LEN];
	char vendor_spec[64];
	char product_iden[STR_LEN];
	char cfi[STR_LEN];
	part_info_t parts[MAX_PARTITIONS];
	db_info_t db_info[MAX_PARTITIONS];
	uint64_t rd_only_raid_group[512];
	uint64_t multi_failure_raid_group[512];
	struct { uint32_t up_day, up_hr, up_min, up_sec; } driver_uptime;
	struct { int32_t flash_type; } flash_info;
	struct { uint8_t irq, link_width, link_speed, ce, nfe, fe, unsup, alignment_dummy; } pci_status;
	struct { uint16_t vendor, device, subsystem_vendor, subsystem_device; uint8_t revision, alignment_dummy[3]; } pci_id;
} welrobex_user_card_info_t;

_Static_assert(sizeof(part_info_t) == 408, "part_info_t layout");
_Static_assert(sizeof(db_info_t) == 160, "db_info_t layout");
_Static_assert(sizeof(welrobex_user_card_info_t) == 18568, "welrobex_user_card_info_t layout");

/* The state file */
typedef struct {
	char *key; /* NULL: a comment or blank line kept in val */
	char *val;
} entry_t;

typedef struct {
	entry_t *e;
	int n, cap;
} section_t;

/* Each thread reads the state file into its own copy (the programs call from several threads). */
extern __thread section_t g_global;
extern __thread section_t g_cards[MAX_CARDS];
extern __thread int g_ncards;

const char *state_path(void);
int state_load(void);
int state_save(void);
char *state_snapshot(int *ncards, int gws[], char *cardtext[]);
const char *get_str(const section_t *s, const char *key, const char *def);
long long get_int(const section_t *s, const char *key, long long def);
double get_double(const section_t *s, const char *key, double def);
void set_str(section_t *s, const char *key, const char *fmt, ...);
void remove_key(section_t *s, const char *key);
section_t *card_by_gw(int gw);
section_t *card_by_pci(int bus, int dev, int fn);
int gw_from_name(const char *name);
void unix_path(const char *in, char *out, size_t size);
const char *part_key(int p, const char *name);
welrobex_status sdk_card(int gw, welrobex_result *r, section_t **card);
welrobex_status saved(welrobex_result *result);
void set_result(welrobex_result *r, int platform_error, const char *fmt, const char *arg);
void own_write_begin(void);
void own_write_end(void);

#endif

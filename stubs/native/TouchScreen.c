/*
 * Stand-in for the touch panel's vendor library (TouchScreen.dll), built here as
 * libTouchScreen.so. It simulates one panel: present once a model has been added, connected on
 * request, keeping every setting by parent and child node as written. Each call writes one line
 * to standard error. On Windows the vendor's TouchScreen.dll takes its place.
 */
#include <stdint.h>
#include <stdio.h>

#define PANEL_ID 0u
#define MAX_MODELS 16

typedef struct { uint16_t usage, usage_page; uint8_t write_header; } device_interface;

/* The layout of the calibrator's DeviceModel (strings are 256 UTF-16 units). */
typedef struct {
    uint32_t filter_mask;
    uint16_t name[256];
    uint32_t model, protocol_version, bootloader_version, vendor_id, product_id, version_number;
    uint16_t manufacturer[256], product[256], serial_no[256];
    device_interface device, driver;
} device_model;

typedef void (*device_callback)(uint32_t device_id);

static device_model models[MAX_MODELS];
static int model_count;
static int connected;
static device_callback on_added, on_connected, on_disconnected, on_removed;
static double settings[16][256];

int NW_AddDeviceModel(device_model *model)
{
    fprintf(stderr, "TouchScreen: NW_AddDeviceModel model=%u vid=0x%04x pid=0x%04x usagepage=0x%02x\n",
            model->model, model->vendor_id, model->product_id, model->device.usage_page);
    if (model_count == MAX_MODELS)
        return 0;
    models[model_count++] = *model;
    return 1;
}

void NW_AddOnDeviceAddedCallback(device_callback callback) { fprintf(stderr, "TouchScreen: NW_AddOnDeviceAddedCallback\n"); on_added = callback; }
void NW_AddOnDeviceConnectedCallback(device_callback callback) { fprintf(stderr, "TouchScreen: NW_AddOnDeviceConnectedCallback\n"); on_connected = callback; }
void NW_AddOnDeviceDisconnectedCallback(device_callback callback) { fprintf(stderr, "TouchScreen: NW_AddOnDeviceDisconnectedCallback\n"); on_disconnected = callback; }
void NW_AddOnDeviceRemovedCallback(device_callback callback) { fprintf(stderr, "TouchScreen: NW_AddOnDeviceRemovedCallback\n"); on_removed = callback; }

/* The panel is found only among the registered models; it is reported through the added callback. */
uint32_t NW_GetNumberOfDevices(void)
{
    uint32_t count = model_count > 0 ? 1 : 0;
    fprintf(stderr, "TouchScreen: NW_GetNumberOfDevices -> %u\n", count);
    if (count && on_added)
        on_added(PANEL_ID);
    return count;
}

int NW_IsConnected(uint32_t device_id)
{
    int result = device_id == PANEL_ID && connected;
    fprintf(stderr, "TouchScreen: NW_IsConnected %u -> %d\n", device_id, result);
    return result;
}

int NW_ConnectToDeviceInstance(uint32_t device_id)
{
    int result = device_id == PANEL_ID && model_count > 0;
    fprintf(stderr, "TouchScreen: NW_ConnectToDeviceInstance %u -> %d\n", device_id, result);
    if (result) {
        connected = 1;
        if (on_connected)
            on_connected(device_id);
    }
    return result;
}

static int set_setting(const char *call, uint32_t device_id, int parent, int child, double value)
{
    int result = device_id == PANEL_ID && model_count > 0 && parent >= 0 && parent < 16 && child >= 0 && child < 256;
    fprintf(stderr, "TouchScreen: %s %u node %d/0x%02x = %g -> %d\n", call, device_id, parent, child, value, result);
    if (result)
        settings[parent][child] = value;
    return result;
}

static int get_setting(const char *call, uint32_t device_id, int parent, int child, double *value)
{
    int result = device_id == PANEL_ID && model_count > 0 && parent >= 0 && parent < 16 && child >= 0 && child < 256;
    *value = result ? settings[parent][child] : 0;
    fprintf(stderr, "TouchScreen: %s %u node %d/0x%02x -> %d, %g\n", call, device_id, parent, child, result, *value);
    return result;
}

int NW_SetSetting16(uint32_t id, int flag, int parent, int child, uint16_t value) { return set_setting("NW_SetSetting16", id, parent, child, value); }
int NW_SetSetting32(uint32_t id, int flag, int parent, int child, uint32_t value) { return set_setting("NW_SetSetting32", id, parent, child, value); }
int NW_SetSettingF(uint32_t id, int flag, int parent, int child, float value) { return set_setting("NW_SetSettingF", id, parent, child, value); }

int NW_GetSetting16(uint32_t id, int flag, int parent, int child, uint16_t *value)
{
    double stored;
    int result = get_setting("NW_GetSetting16", id, parent, child, &stored);
    *value = (uint16_t)stored;
    return result;
}

int NW_GetSetting32(uint32_t id, int flag, int parent, int child, uint32_t *value)
{
    double stored;
    int result = get_setting("NW_GetSetting32", id, parent, child, &stored);
    *value = (uint32_t)stored;
    return result;
}

int NW_GetSettingF(uint32_t id, int flag, int parent, int child, float *value)
{
    double stored;
    int result = get_setting("NW_GetSettingF", id, parent, child, &stored);
    *value = (float)stored;
    return result;
}

int NW_CommitSettings(uint32_t device_id, int flag)
{
    int result = device_id == PANEL_ID && connected;
    fprintf(stderr, "TouchScreen: NW_CommitSettings %u -> %d\n", device_id, result);
    return result;
}

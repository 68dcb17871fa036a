/*
 * Stand-in for hidapi.dll with the panel behind it, built here as libhidapi.so: only the calls
 * that AdjustVirtualButton makes. The simulated panel is held at the point the program asks for:
 * after a point is set, each read reports rising progress up to 32, then one report with point
 * index 0 (the point is taken), then nothing until the next point. The report and command bytes
 * follow 001_AdjustVirtualButton/src/Module1.Device.cs. With STUB_NO_PANEL set, no panel is found.
 * Each call writes one line to standard error. On Windows the real hidapi.dll takes its place.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define REPORT_ID_BUTTON_ADJUST 0x02
#define COMMAND_SET_POINT 0x01
#define COMMAND_STOP 0x02
#define FULL_PROGRESS 32
#define PROGRESS_STEP 1
#define REPORT_INTERVAL_MS 50

typedef struct hid_device_ {
    pthread_mutex_t lock;
    int reporting;
    int point;
    int progress;
} hid_device;

hid_device *hid_open_Japan(void)
{
    hid_device *device = NULL;
    if (getenv("STUB_NO_PANEL") == NULL) {
        device = calloc(1, sizeof *device);
        pthread_mutex_init(&device->lock, NULL);
    }
    fprintf(stderr, "hidapi: hid_open_Japan -> %s\n", device ? "panel" : "no panel");
    return device;
}

int hid_write(hid_device *device, const unsigned char *data, unsigned int length)
{
    int result = -1;
    if (device && length >= 3) {
        pthread_mutex_lock(&device->lock);
        if (data[1] == COMMAND_SET_POINT) {
            device->point = data[2];
            device->progress = 0;
            device->reporting = 1;
            result = (int)length;
        } else if (data[1] == COMMAND_STOP) {
            device->reporting = 0;
            result = (int)length;
        }
        pthread_mutex_unlock(&device->lock);
    }
    fprintf(stderr, "hidapi: hid_write command 0x%02x argument %u -> %d\n",
            length >= 2 ? data[1] : 0, length >= 3 ? data[2] : 0, result);
    return result;
}

int hid_read_timeout(hid_device *device, unsigned char *data, unsigned int length, int milliseconds)
{
    int result = -1;
    if (device && length >= 4) {
        pthread_mutex_lock(&device->lock);
        int reporting = device->reporting;
        pthread_mutex_unlock(&device->lock);
        usleep(1000 * (reporting || milliseconds > REPORT_INTERVAL_MS ? REPORT_INTERVAL_MS : milliseconds));
        pthread_mutex_lock(&device->lock);
        result = 0;
        if (device->reporting) {
            memset(data, 0, length);
            data[0] = REPORT_ID_BUTTON_ADJUST;
            if (device->progress < FULL_PROGRESS) {
                device->progress += PROGRESS_STEP;
                data[1] = (unsigned char)device->point;
                data[2] = (unsigned char)device->progress;
            } else {
                device->reporting = 0;
            }
            result = 4;
        }
        pthread_mutex_unlock(&device->lock);
    }
    fprintf(stderr, "hidapi: hid_read_timeout -> %d%s", result, result > 0 ? "" : "\n");
    if (result > 0)
        fprintf(stderr, " point %u progress %u\n", data[1], data[2]);
    return result;
}

void hid_close(hid_device *device)
{
    fprintf(stderr, "hidapi: hid_close\n");
    if (device) {
        pthread_mutex_destroy(&device->lock);
        free(device);
    }
}

int hid_exit(void)
{
    fprintf(stderr, "hidapi: hid_exit\n");
    return 0;
}

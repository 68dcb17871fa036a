/*
 * Stand-in for kernel32.dll, built here as libkernel32.so: only the calls that
 * AdjustVirtualButton makes, done with POSIX threads. A handle is a thread. Each call writes one
 * line to standard error. On Windows the system's kernel32.dll is used.
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

typedef uint32_t (*thread_start)(void *parameter);

typedef struct {
    pthread_t thread;
    thread_start start;
    void *parameter;
    int joined;
} handle;

static void *run(void *argument)
{
    handle *h = argument;
    h->start(h->parameter);
    return NULL;
}

void *CreateThread(void *attributes, size_t stack_size, thread_start start, void *parameter,
                   uint32_t flags, uint32_t *thread_id)
{
    handle *h = calloc(1, sizeof *h);
    h->start = start;
    h->parameter = parameter;
    if (pthread_create(&h->thread, NULL, run, h) != 0) {
        free(h);
        h = NULL;
    }
    if (thread_id)
        *thread_id = (uint32_t)(uintptr_t)h;
    fprintf(stderr, "kernel32: CreateThread -> %p\n", (void *)h);
    return h;
}

/* Waits until the thread ends; it is only called with INFINITE. */
uint32_t WaitForSingleObject(void *object, uint32_t milliseconds)
{
    handle *h = object;
    fprintf(stderr, "kernel32: WaitForSingleObject %p\n", object);
    if (!h || h->joined)
        return 0;
    pthread_join(h->thread, NULL);
    h->joined = 1;
    return 0;
}

int CloseHandle(void *object)
{
    handle *h = object;
    fprintf(stderr, "kernel32: CloseHandle %p\n", object);
    if (!h)
        return 0;
    if (!h->joined)
        pthread_detach(h->thread);
    free(h);
    return 1;
}

void Sleep(uint32_t milliseconds)
{
    fprintf(stderr, "kernel32: Sleep %u\n", milliseconds);
    usleep(1000 * milliseconds);
}

/* Stand-in for the online service behind "tachyon_api": the shared world. Every process on this
 * machine that uses the library maps one state file (tachyon_stub_world.bin in the StateDir
 * setting's folder) and takes an exclusive flock while it reads or changes it, so clients and
 * dedicated servers in separate processes see one service. The kernel drops the lock of a process
 * that dies; its slot is reclaimed by the next RunCallbacks of anyone. */
#define _GNU_SOURCE
#include "stub.h"
#include <errno.h>
#include <fcntl.h>
#include <signal.h>
#include <stdio.h>
#include <string.h>
#include <time.h>
#include <unistd.h>
#include <sys/file.h>
#include <sys/mman.h>
#include <sys/stat.h>

#define WORLD_MAGIC 0x54535442u   /* "TSTB" */
#define WORLD_VERSION 2u

void world_lock(void)
{
    while (flock(L.fd, LOCK_EX) != 0 && errno == EINTR)
        ;
}

void world_unlock(void)
{
    flock(L.fd, LOCK_UN);
}

int proc_alive(int proc)
{
    int32_t pid = L.w->procs[proc].pid;
    return pid != 0 && (kill(pid, 0) == 0 || errno != ESRCH);
}

int world_attach(const char *dir)
{
    char path[512];
    struct stat st;
    struct timespec ts;
    int i, slot = -1;
    world_t *w;

    mkdir(dir, 0777);
    snprintf(path, sizeof path, "%s/tachyon_stub_world.bin", dir);
    L.fd = open(path, O_RDWR | O_CREAT | O_CLOEXEC, 0666);
    if (L.fd < 0)
        return T_Fail;
    world_lock();
    if (fstat(L.fd, &st) != 0 || (st.st_size < (off_t)sizeof(world_t) && ftruncate(L.fd, sizeof(world_t)) != 0)) {
        world_unlock();
        close(L.fd);
        return T_Fail;
    }
    w = mmap(NULL, sizeof(world_t), PROT_READ | PROT_WRITE, MAP_SHARED, L.fd, 0);
    if (w == MAP_FAILED) {
        world_unlock();
        close(L.fd);
        return T_Fail;
    }
    L.w = w;
    if (w->magic != WORLD_MAGIC || w->version != WORLD_VERSION) {
        memset(w, 0, sizeof *w);
        w->magic = WORLD_MAGIC;
        w->version = WORLD_VERSION;
    }
    mm_tick();      /* reclaims the slots of dead processes */
    for (i = 0; i < MAX_PROCS && slot < 0; i++)
        if (w->procs[i].pid == 0)
            slot = i;
    if (slot < 0) {
        world_unlock();
        world_detach();
        return T_Busy;
    }
    clock_gettime(CLOCK_REALTIME, &ts);
    memset(&w->procs[slot], 0, sizeof(proc_t));
    w->procs[slot].pid = getpid();
    w->procs[slot].nonce = L.nonce = ((uint64_t)ts.tv_sec << 32) ^ (uint64_t)ts.tv_nsec ^ (uint64_t)(uintptr_t)&L;
    w->procs[slot].persona = -1;
    w->procs[slot].serverMatch = -1;
    L.me = slot;
    world_unlock();
    return T_OK;
}

void world_detach(void)
{
    munmap(L.w, sizeof(world_t));
    close(L.fd);
    L.w = NULL;
}

void world_new_guid(uint8_t out[16])
{
    uint64_t seq = ++L.w->seq;
    uint32_t t = (uint32_t)now_s();
    uint32_t pid = (uint32_t)getpid();
    memcpy(out, &seq, 8);
    memcpy(out + 8, &t, 4);
    memcpy(out + 12, &pid, 4);
}

void send_to(int proc, void *data, uint32_t size)
{
    proc_t *p;
    if (proc < 0 || proc >= MAX_PROCS || L.w->procs[proc].pid == 0 || size > EVENT_MAX)
        return;
    p = &L.w->procs[proc];
    ((cb_header *)data)->size = size;
    ((cb_header *)data)->call = 0;
    p->outbox[p->outTail % OUTBOX_SLOTS].size = size;
    memcpy(p->outbox[p->outTail % OUTBOX_SLOTS].data, data, size);
    p->outTail++;
    if (p->outTail - p->outHead > OUTBOX_SLOTS)
        p->outHead = p->outTail - OUTBOX_SLOTS;
}

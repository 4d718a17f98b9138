/* Stand-in for the storage part of "tachyon_api" and its service: files a signed-in user stores for
 * themself or for a match. Each record is kept under <StateDir>/tachyon-storage as <id>.bin (the
 * data) and <id>.meta (match, persona, id, time, type, name); a download copies the data into the
 * cache path (SetCachePath, else <StateDir>/cache) and names that copy in its response. */
#define _GNU_SOURCE
#include "stub.h"
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/stat.h>

typedef struct {
    uint8_t matchId[16], personaId[16], storageId[16];
    uint64_t createTime;
    uint64_t seq;               /* orders records made in the same second */
    int32_t type;
    char name[128];
} record_t;

static void record_path(char *out, size_t cap, const uint8_t id[16], const char *ext)
{
    int i, n = snprintf(out, cap, "%s/tachyon-storage/", L.stateDir);
    for (i = 0; i < 16; i++)
        n += snprintf(out + n, cap - n, "%02x", id[i]);
    snprintf(out + n, cap - n, "%s", ext);
}

static int newest_first(const void *x, const void *y)
{
    const record_t *a = x, *b = y;
    return a->seq != b->seq ? (a->seq > b->seq ? -1 : 1) : 0;
}

/* every record, newest first */
static int records(record_t **out)
{
    char dir[512], path[1024];
    DIR *d;
    struct dirent *e;
    record_t *rs = NULL;
    int n = 0, cap = 0;
    snprintf(dir, sizeof dir, "%s/tachyon-storage", L.stateDir);
    d = opendir(dir);
    while (d && (e = readdir(d))) {
        size_t len = strlen(e->d_name);
        FILE *f;
        if (len < 5 || strcmp(e->d_name + len - 5, ".meta"))
            continue;
        if (n == cap)
            rs = realloc(rs, (cap = cap ? cap * 2 : 16) * sizeof *rs);
        snprintf(path, sizeof path, "%s/%s", dir, e->d_name);
        if ((f = fopen(path, "rb"))) {
            n += (int)fread(&rs[n], sizeof *rs, 1, f);
            fclose(f);
        }
    }
    if (d)
        closedir(d);
    qsort(rs, n, sizeof *rs, newest_first);
    *out = rs;
    return n;
}

static int record_matches(const record_t *r, const uint8_t *matchId, const uint8_t *personaId, const char *name, int32_t type)
{
    return (!matchId || !memcmp(r->matchId, matchId, 16)) && (!personaId || !memcmp(r->personaId, personaId, 16)) &&
           (!name || !*name || !strcmp(r->name, name)) && (type == ST_Any || r->type == type);
}

/* from a buffer (data) or a file (from) */
static int write_file(const char *to, const uint8_t *data, uint64_t size, const char *from)
{
    char buf[8192];
    size_t n;
    FILE *in = data ? NULL : fopen(from, "rb");
    FILE *out = data || in ? fopen(to, "wb") : NULL;
    int ok = out != NULL;
    if (ok && data)
        ok = fwrite(data, 1, size, out) == size;
    while (ok && in && (n = fread(buf, 1, sizeof buf, in)) > 0)
        ok = fwrite(buf, 1, n, out) == n;
    if (in)
        fclose(in);
    if (out && fclose(out) != 0)
        ok = 0;
    return ok;
}

TACHYON_EXPORT uint64_t UploadStorage(const StorageUploadInfo_t *info)
{
    UploadStorageResponse_t r;
    record_t rec, *all = NULL;
    char data[1024], meta[1024];
    const char *name = info->name && *info->name ? info->name : NULL;
    uint64_t call;
    int n, i, me;
    FILE *f;
    if (!L.initialized)
        return 0;
    if (!name && info->file && *info->file)
        name = strrchr(info->file, '/') ? strrchr(info->file, '/') + 1 : info->file;
    memset(&r, 0, sizeof r);
    memset(&rec, 0, sizeof rec);
    call = new_call();
    world_lock();
    me = L.w->procs[L.me].persona;
    r.h.result = me < 0 ? T_NotLoggedIn :
                 !name || strlen(name) >= sizeof rec.name || (!info->buffer && !(info->file && *info->file)) ? T_InvalidParameter : T_OK;
    if (r.h.result == T_OK) {
        memcpy(rec.personaId, L.w->personas[me].guid, 16);
        if (info->matchId)
            memcpy(rec.matchId, info->matchId, 16);
        copy_str(rec.name, sizeof rec.name, name);
        rec.type = info->type;
        rec.createTime = (uint64_t)now_s();
        world_new_guid(rec.storageId);
        rec.seq = L.w->seq;
        n = records(&all);
        for (i = 0; i < n && !record_matches(&all[i], rec.matchId, rec.personaId, name, ST_Any); i++)
            ;
        if (i < n && info->onExists == OE_Fail) {
            r.h.result = T_Fail;
        } else if (i < n && info->onExists == OE_Overwrite) {
            record_path(data, sizeof data, all[i].storageId, ".bin");
            record_path(meta, sizeof meta, all[i].storageId, ".meta");
            unlink(meta);
            unlink(data);
        } else if (i < n) {
            snprintf(rec.name, sizeof rec.name, "%.100s-%llu", name, (unsigned long long)rec.createTime);
        }
        free(all);
    }
    if (r.h.result == T_OK) {
        snprintf(meta, sizeof meta, "%s/tachyon-storage", L.stateDir);
        mkdir(meta, 0777);
        record_path(data, sizeof data, rec.storageId, ".bin");
        record_path(meta, sizeof meta, rec.storageId, ".meta");
        if (!write_file(data, info->buffer, info->bufferLength, info->file) || !(f = fopen(meta, "wb"))) {
            unlink(data);
            r.h.result = T_Fail;
        } else {
            fwrite(&rec, sizeof rec, 1, f);
            fclose(f);
            memcpy(r.storageId, rec.storageId, 16);
            if (info->deleteOnUpload && !info->buffer)
                unlink(info->file);
        }
    }
    world_unlock();
    queue_local(call, CB_UploadStorage, &r, sizeof r, 0);
    return call;
}

/* the newest record that fits the request; with no id, match or persona: my own newest */
TACHYON_EXPORT uint64_t DownloadStorage(const StorageDownloadInfo_t *info)
{
    DownloadStorageResponse_t *r;
    record_t *all = NULL;
    char from[1024], to[1024];
    const uint8_t *persona = info->personaId;
    uint16_t used = 0;
    uint64_t call;
    int n, i, me;
    if (!L.initialized)
        return 0;
    r = calloc(1, sizeof *r);
    call = new_call();
    world_lock();
    me = L.w->procs[L.me].persona;
    r->h.result = me < 0 ? T_NotLoggedIn : T_ResultNotFound;
    if (me >= 0) {
        if (!persona && !info->matchId && !info->storageId)
            persona = L.w->personas[me].guid;
        n = records(&all);
        for (i = 0; i < n; i++)
            if ((!info->storageId || !memcmp(all[i].storageId, info->storageId, 16)) &&
                record_matches(&all[i], info->matchId, persona, info->name, info->type))
                break;
        if (i < n) {
            if (L.cachePath[0])
                copy_str(to, sizeof to, L.cachePath);
            else
                snprintf(to, sizeof to, "%s/cache", L.stateDir);
            mkdir(to, 0777);
            record_path(from, sizeof from, all[i].storageId, ".bin");
            snprintf(to + strlen(to), sizeof to - strlen(to), "%s", strrchr(from, '/'));
            r->h.result = write_file(to, NULL, 0, from) ? T_OK : T_Fail;
            r->dataFile = pack_str(r->strings, sizeof r->strings, &used, to);
            r->name = pack_str(r->strings, sizeof r->strings, &used, all[i].name);
            r->storageType = all[i].type;
            memcpy(r->matchId, all[i].matchId, 16);
            memcpy(r->personaId, all[i].personaId, 16);
            memcpy(r->storageId, all[i].storageId, 16);
        }
        free(all);
    }
    world_unlock();
    queue_local(call, CB_DownloadStorage, r, sizeof *r, 0);
    free(r);
    return call;
}

/* newest first; times are bounds when non-zero; one page of at most 30 */
TACHYON_EXPORT uint64_t ListStorageContents(const StorageFilters_t *filters)
{
    ListStorageResponse_t *r;
    record_t *all = NULL;
    uint16_t used = 0;
    uint64_t call;
    int n, i, me;
    if (!L.initialized)
        return 0;
    r = calloc(1, sizeof *r);
    call = new_call();
    world_lock();
    me = L.w->procs[L.me].persona;
    r->h.result = me < 0 ? T_NotLoggedIn : T_OK;
    if (me >= 0) {
        n = records(&all);
        for (i = 0; i < n; i++) {
            const record_t *rec = &all[i];
            if (!record_matches(rec, filters->matchId, filters->personaId, filters->name, filters->type) ||
                (filters->startTime && rec->createTime < filters->startTime) || (filters->endTime && rec->createTime > filters->endTime))
                continue;
            if (r->totalCount++ >= filters->offset && r->itemCount < filters->count && r->itemCount < 30) {
                memcpy(r->items[r->itemCount].matchId, rec->matchId, 16);
                memcpy(r->items[r->itemCount].personaId, rec->personaId, 16);
                memcpy(r->items[r->itemCount].storageId, rec->storageId, 16);
                r->items[r->itemCount].createTime = rec->createTime;
                r->items[r->itemCount].type = rec->type;
                r->items[r->itemCount++].name = pack_str(r->strings, sizeof r->strings, &used, rec->name);
            }
        }
        free(all);
    }
    world_unlock();
    queue_local(call, CB_ListStorage, r, sizeof *r, 0);
    free(r);
    return call;
}

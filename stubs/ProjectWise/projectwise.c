/*
 * STAND-IN: the ProjectWise client API (host program: plain stand-in). Built from this one file into the
 * libraries BeltaNo.PWWrappers imports (libdmscli.so; libdmawin.so, libdmsgen.so and libPWManagedWorkspace.so
 * are links to it, so all four share one state). It implements only the entry points the two programs and
 * their tests call, over state kept in memory: one datasource (NorleLorDS), a session, folders, documents
 * (their files copied into a folder of its own, $PWSTUB_STORAGE or a new temporary folder), configuration
 * blocks and their variables, association objects and their links, numeric settings, the last error and
 * data buffers. Strings are UTF-16. There is no UI: the login dialog logs in to the datasource it is given
 * (or the one datasource when given none); the folder dialog answers the folder path in $PWSTUB_SELECT_FOLDER,
 * else it cancels.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <time.h>
#include <unistd.h>

typedef uint16_t wch;
typedef int BOOL;

#define DATASOURCE "NorleLorDS"
#define DATASOURCE_GUID "3F2504E0-4F89-11D3-9A0C-0305E82C3301"
#define SEC_DS_ID 9 /* PWConstants.PWDMSValues.PWDMS_SEC_DS_ID */
#define VALTYPE_STRING 7

/* ---------- strings ---------- */
static char *dupstr(const char *s) { return s ? strcpy(malloc(strlen(s) + 1), s) : NULL; }

static char *from16(const wch *s)
{
    if (!s) return NULL;
    size_t n = 0, j = 0;
    while (s[n]) n++;
    char *o = malloc(n * 4 + 1);
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n) c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) o[j++] = (char)c;
        else if (c < 0x800) { o[j++] = 0xC0 | (c >> 6); o[j++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { o[j++] = 0xE0 | (c >> 12); o[j++] = 0x80 | ((c >> 6) & 0x3F); o[j++] = 0x80 | (c & 0x3F); }
        else { o[j++] = 0xF0 | (c >> 18); o[j++] = 0x80 | ((c >> 12) & 0x3F); o[j++] = 0x80 | ((c >> 6) & 0x3F); o[j++] = 0x80 | (c & 0x3F); }
    }
    o[j] = 0;
    return o;
}

/* writes s as UTF-16 into buf (len units, 0 = unbounded), returns the units written */
static size_t put16(wch *buf, size_t len, const char *s)
{
    const unsigned char *p = (const unsigned char *)s;
    size_t j = 0;
    while (*p && (len == 0 || j + 2 < len)) {
        uint32_t c = *p++;
        if (c >= 0xF0) { c = (c & 0x07) << 18; c |= (*p++ & 0x3F) << 12; c |= (*p++ & 0x3F) << 6; c |= (*p++ & 0x3F); }
        else if (c >= 0xE0) { c = (c & 0x0F) << 12; c |= (*p++ & 0x3F) << 6; c |= (*p++ & 0x3F); }
        else if (c >= 0xC0) { c = (c & 0x1F) << 6; c |= (*p++ & 0x3F); }
        if (c >= 0x10000) { c -= 0x10000; buf[j++] = 0xD800 + (c >> 10); buf[j++] = 0xDC00 + (c & 0x3FF); }
        else buf[j++] = (wch)c;
    }
    buf[j] = 0;
    return j;
}

/* returned strings stay valid for the next 32 calls that return one */
static wch *ring[32];
static int ringpos;
static wch *ret16(const char *s)
{
    if (!s) return NULL;
    wch *w = malloc((strlen(s) + 1) * 2 * sizeof(wch));
    put16(w, 0, s);
    free(ring[ringpos]);
    ring[ringpos] = w;
    ringpos = (ringpos + 1) % 32;
    return w;
}

static char *timestr(time_t t)
{
    static char out[32];
    strftime(out, sizeof out, "%Y-%m-%d %H:%M:%S", localtime(&t));
    return out;
}

/* ---------- errors ---------- */
static char lastmsg[256] = "", lastdetail[1024] = "";
static BOOL fail(const char *msg, const char *detail)
{
    snprintf(lastmsg, sizeof lastmsg, "%s", msg);
    snprintf(lastdetail, sizeof lastdetail, "%s", detail ? detail : "");
    return 0;
}

/* ---------- state ---------- */
typedef struct { int parent, storage, env, wsprof, type, alive; char *name, *desc; time_t updated; } Project;
typedef struct { int project, alive; char *name, *filename, *path, *checkedout; long size; time_t updated; } Document;
typedef struct { int level, alive; char *name, *desc; } Block;
typedef struct { int block, flags, alive; char *name, *desc, *value; } Var;
typedef struct { int type, objid, alive; unsigned char guid[16]; } Assoc;
typedef struct { int assoc, block; } Link;
typedef struct { int id, value; } Setting;

#define TABLE(T, name) static T *name; static int name##_n, name##_cap;
TABLE(Project, projects) TABLE(Document, documents) TABLE(Block, blocks) TABLE(Var, vars)
TABLE(Assoc, assocs) TABLE(Link, links) TABLE(Setting, settings) TABLE(char *, strtab)
#define PUSH(name, item) (name##_n == name##_cap ? (name##_cap = name##_cap ? name##_cap * 2 : 16, \
    name = realloc(name, name##_cap * sizeof *name)) : 0, name[name##_n] = (item), ++name##_n) /* returns the new id */

static int logged_in;
static char *active_ds;

static Project *proj(int id) { return id > 0 && id <= projects_n && projects[id - 1].alive ? &projects[id - 1] : NULL; }
static Document *doc(int id) { return id > 0 && id <= documents_n && documents[id - 1].alive ? &documents[id - 1] : NULL; }
static Block *block(int id) { return id > 0 && id <= blocks_n && blocks[id - 1].alive ? &blocks[id - 1] : NULL; }

static const char *storage_dir(void)
{
    static char *dir;
    if (!dir) {
        const char *env = getenv("PWSTUB_STORAGE");
        char tmpl[] = "/tmp/pwstandin.XXXXXX";
        dir = dupstr(env && *env ? env : mkdtemp(tmpl));
    }
    return dir;
}

static long copy_file(const char *from, const char *to)
{
    FILE *in = fopen(from, "rb"), *out = in ? fopen(to, "wb") : NULL;
    long total = -1;
    if (in && out) {
        char b[8192];
        size_t k;
        total = 0;
        while ((k = fread(b, 1, sizeof b, in)) > 0) { fwrite(b, 1, k, out); total += (long)k; }
    }
    if (in) fclose(in);
    if (out) fclose(out);
    return total;
}

/* ---------- folders ---------- */
static int find_child(int parent, const char *name, size_t len)
{
    for (int i = 0; i < projects_n; i++)
        if (projects[i].alive && projects[i].parent == parent && strlen(projects[i].name) == len
            && strncasecmp(projects[i].name, name, len) == 0) return i + 1;
    return -1;
}

static int project_by_path(const char *path)
{
    int cur = 0;
    while (path && *path) {
        while (*path == '\\') path++;
        if (!*path) break;
        const char *e = path;
        while (*e && *e != '\\') e++;
        if ((cur = find_child(cur, path, (size_t)(e - path))) < 0) return -1;
        path = e;
    }
    return cur > 0 ? cur : -1;
}

static void project_path(int id, char *out, size_t len, char sep)
{
    Project *p = proj(id);
    if (!p) { *out = 0; return; }
    if (p->parent > 0) {
        project_path(p->parent, out, len, sep);
        size_t k = strlen(out);
        snprintf(out + k, len - k, "%c%s", sep, p->name);
    } else snprintf(out, len, "%s", p->name);
}

static void delete_project(int id, int *count)
{
    for (int i = 0; i < projects_n; i++)
        if (projects[i].alive && projects[i].parent == id) delete_project(i + 1, count);
    for (int i = 0; i < documents_n; i++)
        if (documents[i].alive && documents[i].project == id) {
            unlink(documents[i].path);
            documents[i].alive = 0;
            (*count)++;
        }
    projects[id - 1].alive = 0;
    (*count)++;
}

/* ---------- selections and data buffers ---------- */
enum { B_PROJECTS, B_DOCUMENTS, B_DATASOURCE, B_BLOCKS, B_VARS, B_ASSOCS };
typedef struct { int kind, n, cap, *ids; } Buffer;
static Buffer selected_projects = { B_PROJECTS }, selected_documents = { B_DOCUMENTS }, sql_rows;
static char *sql_value;

static void add_id(Buffer *b, int id)
{
    if (b->n == b->cap) b->ids = realloc(b->ids, (b->cap = b->cap ? b->cap * 2 : 16) * sizeof(int));
    b->ids[b->n++] = id;
}
static Buffer *new_buffer(int kind) { Buffer *b = calloc(1, sizeof *b); b->kind = kind; return b; }
static int buffer_id(Buffer *b, int row) { return b && row >= 0 && row < b->n ? b->ids[row] : 0; }

static void add_children(Buffer *b, int parent, int recursive)
{
    for (int i = 0; i < projects_n; i++)
        if (projects[i].alive && projects[i].parent == parent) {
            add_id(b, i + 1);
            if (recursive) add_children(b, i + 1, 1);
        }
}

static void add_documents(Buffer *b, int project)
{
    for (int i = 0; i < documents_n; i++)
        if (documents[i].alive && documents[i].project == project) add_id(b, i + 1);
}

static int project_num(int id, int prop)
{
    Project *p = proj(id);
    if (!p) return 0;
    switch (prop) {
    case 1: return id;
    case 4: return p->storage;
    case 21: return p->env;
    case 27: return p->wsprof;
    default: return 0;
    }
}

static const char *project_str(int id, int prop)
{
    static char guid[40];
    Project *p = proj(id);
    if (!p) return NULL;
    switch (prop) {
    case 12: return p->name;
    case 17: return timestr(p->updated); /* the code reads it as the folder's update time */
    case 25: snprintf(guid, sizeof guid, "00000000-0000-0000-0000-%012d", id); return guid;
    default: return "";
    }
}

static int document_num(int id, int prop)
{
    Document *d = doc(id);
    return !d ? 0 : prop == 1 ? id : prop == 7 ? (int)d->size : 0;
}

static const char *document_str(int id, int prop)
{
    Document *d = doc(id);
    return !d ? NULL : prop == 20 ? d->filename : prop == 40 ? timestr(d->updated) : "";
}

/* ---------- dmsgen ---------- */
wch *aaApi_GetLastErrorMessage(void) { return ret16(lastmsg); }
wch *aaApi_GetLastErrorDetail(void) { return ret16(lastdetail); }
BOOL aaApi_Free(void *p) { (void)p; return 1; }

/* ---------- dmscli: session ---------- */
BOOL aaApi_Initialize(uint32_t module) { (void)module; return 1; }

static BOOL login(const char *ds)
{
    if (!ds || strcasecmp(ds, DATASOURCE) != 0) return fail("Login failed", "Datasource not found");
    logged_in = 1;
    free(active_ds);
    active_ds = dupstr(DATASOURCE);
    return 1;
}

BOOL aaApi_Login(int type, const wch *ds, const wch *user, const wch *password, const wch *schema)
{
    (void)type; (void)user; (void)password; (void)schema;
    char *name = from16(ds);
    BOOL ok = login(name);
    free(name);
    return ok;
}

BOOL aaApi_AdminLogin(int type, const wch *ds, const wch *user, const wch *password)
{
    return aaApi_Login(type, ds, user, password, NULL);
}

BOOL aaApi_GetCurrentSession(uint32_t *session)
{
    if (!logged_in) return fail("No session", "Not logged in");
    *session = 1;
    return 1;
}

BOOL aaApi_SetCurrentSession(uint32_t session) { return logged_in && session == 1 ? 1 : fail("No session", "Unknown session"); }

void *aaApi_GetActiveDatasource(void) { return logged_in ? (void *)1 : NULL; }

BOOL aaApi_GetActiveDatasourceName(wch *buf, int len)
{
    if (!logged_in) return fail("No datasource", "Not logged in");
    put16(buf, (size_t)len, active_ds);
    return 1;
}

void *aaApi_SelectDataSourceDataBufferByHandle(void *ds)
{
    if (!ds || !logged_in) return NULL;
    Buffer *b = new_buffer(B_DATASOURCE);
    add_id(b, 1);
    return b;
}

BOOL aaApi_SetNumericSetting(int id, int value)
{
    for (int i = 0; i < settings_n; i++)
        if (settings[i].id == id) { settings[i].value = value; return 1; }
    PUSH(settings, ((Setting){ id, value }));
    return 1;
}

int aaApi_GetNumericSetting(int id)
{
    for (int i = 0; i < settings_n; i++)
        if (settings[i].id == id) return settings[i].value;
    return 0;
}

int aaApi_GetCurrentUserId(void) { return 1; }
int aaApi_SelectStoragesForProject(int project) { (void)project; return 1; }
int aaApi_GetStorageId(int index) { (void)index; return 1; }
int aaApi_GetFExtensionApplication(const wch *ext) { (void)ext; return 0; }

/* ---------- dmscli: folders ---------- */
BOOL aaApi_CreateProject(int *id, int parent, int storage, int manager, int type, int workflow, int wsprof, int accfrom,
                         const wch *name, const wch *desc)
{
    (void)manager; (void)workflow; (void)accfrom;
    if (parent <= 0) parent = 0;
    else if (!proj(parent)) return fail("Create folder failed", "Parent folder not found");
    char *n = from16(name);
    if (!n || !*n || find_child(parent, n, strlen(n)) > 0) {
        free(n);
        return fail("Create folder failed", "Folder name empty or already used");
    }
    *id = PUSH(projects, ((Project){ parent, storage, 0, wsprof, type, 1, n, from16(desc), time(NULL) }));
    return 1;
}

int aaApi_GetProjectIdByNamePath(const wch *path)
{
    char *p = from16(path);
    int id = project_by_path(p);
    free(p);
    return id;
}

BOOL aaApi_GetProjectNamePath2(int id, BOOL useDesc, wch sep, wch *buf, int len)
{
    (void)useDesc;
    char path[4096];
    if (!proj(id)) return fail("Folder not found", NULL);
    project_path(id, path, sizeof path, (char)sep);
    put16(buf, (size_t)len, path);
    return 1;
}

int aaApi_SelectProject(int id)
{
    selected_projects.n = 0;
    if (proj(id)) add_id(&selected_projects, id);
    return selected_projects.n;
}

int aaApi_SelectChildProjects(int id)
{
    selected_projects.n = 0;
    add_children(&selected_projects, id, 0);
    return selected_projects.n;
}

int aaApi_GetProjectNumericProperty(int prop, int row) { return project_num(buffer_id(&selected_projects, row), prop); }
wch *aaApi_GetProjectStringProperty(int prop, int row) { return ret16(project_str(buffer_id(&selected_projects, row), prop)); }

void *aaApi_SelectProjectDataBufferChilds2(int id, BOOL recursive)
{
    Buffer *b = new_buffer(B_PROJECTS);
    add_children(b, id, recursive);
    return b;
}

BOOL aaApi_DeleteProject(int id, int flags, void *callback, void *param, int *count)
{
    (void)flags; (void)callback; (void)param;
    int n = 0;
    if (!proj(id)) return fail("Delete folder failed", "Folder not found");
    delete_project(id, &n);
    if (count) *count = n;
    return 1;
}

BOOL aaApi_DeleteProjectById(int id)
{
    int n = 0;
    return aaApi_DeleteProject(id, 0, NULL, NULL, &n);
}

typedef struct { uint32_t flags; int project, env, storage, type, wsprof; } ProjItem;
BOOL aaApi_UpgradeFolderToRichProject(ProjItem *item, void *props, BOOL recursive)
{
    (void)props; (void)recursive;
    Project *p = item ? proj(item->project) : NULL;
    if (!p) return fail("Upgrade failed", "Folder not found");
    p->type = item->type;
    p->env = item->env;
    p->storage = item->storage;
    p->wsprof = item->wsprof;
    return 1;
}

/* ---------- dmscli: documents ---------- */
static int find_document(int project, const char *name)
{
    for (int i = 0; i < documents_n; i++)
        if (documents[i].alive && documents[i].project == project && strcasecmp(documents[i].name, name) == 0) return i + 1;
    return 0;
}

static BOOL add_document(int *id, int project, const char *source, const char *name, const char *filename)
{
    char path[4096];
    if (!proj(project)) return fail("Create document failed", "Folder not found");
    if (!name || !*name || find_document(project, name)) return fail("Create document failed", "Document name empty or already used");
    snprintf(path, sizeof path, "%s/%d", storage_dir(), documents_n + 1);
    long size = copy_file(source, path);
    if (size < 0) return fail("Create document failed", "Source file could not be read");
    *id = PUSH(documents, ((Document){ project, 1, dupstr(name), dupstr(filename ? filename : name), dupstr(path), NULL, size, time(NULL) }));
    return 1;
}

BOOL aaApi_CreateDocument(int *id, int project, int storage, int filetype, int itemtype, int app, int dept, int wsprof,
                          const wch *source, const wch *filename, const wch *name, const wch *desc, const wch *version,
                          BOOL leaveout, uint32_t flags, wch *workingfile, int buflen, int *attribute)
{
    (void)storage; (void)filetype; (void)itemtype; (void)app; (void)dept; (void)wsprof; (void)desc; (void)version;
    (void)leaveout; (void)flags; (void)attribute;
    char *src = from16(source), *fn = from16(filename), *n = from16(name);
    BOOL ok = add_document(id, project, src, n ? n : fn, fn ? fn : n);
    if (ok && workingfile && buflen > 0) workingfile[0] = 0;
    free(src); free(fn); free(n);
    return ok;
}

int aaApi_SelectDocumentsByProjectId(int project)
{
    selected_documents.n = 0;
    add_documents(&selected_documents, project);
    return selected_documents.n;
}

int aaApi_GetDocumentNumericProperty(int prop, int row) { return document_num(buffer_id(&selected_documents, row), prop); }
wch *aaApi_GetDocumentStringProperty(int prop, int row) { return ret16(document_str(buffer_id(&selected_documents, row), prop)); }

void *aaApi_SelectDocumentDataBufferByProp(int project, int document, int storage, int filetype, int itemtype, int app,
                                           const wch *name, const wch *filename, const wch *desc, const wch *version,
                                           int creator, int updater, int lastuser, int wsprof, const wch *updatetime,
                                           int workflow, int state)
{
    (void)storage; (void)filetype; (void)itemtype; (void)app; (void)name; (void)filename; (void)desc; (void)version;
    (void)creator; (void)updater; (void)lastuser; (void)wsprof; (void)updatetime; (void)workflow; (void)state;
    Buffer *b = new_buffer(B_DOCUMENTS);
    if (document > 0) { if (doc(document) && doc(document)->project == project) add_id(b, document); }
    else add_documents(b, project);
    return b;
}

BOOL aaApi_GetDocumentNamePath2(int project, int id, BOOL useDesc, wch sep, wch *buf, int len)
{
    (void)useDesc;
    char path[4096];
    Document *d = doc(id);
    if (!d || d->project != project) return fail("Document not found", NULL);
    project_path(project, path, sizeof path, (char)sep);
    size_t k = strlen(path);
    snprintf(path + k, sizeof path - k, "%c%s", (char)sep, d->name);
    put16(buf, (size_t)len, path);
    return 1;
}

BOOL aaApi_DeleteDocument(uint32_t flags, int project, int id)
{
    (void)flags;
    Document *d = doc(id);
    if (!d || d->project != project) return fail("Delete document failed", "Document not found");
    unlink(d->path);
    d->alive = 0;
    return 1;
}

BOOL aaApi_CopyDocument(int project, int id, int target, int *newid, const wch *workdir, const wch *name,
                        const wch *filename, const wch *desc, uint32_t flags)
{
    (void)workdir; (void)desc; (void)flags;
    Document *d = doc(id);
    if (!d || d->project != project) return fail("Copy document failed", "Document not found");
    char *n = from16(name), *fn = from16(filename);
    BOOL ok = add_document(newid, target, d->path, n ? n : d->name, fn ? fn : d->filename);
    free(n); free(fn);
    return ok;
}

/* copies the document's file out to workdir (or the stand-in's work folder) and answers its path */
static BOOL copy_out(int project, int id, const wch *workdir, wch *buf, int len, int checkout)
{
    Document *d = doc(id);
    if (!d || d->project != project) return fail("Copy out failed", "Document not found");
    char *dir = from16(workdir), path[4096];
    snprintf(path, sizeof path, "%s/%s", dir && *dir ? dir : storage_dir(), d->filename);
    free(dir);
    if (copy_file(d->path, path) < 0) return fail("Copy out failed", "Working file could not be written");
    if (checkout) { free(d->checkedout); d->checkedout = dupstr(path); }
    if (buf) put16(buf, (size_t)len, path);
    return 1;
}

BOOL aaApi_CopyOutDocument(int project, int id, const wch *workdir, wch *buf, int len)
{
    return copy_out(project, id, workdir, buf, len, 0);
}

BOOL aaApi_CheckOutDocument(int project, int id, const wch *workdir, wch *buf, int len)
{
    return copy_out(project, id, workdir, buf, len, 1);
}

BOOL aaApi_CheckInDocument(int project, int id)
{
    Document *d = doc(id);
    if (!d || d->project != project || !d->checkedout) return fail("Check in failed", "Document is not checked out");
    long size = copy_file(d->checkedout, d->path);
    if (size < 0) return fail("Check in failed", "Working file could not be read");
    d->size = size;
    d->updated = time(NULL);
    free(d->checkedout);
    d->checkedout = NULL;
    return 1;
}

/* ---------- dmscli: data buffers, SQL ---------- */
int aaApi_DmsDataBufferGetCount(Buffer *b) { return b ? b->n : 0; }

int aaApi_DmsDataBufferGetNumericProperty(Buffer *b, int prop, int row)
{
    int id = buffer_id(b, row);
    return !b ? 0 : b->kind == B_PROJECTS ? project_num(id, prop) : b->kind == B_DOCUMENTS ? document_num(id, prop) : 0;
}

wch *aaApi_DmsDataBufferGetStringProperty(Buffer *b, int prop, int row)
{
    int id = buffer_id(b, row);
    if (!b) return NULL;
    if (b->kind == B_DATASOURCE) return ret16(prop == 7 ? active_ds : "");
    return ret16(b->kind == B_PROJECTS ? project_str(id, prop) : document_str(id, prop));
}

void aaApi_DmsDataBufferFree(Buffer *b)
{
    if (b) free(b->ids);
    free(b);
}

/* answers the one query the installer makes: the datasource GUID from dms_gcfg */
int aaApi_SqlSelect(const wch *sql, void *columns, int *count)
{
    (void)columns;
    char *q = from16(sql), *param = q ? strstr(q, "o_paramno") : NULL;
    sql_rows.n = 0;
    if (logged_in && q && strstr(q, "dms_gcfg") && param && atoi(param + strcspn(param, "0123456789")) == SEC_DS_ID) {
        free(sql_value);
        sql_value = dupstr(DATASOURCE_GUID);
        add_id(&sql_rows, 1);
    }
    free(q);
    if (count) *count = 1;
    return sql_rows.n;
}

wch *aaApi_SqlSelectGetData(int row, int column) { return ret16(row < sql_rows.n && column == 0 ? sql_value : NULL); }

/* ---------- dmawin ---------- */
void *aaApi_LoginDlgExt(void *parent, wch *title, uint32_t flags, wch *ds, int dslen, wch *user, wch *password, wch *schema)
{
    (void)parent; (void)title; (void)flags; (void)user; (void)password; (void)schema;
    char *name = from16(ds);
    BOOL ok = login(name && *name ? name : DATASOURCE);
    free(name);
    if (ok && ds && dslen > 0) put16(ds, (size_t)dslen, active_ds);
    return (void *)(intptr_t)(ok ? 1 : 2); /* IDOK, IDCANCEL */
}

int aaApi_SelectProjectDlg(void *parent, wch *title, int project)
{
    (void)parent; (void)title; (void)project;
    const char *folder = getenv("PWSTUB_SELECT_FOLDER");
    int id = folder && *folder ? project_by_path(folder) : -1;
    return id > 0 ? id : 0;
}

int aaApi_GetWorkspaceProfileId(int project, int document)
{
    (void)document;
    return proj(project) ? proj(project)->wsprof : 0;
}

/* ---------- PWManagedWorkspace ---------- */
typedef struct { int op, valtype, valint; const wch *valtext; double valdouble; } Value; /* PWConstants.WorkspaceValueInfo */

BOOL workspace_createConfBlock(const wch *name, const wch *desc, uint32_t flags, int level, int *id)
{
    (void)flags;
    char *n = from16(name);
    if (!n || !*n) { free(n); return fail("Create block failed", "Block name empty"); }
    *id = PUSH(blocks, ((Block){ level, 1, n, from16(desc) }));
    return 1;
}

BOOL workspace_deleteConfBlockVars(int id)
{
    if (!block(id)) return fail("Delete variables failed", "Block not found");
    for (int i = 0; i < vars_n; i++)
        if (vars[i].block == id) vars[i].alive = 0;
    return 1;
}

BOOL workspace_deleteConfBlock(int id)
{
    if (!workspace_deleteConfBlockVars(id)) return 0;
    blocks[id - 1].alive = 0;
    for (int i = 0; i < links_n; i++)
        if (links[i].block == id) links[i].block = 0;
    return 1;
}

/* appends a string value to a value list; a list with no values yet is the caller's, any other is ours */
BOOL workspace_createVarStringValue(Value **values, uint32_t *count, const wch *value, int op, int valtype)
{
    Value *list = *count ? realloc(*values, (*count + 1) * sizeof(Value)) : malloc(sizeof(Value));
    char *text = from16(value);
    list[*count] = (Value){ op, valtype, PUSH(strtab, text ? text : dupstr("")) - 1, 0, 0 };
    *values = list;
    (*count)++;
    return 1;
}

BOOL workspace_createConfBlockVar(int id, uint32_t flags, const wch *name, const wch *desc, Value *values, uint32_t count,
                                  int previous, int *varid)
{
    (void)previous;
    if (!block(id)) return fail("Create variable failed", "Block not found");
    char text[4096] = "";
    for (uint32_t i = 0; i < count; i++) {
        size_t k = strlen(text);
        if (values[i].valtype == VALTYPE_STRING && values[i].valint >= 0 && values[i].valint < strtab_n)
            snprintf(text + k, sizeof text - k, "%s", strtab[values[i].valint]);
        else snprintf(text + k, sizeof text - k, "%d", values[i].valint);
    }
    *varid = PUSH(vars, ((Var){ id, (int)flags, 1, from16(name), from16(desc), dupstr(text) }));
    return 1;
}

void *workspace_selectConfBlocksByLevel(int level)
{
    Buffer *b = new_buffer(B_BLOCKS);
    for (int i = 0; i < blocks_n; i++)
        if (blocks[i].alive && blocks[i].level == level) add_id(b, i + 1);
    return b;
}

void *workspace_selectConfBlockVars(int id)
{
    Buffer *b = new_buffer(B_VARS);
    for (int i = 0; i < vars_n; i++)
        if (vars[i].alive && vars[i].block == id) add_id(b, i + 1);
    return b;
}

BOOL workspace_createDmsAssocObject(int type, const unsigned char *guid, int objid, uint32_t flags, int *id)
{
    (void)flags;
    Assoc a = { type, objid, 1, { 0 } };
    if (guid) memcpy(a.guid, guid, 16);
    *id = PUSH(assocs, a);
    return 1;
}

void *workspace_selectDmsAssocObjectByID(int type, const unsigned char *guid, int objid)
{
    Buffer *b = new_buffer(B_ASSOCS);
    unsigned char none[16] = { 0 };
    for (int i = 0; i < assocs_n; i++)
        if (assocs[i].alive && assocs[i].type == type && assocs[i].objid == objid && memcmp(assocs[i].guid, guid ? guid : none, 16) == 0)
            add_id(b, i + 1);
    return b;
}

BOOL workspace_linkDmsAssocObjToConfBlock(int assoc, int id, int previous)
{
    (void)previous;
    if (assoc <= 0 || assoc > assocs_n || !block(id)) return fail("Link failed", "Association object or block not found");
    for (int i = 0; i < links_n; i++)
        if (links[i].assoc == assoc && links[i].block == id) return 1;
    PUSH(links, ((Link){ assoc, id }));
    return 1;
}

void *workspace_selectDmsAssocObjectLinkingConfBlock(int id)
{
    Buffer *b = new_buffer(B_ASSOCS);
    for (int i = 0; i < links_n; i++)
        if (links[i].block == id && id > 0) add_id(b, links[i].assoc);
    return b;
}

int workspace_getItemCountInDataBuffer(Buffer *b) { return b ? b->n : 0; }

int workspace_getDataBufferNumericProperty(Buffer *b, int prop, int row)
{
    int id = buffer_id(b, row);
    if (!id) return 0;
    switch (b->kind) {
    case B_BLOCKS: return prop == 6 ? id : prop == 3 ? blocks[id - 1].level : 0;
    case B_VARS: return prop == 0 ? id : prop == 3 ? vars[id - 1].flags : 0;
    case B_ASSOCS: return prop == 0 ? id : prop == 1 ? assocs[id - 1].type : prop == 2 ? assocs[id - 1].objid : 0;
    default: return 0;
    }
}

wch *workspace_getDataBufferStringProperty(Buffer *b, int prop, int row)
{
    int id = buffer_id(b, row);
    if (!id) return NULL;
    if (b->kind == B_BLOCKS) return ret16(prop == 0 ? blocks[id - 1].name : prop == 1 ? blocks[id - 1].desc : "");
    if (b->kind == B_VARS) return ret16(prop == 2 ? vars[id - 1].name : prop == 1 ? vars[id - 1].desc : prop == 4 ? vars[id - 1].value : "");
    return ret16("");
}

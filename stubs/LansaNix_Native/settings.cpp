/* Stand-in for the native HTML-UI renderer library "LansaNix_Native": its plain records (factory and
 * context settings, ViewInfo, ViewError, SolrovioHandle, event modifier states, ChildViewInfo):
 * native structs whose fields keep what C# sets. */
#include "lansanix.h"

#define LN_NEW_DELETE(T) \
    LN_EXPORT void *CSharp_LansaNix_new_##T(void) { return new T(); } \
    LN_EXPORT void CSharp_LansaNix_delete_##T(T *o) { delete o; }
#define LN_FIELD(T, F, Type) \
    LN_EXPORT Type CSharp_LansaNix_##T##_##F##_get(T *o) { return o->F; } \
    LN_EXPORT void CSharp_LansaNix_##T##_##F##_set(T *o, Type v) { o->F = v; }
#define LN_FIELD_STR(T, F) \
    LN_EXPORT char *CSharp_LansaNix_##T##_##F##_get(T *o) { return ln_strdup(o->F); } \
    LN_EXPORT void CSharp_LansaNix_##T##_##F##_set(T *o, const char *v) { o->F = ln_str(v); }
#define LN_FIELD_WSTR(T, F) \
    LN_EXPORT const char16_t *CSharp_LansaNix_##T##_##F##_get(T *o) { return o->F.c_str(); } \
    LN_EXPORT void CSharp_LansaNix_##T##_##F##_set(T *o, const char16_t *v) { o->F = ln_u16(v); }

struct FactorySettingsBase {
    std::string AppGroupName;
    int EnableSupportForProprietaryCodecs = 0, WriteMinidumps = 0;
    std::u16string HostDirectory, MinidumpFolder;
};
struct FactorySettings : FactorySettingsBase {};

LN_NEW_DELETE(FactorySettingsBase)
LN_FIELD_STR(FactorySettingsBase, AppGroupName)
LN_FIELD(FactorySettingsBase, EnableSupportForProprietaryCodecs, int)
LN_FIELD(FactorySettingsBase, WriteMinidumps, int)
LN_FIELD_WSTR(FactorySettingsBase, HostDirectory)
LN_FIELD_WSTR(FactorySettingsBase, MinidumpFolder)

LN_NEW_DELETE(FactorySettings)
LN_EXPORT void *CSharp_LansaNix_FactorySettings_SWIGUpcast(FactorySettings *o) { return static_cast<FactorySettingsBase *>(o); }
LN_EXPORT void CSharp_LansaNix_FactorySettings_SetAppGroupName(FactorySettings *o, const char *v) { o->AppGroupName = ln_str(v); }
LN_EXPORT void CSharp_LansaNix_FactorySettings_SetHostDirectory(FactorySettings *o, const char16_t *v) { o->HostDirectory = ln_u16(v); }
LN_EXPORT void CSharp_LansaNix_FactorySettings_SetMinidumpFolder(FactorySettings *o, const char16_t *v) { o->MinidumpFolder = ln_u16(v); }

struct ContextSettingsBase {
    int EnableProxy = 0, AllowCookies = 1, ForceDisablePluginFullscreen = 0, DisableWebSecurity = 0;
    int EnableClientAudioPlayback = 0, DebuggerPort = -1, UserAgent = 0;
    std::string CustomUserAgentString, SubscriptionEmail, SubscriptionKey;
    std::u16string CookiesResource, CachePath, HTML5LocalStoragePath, AdditionalHostOptions;
};

LN_NEW_DELETE(ContextSettingsBase)
LN_FIELD(ContextSettingsBase, EnableProxy, int)
LN_FIELD(ContextSettingsBase, AllowCookies, int)
LN_FIELD(ContextSettingsBase, ForceDisablePluginFullscreen, int)
LN_FIELD(ContextSettingsBase, DisableWebSecurity, int)
LN_FIELD(ContextSettingsBase, EnableClientAudioPlayback, int)
LN_FIELD(ContextSettingsBase, DebuggerPort, int)
LN_FIELD(ContextSettingsBase, UserAgent, int)
LN_FIELD_STR(ContextSettingsBase, CustomUserAgentString)
LN_FIELD_STR(ContextSettingsBase, SubscriptionEmail)
LN_FIELD_STR(ContextSettingsBase, SubscriptionKey)
LN_FIELD_WSTR(ContextSettingsBase, CookiesResource)
LN_FIELD_WSTR(ContextSettingsBase, CachePath)
LN_FIELD_WSTR(ContextSettingsBase, HTML5LocalStoragePath)
LN_FIELD_WSTR(ContextSettingsBase, AdditionalHostOptions)

LN_NEW_DELETE(ViewInfo)
LN_FIELD(ViewInfo, Width, int)
LN_FIELD(ViewInfo, Height, int)
LN_FIELD(ViewInfo, TargetFrameRate, int)
LN_FIELD(ViewInfo, ClickThroughAlphaThreshold, float)
LN_FIELD(ViewInfo, UsesSharedMemory, int)
LN_FIELD(ViewInfo, SupportClickThrough, int)
LN_FIELD(ViewInfo, IsTransparent, int)
LN_FIELD(ViewInfo, IsOnDemand, int)
LN_FIELD(ViewInfo, ControlTimeOnDemand, int)
LN_FIELD(ViewInfo, ForceSoftwareRendering, int)

struct ViewError {
    int ErrorCode = 0;
    std::string Error;
};

LN_NEW_DELETE(ViewError)
LN_FIELD(ViewError, ErrorCode, int)
LN_FIELD_STR(ViewError, Error)

LN_EXPORT void *CSharp_LansaNix_new_SolrovioHandle__SWIG_0(void) { return new SolrovioHandle(); }

LN_EXPORT void *CSharp_LansaNix_new_SolrovioHandle__SWIG_1(int value) {
    SolrovioHandle *h = new SolrovioHandle();
    h->HandleValue = value;
    return h;
}

LN_EXPORT void *CSharp_LansaNix_new_SolrovioHandle__SWIG_2(void *pointer) {
    SolrovioHandle *h = new SolrovioHandle();
    h->pointer = pointer;
    h->HandleValue = (int)(intptr_t)pointer;
    return h;
}

LN_EXPORT void *CSharp_LansaNix_new_SolrovioHandle__SWIG_3(const char *name) {
    SolrovioHandle *h = new SolrovioHandle();
    h->SharedMemoryName = ln_str(name);
    return h;
}

LN_EXPORT void *CSharp_LansaNix_new_SolrovioHandle__SWIG_4(int value, const char *name) {
    SolrovioHandle *h = new SolrovioHandle();
    h->HandleValue = value;
    h->SharedMemoryName = ln_str(name);
    return h;
}

LN_EXPORT void CSharp_LansaNix_delete_SolrovioHandle(SolrovioHandle *h) { delete h; }
LN_FIELD(SolrovioHandle, HandleValue, int)
LN_FIELD_STR(SolrovioHandle, SharedMemoryName)

struct EventModifiersState {
    int IsShiftDown = 0, IsCtrlDown = 0, IsAltDown = 0, IsMetaDown = 0, IsNumLockOn = 0, IsCapsOn = 0;
};

LN_NEW_DELETE(EventModifiersState)
LN_FIELD(EventModifiersState, IsShiftDown, int)
LN_FIELD(EventModifiersState, IsCtrlDown, int)
LN_FIELD(EventModifiersState, IsAltDown, int)
LN_FIELD(EventModifiersState, IsMetaDown, int)
LN_FIELD(EventModifiersState, IsNumLockOn, int)
LN_FIELD(EventModifiersState, IsCapsOn, int)

struct EventMouseModifiersState {
    int IsLeftButtonDown = 0, IsMiddleButtonDown = 0, IsRightButtonDown = 0;
};

LN_NEW_DELETE(EventMouseModifiersState)
LN_FIELD(EventMouseModifiersState, IsLeftButtonDown, int)
LN_FIELD(EventMouseModifiersState, IsMiddleButtonDown, int)
LN_FIELD(EventMouseModifiersState, IsRightButtonDown, int)

/* The view info and listener a page's request for a child window would use. */
struct ChildViewInfo {
    void *NewViewInfo = nullptr;
    void *Listener = nullptr;
};

LN_NEW_DELETE(ChildViewInfo)
LN_FIELD(ChildViewInfo, NewViewInfo, void *)
LN_FIELD(ChildViewInfo, Listener, void *)

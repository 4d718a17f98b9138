/*
 * Static entry points that start the native library and check an SDK version number against it.
 */
using System;

namespace LansaNix
{
using System;

public class LansaNix_Native {
  public static ViewContextFactory InitializeLansaNix(int sdkVersion, string licenseKey, FactorySettingsBase factorySettings, RenderingParameters renderingParameters, Severity logSeverity, ILogHandler logHandler) {
    IntPtr cPtr = LansaNix_NativePINVOKE.InitializeLansaNix(sdkVersion, licenseKey, FactorySettingsBase.getCPtr(factorySettings), RenderingParameters.getCPtr(renderingParameters), (int)logSeverity, ILogHandler.getCPtr(logHandler));
    // The returned factory wrapper does not own its native object. Any exception the native side
    // recorded during the call is thrown here instead of returning the factory.
    ViewContextFactory ret = (cPtr == IntPtr.Zero) ? null : new ViewContextFactory(cPtr, false);
    if (LansaNix_NativePINVOKE.SWIGPendingException.Pending) throw LansaNix_NativePINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static bool CheckUISDKVersionExact(int sdkVersion) {
    bool ret = LansaNix_NativePINVOKE.CheckUISDKVersionExact(sdkVersion);
    return ret;
  }

  public static bool CheckUISDKVersionCompatible(int sdkVersion) {
    bool ret = LansaNix_NativePINVOKE.CheckUISDKVersionCompatible(sdkVersion);
    return ret;
  }

}

}

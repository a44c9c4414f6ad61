// Stand-in for the iOS app's native side of the GDT rewarded-ad SDK (see GDTAds.c): the library
// built from GDTAds.c is what DllImport("__Internal") finds, through an import resolver, and the
// engine's UnitySendMessage (a message to a named object, as GameObject.SendMessage) is handed to it.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using UnityEngine;

public static class GDTAds
{
    private delegate void SendMessageFn(IntPtr obj, IntPtr method, IntPtr msg);

    private delegate void SetSendMessageFn(IntPtr fn);

    /// <summary>Kept alive for the native side, which holds a pointer to it.</summary>
    private static readonly SendMessageFn sSendMessage = UnitySendMessage;

    private static IntPtr sLibrary;

    /// <summary>Loads the natives once and resolves "__Internal" to them.</summary>
    public static void Install()
    {
        if (sLibrary != IntPtr.Zero)
        {
            return;
        }
        sLibrary = NativeLibrary.Load(Path.Combine(AppContext.BaseDirectory, "libGDTAds.so"));
        var setSendMessage = Marshal.GetDelegateForFunctionPointer<SetSendMessageFn>(NativeLibrary.GetExport(sLibrary, "GDTAds_SetSendMessage"));
        setSendMessage(Marshal.GetFunctionPointerForDelegate(sSendMessage));
        AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, name) => name == "__Internal" ? sLibrary : IntPtr.Zero;
    }

    private static void UnitySendMessage(IntPtr obj, IntPtr method, IntPtr msg)
    {
        GameObject receiver = GameObject.Find(Marshal.PtrToStringUTF8(obj));
        if (receiver != null)
        {
            receiver.SendMessage(Marshal.PtrToStringUTF8(method), Marshal.PtrToStringUTF8(msg));
        }
    }
}

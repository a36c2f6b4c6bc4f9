// Stand-in for Windows Installer's custom action host: runs an action through DTF's proxy, prints its MSI calls.
using System;
using System.Runtime.InteropServices;
using Microsoft.Deployment.WindowsInstaller;

/// <summary>
/// Answers proxied MSI calls with canned replies and prints a few, whereas Windows Installer
/// carries each call out against a live session.
/// </summary>
public static class MsiHost
{
    static string line;

    public static void Invoke(int id, IntPtr request, out IntPtr response)
    {
        if (id == 32) line = Field(request, 2);
        if (id == 22) Console.WriteLine(line);
        if (id == 39) Console.WriteLine(Field(request, 1) + " = " + Field(request, 2));
        response = Marshal.AllocHGlobal(8 * IntPtr.Size);
        Marshal.WriteInt32(response, 3);
        Marshal.WriteInt32(response, IntPtr.Size, id == 2 ? 2 : 0);
    }

    static string Field(IntPtr request, int index)
    {
        return Marshal.PtrToStringUni(Marshal.ReadIntPtr(request, (2 * index + 1) * IntPtr.Size));
    }

    public static void Main(string[] args)
    {
        var dtf = typeof(Session).Assembly;
        var remote = Delegate.CreateDelegate(dtf.GetType(typeof(Session).Namespace + ".MsiRemoteInvoke"), typeof(MsiHost).GetMethod("Invoke"));
        var call = new object[] { 1, args[0], Marshal.GetFunctionPointerForDelegate(remote) };
        Console.WriteLine(dtf.GetType(typeof(Session).Namespace + ".CustomActionProxy").GetMethod("InvokeCustomAction").Invoke(null, call));
    }
}

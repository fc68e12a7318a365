namespace E3InteropBridge;

using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using LANVITOR.BaseWPFComponents;

// The content host's WPF hosting core, the host objects' constructors and the string-data
// pieces that the rest of this class calls and no file held. The hosting functions take the
// content-host pointer c (object + 36): c+4 ContextWrapper root, c+8 HwndSource root, c+12 the
// child window, c+16 ContainerWindow root.
internal unsafe partial class Module1 : NativeRuntime
{
    internal static bool s_nilStringInitialized;

    // The shared empty string's data, made once by CreateNilString.
    internal static ATL.CNilStringData* s_pNilString;

    internal static void CreateNilString()
    {
        s_pNilString = ConstructNilStringData((ATL.CNilStringData*)@new(20u));
    }

    /// <summary>
    /// Gives the string its own copy of its data (the data was shared), with room for nLength
    /// chars.
    /// </summary>
    internal static void Fork(ATL.CSimpleStringW* p, int nLength)
    {
        byte* old = (byte*)(*(int*)p - 16);
        int length = *(int*)(old + 4);
        byte* data = (byte*)@new((uint)(16 + (nLength + 1) * 2));
        if (data == null)
        {
            ThrowMemoryException();
        }
        *(int*)data = *(int*)old;
        *(int*)(data + 4) = length;
        *(int*)(data + 8) = nLength;
        *(int*)(data + 12) = 1;
        memmove(data + 16, old + 16, (uint)(length + 1) * 2u);
        ReleaseString(p);
        *(int*)p = (int)(data + 16);
    }

    /// <summary>
    /// Reallocates the string's own data to room for nLength chars.
    /// </summary>
    internal static void Reallocate(ATL.CSimpleStringW* p, int nLength)
    {
        byte* data = (byte*)_recalloc(*(int*)p - 16, (uint)(16 + (nLength + 1) * 2), 1u);
        if (data == null)
        {
            ThrowMemoryException();
        }
        *(int*)(data + 8) = nLength;
        *(int*)p = (int)(data + 16);
    }

    // Clears the registrar's replacement map.
    internal static int ClearReplacements(ATL.CExpansionVector* p)
    {
        RemoveAll((ATL.CSimpleMap*)p);
        return 0;
    }

    private static void AllocRoot(byte* slot)
    {
        *(int*)slot = (int)GCHandle.ToIntPtr(GCHandle.Alloc(null));
    }

    // Zeroes the object and gives the content host (at +36) its three roots.
    private static void ConstructHost(byte* p, uint size)
    {
        for (uint i = 0; i < size; i++)
        {
            p[i] = 0;
        }
        AllocRoot(p + 36 + 4);
        AllocRoot(p + 36 + 8);
        AllocRoot(p + 36 + 16);
    }

    internal static E3BaseWPFContentHost* ConstructContentHost(E3BaseWPFContentHost* p)
    {
        ConstructHost((byte*)p, 64u);
        return p;
    }

    // The calendar also roots its event handler at +72.
    internal static E3WPFCalendar* ConstructCalendar(E3WPFCalendar* p)
    {
        ConstructHost((byte*)p, 76u);
        AllocRoot((byte*)p + 72);
        return p;
    }

    // The dashboard roots its event handler at +72 and the control interface at +76.
    internal static E3WPFDashboard* ConstructDashboard(E3WPFDashboard* p)
    {
        ConstructHost((byte*)p, 80u);
        AllocRoot((byte*)p + 72);
        AllocRoot((byte*)p + 76);
        return p;
    }

    /// <summary>
    /// Creates the child window (an HwndSource hooked by ChildHwndSourceHook) in hWndParent at the given
    /// rectangle, puts a ContainerWindow in it, loads the named control and keeps all three in
    /// the roots. Returns 1 once the window exists.
    /// </summary>
    internal static int ContentHostCreate(E3BaseWPFContentHost* p, HWND__* hWndParent, char* szControlNamespace, char* szControlName, tagRECT rectWindowPosition)
    {
        var parameters = new HwndSourceParameters("E3WPFContentHost", rectWindowPosition.right - rectWindowPosition.left, rectWindowPosition.bottom - rectWindowPosition.top);
        parameters.PositionX = rectWindowPosition.left;
        parameters.PositionY = rectWindowPosition.top;
        parameters.ParentWindow = (IntPtr)hWndParent;
        // WS_CHILD | WS_VISIBLE | WS_CLIPCHILDREN
        parameters.WindowStyle = 0x52000000;
        var source = new HwndSource(parameters);
        source.AddHook(ChildHwndSourceHook);
        var container = new ContainerWindow();
        source.RootVisual = container;
        container.LoadUserControl(new string(szControlNamespace) + "." + new string(szControlName));
        ResetContextWrapper((msclr.AutoContextWrapperRoot*)((byte*)p + 4), new ContextWrapper());
        ResetHwndSource((msclr.AutoHwndSourceRoot*)((byte*)p + 8), source);
        *(int*)((byte*)p + 12) = (int)source.Handle;
        ResetContainerWindow((msclr.AutoContainerWindowRoot*)((byte*)p + 16), container);
        return source.Handle != IntPtr.Zero ? 1 : 0;
    }

    /// <summary>
    /// Puts the named control in place of the host's window hWndControlToReplace: same parent,
    /// same rectangle; the replaced window is destroyed.
    /// </summary>
    internal static int ContentHostReplaceWPFControl(E3BaseWPFContentHost* p, HWND__* hWndControlToReplace, char* szControlNamespace, char* szControlName)
    {
        IntPtr parent = GetParent((IntPtr)hWndControlToReplace);
        tagRECT rect;
        GetWindowRect((IntPtr)hWndControlToReplace, &rect);
        MapWindowPoints(IntPtr.Zero, parent, &rect, 2u);
        DestroyWindow((IntPtr)hWndControlToReplace);
        return ContentHostCreate(p, (HWND__*)parent, szControlNamespace, szControlName, rect);
    }

    // Moves and sizes the child window to the new rectangle in its parent.
    internal static void ContentHostWindowPosChanged(E3BaseWPFContentHost* p, tagRECT rectNewLocation)
    {
        // SWP_NOZORDER | SWP_NOACTIVATE
        SetWindowPos((IntPtr)(*(int*)((byte*)p + 12)), IntPtr.Zero, rectNewLocation.left, rectNewLocation.top, rectNewLocation.right - rectNewLocation.left, rectNewLocation.bottom - rectNewLocation.top, 0x14u);
    }

    // Destroys the child window (disposing the HwndSource) and lets go of the container.
    internal static void ContentHostDestroy(E3BaseWPFContentHost* p)
    {
        ResetContainerWindow((msclr.AutoContainerWindowRoot*)((byte*)p + 16), null);
        ResetHwndSource((msclr.AutoHwndSourceRoot*)((byte*)p + 8), null);
        ResetContextWrapper((msclr.AutoContextWrapperRoot*)((byte*)p + 4), null);
        *(int*)((byte*)p + 12) = 0;
    }

    [DllImport("user32.dll")]
    private static extern IntPtr GetParent(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern int GetWindowRect(IntPtr hWnd, tagRECT* lpRect);

    [DllImport("user32.dll")]
    private static extern int MapWindowPoints(IntPtr hWndFrom, IntPtr hWndTo, tagRECT* lpPoints, uint cPoints);

    [DllImport("user32.dll")]
    private static extern int DestroyWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern int SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);
}

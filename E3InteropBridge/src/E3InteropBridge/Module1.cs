/*
 * Helpers that work on raw pointers into ATL-style native structures by fixed byte offsets,
 * covering strings, arrays, maps, temporary buffers, registry keys, critical-section locks, heaps
 * and window thunks. Addresses are stored and read as int, so every layout here assumes 4-byte
 * pointers. A second group keeps managed objects reachable from native memory by storing a
 * GCHandle in the first 4 bytes of a root struct: Get reads the handle's target, Set swaps the
 * target on the same handle, Free releases the handle and zeroes the slot, and Reset disposes the
 * old target before swapping. The factory methods allocate native objects, free the memory if
 * construction throws, and return an interface pointer at a fixed offset inside the new object.
 * The calendar methods reach the WPF scheduler control through its container window root and pass
 * creation, placement and destruction on to the base content host functions.
 */
namespace E3InteropBridge;

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Interop;
using LANVITOR.BaseWPFComponents;

internal unsafe partial class Module1
{
    /// <summary>
    /// Reinterprets the manager pointer as its interface pointer; nothing is copied and no
    /// reference count changes.
    /// </summary>
    internal static unsafe ATL.IAtlStringMgr* Clone(ATL.CAtlStringMgr* p)
    {
        return (ATL.IAtlStringMgr*)p;
    }

    /// <summary>
    /// Sets the initialized flag only after CreateNilString returns, so an exception during
    /// creation leaves the flag false.
    /// </summary>
    internal static unsafe void InitNilString()
    {
        CreateNilString();
        s_nilStringInitialized = true;
    }

    /// <summary>
    /// The window procedure thunk sits 8 bytes into the window object, and its allocated thunk data
    /// pointer sits 12 bytes into the thunk. A zero pointer means nothing was allocated, so the
    /// free call is skipped.
    /// </summary>
    internal static unsafe void DestroyWindowImpl(ATL.CWindowImpl* p)
    {
        var thunk = (ATL.CWndProcThunk*)((byte*)p + 8);
        var thunkData = (uint)(*(int*)((byte*)thunk + 12));
        if (thunkData != 0u)
        {
            AtlThunk_FreeData(thunkData);
        }
    }

    internal static unsafe int ContentHostReturnTrue(E3BaseWPFContentHost* p)
    {
        return 1;
    }

    /// <summary>
    /// Any message other than the one handled here returns zero and leaves handled untouched, so
    /// WPF goes on processing it normally.
    /// </summary>
    internal static IntPtr ChildHwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        // WM_GETDLGCODE: ask for all keys
        if (msg == 135)
        {
            handled = true;
            return new IntPtr(4);
        }

        return new IntPtr(0);
    }

    /// <summary>
    /// Theme changes are ignored by the base content host, and ContentHostGetTheme below always
    /// reports theme 0 to match.
    /// </summary>
    internal static unsafe void ContentHostSetTheme(E3BaseWPFContentHost* p, int nThemeID)
    {
    }

    internal static unsafe int ContentHostGetTheme(E3BaseWPFContentHost* p)
    {
        return 0;
    }

    /// <summary>
    /// Returns one of two sentinel strings, chosen by whether the GCHandle in the root currently
    /// has a non-null target.
    /// </summary>
    internal static unsafe string GetContextWrapperSafeBool(msclr.AutoContextWrapperRoot* p)
    {
        return GetContextWrapper((ContextWrapperRoot*)p) != null ? msclr._detail_class._safe_true : msclr._detail_class._safe_false;
    }

    internal static unsafe string GetHwndSourceSafeBool(msclr.AutoHwndSourceRoot* p)
    {
        return GetHwndSource((HwndSourceRoot*)p) != null ? msclr._detail_class._safe_true : msclr._detail_class._safe_false;
    }

    internal static unsafe void DestroyString(ATL.CStringW* p)
    {
        ReleaseString((ATL.CSimpleStringW*)p);
    }

    [SecuritySafeCritical]
    internal static unsafe ContextWrapper GetContextWrapper(ContextWrapperRoot* p)
    {
        // The root's first 4 bytes hold a GCHandle stored as an int. The handle must still be
        // allocated here, which means FreeContextWrapperHandle has not yet zeroed the slot.
        var handle = (GCHandle)new IntPtr(*(int*)p);
        return (ContextWrapper)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeContextWrapperHandle(ContextWrapperRoot* p)
    {
        // Frees the handle and then zeroes the slot, so later Get or Set calls don't reuse a
        // handle that has already been freed.
        var handle = (GCHandle)new IntPtr(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe HwndSource GetHwndSource(HwndSourceRoot* p)
    {
        var handle = (GCHandle)new IntPtr(*(int*)p);
        return (HwndSource)handle.Target;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHwndSourceHandle(HwndSourceRoot* p)
    {
        var handle = (GCHandle)new IntPtr(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }

    [SecuritySafeCritical]
    internal static unsafe ContainerWindow GetContainerWindow(ContainerWindowRoot* p)
    {
        var handle = (GCHandle)new IntPtr(*(int*)p);
        return (ContainerWindow)handle.Target;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe void FreeContainerWindowHandle(ContainerWindowRoot* p)
    {
        var handle = (GCHandle)new IntPtr(*(int*)p);
        handle.Free();
        *(int*)p = 0;
    }

    /// <summary>
    /// Does nothing when the new object is the one already held, so an object is never disposed
    /// while it is being set again. Otherwise the old target is disposed first if it implements
    /// IDisposable, and the existing handle is then pointed at newPtr, which may be null.
    /// </summary>
    internal static unsafe void ResetContextWrapper(msclr.AutoContextWrapperRoot* p, ContextWrapper newPtr)
    {
        if (GetContextWrapper((ContextWrapperRoot*)p) != newPtr)
        {
            if (GetContextWrapper((ContextWrapperRoot*)p) != null)
            {
                var disposable = GetContextWrapper((ContextWrapperRoot*)p) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            SetContextWrapper((ContextWrapperRoot*)p, newPtr);
        }
    }

    /// <summary>
    /// Works like ResetContextWrapper, except that HwndSource is disposable by type, so the old
    /// source is disposed directly without a cast check.
    /// </summary>
    internal static unsafe void ResetHwndSource(msclr.AutoHwndSourceRoot* p, HwndSource newPtr)
    {
        if (GetHwndSource((HwndSourceRoot*)p) != newPtr)
        {
            if (GetHwndSource((HwndSourceRoot*)p) != null)
            {
                GetHwndSource((HwndSourceRoot*)p).Dispose();
            }

            SetHwndSource((HwndSourceRoot*)p, newPtr);
        }
    }

    internal static unsafe void ResetContainerWindow(msclr.AutoContainerWindowRoot* p, ContainerWindow newPtr)
    {
        if (GetContainerWindow((ContainerWindowRoot*)p) != newPtr)
        {
            if (GetContainerWindow((ContainerWindowRoot*)p) != null)
            {
                var disposable = GetContainerWindow((ContainerWindowRoot*)p) as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }

            SetContainerWindow((ContainerWindowRoot*)p, newPtr);
        }
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ContextWrapperRoot* SetContextWrapper(ContextWrapperRoot* p, ContextWrapper target)
    {
        // The handle is reused and only its target is replaced; no new GCHandle is allocated. The
        // same root pointer is returned so calls can be chained.
        var handle = (GCHandle)new IntPtr(*(int*)p);
        handle.Target = target;
        return p;
    }

    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe HwndSourceRoot* SetHwndSource(HwndSourceRoot* p, HwndSource target)
    {
        var handle = (GCHandle)new IntPtr(*(int*)p);
        handle.Target = target;
        return p;
    }

    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe ContainerWindowRoot* SetContainerWindow(ContainerWindowRoot* p, ContainerWindow target)
    {
        var handle = (GCHandle)new IntPtr(*(int*)p);
        handle.Target = target;
        return p;
    }

    /// <summary>
    /// The C runtime's memmove_s. A zero source size always succeeds, even with null pointers. A
    /// null pointer gives EINVAL (22), and a destination smaller than the source gives ERANGE (34).
    /// </summary>
    internal static unsafe int memmove_s(void* destination, uint destinationSize, void* source, uint sourceSize)
    {
        if (sourceSize == 0u)
        {
            return 0;
        }

        if (destination == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }

        if (source == null)
        {
            *_errno() = 22;
            _invalid_parameter_noinfo();
            return 22;
        }

        if (destinationSize < sourceSize)
        {
            *_errno() = 34;
            _invalid_parameter_noinfo();
            return 34;
        }

        memmove(destination, source, sourceSize);
        return 0;
    }

    internal static void ThrowMemoryException()
    {
        AtlThrow(-2147024882);
    }

    /// <summary>
    /// Grows the string buffer to at least nLength chars, and never below the current length. A
    /// buffer shared with a refcount above 1 is reallocated through Fork so that other holders keep
    /// their copy.
    /// </summary>
    internal static unsafe void PrepareWrite2(ATL.CSimpleStringW* p, int nLength)
    {
        // The CStringData header sits 16 bytes before the character pointer. Its length is at
        // offset 4, its allocated length at offset 8 and its reference count at offset 12.
        var data = (ATL.CStringData*)(*(int*)p - 16);
        int dataLength = *(int*)((byte*)data + 4);
        if (dataLength > nLength)
        {
            nLength = dataLength;
        }

        // A shared buffer always goes through Fork, even when it is already large enough, because
        // other holders must not see the write.
        if (*(int*)((byte*)data + 12) > 1)
        {
            Fork(p, nLength);
        }
        else
        {
            // Growth is 1.5 times the current allocation up to 1073741824 chars, and 1048576 chars
            // per step above that, but never less than the length requested. For example,
            // allocLength 100 with nLength 120 gives 150, while allocLength 100 with nLength 200
            // gives 200.
            int allocLength = *(int*)((byte*)data + 8);
            if (allocLength < nLength)
            {
                int newLength = allocLength;
                if (newLength > 1073741824)
                {
                    newLength = newLength + 1048576;
                }
                else
                {
                    newLength = newLength / 2 + newLength;
                }

                if (newLength < nLength)
                {
                    newLength = nLength;
                }

                Reallocate(p, newLength);
            }
        }
    }

    internal static unsafe char* PrepareWrite(ATL.CSimpleStringW* p, int nLength)
    {
        if (nLength < 0)
        {
            AtlThrow(-2147024809);
        }

        var data = (ATL.CStringData*)(*(int*)p - 16);
        // The OR is negative when either operand is negative, meaning the reference count is above
        // 1 or the allocation is smaller than nLength. For example, refcount 1 and allocLength 50
        // with nLength 40 gives (0 | 10), which is not negative, so the current buffer is written
        // in place.
        if ((1 - *(int*)((byte*)data + 12) | *(int*)((byte*)data + 8) - nLength) < 0)
        {
            PrepareWrite2(p, nLength);
        }

        // Returns the character pointer read after any Fork or Reallocate, since either call may
        // have moved the buffer.
        return (char*)*(int*)p;
    }

    internal static unsafe void OnFinalMessage(ATL.CWindowImplBaseT* p, HWND__* hWnd)
    {
    }

    /// <summary>
    /// The lock's owned flag at offset 4 is set only after EnterCriticalSection returns, so the
    /// release in DestroyCritSecLock leaves only a section that was actually entered.
    /// </summary>
    internal static unsafe ATL.CComCritSecLock* ConstructCritSecLock(ATL.CComCritSecLock* p, ATL.CComCriticalSection* cs, [MarshalAs(UnmanagedType.U1)] bool bInitialLock)
    {
        *(int*)p = (int)cs;
        *((sbyte*)p + 4) = 0;
        if (bInitialLock)
        {
            EnterCriticalSection((_RTL_CRITICAL_SECTION*)cs);
            *((sbyte*)p + 4) = 1;
        }

        return p;
    }

    internal static unsafe void DestroyCritSecLock(ATL.CComCritSecLock* p)
    {
        // Leaves the section only if the owned flag is set, then clears the flag, so a second
        // destroy call does nothing.
        if (*((byte*)p + 4) != 0)
        {
            LeaveCriticalSection(*(int*)p);
            *((sbyte*)p + 4) = 0;
        }
    }

    internal static void NoOp()
    {
    }

    internal static unsafe void PlacementDelete(void* memory, ushort* placement)
    {
    }

    internal static unsafe int Add(ATL.CSimpleArray* p, ushort* t)
    {
        int* size = (int*)((byte*)p + 4);
        int* allocSize = (int*)((byte*)p + 8);
        int count = *size;
        int capacity = *allocSize;
        // The array is full only when count equals capacity, so the buffer is reallocated only at
        // that point.
        if (count == capacity)
        {
            var data = (uint)*(int*)p;
            // Rejects an element that points into the array's own buffer, which spans capacity * 2
            // bytes for 2-byte elements, because _recalloc may move that buffer before *t is read.
            if (!((uint)t < data) && !((uint)t >= (uint)(capacity * 2 + (int)data)))
            {
                AtlThrow(-2147467259);
            }

            int newCapacity;
            if (capacity == 0)
            {
                newCapacity = 1;
            }
            else
            {
                // Capacity doubles, from 0 to 1, then 2, 4 and so on. If doubling goes negative or
                // past 1073741823, the method returns 0 and leaves the array unchanged.
                newCapacity = count << 1;
                if (newCapacity < 0 || (uint)newCapacity > 1073741823u)
                {
                    return 0;
                }
            }

            // On failure the old buffer and capacity stay in place, and the add reports 0 without
            // changing the size.
            var newData = (ushort*)_recalloc(data, (uint)newCapacity, 2u);
            if (newData == null)
            {
                return 0;
            }

            *allocSize = newCapacity;
            *(int*)p = (int)newData;
        }

        int index = *size;
        var element = (ushort*)(index * 2 + *(int*)p);
        if (element != null)
        {
            *element = *t;
        }

        *size = *size + 1;
        return 1;
    }

    internal static unsafe void DestroyWndProcThunk(ATL.CWndProcThunk* p)
    {
        var thunkData = (uint)(*(int*)((byte*)p + 12));
        if (thunkData != 0u)
        {
            AtlThunk_FreeData(thunkData);
        }
    }

    internal static unsafe void DestroyWindowImpl(ATL.CWindowImplRoot* p)
    {
        var thunk = (ATL.CWndProcThunk*)((byte*)p + 8);
        var thunkData = (uint)(*(int*)((byte*)thunk + 12));
        if (thunkData != 0u)
        {
            AtlThunk_FreeData(thunkData);
        }
    }

    internal static unsafe void* Allocate(ATL.CWin32Heap* p, uint nBytes)
    {
        // The heap handle is at offset 4. A flags value of 0 means failure shows up as a null
        // return rather than an exception.
        return HeapAlloc(*(int*)((byte*)p + 4), 0u, nBytes);
    }

    internal static unsafe void Free(ATL.CWin32Heap* heap, void* p)
    {
        if (p != null)
        {
            HeapFree(*(int*)((byte*)heap + 4), 0u, p);
        }
    }

    internal static unsafe uint GetSize(ATL.CWin32Heap* heap, void* p)
    {
        return HeapSize(*(int*)((byte*)heap + 4), 0u, p);
    }

    /// <summary>
    /// The reference count is set to 2, so PrepareWrite always sees the shared nil string as shared
    /// and forks it instead of writing into it. The length and allocated length are 0, and the two
    /// chars after the 16-byte header are zero, giving an empty terminated string.
    /// </summary>
    internal static unsafe ATL.CNilStringData* ConstructNilStringData(ATL.CNilStringData* p)
    {
        *(int*)p = 0;
        *(int*)((byte*)p + 12) = 2;
        *(int*)((byte*)p + 4) = 0;
        *(int*)((byte*)p + 8) = 0;
        *(short*)((byte*)p + 16) = 0;
        *(short*)((byte*)p + 18) = 0;
        return p;
    }

    /// <summary>
    /// Returns the number of chars up to and including the last backslash, slash or colon. For
    /// example, "C:\dir\file.txt" gives 7, and a path with no separator gives 0. CharNextW is used
    /// so the scan steps by whole characters.
    /// </summary>
    internal static unsafe uint AtlGetDirLen(char* lpszPathName)
    {
        if (lpszPathName == null)
        {
            return 0u;
        }

        char* fileName = lpszPathName;
        char* current = lpszPathName;
        if (*current != '\0')
        {
            do
            {
                char* next = CharNextW(current);
                char ch = *current;
                if (ch == '\\' || ch == '/' || ch == ':')
                {
                    fileName = next;
                }

                current = next;
            }
            while (*current != '\0');
        }

        return (uint)(fileName - lpszPathName);
    }

    /// <summary>
    /// Compares all 16 bytes one at a time and returns 1 if they are equal, else 0.
    /// InlineIsEqualGUID gives the same answer by comparing four 4-byte words.
    /// </summary>
    internal static unsafe int IsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        var left = (byte*)rguid1;
        var right = (byte*)rguid2;
        for (int i = 0; i < 16; i++)
        {
            if (left[i] != right[i])
            {
                return 0;
            }
        }

        return 1;
    }

    internal static unsafe int InlineIsEqualGUID(_GUID* rguid1, _GUID* rguid2)
    {
        if (*(int*)rguid1 == *(int*)rguid2
            && *(int*)((byte*)rguid1 + 4) == *(int*)((byte*)rguid2 + 4)
            && *(int*)((byte*)rguid1 + 8) == *(int*)((byte*)rguid2 + 8)
            && *(int*)((byte*)rguid1 + 12) == *(int*)((byte*)rguid2 + 12))
        {
            return 1;
        }

        return 0;
    }

    internal static unsafe void DestroyComBSTR(ATL.CComBSTR* p)
    {
        SysFreeString(*(int*)p);
    }

    /// <summary>
    /// Tracks the last '.' seen, and a backslash clears it, so a dot inside a directory name
    /// doesn't count. "dir\f.tar.gz" gives ".gz", while "a.b\c" gives a pointer to the terminating
    /// null. Only a null input returns null.
    /// </summary>
    internal static unsafe char* AtlFindExtension(char* psz)
    {
        if (psz == null)
        {
            return null;
        }

        char* extension = null;
        char ch = *psz;
        if (ch != '\0')
        {
            do
            {
                if (ch == '.')
                {
                    extension = psz;
                }
                else if (ch == '\\')
                {
                    extension = null;
                }

                psz = CharNextW(psz);
                ch = *psz;
            }
            while (ch != '\0');

            if (extension != null)
            {
                return extension;
            }
        }

        return psz;
    }

    /// <summary>
    /// Registration objects aren't reference counted: QueryInterface always fails with a fixed
    /// code, AddRef returns 1 and Release returns 0, so nothing is freed through them.
    /// </summary>
    internal static unsafe int QueryInterface(ATL.CRegObject* p, _GUID* riid, void** ppvObject)
    {
        return -2147467263;
    }

    internal static unsafe uint AddRef(ATL.CRegObject* p)
    {
        return 1u;
    }

    internal static unsafe uint Release(ATL.CRegObject* p)
    {
        return 0u;
    }

    internal static unsafe void DestroySimpleMap(ATL.CSimpleMap* p)
    {
        RemoveAll(p);
    }

    /// <summary>
    /// The keys array is at offset 0, the values array at offset 4 and the count at offset 8. Each
    /// array pointer is zeroed after it is freed, so calling RemoveAll again is harmless.
    /// </summary>
    internal static unsafe void RemoveAll(ATL.CSimpleMap* p)
    {
        var keys = (uint)*(int*)p;
        if (keys != 0u)
        {
            free(keys);
            *(int*)p = 0;
        }

        var values = (uint)*(int*)((byte*)p + 4);
        if (values != 0u)
        {
            free(values);
            *(int*)((byte*)p + 4) = 0;
        }

        *(int*)((byte*)p + 8) = 0;
    }

    internal static unsafe int ClearReplacements(ATL.CRegObject* p)
    {
        return ClearReplacements((ATL.CExpansionVector*)((byte*)p + 4));
    }

    /// <summary>
    /// Copies lp and doubles every single quote, writing at most destSizeInChars - 1 chars and then
    /// a terminator. For example, "it's" with a size of 10 becomes "it''s". A size of 0 writes
    /// nothing at all, not even the terminator.
    /// </summary>
    internal static unsafe void EscapeSingleQuote(char* lpDest, uint destSizeInChars, char* lp)
    {
        if (destSizeInChars != 0u)
        {
            uint count = 0u;
            if (0u < destSizeInChars - 1u)
            {
                do
                {
                    char ch = *lp;
                    if (ch == '\0')
                    {
                        break;
                    }

                    *lpDest = ch;
                    lpDest++;
                    if (*lp == '\'')
                    {
                        count++;
                        // The doubled quote counts against the same limit, so near the end of the
                        // buffer the second quote may be left out.
                        if (count < destSizeInChars - 1u)
                        {
                            *lpDest = '\'';
                            lpDest++;
                        }
                    }

                    lp++;
                    count++;
                }
                while (count < destSizeInChars - 1u);
            }

            *lpDest = '\0';
        }
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ocscpy_s(char* dest, uint maxSize, char* src)
    {
        int length;
        if (src == null)
        {
            length = 0;
        }
        else
        {
            char* end = src;
            while (*end != '\0')
            {
                end++;
            }

            length = (int)(end - src);
        }

        return 0 == memmove_s(dest, maxSize << 1, src, (uint)(length * 2 + 2));
    }

    internal static unsafe void Close(ATL.CHandle* p)
    {
        // Closes whatever handle value is stored and then zeroes it.
        CloseHandle(*(int*)p);
        *(int*)p = 0;
    }

    internal static unsafe void PlacementDelete(void* memory, char** placement)
    {
    }

    internal static unsafe int Add(ATL.CSimpleMap* p, char** key, char** val)
    {
        int* size = (int*)((byte*)p + 8);
        // The keys and values arrays each grow by exactly one slot per add. If the values
        // reallocation fails, the keys array has already been grown, but the count is not
        // incremented and 0 is returned.
        var keys = (char**)_recalloc(*(int*)p, (uint)(*size + 1), 4u);
        if (keys == null)
        {
            return 0;
        }

        *(int*)p = (int)keys;
        int* valuesField = (int*)((byte*)p + 4);
        var values = (char**)_recalloc(*valuesField, (uint)(*size + 1), 4u);
        if (values == null)
        {
            return 0;
        }

        *valuesField = (int)values;
        // The new pair goes in at index size, 4 bytes per pointer in each array, and the count is
        // incremented only after both slots are written.
        int offset = *size * 4;
        var keySlot = (char**)(offset + *(int*)p);
        if (keySlot != null)
        {
            *keySlot = *key;
        }

        var valueSlot = (char**)(*valuesField + offset);
        if (valueSlot != null)
        {
            *valueSlot = *val;
        }

        *size = *size + 1;
        return 1;
    }

    internal static unsafe void FreeHeap(ATL.CharTempBuffer* p)
    {
        free(*(int*)p);
    }

    internal static unsafe void DestroyTempBuffer(ATL.CharTempBuffer* p)
    {
        // The pointer at offset 0 equals the inline storage at offset 4 unless AllocateHeap
        // replaced it, so only heap buffers are freed.
        if (*(int*)p != (int)((byte*)p + 4))
        {
            FreeHeap(p);
        }
    }

    internal static unsafe void AllocateHeap(ATL.CharTempBuffer* p, uint nBytes)
    {
        // AtlThrow on a null result stops the method, so the stored pointer is never null.
        var alloced = (char*)malloc(nBytes);
        if (alloced == null)
        {
            AtlThrow(-2147024882);
        }

        *(int*)p = (int)alloced;
    }

    internal static int AtlHresultFromLastError()
    {
        uint error = GetLastError();
        // Zero and values that are negative as an int pass through unchanged. Any other code keeps
        // its low 16 bits and is tagged with 0x80070000, so error 5 becomes 0x80070005.
        uint result = (int)error <= 0 ? error : (error & 0xFFFF) | 0x80070000;
        return (int)result;
    }

    internal static unsafe void* AtlCoTaskMemCAlloc(uint nCount, uint nSize)
    {
        // The product is computed in 64 bits, so any overflow of the 32-bit size returns null
        // instead of allocating a wrapped size. For example, 0x10000 * 0x10000 = 2^32 returns
        // null.
        ulong total = (ulong)nCount * (ulong)nSize;
        if (total > 0xFFFFFFFF)
        {
            return null;
        }

        return CoTaskMemAlloc((uint)total);
    }

    internal static unsafe ATL.CRegParser.CParseBuffer* ConstructParseBuffer(ATL.CRegParser.CParseBuffer* p, int nInitial)
    {
        // Any initial size below 100 chars is replaced with 1000, so 50 becomes 1000 while 150 is
        // kept. The buffer position at offset 0 starts at 0, the capacity is at offset 4 and the
        // buffer pointer at offset 8.
        if (nInitial < 100)
        {
            nInitial = 1000;
        }

        *(int*)p = 0;
        *(int*)((byte*)p + 4) = nInitial;
        void* buffer = AtlCoTaskMemCAlloc((uint)nInitial, 2u);
        *(int*)((byte*)p + 8) = (int)buffer;
        // The first char is zeroed only when allocation succeeded, so the buffer starts as an
        // empty string. A failed allocation leaves a null pointer at offset 8.
        if (buffer != null)
        {
            *(short*)buffer = 0;
        }

        return p;
    }

    internal static unsafe void DestroyParseBuffer(ATL.CRegParser.CParseBuffer* p)
    {
        CoTaskMemFree(*(int*)((byte*)p + 8));
    }

    internal static unsafe void* AtlCoTaskMemRecalloc(void* pvMemory, uint nCount, uint nSize)
    {
        ulong total = (ulong)nCount * (ulong)nSize;
        if (total > 0xFFFFFFFF)
        {
            return null;
        }

        // Uses the same 64-bit overflow check as AtlCoTaskMemCAlloc; on overflow the original
        // block is neither freed nor changed.
        return CoTaskMemRealloc(pvMemory, (uint)total);
    }

    internal static unsafe int SetStringValue(ATL.CRegKey* p, char* pszValueName, char* pszValue, uint dwType)
    {
        // A null value returns fixed code 13 without calling the registry.
        if (pszValue == null)
        {
            return 13;
        }

        char* end = pszValue;
        while (*end != '\0')
        {
            end++;
        }

        // The byte count includes the terminator: "abc" is written as 8 bytes. The key handle is
        // read from offset 0.
        return RegSetValueExW(*(int*)p, pszValueName, 0u, dwType, (byte*)pszValue, (uint)((end - pszValue) * 2 + 2));
    }

    internal static unsafe void FreeHeap(ATL.CharTempBuffer2* p)
    {
        free(*(int*)p);
    }

    internal static unsafe void DestroyTempBuffer(ATL.CharTempBuffer2* p)
    {
        if (*(int*)p != (int)((byte*)p + 4))
        {
            FreeHeap(p);
        }
    }

    internal static unsafe void AllocateHeap(ATL.CharTempBuffer2* p, uint nBytes)
    {
        var alloced = (char*)malloc(nBytes);
        if (alloced == null)
        {
            AtlThrow(-2147024882);
        }

        *(int*)p = (int)alloced;
    }

    internal static unsafe int SetMultiStringValue(ATL.CRegKey* p, char* pszValueName, char* pszValue)
    {
        if (pszValue == null)
        {
            return 13;
        }

        // Walks each null-terminated entry until it reaches an empty one. The total includes that
        // final empty terminator, so "a\0bc\0\0" has entries of 2, 3 and 1 chars, which is 12
        // bytes.
        uint totalBytes = 0u;
        char* current = pszValue;
        uint entryChars;
        do
        {
            char* end = current;
            while (*end != '\0')
            {
                end++;
            }

            entryChars = (uint)(end - current) + 1u;
            current += entryChars;
            totalBytes += entryChars * 2u;
        }
        while (entryChars != 1u);

        // REG_MULTI_SZ
        return RegSetValueExW(*(int*)p, pszValueName, 0u, 7u, (byte*)pszValue, totalBytes);
    }

    internal static unsafe void FreeHeap(ATL.ByteTempBuffer* p)
    {
        free(*(int*)p);
    }

    internal static unsafe void DestroyTempBuffer(ATL.ByteTempBuffer* p)
    {
        if (*(int*)p != (int)((byte*)p + 4))
        {
            FreeHeap(p);
        }
    }

    internal static unsafe void AllocateHeap(ATL.ByteTempBuffer* p, uint nBytes)
    {
        var alloced = (byte*)malloc(nBytes);
        if (alloced == null)
        {
            AtlThrow(-2147024882);
        }

        *(int*)p = (int)alloced;
    }

    internal static uint AtlMultiplyThrow(uint tLeft, uint tRight)
    {
        // The product is computed in 64 bits, and AtlThrow is called on overflow instead of
        // returning a wrapped value. For example, 70000 * 70000 exceeds 32 bits and throws.
        ulong product = (ulong)tLeft * (ulong)tRight;
        uint result = 0;
        if (product <= 0xFFFFFFFF)
        {
            result = (uint)product;
        }
        else
        {
            AtlThrow(-2147024362);
        }

        return result;
    }

    /// <summary>
    /// Turns one hex digit of either case into its value, so 'c' gives 12. Any non-hex char gives
    /// 0, which cannot be told apart from '0'.
    /// </summary>
    internal static byte ChToByte([MarshalAs(UnmanagedType.U2)] char ch)
    {
        if (ch >= '0' && ch <= '9')
        {
            return (byte)(ch - '0');
        }

        if (ch >= 'A' && ch <= 'F')
        {
            return (byte)(ch - 'A' + 10);
        }

        if (ch >= 'a' && ch <= 'f')
        {
            return (byte)(ch - 'a' + 10);
        }

        return 0;
    }

    internal static unsafe void DestroyRegKey(ATL.CRegKey* p)
    {
        // Closes the key only if it is open and then zeroes it, and clears the field at offset 4
        // in both cases.
        var key = (uint)*(int*)p;
        if (key != 0u)
        {
            RegCloseKey(key);
            *(int*)p = 0;
        }

        *(int*)((byte*)p + 4) = 0;
    }

    internal static int AtlHresultFromWin32(uint nError)
    {
        // Uses the same mapping as AtlHresultFromLastError, but on a code passed in by the caller.
        uint result = (int)nError <= 0 ? nError : (nError & 0xFFFF) | 0x80070000;
        return (int)result;
    }

    internal static unsafe IE3WPFControlContainer* CreateControlContainer(E3InteropClassFactory* p)
    {
        E3BaseWPFContentHost* host;
        // Allocates 64 bytes. If the constructor throws, constructed stays false and the finally
        // block frees the memory. A null allocation skips construction and yields null.
        var memory = (E3BaseWPFContentHost*)@new(64u);
        bool constructed = false;
        try
        {
            host = memory != null ? ConstructContentHost(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 64u);
            }
        }

        // Callers get the container interface, which is 36 bytes into the host object, not the
        // host pointer itself.
        return host != null ? (IE3WPFControlContainer*)((byte*)host + 36) : null;
    }

    internal static unsafe IE3WPFCalendar* CreateCalendar(E3InteropClassFactory* p)
    {
        E3WPFCalendar* calendar;
        // Uses the same allocate, construct and free-on-throw pattern as CreateControlContainer,
        // with a 76-byte object whose calendar interface is at offset 64.
        var memory = (E3WPFCalendar*)@new(76u);
        bool constructed = false;
        try
        {
            calendar = memory != null ? ConstructCalendar(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 76u);
            }
        }

        return calendar != null ? (IE3WPFCalendar*)((byte*)calendar + 64) : null;
    }

    internal static unsafe IE3WPFDashboard* CreateDashboard(E3InteropClassFactory* p)
    {
        E3WPFDashboard* dashboard;
        // A dashboard is 80 bytes, and its interface is at offset 64.
        var memory = (E3WPFDashboard*)@new(80u);
        bool constructed = false;
        try
        {
            dashboard = memory != null ? ConstructDashboard(memory) : null;
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(memory, 80u);
            }
        }

        return dashboard != null ? (IE3WPFDashboard*)((byte*)dashboard + 64) : null;
    }

    internal static unsafe IGraphSeriesDefinition* CreateGraphSeriesDefinition(E3InteropClassFactory* p)
    {
        // The graph definition objects come from the global Module1 factories; the factory pointer
        // p is not used.
        return (IGraphSeriesDefinition*)global::Module1.CreateGraphSeriesDefinition();
    }

    internal static unsafe IGraphDefinition* CreateGraphDefinition(E3InteropClassFactory* p)
    {
        return (IGraphDefinition*)global::Module1.CreateGraphDefinition();
    }

    internal static unsafe IGraphHierarchyLevelDefinition* CreateGraphHierarchyLevelDefinition(E3InteropClassFactory* p)
    {
        return (IGraphHierarchyLevelDefinition*)global::Module1.CreateGraphHierarchyLevelDefinition();
    }

    internal static unsafe IGraphHierarchyDefinition* CreateGraphHierarchyDefinition(E3InteropClassFactory* p)
    {
        return (IGraphHierarchyDefinition*)global::Module1.CreateGraphHierarchyDefinition();
    }

    /// <summary>
    /// Stores the native callback pointer at offset 4 with no reference counting.
    /// </summary>
    internal static unsafe void SetCallbackInterface(E3WPFCalendar* p, IE3WPFCalendarCallback* pCallbackInterface)
    {
        *(int*)((byte*)p + 4) = (int)pCallbackInterface;
    }

    internal static unsafe int Init(E3WPFCalendar* p)
    {
        // Builds the managed event handler around the native calendar pointer and stores it in the
        // root at offset 72, replacing any earlier handler. It then passes the handler to the
        // scheduler control reached through the container window root at offset 52.
        var handler = new WPFCalendarEventHandler((void*)p);
        global::Module1.ResetHandlerRoot((msclr.AutoCalendarEventHandlerRoot*)((byte*)p + 72), handler);
        var control = (SchedulerUserControl)GetContainerWindow((ContainerWindowRoot*)((byte*)p + 52)).WPFControlInstance;
        control.SetCallbackInterface(handler);
        return 1;
    }

    internal static unsafe int CalendarReturnTrue(E3WPFCalendar* p)
    {
        return 1;
    }

    internal static unsafe void SetCalendarTheme(E3WPFCalendar* p, int nThemeID)
    {
        // The container window root at offset 16 holds the scheduler control. Theme IDs 0 to 7
        // each select one scheduler theme, and any other ID leaves the current theme unchanged.
        var control = (SchedulerUserControl)GetContainerWindow((ContainerWindowRoot*)((byte*)p + 16)).WPFControlInstance;
        switch (nThemeID)
        {
            case 0:
                control.UITheme = SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007BLUE;
                break;
            case 1:
                control.UITheme = SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007BLACK;
                break;
            case 2:
                control.UITheme = SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007SILVER;
                break;
            case 3:
                control.UITheme = SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007AQUA;
                break;
            case 4:
                control.UITheme = SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2003;
                break;
            case 5:
                control.UITheme = SchedulerThemeTypes.SCHEDULERTHEME_OFFICEXP;
                break;
            case 6:
                control.UITheme = SchedulerThemeTypes.SCHEDULERTHEME_WINDOWSXP;
                break;
            case 7:
                control.UITheme = SchedulerThemeTypes.SCHEDULERTHEME_JDADEFAULT;
                break;
        }
    }

    internal static unsafe int GetCalendarTheme(E3WPFCalendar* p)
    {
        int themeID = 0;
        // Reading back mirrors SetCalendarTheme. Unlisted themes report 0.
        switch (((SchedulerUserControl)GetContainerWindow((ContainerWindowRoot*)((byte*)p + 16)).WPFControlInstance).UITheme)
        {
            case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007BLUE:
                themeID = 0;
                break;
            case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007BLACK:
                themeID = 1;
                break;
            case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007SILVER:
                themeID = 2;
                break;
            case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2007AQUA:
                themeID = 3;
                break;
            case SchedulerThemeTypes.SCHEDULERTHEME_OFFICE2003:
                themeID = 4;
                break;
            case SchedulerThemeTypes.SCHEDULERTHEME_OFFICEXP:
                themeID = 5;
                break;
            case SchedulerThemeTypes.SCHEDULERTHEME_WINDOWSXP:
                themeID = 6;
                break;
            case SchedulerThemeTypes.SCHEDULERTHEME_JDADEFAULT:
                themeID = 7;
                break;
        }

        return themeID;
    }

    internal static unsafe int Create(E3WPFCalendar* p, HWND__* hWndParent, char* szControlNamespace, char* szControlName, tagRECT rectWindowPosition)
    {
        // Passes the calendar on as its base content host and reduces any nonzero result to 1.
        return ContentHostCreate((E3BaseWPFContentHost*)p, hWndParent, szControlNamespace, szControlName, rectWindowPosition) != 0 ? 1 : 0;
    }

    internal static unsafe int ReplaceWPFControl(E3WPFCalendar* p, HWND__* hWndControlToReplace, char* szControlNamespace, char* szControlName)
    {
        // Placement, replacement and destruction are all handled by the base content host, so the
        // calendar adds no behavior of its own here.
        return ContentHostReplaceWPFControl((E3BaseWPFContentHost*)p, hWndControlToReplace, szControlNamespace, szControlName);
    }

    internal static unsafe void WindowPosChanged(E3WPFCalendar* p, tagRECT rectNewLocation)
    {
        ContentHostWindowPosChanged((E3BaseWPFContentHost*)p, rectNewLocation);
    }

    internal static unsafe void Destroy(E3WPFCalendar* p)
    {
        ContentHostDestroy((E3BaseWPFContentHost*)p);
    }
}

// Stand-in for the C runtime (malloc, calloc, _recalloc, free, operator new/delete, memmove,
// wmemcpy_s, errno), the Win32 calls (heaps, critical sections, registry values, COM task memory,
// BSTRs, thunks, CharNextW, GetLastError) and the ATL helpers (AtlThrow, the CStringW release ReleaseString,
// the CAtlArray element relocate/construct helpers) that the bridge calls. The bridge's Module1
// classes derive from it, so the calls keep their native names. Memory comes from
// Marshal.AllocHGlobal; addresses are handed on as the 32-bit ints the bridge stores.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;

internal unsafe class NativeRuntime
{
	private static readonly Dictionary<long, uint> s_blockSizes = new Dictionary<long, uint>();
	private static readonly Dictionary<int, object> s_handles = new Dictionary<int, object>();
	[ThreadStatic] private static int* t_errno;

	// C runtime heap
	internal static void* malloc(uint size)
	{
		IntPtr block = Marshal.AllocHGlobal((int)Math.Max(size, 1u));
		lock (s_blockSizes)
			s_blockSizes[(long)block] = size;
		return (void*)block;
	}

	internal static void* calloc(uint count, uint size)
	{
		ulong total = (ulong)count * size;
		if (total > int.MaxValue)
			return null;
		byte* block = (byte*)malloc((uint)total);
		for (uint i = 0; i < total; i++)
			block[i] = 0;
		return block;
	}

	// Grows or shrinks a block to count * size bytes, zeroing the bytes past the old size.
	internal static void* _recalloc(uint memory, uint count, uint size)
	{
		return _recalloc((void*)memory, count, size);
	}

	internal static void* _recalloc(int memory, uint count, uint size)
	{
		return _recalloc((void*)(uint)memory, count, size);
	}

	internal static void* _recalloc(void* memory, uint count, uint size)
	{
		byte* block = (byte*)calloc(count, size);
		if (block == null || memory == null)
			return block;
		uint oldSize = BlockSize(memory);
		memmove(block, memory, Math.Min(oldSize, count * size));
		free(memory);
		return block;
	}

	internal static void free(void* memory)
	{
		if (memory == null)
			return;
		lock (s_blockSizes)
			s_blockSizes.Remove((long)memory);
		Marshal.FreeHGlobal((IntPtr)memory);
	}

	internal static void free(int memory)
	{
		free((void*)(uint)memory);
	}

	internal static void free(uint memory)
	{
		free((void*)memory);
	}

	private static uint BlockSize(void* memory)
	{
		lock (s_blockSizes)
			return s_blockSizes.TryGetValue((long)memory, out uint size) ? size : 0u;
	}

	// operator new / sized operator delete
	internal static void* @new(uint size)
	{
		return malloc(size);
	}

	internal static void delete(void* memory, uint size)
	{
		free(memory);
	}

	internal static void memmove(void* destination, void* source, uint count)
	{
		Buffer.MemoryCopy(source, destination, count, count);
	}

	// Copies count chars; returns EINVAL (22) for a null pointer and ERANGE (34) when the
	// destination is too small, clearing the destination in both cases as the CRT does.
	internal static int wmemcpy_s(char* destination, uint destinationSize, char* source, uint count)
	{
		if (count == 0)
			return 0;
		if (destination == null)
			return *_errno() = 22;
		if (source == null || destinationSize < count)
		{
			for (uint i = 0; i < destinationSize; i++)
				destination[i] = '\0';
			return *_errno() = source == null ? 22 : 34;
		}
		memmove(destination, source, count * 2);
		return 0;
	}

	internal static int* _errno()
	{
		if (t_errno == null)
			t_errno = (int*)calloc(1, 4);
		return t_errno;
	}

	// The CRT reports an invalid argument through its handler; this one traces it and returns,
	// so the caller goes on to return the errno value.
	internal static void _invalid_parameter_noinfo()
	{
		Trace.TraceError("invalid parameter passed to a C runtime function");
	}

	// ATL's AtlThrow: throws the exception that stands for the HRESULT.
	internal static void AtlThrow(int hr)
	{
		throw Marshal.GetExceptionForHR(hr) ?? new COMException(null, hr);
	}

	// ATL: releases a CStringW; the data header sits 16 bytes before the chars (+12 refcount).
	internal static void ReleaseString(ATL.CSimpleStringW* p)
	{
		byte* data = (byte*)*(int*)p - 16;
		if (Interlocked.Decrement(ref *(int*)(data + 12)) <= 0)
			free(data);
	}

	// ATL CAtlArray helpers: relocate moves count 4-byte slots, construct value-initializes them.
	// Every array holds 4-byte slots, so one pair serves them all; the int overloads take the
	// addresses as the bridge stores them.
	internal static void RelocateElements(void* destination, void* source, uint count)
	{
		memmove(destination, source, count * 4);
	}

	internal static void RelocateElements(void* destination, int source, uint count)
	{
		RelocateElements(destination, (void*)(uint)source, count);
	}

	internal static void ConstructElements(void* elements, uint count)
	{
		for (uint i = 0; i < count; i++)
			((int*)elements)[i] = 0;
	}

	internal static void ConstructElements(int elements, uint count)
	{
		ConstructElements((void*)(uint)elements, count);
	}

	// Win32 handles (registry keys) name an entry of this table, made on first use.
	private static Dictionary<string, KeyValuePair<uint, byte[]>> KeyValues(int key)
	{
		lock (s_handles)
		{
			if (!s_handles.TryGetValue(key, out object values))
				s_handles[key] = values = new Dictionary<string, KeyValuePair<uint, byte[]>>();
			return (Dictionary<string, KeyValuePair<uint, byte[]>>)values;
		}
	}

	// CloseHandle: drops the handle's entry.
	internal static int CloseHandle(int handle)
	{
		lock (s_handles)
			return s_handles.Remove(handle) ? 1 : 0;
	}

	// Heaps: blocks come from the C runtime heap, so any heap handle serves.
	internal static void* HeapAlloc(int heap, uint flags, uint bytes)
	{
		return (flags & 8u) != 0 ? calloc(bytes, 1) : malloc(bytes);
	}

	internal static int HeapFree(int heap, uint flags, void* memory)
	{
		free(memory);
		return 1;
	}

	internal static uint HeapSize(int heap, uint flags, void* memory)
	{
		return BlockSize(memory);
	}

	// Critical sections: one monitor per section address.
	private static readonly Dictionary<long, object> s_sections = new Dictionary<long, object>();

	private static object Section(long address)
	{
		lock (s_sections)
		{
			if (!s_sections.TryGetValue(address, out object section))
				s_sections[address] = section = new object();
			return section;
		}
	}

	internal static void EnterCriticalSection(_RTL_CRITICAL_SECTION* section)
	{
		Monitor.Enter(Section((long)section));
	}

	internal static void LeaveCriticalSection(int section)
	{
		Monitor.Exit(Section((uint)section));
	}

	internal static uint GetLastError()
	{
		return (uint)Marshal.GetLastWin32Error();
	}

	internal static char* CharNextW(char* current)
	{
		return *current == '\0' ? current : current + 1;
	}

	// Registry values are kept per key handle: name -> type and bytes.
	internal static int RegSetValueExW(int key, char* valueName, uint reserved, uint type, byte* data, uint bytes)
	{
		var copy = new byte[bytes];
		Marshal.Copy((IntPtr)data, copy, 0, (int)bytes);
		var values = KeyValues(key);
		lock (values)
			values[valueName == null ? string.Empty : new string(valueName)] = new KeyValuePair<uint, byte[]>(type, copy);
		return 0;
	}

	internal static int RegCloseKey(uint key)
	{
		return CloseHandle((int)key) != 0 ? 0 : 6;
	}

	// COM task memory and BSTRs
	internal static void* CoTaskMemAlloc(uint bytes)
	{
		return (void*)Marshal.AllocCoTaskMem((int)bytes);
	}

	internal static void* CoTaskMemRealloc(void* memory, uint bytes)
	{
		return (void*)Marshal.ReAllocCoTaskMem((IntPtr)memory, (int)bytes);
	}

	internal static void CoTaskMemFree(int memory)
	{
		Marshal.FreeCoTaskMem((IntPtr)(uint)memory);
	}

	internal static void SysFreeString(int bstr)
	{
		if (bstr != 0)
			Marshal.FreeBSTR((IntPtr)(uint)bstr);
	}

	// Window-procedure thunk data is a block from the C runtime heap.
	internal static void AtlThunk_FreeData(uint thunkData)
	{
		free(thunkData);
	}
}

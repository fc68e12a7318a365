using global::System;
using global::System.Diagnostics;
using global::System.Runtime.InteropServices;
using global::System.Security;
using global::LANVITOR.BaseWPFComponents.DashboardControls;

internal partial class Module1
{
	/// <summary>
	/// Frees the collection's internal buffer at offset 4. Bit 0 of flags also frees the 20-byte
	/// collection record itself; without it only the contents go.
	/// </summary>
	internal unsafe static void* DeleteGraphArchivesCollection(GraphArchivesCollection* p, uint flags)
	{
		void* buffer;
		if ((buffer = *(void**)((byte*)p + 4)) != null)
		{
			free(buffer);
		}
		if ((flags & 1u) != 0u)
		{
			delete(p, 20u);
		}
		return p;
	}

	/// <summary>
	/// Allocates 60 bytes and constructs them with akp. If the constructor throws, the finally
	/// block frees the raw memory so nothing leaks; a failed allocation yields null.
	/// </summary>
	internal unsafe static GraphSeriesDefinition* CreateGraphSeriesDefinition()
	{
		GraphSeriesDefinition* ptr = (GraphSeriesDefinition*)@new(60u);
		bool constructed = false;
		GraphSeriesDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = akp(ptr);
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, 60u);
			}
		}
		return result;
	}

	internal unsafe static int GetLocalizedStringCount(LocalizedStringCollection* p)
	{
		return *(int*)((byte*)p + 8);
	}

	internal unsafe static void* DeleteLocalizedStringCollection(LocalizedStringCollection* p, uint flags)
	{
		void* buffer;
		if ((buffer = *(void**)((byte*)p + 4)) != null)
		{
			free(buffer);
		}
		if ((flags & 1u) != 0u)
		{
			delete(p, 20u);
		}
		return p;
	}

	/// <summary>
	/// Counts UTF-16 units up to the terminator and stores the value at offset 24. A null input
	/// gives length 0, so the stored string ends up empty.
	/// </summary>
	internal unsafe static void SetFilterValue(FilterCondition* p, char* wszFilterValue)
	{
		char* ptr;
		int length;
		if (wszFilterValue == null)
		{
			length = 0;
		}
		else
		{
			ptr = wszFilterValue;
			if (*(short*)wszFilterValue != 0)
			{
				do
				{
					ptr = ptr + 1;
				}
				while (*(short*)ptr != 0);
			}
			length = (int)(ptr - wszFilterValue);
		}
		FilterCondition* ptr2 = (FilterCondition*)((int)p + 24);
		SetString((ATL.CSimpleStringW*)ptr2, wszFilterValue, length);
	}

	internal unsafe static char* GetFilterValue(FilterCondition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static void SetFilterDescription(FilterCondition* p, char* wszFilterDescription)
	{
		char* ptr;
		int length;
		if (wszFilterDescription == null)
		{
			length = 0;
		}
		else
		{
			ptr = wszFilterDescription;
			if (*(short*)wszFilterDescription != 0)
			{
				do
				{
					ptr = ptr + 1;
				}
				while (*(short*)ptr != 0);
			}
			length = (int)(ptr - wszFilterDescription);
		}
		FilterCondition* ptr2 = (FilterCondition*)((int)p + 28);
		SetString((ATL.CSimpleStringW*)ptr2, wszFilterDescription, length);
	}

	internal unsafe static char* GetFilterDescription(FilterCondition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	internal unsafe static int GetFilterConditionCount(FilterConditionCollection* p)
	{
		return *(int*)((byte*)p + 8);
	}

	internal unsafe static void* DeleteFilterConditionCollection(FilterConditionCollection* p, uint flags)
	{
		void* buffer;
		if ((buffer = *(void**)((byte*)p + 4)) != null)
		{
			free(buffer);
		}
		if ((flags & 1u) != 0u)
		{
			delete(p, 20u);
		}
		return p;
	}

	internal unsafe static char* GetKey(KeyValueStringPair* p)
	{
		return *(char**)((byte*)p + 4);
	}

	internal unsafe static char* GetValue(KeyValueStringPair* p)
	{
		return *(char**)((byte*)p + 8);
	}

	/// <summary>
	/// Key and value are set in that order at offsets 4 and 8; each null input becomes length 0.
	/// </summary>
	internal unsafe static void SetKeyValue(KeyValueStringPair* p, char* wszKey, char* wszValue)
	{
		char* ptr;
		int keyLength;
		if (wszKey == null)
		{
			keyLength = 0;
		}
		else
		{
			ptr = wszKey;
			if (*(short*)wszKey != 0)
			{
				do
				{
					ptr = ptr + 1;
				}
				while (*(short*)ptr != 0);
			}
			keyLength = (int)(ptr - wszKey);
		}
		ATL.r* pStr = (ATL.r*)((int)p + 4);
		SetString((ATL.CSimpleStringW*)pStr, wszKey, keyLength);
		char* ptr2;
		int num;
		if (wszValue == null)
		{
			num = 0;
		}
		else
		{
			ptr2 = wszValue;
			if (*(short*)wszValue != 0)
			{
				do
				{
					ptr2 = ptr2 + 1;
				}
				while (*(short*)ptr2 != 0);
			}
			num = (int)(ptr2 - wszValue);
		}
		ATL.r* pStr2 = (ATL.r*)((int)p + 8);
		SetString((ATL.CSimpleStringW*)pStr2, wszValue, num);
	}

	internal unsafe static int GetKeyValueCount(KeyValueStringCollection* p)
	{
		return *(int*)((byte*)p + 8);
	}

	internal unsafe static void* DeleteKeyValueStringCollection(KeyValueStringCollection* p, uint flags)
	{
		void* buffer;
		if ((buffer = *(void**)((byte*)p + 4)) != null)
		{
			free(buffer);
		}
		if ((flags & 1u) != 0u)
		{
			delete(p, 20u);
		}
		return p;
	}

	internal unsafe static int GetHierarchyCount(HierarchyCollectionContainer* p)
	{
		return *(int*)((byte*)p + 8);
	}

	internal unsafe static void* DeleteHierarchyCollectionContainer(HierarchyCollectionContainer* p, uint flags)
	{
		void* buffer;
		if ((buffer = *(void**)((byte*)p + 4)) != null)
		{
			free(buffer);
		}
		if ((flags & 1u) != 0u)
		{
			delete(p, 20u);
		}
		return p;
	}

	internal unsafe static int GetProjectionArchiveCount(ProjectionArchiveCollectionContainer* p)
	{
		return *(int*)((byte*)p + 8);
	}

	internal unsafe static void* DeleteProjectionArchiveCollectionContainer(ProjectionArchiveCollectionContainer* p, uint flags)
	{
		void* buffer;
		if ((buffer = *(void**)((byte*)p + 4)) != null)
		{
			free(buffer);
		}
		if ((flags & 1u) != 0u)
		{
			delete(p, 20u);
		}
		return p;
	}

	internal unsafe static IGraphHierarchyDefinition* GetHierarchy(GraphDefinition* p)
	{
		return *(IGraphHierarchyDefinition**)((byte*)p + 256);
	}

	/// <summary>
	/// Stores the raw pointer at offset 256 as a 32-bit integer, so this layout holds only for a
	/// 32-bit process.
	/// </summary>
	internal unsafe static void SetHierarchy(GraphDefinition* p, IGraphHierarchyDefinition* pHierarchy)
	{
		*(int*)((byte*)p + 256) = (int)pHierarchy;
	}

	internal unsafe static GraphDefinition* CreateGraphDefinition()
	{
		GraphDefinition* ptr = (GraphDefinition*)@new(260u);
		bool constructed = false;
		GraphDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = ama(ptr);
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, 260u);
			}
		}
		return result;
	}

	internal unsafe static GraphHierarchyLevelDefinition* CreateGraphHierarchyLevelDefinition()
	{
		GraphHierarchyLevelDefinition* ptr = (GraphHierarchyLevelDefinition*)@new(24u);
		bool constructed = false;
		GraphHierarchyLevelDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = aoz(ptr);
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, 24u);
			}
		}
		return result;
	}

	internal unsafe static void ReleaseGraphHierarchyLevelDefinition(GraphHierarchyLevelDefinition* p)
	{
		if (p != null)
		{
			avq(p, 1u);
		}
	}

	internal unsafe static GraphHierarchyDefinition* CreateGraphHierarchyDefinition()
	{
		GraphHierarchyDefinition* ptr = (GraphHierarchyDefinition*)@new(80u);
		bool constructed = false;
		GraphHierarchyDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = api(ptr);
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, 80u);
			}
		}
		return result;
	}

	internal unsafe static ProjectionArchiveDefinition* CreateProjectionArchiveDefinition()
	{
		ProjectionArchiveDefinition* ptr = (ProjectionArchiveDefinition*)@new(52u);
		bool constructed = false;
		ProjectionArchiveDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = aqd(ptr);
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, 52u);
			}
		}
		return result;
	}

	internal unsafe static GraphArchiveDefinition* CreateGraphArchiveDefinition()
	{
		GraphArchiveDefinition* ptr = (GraphArchiveDefinition*)@new(48u);
		bool constructed = false;
		GraphArchiveDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = ali(ptr);
			}
			else
			{
				result = null;
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, 48u);
			}
		}
		return result;
	}

	/// <summary>
	/// Destroys the record with alj before freeing its 48 bytes; the size passed to delete must
	/// match the one used in CreateGraphArchiveDefinition.
	/// </summary>
	internal unsafe static void ReleaseGraphArchiveDefinition(GraphArchiveDefinition* p)
	{
		if (p != null)
		{
			alj(p);
			delete(p, 48u);
		}
	}

	internal unsafe static int GetColumnDefinitionCount(ColumnDefinitionCollection* p)
	{
		return *(int*)((byte*)p + 8);
	}

	internal unsafe static void* DeleteColumnDefinitionCollection(ColumnDefinitionCollection* p, uint flags)
	{
		void* buffer;
		if ((buffer = *(void**)((byte*)p + 4)) != null)
		{
			free(buffer);
		}
		if ((flags & 1u) != 0u)
		{
			delete(p, 20u);
		}
		return p;
	}

	internal unsafe static void SetColumnHeader(GraphDefinitionListColumnDefinition* p, char* szColumnHeader)
	{
		char* ptr;
		int length;
		if (szColumnHeader == null)
		{
			length = 0;
		}
		else
		{
			ptr = szColumnHeader;
			if (*(short*)szColumnHeader != 0)
			{
				do
				{
					ptr = ptr + 1;
				}
				while (*(short*)ptr != 0);
			}
			length = (int)(ptr - szColumnHeader);
		}
		ATL.r* header = (ATL.r*)((byte*)p + 4);
		SetString((ATL.CSimpleStringW*)header, szColumnHeader, length);
	}

	/// <summary>
	/// The header string at offset 4 is destroyed before the 20-byte record is freed, since the
	/// record holds its only reference.
	/// </summary>
	internal unsafe static void ReleaseColumnDefinition(GraphDefinitionListColumnDefinition* p)
	{
		if (p != null)
		{
			ATL.r* header = (ATL.r*)((byte*)p + 4);
			adb((ATL.s*)header);
			delete(p, 20u);
		}
	}

	internal unsafe static void ReleaseSeriesDataItem(SeriesDataItem* p)
	{
		if (p != null)
		{
			awj(p, 1u);
		}
	}

	internal unsafe static void* DeleteGraphCollectionContainer(GraphCollectionContainer* p, uint flags)
	{
		void* buffer;
		if ((buffer = *(void**)((byte*)p + 4)) != null)
		{
			free(buffer);
		}
		if ((flags & 1u) != 0u)
		{
			delete(p, 20u);
		}
		return p;
	}

	internal unsafe static char* GetSeriesDataItemStringAt24(SeriesDataItem* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GetSeriesDataItemStringAt28(SeriesDataItem* p)
	{
		return *(char**)((byte*)p + 28);
	}

	internal unsafe static char* GetGraphSeriesDefinitionStringAt12(GraphSeriesDefinition* p)
	{
		return *(char**)((byte*)p + 12);
	}

	internal unsafe static char* GetGraphSeriesDefinitionStringAt16(GraphSeriesDefinition* p)
	{
		return *(char**)((byte*)p + 16);
	}

	internal unsafe static char* GetGraphSeriesDefinitionStringAt20(GraphSeriesDefinition* p)
	{
		return *(char**)((byte*)p + 20);
	}

	internal unsafe static char* GetGraphSeriesDefinitionStringAt24(GraphSeriesDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GetGraphDefinitionStringAt152(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 152);
	}

	internal unsafe static char* GetGraphDefinitionStringAt116(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 116);
	}

	internal unsafe static char* GetGraphDefinitionStringAt112(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 112);
	}

	internal unsafe static char* GetGraphDefinitionStringAt120(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 120);
	}

	internal unsafe static char* GetGraphDefinitionStringAt124(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 124);
	}

	internal unsafe static char* GetGraphDefinitionStringAt128(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 128);
	}

	internal unsafe static char* GetGraphDefinitionStringAt132(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 132);
	}

	internal unsafe static char* GetGraphDefinitionStringAt136(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 136);
	}

	internal unsafe static char* GetGraphDefinitionStringAt140(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 140);
	}

	internal unsafe static char* GetGraphDefinitionStringAt144(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 144);
	}

	internal unsafe static char* GetGraphDefinitionStringAt148(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 148);
	}

	internal unsafe static char* GetGraphDefinitionStringAt24(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GetGraphDefinitionStringAt28(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	internal unsafe static char* GetGraphDefinitionStringAt32(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 32);
	}

	internal unsafe static char* GetGraphDefinitionStringAt160(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 160);
	}

	internal unsafe static char* GetGraphDefinitionStringAt164(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 164);
	}

	internal unsafe static char* GetGraphDefinitionStringAt168(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 168);
	}

	internal unsafe static char* GetGraphDefinitionStringAt172(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 172);
	}

	internal unsafe static char* GetGraphDefinitionStringAt176(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 176);
	}

	internal unsafe static char* GetGraphDefinitionStringAt180(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 180);
	}

	internal unsafe static char* GetGraphDefinitionStringAt184(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 184);
	}

	internal unsafe static char* GetGraphDefinitionStringAt188(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 188);
	}

	internal unsafe static char* GetGraphDefinitionStringAt192(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 192);
	}

	internal unsafe static char* GetGraphDefinitionStringAt196(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 196);
	}

	internal unsafe static char* GetGraphHierarchyLevelStringAt12(GraphHierarchyLevelDefinition* p)
	{
		return *(char**)((byte*)p + 12);
	}

	internal unsafe static char* GetGraphHierarchyLevelStringAt16(GraphHierarchyLevelDefinition* p)
	{
		return *(char**)((byte*)p + 16);
	}

	internal unsafe static char* GetGraphHierarchyStringAt16(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 16);
	}

	internal unsafe static char* GetGraphHierarchyStringAt20(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 20);
	}

	internal unsafe static char* GetGraphHierarchyStringAt24(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GetGraphHierarchyStringAt28(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	internal unsafe static char* GetGraphHierarchyStringAt32(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 32);
	}

	internal unsafe static char* GetProjectionArchiveStringAt4(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 4);
	}

	internal unsafe static char* GetProjectionArchiveStringAt8(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 8);
	}

	internal unsafe static char* GetProjectionArchiveStringAt20(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 20);
	}

	internal unsafe static char* GetProjectionArchiveStringAt24(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GetProjectionArchiveStringAt28(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	internal unsafe static char* GetGraphArchiveStringAt4(GraphArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 4);
	}

	internal unsafe static char* GetGraphArchiveStringAt20(GraphArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 20);
	}

	internal unsafe static char* GetGraphArchiveStringAt24(GraphArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GetGraphArchiveStringAt28(GraphArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	/// <summary>
	/// Gives msclr's safe-bool form: the true marker when a control is attached, otherwise the
	/// false marker.
	/// </summary>
	internal unsafe static string GetDashboardControlSafeBool(msclr.dr* p)
	{
		return (GetDashboardControl((dt*)p) == null) ? msclr._detail_class._safe_false : msclr._detail_class._safe_true;
	}

	/// <summary>
	/// The native field holds a GCHandle as a 32-bit integer; the managed control is reached
	/// through the handle's target.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static IDashboardControlInterface GetDashboardControl(dt* p)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		return (IDashboardControlInterface)gchandle.Target;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeDashboardControlHandle(dt* p)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		gchandle.Free();
		*(int*)p = 0;
	}

	[SecuritySafeCritical]
	internal unsafe static WPFDashboardEventHandler GetEventHandler(du* p)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		return (WPFDashboardEventHandler)gchandle.Target;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeEventHandlerHandle(du* p)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		gchandle.Free();
		*(int*)p = 0;
	}

	/// <summary>
	/// Returns true when pv is a resource ID, meaning nonzero with its upper 16 bits clear; the
	/// string loads only if a module holding that ID is found, but the result is true either way.
	/// Any other value returns false so the caller treats it as a string pointer.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryLoadResourceString(ATL.r* pStr, void* pv)
	{
		bool result = false;
		if (pv != null && ((int)pv & -65536) == 0)
		{
			uint num = (ushort)(int)pv;
			HINSTANCE__* module = bcd(num, 0);
			if (module != null)
			{
				ays(pStr, module, num);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Does nothing when the same object is set again; otherwise the previous control is disposed,
	/// if disposable, before the handle points at the new one.
	/// </summary>
	internal unsafe static void ResetDashboardControl(msclr.dr* p, IDashboardControlInterface _new_ptr)
	{
		if ((object)GetDashboardControl((dt*)p) != (object)_new_ptr)
		{
			if (GetDashboardControl((dt*)p) != null)
			{
				IDisposable disposable = GetDashboardControl((dt*)p) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			SetDashboardControl((dt*)p, _new_ptr);
		}
	}

	/// <summary>
	/// Same rule as the control reset: the old handler is disposed, if disposable, only when it is
	/// being replaced.
	/// </summary>
	internal unsafe static void ResetEventHandler(msclr.ds* p, WPFDashboardEventHandler _new_ptr)
	{
		if ((object)GetEventHandler((du*)p) != (object)_new_ptr)
		{
			if (GetEventHandler((du*)p) != null)
			{
				IDisposable disposable = (object)GetEventHandler((du*)p) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			SetEventHandler((du*)p, _new_ptr);
		}
	}

	/// <summary>
	/// Changes the target of the existing handle rather than allocating a new one, so the field
	/// must already hold a valid handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static dt* SetDashboardControl(dt* p, IDashboardControlInterface t)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		gchandle.Target = t;
		return p;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static du* SetEventHandler(du* p, WPFDashboardEventHandler t)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		gchandle.Target = t;
		return p;
	}

	/// <summary>
	/// Appends one pointer and returns its index. The array keeps buffer at offset 0, count at 4,
	/// capacity at 8 and grow-by at 12; the count is the next free index.
	/// </summary>
	internal unsafe static uint AddLocalizedString(ATL.dv* p, LocalizedString** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		// A failed grow raises E_OUTOFMEMORY through aer, so the element is never written past
		// capacity.
		if (result >= *(uint*)((byte*)p + 8) && !GrowLocalizedStringArray(p, result + 1u))
		{
			aer(-2147024882);
		}
		LocalizedString** ptr = *(LocalizedString***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddKeyValueStringPair(ATL.dw* p, IKeyValueStringPair** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		IKeyValueStringPair** ptr = *(IKeyValueStringPair***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddGraphHierarchyDefinition(ATL.dx* p, IGraphHierarchyDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		IGraphHierarchyDefinition** ptr = *(IGraphHierarchyDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddProjectionArchiveDefinition(ATL.dy* p, IProjectionArchiveDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		IProjectionArchiveDefinition** ptr = *(IProjectionArchiveDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddColumnDefinition(ATL.dz* p, IColumnDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		IColumnDefinition** ptr = *(IColumnDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddGraphDefinition(ATL.cr* p, IGraphDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		IGraphDefinition** ptr = *(IGraphDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddFilterCondition(ATL.ea* p, IFilterCondition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		IFilterCondition** ptr = *(IFilterCondition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddSeriesDataItem(ATL.ct* p, ISeriesDataItem** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		ISeriesDataItem** ptr = *(ISeriesDataItem***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static void FreeSeriesDataItemArray(ATL.ct* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			free(buffer);
		}
	}

	internal unsafe static uint AddGraphSeriesDefinition(ATL.cu* p, GraphSeriesDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		GraphSeriesDefinition** ptr = *(GraphSeriesDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static void FreeGraphSeriesDefinitionArray(ATL.cu* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			free(buffer);
		}
	}

	internal unsafe static uint AddGraphArchiveDefinition(ATL.cv* p, GraphArchiveDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		GraphArchiveDefinition** ptr = *(GraphArchiveDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static void FreeGraphArchiveDefinitionArray(ATL.cv* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			free(buffer);
		}
	}

	/// <summary>
	/// Appends a string object built in place from element. Each slot is 4 bytes, so slot n is at
	/// buffer + n * 4.
	/// </summary>
	internal unsafe static uint AddString(ATL.cw* p, char* element)
	{
		int* sizeField = (int*)((byte*)p + 4);
		uint size = (uint)*sizeField;
		if (size >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, size + 1u))
		{
			aer(-2147024882);
		}
		ATL.r* ptr = (ATL.r*)(*(byte**)p + size * 4u);
		// The count rises only after construction finishes, so a throwing constructor leaves the
		// count at the last good entry.
		bool constructed = false;
		try
		{
			if (ptr != null)
			{
				aym(ptr, element);
			}
			constructed = true;
		}
		finally
		{
			if (!constructed)
			{
				delete(ptr, (uint)(*(int*)p + (int)(size * 4u)));
			}
		}
		*sizeField = *sizeField + 1;
		return size;
	}

	/// <summary>
	/// Destroys every live string with bal before freeing the buffer; plain pointer arrays only
	/// free the buffer because they do not own their entries.
	/// </summary>
	internal unsafe static void FreeStringArray(ATL.cw* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			CallDestructors((ATL.r*)buffer, *(uint*)((byte*)p + 4));
			free(*(void**)p);
		}
	}

	internal unsafe static uint AddGraphSeriesDefinitionInterface(ATL.eb* p, IGraphSeriesDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			aer(-2147024882);
		}
		IGraphSeriesDefinition** ptr = *(IGraphSeriesDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddGraphArchiveDefinitionInterface(ATL.ec* p, IGraphArchiveDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !bap(p, result + 1u))
		{
			aer(-2147024882);
		}
		IGraphArchiveDefinition** ptr = *(IGraphArchiveDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static uint AddGraphHierarchyLevelDefinition(ATL.cx* p, GraphHierarchyLevelDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !bar(p, result + 1u))
		{
			aer(-2147024882);
		}
		GraphHierarchyLevelDefinition** ptr = *(GraphHierarchyLevelDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	internal unsafe static void FreeGraphHierarchyLevelDefinitionArray(ATL.cx* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			free(buffer);
		}
	}

	/// <summary>
	/// Sets the element count of the array, optionally changing grow-by first (-1 keeps it). Size 0
	/// frees the buffer and zeroes count and capacity.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetLocalizedStringArraySize(ATL.dv* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12) = nGrowBy;
		}
		if (nNewSize == 0u)
		{
			void* buffer;
			if ((buffer = *(void**)p) != null)
			{
				free(buffer);
				*(void**)p = null;
			}
			*(int*)((byte*)p + 4) = 0;
			*(int*)((byte*)p + 8) = 0;
		}
		else if (nNewSize <= *(uint*)((byte*)p + 8))
		{
			uint size = *(uint*)((byte*)p + 4);
			if (size < nNewSize)
			{
				bbh(*(LocalizedString***)p + size, nNewSize - size);
			}
			*(int*)((byte*)p + 4) = (int)nNewSize;
		}
		else
		{
			// If growing fails the call returns false and the count is unchanged.
			if (!GrowLocalizedStringArray(p, nNewSize))
			{
				return false;
			}
			uint size = *(uint*)((byte*)p + 4);
			bbh(*(LocalizedString***)p + size, nNewSize - size);
			*(int*)((byte*)p + 4) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows capacity to at least nNewSize without changing the count; existing entries are copied
	/// and the old buffer freed. Returns false when calloc fails, leaving the array as it was.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool GrowLocalizedStringArray(ATL.dv* p, uint nNewSize)
	{
		uint num = *(uint*)((byte*)p + 8);
		if (nNewSize > num)
		{
			// First allocation uses the larger of grow-by and nNewSize; with grow-by 16 and
			// nNewSize 1 that is 16 slots.
			if (*(void**)p == null)
			{
				uint growBy = *(uint*)((byte*)p + 12);
				uint allocSize;
				if (growBy <= nNewSize)
				{
					allocSize = nNewSize;
				}
				else
				{
					allocSize = growBy;
				}
				void* value = calloc(allocSize, 4u);
				*(void**)p = value;
				// On failure the buffer pointer stays null and capacity keeps its old value, so a
				// later call tries again.
				if (value == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8) = (int)allocSize;
			}
			else
			{
				// Growth step: the stored grow-by if nonzero, otherwise half the current capacity
				// but never less than what is needed. Example: capacity 8, grow-by 0, nNewSize 9
				// gives max(1, 4) = 4, so 12 slots.
				uint growBy = *(uint*)((byte*)p + 12);
				if (growBy == 0u)
				{
					growBy = num >> 1;
					growBy = Math.Max(nNewSize - num, growBy);
				}
				uint num3 = growBy + num;
				uint allocSize;
				// The new capacity is the larger of nNewSize and capacity plus step, so one call
				// always reaches nNewSize.
				if (nNewSize >= num3)
				{
					allocSize = nNewSize;
				}
				else
				{
					allocSize = num3;
				}
				LocalizedString** ptr = (LocalizedString**)calloc(allocSize, 4u);
				if (ptr == null)
				{
					return false;
				}
				// Only the first count entries are copied; calloc has zeroed the remaining slots.
				bbf(ptr, *(LocalizedString***)p, *(uint*)((byte*)p + 4));
				free(*(void**)p);
				*(LocalizedString***)p = ptr;
				*(int*)((byte*)p + 8) = (int)allocSize;
			}
		}
		return true;
	}
}

/*
 * Reads and writes fields of native structures at fixed byte offsets from a raw pointer, and links
 * a managed handler object to a native root slot through a GC handle. Integer, enum and one-byte
 * boolean fields are reached by casting the pointer plus an offset. Text fields are set by
 * measuring a null-terminated UTF-16 string and passing it, with its length, to SetString on the
 * wide string stored at that offset. CopyChars copies characters through wmemcpy_s and turns its
 * result codes into AtlThrow calls. The handler helpers all treat the first four bytes of a root
 * as a GC handle value: SetHandlerTarget retargets that handle, ResetHandlerRoot disposes the old
 * target and then swaps it, and FreeHandlerRoot releases the handle and zeroes the slot.
 */
using System;

internal partial class Module1
{
	#region Other functions

	/// <summary>
	/// Reads the int at the start of the root, converts it to a GCHandle and returns the handle's
	/// target cast to WPFCalendarEventHandler. A null target passes the cast and comes back as
	/// null.
	/// </summary>
	[System.Security.SecuritySafeCritical]
	internal static unsafe WPFCalendarEventHandler GetHandlerTarget(CalendarEventHandlerRoot* p)
	{
		// The handle value is stored as a 32-bit int at offset 0 and widened to IntPtr here.
		// FreeHandlerRoot writes zero into this slot, so a freed root no longer names a live
		// handle.
		IntPtr target = new System.IntPtr(*(int*)p);
		return (WPFCalendarEventHandler)((System.Runtime.InteropServices.GCHandle)target).Target;
	}
	/// <summary>
	/// Releases the GC handle named by the root's first int and then zeroes the slot, so the root
	/// keeps no stale handle value. Make any GetHandlerTarget or SetHandlerTarget calls on this
	/// root before this one.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	[System.Security.SecurityCritical()]
	internal static unsafe void FreeHandlerRoot(CalendarEventHandlerRoot* p)
	{
		IntPtr target = new System.IntPtr(*(int*)p);
		((System.Runtime.InteropServices.GCHandle)target).Free();
		*(int*)p = default(int);
	}

	/// <summary>
	/// Swaps the handler behind a root without allocating a new GC handle. The msclr root pointer
	/// is cast to CalendarEventHandlerRoot*, so its first four bytes are read as the handle.
	/// Targets are compared by reference, not with Equals. If newTarget is the object already held,
	/// nothing happens, so an installed handler is never disposed while it stays installed.
	/// </summary>
	internal static unsafe void ResetHandlerRoot(msclr.AutoCalendarEventHandlerRoot* p, WPFCalendarEventHandler newTarget)
	{
		if (!object.ReferenceEquals(GetHandlerTarget((CalendarEventHandlerRoot*)p), newTarget)) {
			// The old target is disposed before the handle is retargeted. A null current target
			// fails the is-check and is skipped without error.
			if (GetHandlerTarget((CalendarEventHandlerRoot*)p) is System.IDisposable) {
				((System.IDisposable)GetHandlerTarget((CalendarEventHandlerRoot*)p)).Dispose();
			}
			// Only the handle's target changes and the int in the root stays the same, so code
			// that reads this root later gets the new handler.
			SetHandlerTarget((CalendarEventHandlerRoot*)p, newTarget);
		}
	}

	/// <summary>
	/// Retargets the GC handle already stored in the root and returns p unchanged, so the call can
	/// be chained.
	/// </summary>
	[System.Diagnostics.DebuggerStepThrough()]
	[System.Security.SecurityCritical()]
	internal static unsafe CalendarEventHandlerRoot* SetHandlerTarget(CalendarEventHandlerRoot* p, WPFCalendarEventHandler t)
	{
		IntPtr target = new System.IntPtr(*(int*)p);
		// GCHandle is a struct, but setting Target on this copy updates the runtime handle slot
		// that the stored int refers to. Later GetHandlerTarget calls therefore see t.
		System.Runtime.InteropServices.GCHandle handle = (System.Runtime.InteropServices.GCHandle)target;
		handle.Target = t;
		return p;
	}

	/// <summary>
	/// Copies nSrcLength wide characters into a destination of nDestLength characters through
	/// wmemcpy_s. Passing -1 as nSrcLength means the source is null-terminated, and its length,
	/// counting the terminator, is measured first.
	/// </summary>
	internal static unsafe void CopyChars(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength)
	{
		if (nSrcLength == -1) {
			int len;
			// A null source is measured as zero characters, so the copy count becomes 1.
			if (pszSrc == null) {
				len = 0;
			} else {
				// Walks two bytes at a time until it reaches a zero UTF-16 unit. For "ab", end
				// stops four bytes past the start, and the byte distance 4 shifted right by one
				// gives 2.
				char* end = pszSrc;
				if (*(short*)pszSrc != 0) {
					do {
						end = (char*)((byte*)end + 2);
					} while (*(short*)end != 0);
				}
				len = (int)((long)end - (long)pszSrc >> 1);
			}
			// Adds one so the terminator is copied as well: "ab" gives nSrcLength 3.
			nSrcLength = len + 1;
		}
		// Both lengths are cast to UInt32 for the secure copy. The returned code decides whether
		// the method returns normally or throws through AtlThrow.
		switch (wmemcpy_s(pszDest, (UInt32)nDestLength, pszSrc, (UInt32)nSrcLength))
		{
				// Success or truncation
				case 0:
				// Both codes fall through to break, so no exception is raised for either of them.
				case 80:
				 break;
				// Out of memory
				case 12:
				 AtlThrow(-2147024882);
				 break;
				// Invalid argument or out of range
				case 22:
				case 34:
				 AtlThrow(-2147024809);
				 break;
				// Any result not listed above throws with a general code, so an unexpected result
				// does not pass unnoticed.
				default:
				 AtlThrow(-2147467259);
				 break;
		}
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool E3WPFDashboard_InsertGraph(E3WPFDashboard* p, int lGraphID, char* wszCompanyName, int lPosition)
	{
		return default(bool);
	}

	/// <summary>
	/// Writes the width as an int at byte 8 of the column definition. The unit type follows at 12
	/// and the field ID at 16, so these three ints sit back to back.
	/// </summary>
	internal static unsafe void GraphDefinitionListColumnDefinition_ColumnWidthSet(GraphDefinitionListColumnDefinition* p, int nColumnWidth)
	{
		*(int*)((byte*)p + 8) = nColumnWidth;
	}

	/// <summary>
	/// The enum's underlying int is stored as is, with no range check.
	/// </summary>
	internal static unsafe void GraphDefinitionListColumnDefinition_UnitTypeSet(GraphDefinitionListColumnDefinition* p, ListUnitTypes unitType)
	{
		*(int*)((byte*)p + 12) = (System.Int32)unitType;
	}

	/// <summary>
	/// FieldIDGet and FieldIDSet share offset 16, so a value that is set reads back unchanged. The
	/// int is cast to the enum without validation.
	/// </summary>
	internal static unsafe GraphDefinitionListFieldID GraphDefinitionListColumnDefinition_FieldIDGet(GraphDefinitionListColumnDefinition* p)
	{
		return (GraphDefinitionListFieldID)(*(int*)((byte*)p + 16));
	}

	internal static unsafe void GraphDefinitionListColumnDefinition_FieldIDSet(GraphDefinitionListColumnDefinition* p, GraphDefinitionListFieldID fieldID)
	{
		*(int*)((byte*)p + 16) = (System.Int32)fieldID;
	}

	/// <summary>
	/// Returns the int at byte 8 as the container's count. None of these accessors writes that
	/// slot.
	/// </summary>
	internal static unsafe int GraphCollectionContainer_CountGet(GraphCollectionContainer* p)
	{
		return *(int*)((byte*)p + 8);
	}

	/// <summary>
	/// FilterCondition keeps its field index at 40, its maximum length at 44, its operator at 48,
	/// the value-type tag at 52, the lock flag as one byte at 56 and a choice-list pointer at 60.
	/// Each getter and setter pair below uses the same offset for its field.
	/// </summary>
	internal static unsafe void FilterCondition_FilterFieldSet(FilterCondition* p, int filterField)
	{
		*(int*)((byte*)p + 40) = filterField;
	}

	internal static unsafe int FilterCondition_FilterFieldGet(FilterCondition* p)
	{
		return *(int*)((byte*)p + 40);
	}

	internal static unsafe void FilterCondition_FilterOperatorSet(FilterCondition* p, FilterOperators filterOperator)
	{
		*(int*)((byte*)p + 48) = (System.Int32)filterOperator;
	}

	internal static unsafe FilterOperators FilterCondition_FilterOperatorGet(FilterCondition* p)
	{
		return (FilterOperators)(*(int*)((byte*)p + 48));
	}

	/// <summary>
	/// The flag is read and written as one byte and marshalled as U1, so native callers see a
	/// one-byte bool. Writing it leaves the bytes that follow untouched.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool FilterCondition_IsLockedGet(FilterCondition* p)
	{
		return *(bool*)((byte*)p + 56);
	}

	internal static unsafe void FilterCondition_IsLockedSet(FilterCondition* p, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bIsLocked)
	{
		*(bool*)((byte*)p + 56) = bIsLocked;
	}

	internal static unsafe void FilterCondition_MaxLengthSet(FilterCondition* p, int nMaxLength)
	{
		*(int*)((byte*)p + 44) = nMaxLength;
	}

	internal static unsafe int FilterCondition_MaxLengthGet(FilterCondition* p)
	{
		return *(int*)((byte*)p + 44);
	}

	/// <summary>
	/// The three FilterValueSet overloads keep separate slots: an int at 16, a double at bytes 8 to
	/// 15 and a bool byte at 20. Each overload also writes the matching tag at 52, so
	/// FilterCondition_ValueTypeGet reports which kind was set last. For example, setting 5 stores
	/// 5 at 16 and FVT_Number at 52, and any double stored earlier at 8 stays in place.
	/// </summary>
	internal static unsafe void FilterCondition_FilterValueSet(FilterCondition* p, int lFilterValue)
	{
		*(int*)((byte*)p + 16) = lFilterValue;
		*(int*)((byte*)p + 52) = (int)FilterValueTypes.FVT_Number;
	}

	/// <summary>
	/// Reads the int slot whatever the tag says. After a double or bool set, this returns whatever
	/// the int slot held before, so check FilterCondition_ValueTypeGet first.
	/// </summary>
	internal static unsafe int FilterCondition_NumberValueGet(FilterCondition* p)
	{
		return *(int*)((byte*)p + 16);
	}

	/// <summary>
	/// The double fills bytes 8 to 15, so it does not overlap the int slot at 16 or the bool at 20.
	/// </summary>
	internal static unsafe void FilterCondition_FilterValueSet(FilterCondition* p, double dblFilterValue)
	{
		*(double*)((byte*)p + 8) = dblFilterValue;
		*(int*)((byte*)p + 52) = (int)FilterValueTypes.FVT_Double;
	}

	internal static unsafe System.Double FilterCondition_DoubleValueGet(FilterCondition* p)
	{
		return *(double*)((byte*)p + 8);
	}

	/// <summary>
	/// Only the byte at 20 is written; bytes 21 to 23 keep their earlier contents.
	/// </summary>
	internal static unsafe void FilterCondition_FilterValueSet(FilterCondition* p, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bFilterValue)
	{
		*(bool*)((byte*)p + 20) = bFilterValue;
		*(int*)((byte*)p + 52) = (int)FilterValueTypes.FVT_Boolean;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool FilterCondition_BooleanValueGet(FilterCondition* p)
	{
		return *(bool*)((byte*)p + 20);
	}

	internal static unsafe FilterValueTypes FilterCondition_ValueTypeGet(FilterCondition* p)
	{
		return (FilterValueTypes)(*(int*)((byte*)p + 52));
	}

	/// <summary>
	/// Changes only the tag and writes no value slot. A getter chosen from the new tag then reads
	/// whatever that slot already holds.
	/// </summary>
	internal static unsafe void FilterCondition_ValueTypeSet(FilterCondition* p, FilterValueTypes valueType)
	{
		*(int*)((byte*)p + 52) = (int)valueType;
	}

	/// <summary>
	/// The choice list is kept as a raw pointer at 60. This getter returns the same pointer the
	/// setter stored.
	/// </summary>
	internal static unsafe IKeyValueStringCollection* FilterCondition_ChoiceListGet(FilterCondition* p)
	{
		return *(IKeyValueStringCollection**)((byte*)p + 60);
	}

	/// <summary>
	/// Overwrites the stored pointer by plain assignment; the earlier pointer is neither released
	/// nor copied here.
	/// </summary>
	internal static unsafe void FilterCondition_ChoiceListSet(FilterCondition* p, IKeyValueStringCollection* pChoiceList)
	{
		*(IKeyValueStringCollection**)((byte*)p + 60) = pChoiceList;
	}

	/// <summary>
	/// SeriesDataItem holds the data value as a double at 8, the year at 16, the period at 20 and
	/// two wide strings at 24 and 28. The getters return the raw slots without range checks.
	/// </summary>
	internal static unsafe void SeriesDataItem_DataValueSet(SeriesDataItem* p, System.Double dblDataValue)
	{
		*(double*)((byte*)p + 8) = dblDataValue;
	}

	internal static unsafe System.Double SeriesDataItem_DataValueGet(SeriesDataItem* p)
	{
		return *(double*)((byte*)p + 8);
	}

	internal static unsafe void SeriesDataItem_YearSet(SeriesDataItem* p, int lYear)
	{
		*(int*)((byte*)p + 16) = lYear;
	}

	internal static unsafe int SeriesDataItem_YearGet(SeriesDataItem* p)
	{
		return *(int*)((byte*)p + 16);
	}

	internal static unsafe void SeriesDataItem_PeriodSet(SeriesDataItem* p, int lPeriod)
	{
		*(int*)((byte*)p + 20) = lPeriod;
	}

	internal static unsafe int SeriesDataItem_PeriodGet(SeriesDataItem* p)
	{
		return *(int*)((byte*)p + 20);
	}

	/// <summary>
	/// Measures the null-terminated input by stepping two bytes at a time until it finds a zero
	/// unit, then passes the pointer and the count to SetString on the string at 24. For example,
	/// "AB" ends four bytes in, and 4 &gt;&gt; 1 = 2. An empty string skips the loop and gives 0,
	/// and a null pointer also gives 0.
	/// </summary>
	internal static unsafe void SeriesDataItem_ComponentValueSet(SeriesDataItem* p, char* wszComponentValue)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 24);
		int length;
		if (wszComponentValue == null) {
			length = 0;
		} else {
			char* end = wszComponentValue;
			if (*(short*)wszComponentValue != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			// The pointer difference is counted in bytes, so shifting it right by one converts it
			// to UTF-16 units.
			length = (int)((long)end - (long)wszComponentValue >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszComponentValue, length);
	}

	/// <summary>
	/// Uses the same length walk as the component setter but writes the string at 28, not 24, so
	/// the two values stay separate even though the parameter names match.
	/// </summary>
	internal static unsafe void SeriesDataItem_OwnerIDSet(SeriesDataItem* p, char* wszComponentValue)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 28);
		int length;
		if (wszComponentValue == null) {
			length = 0;
		} else {
			char* end = wszComponentValue;
			if (*(short*)wszComponentValue != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszComponentValue >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszComponentValue, length);
	}

	/// <summary>
	/// GraphSeriesDefinition keeps the include flag as one byte at 4, the definition ID at 8, four
	/// wide strings at 12, 16, 20 and 24, the chart type at 28, the graph ID at 32, the display
	/// precision at 36 and the data type at 40.
	/// </summary>
	internal static unsafe void GraphSeriesDefinition_IncludeSet(GraphSeriesDefinition* p, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bInclude)
	{
		*(bool*)((byte*)p + 4) = bInclude;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GraphSeriesDefinition_IncludeGet(GraphSeriesDefinition* p)
	{
		return *(bool*)((byte*)p + 4);
	}

	internal static unsafe void GraphSeriesDefinition_DefinitionIDSet(GraphSeriesDefinition* p, int lDefinitionID)
	{
		*(int*)((byte*)p + 8) = lDefinitionID;
	}

	internal static unsafe int GraphSeriesDefinition_DefinitionIDGet(GraphSeriesDefinition* p)
	{
		return *(int*)((byte*)p + 8);
	}

	/// <summary>
	/// Sets the description string at 12 from null-terminated input. A null or empty input passes
	/// length 0 to SetString.
	/// </summary>
	internal static unsafe void GraphSeriesDefinition_SeriesDescriptionSet(GraphSeriesDefinition* p, char* szSeriesDescription)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 12);
		int length;
		if (szSeriesDescription == null) {
			length = 0;
		} else {
			char* end = szSeriesDescription;
			if (*(short*)szSeriesDescription != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)szSeriesDescription >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, szSeriesDescription, length);
	}

	/// <summary>
	/// Writes the metric unit into the string at 16, which lies between the description at 12 and
	/// the metric code at 20.
	/// </summary>
	internal static unsafe void GraphSeriesDefinition_MetricUnitSet(GraphSeriesDefinition* p, char* wszMetricUnit)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 16);
		int length;
		if (wszMetricUnit == null) {
			length = 0;
		} else {
			char* end = wszMetricUnit;
			if (*(short*)wszMetricUnit != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszMetricUnit >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszMetricUnit, length);
	}

	internal static unsafe void GraphSeriesDefinition_MetricCodeSet(GraphSeriesDefinition* p, char* wszMetricCode)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 20);
		int length;
		if (wszMetricCode == null) {
			length = 0;
		} else {
			char* end = wszMetricCode;
			if (*(short*)wszMetricCode != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszMetricCode >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszMetricCode, length);
	}

	/// <summary>
	/// The dashboard ID is the last string slot, at 24, directly before the chart-type int at 28.
	/// </summary>
	internal static unsafe void GraphSeriesDefinition_DashboardIDSet(GraphSeriesDefinition* p, char* wszDashboardID)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 24);
		int length;
		if (wszDashboardID == null) {
			length = 0;
		} else {
			char* end = wszDashboardID;
			if (*(short*)wszDashboardID != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszDashboardID >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszDashboardID, length);
	}

	/// <summary>
	/// The graph ID at 32 follows the chart type at 28 in memory, although its accessors come first
	/// here. Rely on the offsets, not on the order of the methods.
	/// </summary>
	internal static unsafe void GraphSeriesDefinition_GraphIDSet(GraphSeriesDefinition* p, int lGraphID)
	{
		*(int*)((byte*)p + 32) = lGraphID;
	}

	internal static unsafe int GraphSeriesDefinition_GraphIDGet(GraphSeriesDefinition* p)
	{
		return *(int*)((byte*)p + 32);
	}

	internal static unsafe void GraphSeriesDefinition_GraphTypeSet(GraphSeriesDefinition* p, ChartTypes graphType)
	{
		*(int*)((byte*)p + 28) = (System.Int32)graphType;
	}

	internal static unsafe ChartTypes GraphSeriesDefinition_GraphTypeGet(GraphSeriesDefinition* p)
	{
		return (ChartTypes)(*(int*)((byte*)p + 28));
	}

	/// <summary>
	/// DataTypeSet writes SeriesUnitTypes at 40 and DataTypeGet casts it back, so the pair
	/// round-trips any int value of the enum.
	/// </summary>
	internal static unsafe void GraphSeriesDefinition_DataTypeSet(GraphSeriesDefinition* p, SeriesUnitTypes unitTypes)
	{
		*(int*)((byte*)p + 40) = (System.Int32)unitTypes;
	}

	internal static unsafe SeriesUnitTypes GraphSeriesDefinition_DataTypeGet(GraphSeriesDefinition* p)
	{
		return (SeriesUnitTypes)(*(int*)((byte*)p + 40));
	}

	/// <summary>
	/// The precision is stored as given with no bound applied, so a negative value reads back
	/// negative.
	/// </summary>
	internal static unsafe void GraphSeriesDefinition_DisplayPrecisionSet(GraphSeriesDefinition* p, int iDispPrec)
	{
		*(int*)((byte*)p + 36) = iDispPrec;
	}

	internal static unsafe int GraphSeriesDefinition_DisplayPrecisionGet(GraphSeriesDefinition* p)
	{
		return *(int*)((byte*)p + 36);
	}

	/// <summary>
	/// GraphArchiveDefinition puts the company ID string at 4, the graph ID at 8, the archive ID at
	/// 12, the projection ID at 16, three strings at 20, 24 and 28, the last run job number at 32
	/// and the last run time as an int at 44.
	/// </summary>
	internal static unsafe void GraphArchiveDefinition_CompanyIDSet(GraphArchiveDefinition* p, char* wszCompanyID)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 4);
		int length;
		if (wszCompanyID == null) {
			length = 0;
		} else {
			char* end = wszCompanyID;
			if (*(short*)wszCompanyID != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszCompanyID >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszCompanyID, length);
	}

	internal static unsafe int GraphArchiveDefinition_GraphIDGet(GraphArchiveDefinition* p)
	{
		return *(int*)((byte*)p + 8);
	}

	internal static unsafe void GraphArchiveDefinition_GraphIDSet(GraphArchiveDefinition* p, int lGraphID)
	{
		*(int*)((byte*)p + 8) = lGraphID;
	}

	internal static unsafe int GraphArchiveDefinition_ArchiveIDGet(GraphArchiveDefinition* p)
	{
		return *(int*)((byte*)p + 12);
	}

	internal static unsafe void GraphArchiveDefinition_ArchiveIDSet(GraphArchiveDefinition* p, int lArchiveID)
	{
		*(int*)((byte*)p + 12) = lArchiveID;
	}

	internal static unsafe int GraphArchiveDefinition_ProjectionIDGet(GraphArchiveDefinition* p)
	{
		return *(int*)((byte*)p + 16);
	}

	internal static unsafe void GraphArchiveDefinition_ProjectionIDSet(GraphArchiveDefinition* p, int lProjectionID)
	{
		*(int*)((byte*)p + 16) = lProjectionID;
	}

	/// <summary>
	/// The value goes into the string at 20, the slot this method names the archive name, whatever
	/// the parameter is called.
	/// </summary>
	internal static unsafe void GraphArchiveDefinition_ArchiveNameSet(GraphArchiveDefinition* p, char* wszReferenceID)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 20);
		int length;
		if (wszReferenceID == null) {
			length = 0;
		} else {
			char* end = wszReferenceID;
			if (*(short*)wszReferenceID != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszReferenceID >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszReferenceID, length);
	}

	internal static unsafe void GraphArchiveDefinition_ProjectionNameSet(GraphArchiveDefinition* p, char* wszProjectionName)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 24);
		int length;
		if (wszProjectionName == null) {
			length = 0;
		} else {
			char* end = wszProjectionName;
			if (*(short*)wszProjectionName != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszProjectionName >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszProjectionName, length);
	}

	internal static unsafe void GraphArchiveDefinition_OwnerNameSet(GraphArchiveDefinition* p, char* wszOwner)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 28);
		int length;
		if (wszOwner == null) {
			length = 0;
		} else {
			char* end = wszOwner;
			if (*(short*)wszOwner != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszOwner >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszOwner, length);
	}

	internal static unsafe int GraphArchiveDefinition_LastRunJobNumberGet(GraphArchiveDefinition* p)
	{
		return *(int*)((byte*)p + 32);
	}

	internal static unsafe void GraphArchiveDefinition_LastRunJobNumberSet(GraphArchiveDefinition* p, int lLastRunJobNum)
	{
		*(int*)((byte*)p + 32) = lLastRunJobNum;
	}

	/// <summary>
	/// The last run time is a plain int. This pair does no conversion, so the caller sets the
	/// meaning of the number.
	/// </summary>
	internal static unsafe int GraphArchiveDefinition_LastRunDateTimeGet(GraphArchiveDefinition* p)
	{
		return *(int*)((byte*)p + 44);
	}

	internal static unsafe void GraphArchiveDefinition_LastRunDateTimeSet(GraphArchiveDefinition* p, int lLastRunTime)
	{
		*(int*)((byte*)p + 44) = lLastRunTime;
	}

	/// <summary>
	/// The primary and secondary item counts, at 212 and 228, have getters only among these
	/// accessors. They are read here but never written.
	/// </summary>
	internal static unsafe int GraphDefinition_PrimaryItemCountGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 212);
	}

	internal static unsafe int GraphDefinition_SecondaryItemCountGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 228);
	}

	/// <summary>
	/// GraphDefinition keeps its definition ID at 4, hierarchy ID at 8, chart type at 12, view type
	/// at 16 and unit type at 20, followed by the owner, description and company ID strings at 24,
	/// 28 and 32.
	/// </summary>
	internal static unsafe void GraphDefinition_GraphDefinitionIDSet(GraphDefinition* p, int lGraphDefinitionID)
	{
		*(int*)((byte*)p + 4) = lGraphDefinitionID;
	}

	internal static unsafe int GraphDefinition_GraphDefinitionIDGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 4);
	}

	internal static unsafe void GraphDefinition_HierarchyIDSet(GraphDefinition* p, int lHierarchyID)
	{
		*(int*)((byte*)p + 8) = lHierarchyID;
	}

	internal static unsafe int GraphDefinition_HierarchyIDGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 8);
	}

	internal static unsafe void GraphDefinition_GraphTypeSet(GraphDefinition* p, ChartTypes graphType)
	{
		*(int*)((byte*)p + 12) = (System.Int32)graphType;
	}

	/// <summary>
	/// Writes the string at 152, while GraphDefinition_GraphTypeDescriptionSet writes the one at
	/// 148. The two setters fill different slots, so a value set through one is not visible through
	/// the other.
	/// </summary>
	internal static unsafe void GraphDefinition_GraphTypeDescSet(GraphDefinition* p, char* wszGraphType)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 152);
		int length;
		if (wszGraphType == null) {
			length = 0;
		} else {
			char* end = wszGraphType;
			if (*(short*)wszGraphType != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszGraphType >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszGraphType, length);
	}

	internal static unsafe SeriesUnitTypes GraphDefinition_UnitTypeGet(GraphDefinition* p)
	{
		return (SeriesUnitTypes)(*(int*)((byte*)p + 20));
	}

	internal static unsafe void GraphDefinition_UnitTypeSet(GraphDefinition* p, SeriesUnitTypes type)
	{
		*(int*)((byte*)p + 20) = (System.Int32)type;
	}

	/// <summary>
	/// The ascending flag is one byte at 200, directly before the value-type int at 204. Writing it
	/// does not disturb that int.
	/// </summary>
	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GraphDefinition_IsAscendingGet(GraphDefinition* p)
	{
		return *(bool*)((byte*)p + 200);
	}

	internal static unsafe void GraphDefinition_IsAscendingSet(GraphDefinition* p, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bIsAscending)
	{
		*(bool*)((byte*)p + 200) = bIsAscending;
	}

	/// <summary>
	/// The value type is a plain int at 204 with no enum cast, so any number round-trips.
	/// </summary>
	internal static unsafe int GraphDefinition_ValueTypeGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 204);
	}

	internal static unsafe void GraphDefinition_ValueTypeSet(GraphDefinition* p, int nValueType)
	{
		*(int*)((byte*)p + 204) = nValueType;
	}

	/// <summary>
	/// The filter text goes into the string at 116, between the average-length string at 112 and
	/// the sort-by string at 120.
	/// </summary>
	internal static unsafe void GraphDefinition_FilterSet(GraphDefinition* p, char* wszFilter)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 116);
		int length;
		if (wszFilter == null) {
			length = 0;
		} else {
			char* end = wszFilter;
			if (*(short*)wszFilter != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszFilter >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszFilter, length);
	}

	internal static unsafe int GraphDefinition_StartingLevelGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 108);
	}

	internal static unsafe void GraphDefinition_StartingLevelSet(GraphDefinition* p, int nStartingLevel)
	{
		*(int*)((byte*)p + 108) = nStartingLevel;
	}

	/// <summary>
	/// The ints at 72 (year), 76 (period), 84 (series), 88 (element), 92 (length), 96 (count), 100
	/// (average count), 104 (position) and 108 (starting level) are each read and written by their
	/// own get and set pair, with no checks.
	/// </summary>
	internal static unsafe int GraphDefinition_YearGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 72);
	}

	internal static unsafe void GraphDefinition_YearSet(GraphDefinition* p, int nYear)
	{
		*(int*)((byte*)p + 72) = nYear;
	}

	internal static unsafe int GraphDefinition_PeriodGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 76);
	}

	internal static unsafe void GraphDefinition_PeriodSet(GraphDefinition* p, int nPeriod)
	{
		*(int*)((byte*)p + 76) = nPeriod;
	}

	internal static unsafe int GraphDefinition_SeriesGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 84);
	}

	internal static unsafe void GraphDefinition_SeriesSet(GraphDefinition* p, int series)
	{
		*(int*)((byte*)p + 84) = series;
	}

	internal static unsafe int GraphDefinition_ElementGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 88);
	}

	internal static unsafe void GraphDefinition_ElementSet(GraphDefinition* p, int number)
	{
		*(int*)((byte*)p + 88) = number;
	}

	internal static unsafe int GraphDefinition_LengthGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 92);
	}

	internal static unsafe void GraphDefinition_LengthSet(GraphDefinition* p, int length)
	{
		*(int*)((byte*)p + 92) = length;
	}

	internal static unsafe int GraphDefinition_CountGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 96);
	}

	internal static unsafe void GraphDefinition_CountSet(GraphDefinition* p, int count)
	{
		*(int*)((byte*)p + 96) = count;
	}

	internal static unsafe int GraphDefinition_AverageCountGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 100);
	}

	internal static unsafe void GraphDefinition_AverageCountSet(GraphDefinition* p, int length)
	{
		*(int*)((byte*)p + 100) = length;
	}

	/// <summary>
	/// Stores text in the string at 112. This slot is separate from the int average count at 100
	/// and the int length at 92.
	/// </summary>
	internal static unsafe void GraphDefinition_AverageLengthSet(GraphDefinition* p, char* wszLength)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 112);
		int length;
		if (wszLength == null) {
			length = 0;
		} else {
			char* end = wszLength;
			if (*(short*)wszLength != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszLength >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszLength, length);
	}

	internal static unsafe int GraphDefinition_PositionGet(GraphDefinition* p)
	{
		return *(int*)((byte*)p + 104);
	}

	internal static unsafe void GraphDefinition_PositionSet(GraphDefinition* p, int position)
	{
		*(int*)((byte*)p + 104) = position;
	}

	/// <summary>
	/// Sort-by text goes to the string at 120. The following setters fill the strings at 124, 128,
	/// 132, 136, 140, 144 and 148 in turn.
	/// </summary>
	internal static unsafe void GraphDefinition_SortBySet(GraphDefinition* p, char* wszSortBy)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 120);
		int length;
		if (wszSortBy == null) {
			length = 0;
		} else {
			char* end = wszSortBy;
			if (*(short*)wszSortBy != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszSortBy >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszSortBy, length);
	}

	internal static unsafe void GraphDefinition_SubsetTypeSet(GraphDefinition* p, char* wszSubsetType)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 124);
		int length;
		if (wszSubsetType == null) {
			length = 0;
		} else {
			char* end = wszSubsetType;
			if (*(short*)wszSubsetType != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszSubsetType >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszSubsetType, length);
	}

	internal static unsafe void GraphDefinition_DataSelectionSet(GraphDefinition* p, char* wszDataSelection)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 128);
		int length;
		if (wszDataSelection == null) {
			length = 0;
		} else {
			char* end = wszDataSelection;
			if (*(short*)wszDataSelection != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszDataSelection >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszDataSelection, length);
	}

	internal static unsafe void GraphDefinition_UserIDSet(GraphDefinition* p, char* wszUserID)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 132);
		int length;
		if (wszUserID == null) {
			length = 0;
		} else {
			char* end = wszUserID;
			if (*(short*)wszUserID != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszUserID >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszUserID, length);
	}

	/// <summary>
	/// Writes the string at 136, not the subset-type slot at 124, even though its parameter name
	/// matches the one in GraphDefinition_SubsetTypeSet.
	/// </summary>
	internal static unsafe void GraphDefinition_SubsetIDSet(GraphDefinition* p, char* wszSubsetType)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 136);
		int length;
		if (wszSubsetType == null) {
			length = 0;
		} else {
			char* end = wszSubsetType;
			if (*(short*)wszSubsetType != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszSubsetType >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszSubsetType, length);
	}

	internal static unsafe void GraphDefinition_HierarchyValueSet(GraphDefinition* p, char* value)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 140);
		int length;
		if (value == null) {
			length = 0;
		} else {
			char* end = value;
			if (*(short*)value != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)value >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, value, length);
	}

	internal static unsafe void GraphDefinition_HierarchyDescriptionSet(GraphDefinition* p, char* value)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 144);
		int length;
		if (value == null) {
			length = 0;
		} else {
			char* end = value;
			if (*(short*)value != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)value >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, value, length);
	}

	/// <summary>
	/// Fills the string at 148, one slot before the one GraphDefinition_GraphTypeDescSet writes.
	/// </summary>
	internal static unsafe void GraphDefinition_GraphTypeDescriptionSet(GraphDefinition* p, char* wszType)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 148);
		int length;
		if (wszType == null) {
			length = 0;
		} else {
			char* end = wszType;
			if (*(short*)wszType != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)wszType >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, wszType, length);
	}

	/// <summary>
	/// DefaultToHistory at 80 and IsShared at 81 are adjacent single bytes marshalled as U1. Each
	/// setter writes one byte, so the other flag keeps its value.
	/// </summary>
	internal static unsafe void GraphDefinition_DefaultToHistorySet(GraphDefinition* p, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bDefaultToHistory)
	{
		*(bool*)((byte*)p + 80) = bDefaultToHistory;
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GraphDefinition_DefaultToHistoryGet(GraphDefinition* p)
	{
		return *(bool*)((byte*)p + 80);
	}

	[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
	internal static unsafe bool GraphDefinition_IsSharedGet(GraphDefinition* p)
	{
		return *(bool*)((byte*)p + 81);
	}

	internal static unsafe void GraphDefinition_IsSharedSet(GraphDefinition* p, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool bIsShared)
	{
		*(bool*)((byte*)p + 81) = bIsShared;
	}

	/// <summary>
	/// Reads the same int at 12 that GraphDefinition_GraphTypeSet writes, cast back to ChartTypes.
	/// </summary>
	internal static unsafe ChartTypes GraphDefinition_GraphTypeGet(GraphDefinition* p)
	{
		return (ChartTypes)(*(int*)((byte*)p + 12));
	}

	/// <summary>
	/// The view type is stored as its underlying int at 16, between the chart type at 12 and the
	/// unit type at 20.
	/// </summary>
	internal static unsafe void GraphDefinition_GraphViewTypeSet(GraphDefinition* p, GraphViewTypes graphViewType)
	{
		*(int*)((byte*)p + 16) = (System.Int32)graphViewType;
	}

	internal static unsafe GraphViewTypes GraphDefinition_GraphViewTypeGet(GraphDefinition* p)
	{
		return (GraphViewTypes)(*(int*)((byte*)p + 16));
	}

	/// <summary>
	/// The owner string at 24 is the first of three string slots, placed right after the int fields
	/// that end at 20.
	/// </summary>
	internal static unsafe void GraphDefinition_OwnerSet(GraphDefinition* p, char* szOwnerUserID)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 24);
		int length;
		if (szOwnerUserID == null) {
			length = 0;
		} else {
			char* end = szOwnerUserID;
			if (*(short*)szOwnerUserID != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)szOwnerUserID >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, szOwnerUserID, length);
	}

	internal static unsafe void GraphDefinition_DescriptionSet(GraphDefinition* p, char* szGraphDescription)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 28);
		int length;
		if (szGraphDescription == null) {
			length = 0;
		} else {
			char* end = szGraphDescription;
			if (*(short*)szGraphDescription != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)szGraphDescription >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, szGraphDescription, length);
	}

	/// <summary>
	/// Uses the same null-terminated measuring as the other string setters. For "C1", the walk
	/// stops four bytes in and SetString receives length 2 for the string at 32.
	/// </summary>
	internal static unsafe void GraphDefinition_CompanyIDSet(GraphDefinition* p, char* szCompanyID)
	{
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 32);
		int length;
		if (szCompanyID == null) {
			length = 0;
		} else {
			char* end = szCompanyID;
			if (*(short*)szCompanyID != 0) {
				do {
					end = (char*)((byte*)end + 2);
				} while (*(short*)end != 0);
			}
			length = (int)((long)end - (long)szCompanyID >> 1);
		}
		SetString((ATL.CSimpleStringW*)target, szCompanyID, length);
	}

	#endregion
}

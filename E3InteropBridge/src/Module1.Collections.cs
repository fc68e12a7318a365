/*
 * Exposes native graph, filter, hierarchy and archive records to managed code by reading and
 * writing fields at fixed byte offsets. Records are created by allocating a fixed byte size and
 * constructing in place, and are released by destructing and freeing that same size. Container
 * records keep a buffer pointer at offset 4 and a count at offset 8. The growable arrays keep a
 * buffer at offset 0, a size at 4, a capacity at 8 and a grow step at 12; each Add appends at
 * index size and grows the buffer first when it is full. Managed dashboard controls and event
 * handlers are reached through a GCHandle stored in the first four bytes of a root record.
 */
using global::System;
using global::System.Diagnostics;
using global::System.Runtime.InteropServices;
using global::System.Security;
using global::LANVITOR.BaseWPFComponents.DashboardControls;

internal partial class Module1
{
	/// <summary>
	/// Releases the element buffer held at offset 4, then frees the 20-byte container itself only
	/// when bit 0 of flags is set. With flags 0 only the buffer is released, so the caller keeps
	/// ownership of the container's own memory. The same pointer is returned in both cases.
	/// </summary>
	internal unsafe static void* DeleteGraphArchivesCollection(GraphArchivesCollection* p, uint flags)
	{
		void* buffer;
		// A null buffer means nothing was ever stored, so free is skipped.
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
	/// Allocates 60 bytes and constructs them with GraphSeriesDefinitionConstruct. If the constructor throws, the finally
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
				result = GraphSeriesDefinitionConstruct(ptr);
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

	/// <summary>
	/// The count sits at offset 8, right after the buffer pointer at offset 4 that the matching
	/// Delete method releases.
	/// </summary>
	internal unsafe static int GetLocalizedStringCount(LocalizedStringCollection* p)
	{
		return *(int*)((byte*)p + 8);
	}

	/// <summary>
	/// Follows the same layout and flag rule as DeleteGraphArchivesCollection: buffer at offset 4,
	/// and the 20-byte container is freed only for flag bit 0.
	/// </summary>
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
	/// Stores a copy of a null-terminated wide string in the CStringW at offset 24, which
	/// GetFilterValue reads back. A null input is passed on with length 0.
	/// </summary>
	internal unsafe static void SetFilterValue(FilterCondition* p, char* wszFilterValue)
	{
		char* end;
		int length;
		if (wszFilterValue == null)
		{
			length = 0;
		}
		else
		{
			// Counts UTF-16 units up to the terminator. For "AB" the pointer moves twice and stops
			// on the zero, so the length is 2; an empty string gives 0 without entering the loop.
			end = wszFilterValue;
			if (*(short*)wszFilterValue != 0)
			{
				do
				{
					end = end + 1;
				}
				while (*(short*)end != 0);
			}
			length = (int)(end - wszFilterValue);
		}
		// Offset 24 must stay in step with GetFilterValue, or the two would address different
		// members.
		ATL.CStringW* target = (ATL.CStringW*)((int)p + 24);
		SetString((ATL.CSimpleStringW*)target, wszFilterValue, length);
	}

	/// <summary>
	/// A CStringW keeps its character pointer as its first field, so this returns the record's own
	/// null-terminated buffer. The pointer stays valid only until the string is set again or the
	/// record is freed.
	/// </summary>
	internal unsafe static char* GetFilterValue(FilterCondition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	/// <summary>
	/// Works like SetFilterValue, but writes to the CStringW at offset 28, which
	/// GetFilterDescription reads.
	/// </summary>
	internal unsafe static void SetFilterDescription(FilterCondition* p, char* wszFilterDescription)
	{
		char* end;
		int length;
		if (wszFilterDescription == null)
		{
			length = 0;
		}
		else
		{
			end = wszFilterDescription;
			if (*(short*)wszFilterDescription != 0)
			{
				do
				{
					end = end + 1;
				}
				while (*(short*)end != 0);
			}
			length = (int)(end - wszFilterDescription);
		}
		ATL.CStringW* target = (ATL.CStringW*)((int)p + 28);
		SetString((ATL.CSimpleStringW*)target, wszFilterDescription, length);
	}

	internal unsafe static char* GetFilterDescription(FilterCondition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	/// <summary>
	/// The count is read from offset 8 of the container, the same place the other container count
	/// readers use.
	/// </summary>
	internal unsafe static int GetFilterConditionCount(FilterConditionCollection* p)
	{
		return *(int*)((byte*)p + 8);
	}

	/// <summary>
	/// Uses the shared container teardown: free the buffer at offset 4, then free the 20-byte
	/// container only when flag bit 0 is set.
	/// </summary>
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

	/// <summary>
	/// Returns the key's character buffer from the CStringW at offset 4, which SetKeyValue writes
	/// first.
	/// </summary>
	internal unsafe static char* GetKey(KeyValueStringPair* p)
	{
		return *(char**)((byte*)p + 4);
	}

	/// <summary>
	/// Returns the value's character buffer from the CStringW at offset 8.
	/// </summary>
	internal unsafe static char* GetValue(KeyValueStringPair* p)
	{
		return *(char**)((byte*)p + 8);
	}

	/// <summary>
	/// Measures and stores the key and then the value, each by its own terminator scan, into the
	/// CStringW members at offsets 4 and 8. A null key or value is stored with length 0. If the
	/// second SetString throws, the key has already been changed.
	/// </summary>
	internal unsafe static void SetKeyValue(KeyValueStringPair* p, char* wszKey, char* wszValue)
	{
		char* keyEnd;
		int keyLength;
		if (wszKey == null)
		{
			keyLength = 0;
		}
		else
		{
			keyEnd = wszKey;
			if (*(short*)wszKey != 0)
			{
				do
				{
					keyEnd = keyEnd + 1;
				}
				while (*(short*)keyEnd != 0);
			}
			keyLength = (int)(keyEnd - wszKey);
		}
		// The key goes to offset 4, matching what GetKey reads.
		ATL.CStringW* keyTarget = (ATL.CStringW*)((int)p + 4);
		SetString((ATL.CSimpleStringW*)keyTarget, wszKey, keyLength);
		char* valueEnd;
		int valueLength;
		if (wszValue == null)
		{
			valueLength = 0;
		}
		else
		{
			valueEnd = wszValue;
			if (*(short*)wszValue != 0)
			{
				do
				{
					valueEnd = valueEnd + 1;
				}
				while (*(short*)valueEnd != 0);
			}
			valueLength = (int)(valueEnd - wszValue);
		}
		// The value goes to offset 8, matching what GetValue reads.
		ATL.CStringW* valueTarget = (ATL.CStringW*)((int)p + 8);
		SetString((ATL.CSimpleStringW*)valueTarget, wszValue, valueLength);
	}

	/// <summary>
	/// The count at offset 8 follows the same container layout as the other count readers.
	/// </summary>
	internal unsafe static int GetKeyValueCount(KeyValueStringCollection* p)
	{
		return *(int*)((byte*)p + 8);
	}

	/// <summary>
	/// Frees the buffer at offset 4, and deletes the 20-byte container only for flag bit 0.
	/// </summary>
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

	/// <summary>
	/// The hierarchy count is read from offset 8 of the container.
	/// </summary>
	internal unsafe static int GetHierarchyCount(HierarchyCollectionContainer* p)
	{
		return *(int*)((byte*)p + 8);
	}

	/// <summary>
	/// Uses the same teardown as the other 20-byte containers.
	/// </summary>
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

	/// <summary>
	/// The projection archive count is read from offset 8.
	/// </summary>
	internal unsafe static int GetProjectionArchiveCount(ProjectionArchiveCollectionContainer* p)
	{
		return *(int*)((byte*)p + 8);
	}

	/// <summary>
	/// Frees the buffer at offset 4, and frees the container itself only when flag bit 0 is set.
	/// </summary>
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

	/// <summary>
	/// The hierarchy pointer sits in the last four bytes of the 260-byte GraphDefinition record.
	/// </summary>
	internal unsafe static IGraphHierarchyDefinition* GetHierarchy(GraphDefinition* p)
	{
		return *(IGraphHierarchyDefinition**)((byte*)p + 256);
	}

	/// <summary>
	/// Stores the pointer as a 32-bit value with no release of the previous one and no ownership
	/// transfer. The caller keeps managing the hierarchy's lifetime.
	/// </summary>
	internal unsafe static void SetHierarchy(GraphDefinition* p, IGraphHierarchyDefinition* pHierarchy)
	{
		*(int*)((byte*)p + 256) = (int)pHierarchy;
	}

	/// <summary>
	/// Allocates 260 bytes and constructs a GraphDefinition in place. If the constructor throws,
	/// the finally block frees the same 260 bytes. A failed allocation returns null and does not
	/// throw.
	/// </summary>
	internal unsafe static GraphDefinition* CreateGraphDefinition()
	{
		GraphDefinition* ptr = (GraphDefinition*)@new(260u);
		bool constructed = false;
		GraphDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = GraphDefinitionConstruct(ptr);
			}
			else
			{
				result = null;
			}
			// This flag is set on both the null and the constructed path, so the finally block
			// frees memory only when an exception left construction unfinished.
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

	/// <summary>
	/// Allocates and constructs a 24-byte hierarchy level record. Its memory is freed only if
	/// construction throws.
	/// </summary>
	internal unsafe static GraphHierarchyLevelDefinition* CreateGraphHierarchyLevelDefinition()
	{
		GraphHierarchyLevelDefinition* ptr = (GraphHierarchyLevelDefinition*)@new(24u);
		bool constructed = false;
		GraphHierarchyLevelDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = GraphHierarchyLevelDefinitionConstruct(ptr);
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

	/// <summary>
	/// Flag 1 asks the delete routine to free the record's memory as well as destroy it. A null
	/// pointer is ignored.
	/// </summary>
	internal unsafe static void ReleaseGraphHierarchyLevelDefinition(GraphHierarchyLevelDefinition* p)
	{
		if (p != null)
		{
			DeleteGraphHierarchyLevelDefinition(p, 1u);
		}
	}

	/// <summary>
	/// Allocates and constructs an 80-byte hierarchy definition. The 80 bytes are freed only if the
	/// constructor throws.
	/// </summary>
	internal unsafe static GraphHierarchyDefinition* CreateGraphHierarchyDefinition()
	{
		GraphHierarchyDefinition* ptr = (GraphHierarchyDefinition*)@new(80u);
		bool constructed = false;
		GraphHierarchyDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = GraphHierarchyDefinitionConstruct(ptr);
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

	/// <summary>
	/// Allocates and constructs a 52-byte projection archive record, using the same allocation and
	/// rollback rule as the other Create methods.
	/// </summary>
	internal unsafe static ProjectionArchiveDefinition* CreateProjectionArchiveDefinition()
	{
		ProjectionArchiveDefinition* ptr = (ProjectionArchiveDefinition*)@new(52u);
		bool constructed = false;
		ProjectionArchiveDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = ProjectionArchiveDefinitionConstruct(ptr);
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

	/// <summary>
	/// Allocates 48 bytes; this size must match the one ReleaseGraphArchiveDefinition passes to
	/// delete.
	/// </summary>
	internal unsafe static GraphArchiveDefinition* CreateGraphArchiveDefinition()
	{
		GraphArchiveDefinition* ptr = (GraphArchiveDefinition*)@new(48u);
		bool constructed = false;
		GraphArchiveDefinition* result;
		try
		{
			if (ptr != null)
			{
				result = GraphArchiveDefinitionConstruct(ptr);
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
	/// Destroys the record with GraphArchiveDefinitionDestruct before freeing its 48 bytes; the size passed to delete must
	/// match the one used in CreateGraphArchiveDefinition.
	/// </summary>
	internal unsafe static void ReleaseGraphArchiveDefinition(GraphArchiveDefinition* p)
	{
		if (p != null)
		{
			GraphArchiveDefinitionDestruct(p);
			delete(p, 48u);
		}
	}

	/// <summary>
	/// The column definition count is read from offset 8.
	/// </summary>
	internal unsafe static int GetColumnDefinitionCount(ColumnDefinitionCollection* p)
	{
		return *(int*)((byte*)p + 8);
	}

	/// <summary>
	/// Frees the buffer at offset 4, and frees the 20-byte container only for flag bit 0.
	/// </summary>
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

	/// <summary>
	/// Writes the header text into the CStringW at offset 4, which ReleaseColumnDefinition later
	/// releases. The length is measured the same way as in the filter setters.
	/// </summary>
	internal unsafe static void SetColumnHeader(GraphDefinitionListColumnDefinition* p, char* szColumnHeader)
	{
		char* end;
		int length;
		if (szColumnHeader == null)
		{
			length = 0;
		}
		else
		{
			end = szColumnHeader;
			if (*(short*)szColumnHeader != 0)
			{
				do
				{
					end = end + 1;
				}
				while (*(short*)end != 0);
			}
			length = (int)(end - szColumnHeader);
		}
		ATL.CStringW* target = (ATL.CStringW*)((byte*)p + 4);
		SetString((ATL.CSimpleStringW*)target, szColumnHeader, length);
	}

	/// <summary>
	/// Releases the header string before freeing the 20-byte record, because after delete the
	/// header's buffer could no longer be reached.
	/// </summary>
	internal unsafe static void ReleaseColumnDefinition(GraphDefinitionListColumnDefinition* p)
	{
		if (p != null)
		{
			ATL.CStringW* header = (ATL.CStringW*)((byte*)p + 4);
			ReleaseString((ATL.CSimpleStringW*)header);
			delete(p, 20u);
		}
	}

	/// <summary>
	/// A null pointer is ignored; flag 1 destroys the item and frees its memory.
	/// </summary>
	internal unsafe static void ReleaseSeriesDataItem(SeriesDataItem* p)
	{
		if (p != null)
		{
			DeleteSeriesDataItem(p, 1u);
		}
	}

	/// <summary>
	/// Uses the same teardown as the other 20-byte containers.
	/// </summary>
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

	/// <summary>
	/// Each accessor from here on returns the character buffer of a CStringW member at a fixed
	/// offset. No copy is made, so the result is owned by the record.
	/// </summary>
	internal unsafe static char* SeriesDataItem_ComponentValueGet(SeriesDataItem* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* SeriesDataItem_OwnerIDGet(SeriesDataItem* p)
	{
		return *(char**)((byte*)p + 28);
	}

	internal unsafe static char* GraphSeriesDefinition_SeriesDescriptionGet(GraphSeriesDefinition* p)
	{
		return *(char**)((byte*)p + 12);
	}

	internal unsafe static char* GraphSeriesDefinition_MetricUnitGet(GraphSeriesDefinition* p)
	{
		return *(char**)((byte*)p + 16);
	}

	internal unsafe static char* GraphSeriesDefinition_MetricCodeGet(GraphSeriesDefinition* p)
	{
		return *(char**)((byte*)p + 20);
	}

	internal unsafe static char* GraphSeriesDefinition_DashboardIDGet(GraphSeriesDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	/// <summary>
	/// The GraphDefinition text members lie at offsets 24 to 32 and 112 to 196, all inside the
	/// record's 260 bytes and below the hierarchy pointer at 256.
	/// </summary>
	internal unsafe static char* GraphDefinition_GraphTypeDescGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 152);
	}

	internal unsafe static char* GraphDefinition_FilterGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 116);
	}

	internal unsafe static char* GraphDefinition_AverageLengthGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 112);
	}

	internal unsafe static char* GraphDefinition_SortByGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 120);
	}

	internal unsafe static char* GraphDefinition_SubsetTypeGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 124);
	}

	internal unsafe static char* GraphDefinition_DataSelectionGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 128);
	}

	internal unsafe static char* GraphDefinition_UserIDGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 132);
	}

	internal unsafe static char* GraphDefinition_SubsetIDGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 136);
	}

	internal unsafe static char* GraphDefinition_HierarchyValueGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 140);
	}

	internal unsafe static char* GraphDefinition_HierarchyDescriptionGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 144);
	}

	internal unsafe static char* GraphDefinition_GraphTypeDescriptionGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 148);
	}

	internal unsafe static char* GraphDefinition_OwnerGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GraphDefinition_DescriptionGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	internal unsafe static char* GraphDefinition_CompanyIDGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 32);
	}

	internal unsafe static char* GraphDefinition_XAxisGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 160);
	}

	internal unsafe static char* GraphDefinition_YAxisGet(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 164);
	}

	internal unsafe static char* GraphDefinition_Description2Get(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 168);
	}

	internal unsafe static char* GraphDefinition_DescriptionLocal0Get(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 172);
	}

	internal unsafe static char* GraphDefinition_DescriptionLocal1Get(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 176);
	}

	internal unsafe static char* GraphDefinition_DescriptionLocal2Get(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 180);
	}

	internal unsafe static char* GraphDefinition_DescriptionLocal3Get(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 184);
	}

	internal unsafe static char* GraphDefinition_DescriptionLocal4Get(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 188);
	}

	internal unsafe static char* GraphDefinition_DescriptionLocal5Get(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 192);
	}

	internal unsafe static char* GraphDefinition_DescriptionLocal6Get(GraphDefinition* p)
	{
		return *(char**)((byte*)p + 196);
	}

	/// <summary>
	/// The hierarchy level text members lie at offsets 12 and 16 of the 24-byte record.
	/// </summary>
	internal unsafe static char* GraphHierarchyLevelDefinition_LevelDescriptionGet(GraphHierarchyLevelDefinition* p)
	{
		return *(char**)((byte*)p + 12);
	}

	internal unsafe static char* GraphHierarchyLevelDefinition_LevelDescriptionLocalGet(GraphHierarchyLevelDefinition* p)
	{
		return *(char**)((byte*)p + 16);
	}

	/// <summary>
	/// The hierarchy definition text members lie at offsets 16 to 32 of the 80-byte record.
	/// </summary>
	internal unsafe static char* GraphHierarchyDefinition_CompanyIDGet(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 16);
	}

	internal unsafe static char* GraphHierarchyDefinition_NameGet(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 20);
	}

	internal unsafe static char* GraphHierarchyDefinition_TypeGet(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GraphHierarchyDefinition_UserGet(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	internal unsafe static char* GraphHierarchyDefinition_LastUpdateUserGet(GraphHierarchyDefinition* p)
	{
		return *(char**)((byte*)p + 32);
	}

	/// <summary>
	/// The projection archive text members lie at offsets 4, 8 and 20 to 28 of the 52-byte record.
	/// </summary>
	internal unsafe static char* ProjectionArchiveDefinition_CompanyIDGet(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 4);
	}

	internal unsafe static char* ProjectionArchiveDefinition_ArchiveCodeGet(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 8);
	}

	internal unsafe static char* ProjectionArchiveDefinition_ReferenceIDGet(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 20);
	}

	internal unsafe static char* ProjectionArchiveDefinition_ProjectionNameGet(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* ProjectionArchiveDefinition_OwnerGet(ProjectionArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	/// <summary>
	/// The graph archive text members lie at offsets 4 and 20 to 28 of the 48-byte record.
	/// </summary>
	internal unsafe static char* GraphArchiveDefinition_CompanyIDGet(GraphArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 4);
	}

	internal unsafe static char* GraphArchiveDefinition_ArchiveNameGet(GraphArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 20);
	}

	internal unsafe static char* GraphArchiveDefinition_ProjectionNameGet(GraphArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 24);
	}

	internal unsafe static char* GraphArchiveDefinition_OwnerNameGet(GraphArchiveDefinition* p)
	{
		return *(char**)((byte*)p + 28);
	}

	/// <summary>
	/// Turns "is a control attached" into one of the two msclr sentinel values: the false sentinel
	/// when the handle's target is null, and the true sentinel otherwise.
	/// </summary>
	internal unsafe static string GetDashboardControlSafeBool(msclr.AutoDashboardControlRoot* p)
	{
		return (GetDashboardControl((DashboardControlRoot*)p) == null) ? msclr._detail_class._safe_false : msclr._detail_class._safe_true;
	}

	/// <summary>
	/// The root's first four bytes hold a GCHandle as a 32-bit value; its Target is cast to the
	/// control interface.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static IDashboardControlInterface GetDashboardControl(DashboardControlRoot* p)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		return (IDashboardControlInterface)gchandle.Target;
	}

	/// <summary>
	/// Frees the GCHandle and writes zero into the root, so the slot no longer names a live handle;
	/// Get and Set need a live handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static void FreeDashboardControlHandle(DashboardControlRoot* p)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		gchandle.Free();
		*(int*)p = 0;
	}

	/// <summary>
	/// Reads the event handler from the GCHandle stored in the root's first four bytes.
	/// </summary>
	[SecuritySafeCritical]
	internal unsafe static WPFDashboardEventHandler GetEventHandler(DashboardEventHandlerRoot* p)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		return (WPFDashboardEventHandler)gchandle.Target;
	}

	/// <summary>
	/// Frees the event handler's GCHandle and clears the slot to zero.
	/// </summary>
	[SecurityCritical]
	[DebuggerStepThrough]
	internal unsafe static void FreeEventHandlerHandle(DashboardEventHandlerRoot* p)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		gchandle.Free();
		*(int*)p = 0;
	}

	/// <summary>
	/// Treats pv as a resource ID only when it is non-null and its upper 16 bits are zero. For
	/// example, a pv of 0x0065 gives ID 101. Any other value returns false and leaves pStr
	/// unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool TryLoadResourceString(ATL.CStringW* pStr, void* pv)
	{
		bool result = false;
		if (pv != null && ((int)pv & -65536) == 0)
		{
			uint id = (ushort)(int)pv;
			// When no module holds the ID, nothing is loaded, yet the method still returns true
			// because pv was an ID.
			HINSTANCE__* module = FindStringResourceInstance(id, 0);
			if (module != null)
			{
				LoadString(pStr, module, id);
			}
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Replaces the control held by the root's handle, disposing the old one first when it
	/// implements IDisposable. Passing the control already held does nothing, so it is never
	/// disposed while still in use.
	/// </summary>
	internal unsafe static void ResetDashboardControl(msclr.AutoDashboardControlRoot* p, IDashboardControlInterface newTarget)
	{
		if (GetDashboardControl((DashboardControlRoot*)p) != newTarget)
		{
			if (GetDashboardControl((DashboardControlRoot*)p) != null)
			{
				// A target that does not implement IDisposable is simply dropped from the handle.
				IDisposable disposable = GetDashboardControl((DashboardControlRoot*)p) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			SetDashboardControl((DashboardControlRoot*)p, newTarget);
		}
	}

	/// <summary>
	/// Same replace-and-dispose rule as ResetDashboardControl, applied to the event handler root.
	/// </summary>
	internal unsafe static void ResetEventHandler(msclr.AutoDashboardEventHandlerRoot* p, WPFDashboardEventHandler newTarget)
	{
		if (GetEventHandler((DashboardEventHandlerRoot*)p) != newTarget)
		{
			if (GetEventHandler((DashboardEventHandlerRoot*)p) != null)
			{
				IDisposable disposable = GetEventHandler((DashboardEventHandlerRoot*)p) as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			SetEventHandler((DashboardEventHandlerRoot*)p, newTarget);
		}
	}

	/// <summary>
	/// Retargets the existing GCHandle in place rather than allocating a new one, so the root must
	/// already hold a live handle.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static DashboardControlRoot* SetDashboardControl(DashboardControlRoot* p, IDashboardControlInterface t)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		gchandle.Target = t;
		return p;
	}

	/// <summary>
	/// Retargets the event handler's existing handle and returns the root pointer.
	/// </summary>
	[DebuggerStepThrough]
	[SecurityCritical]
	internal unsafe static DashboardEventHandlerRoot* SetEventHandler(DashboardEventHandlerRoot* p, WPFDashboardEventHandler t)
	{
		GCHandle gchandle = (GCHandle)new IntPtr(*(int*)p);
		gchandle.Target = t;
		return p;
	}

	/// <summary>
	/// Appends the pointer that element points to at index size and returns that index. For
	/// example, with size 3 and capacity 3 the array grows to fit 4, the pointer goes into slot 3,
	/// size becomes 4, and 3 is returned.
	/// </summary>
	internal unsafe static uint AddLocalizedString(ATL.LocalizedStringArray* p, LocalizedString** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		// A failed grow raises E_OUTOFMEMORY through AtlThrow, so the element is never written past
		// capacity.
		if (result >= *(uint*)((byte*)p + 8) && !GrowLocalizedStringArray(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		// Slots are 4 bytes wide, so this addresses buffer + size * 4 after any reallocation.
		LocalizedString** ptr = *(LocalizedString***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Same append rule as AddLocalizedString, but growth goes through GrowBuffer; the stored value
	/// is the raw interface pointer.
	/// </summary>
	internal unsafe static uint AddKeyValueStringPair(ATL.KeyValueStringPairArray* p, IKeyValueStringPair** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		IKeyValueStringPair** ptr = *(IKeyValueStringPair***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Appends the hierarchy interface pointer at index size, growing the buffer first when size
	/// has reached capacity.
	/// </summary>
	internal unsafe static uint AddGraphHierarchyDefinition(ATL.GraphHierarchyDefinitionArray* p, IGraphHierarchyDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		IGraphHierarchyDefinition** ptr = *(IGraphHierarchyDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Appends at index size and returns the old size as the new element's index.
	/// </summary>
	internal unsafe static uint AddProjectionArchiveDefinition(ATL.ProjectionArchiveDefinitionArray* p, IProjectionArchiveDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		IProjectionArchiveDefinition** ptr = *(IProjectionArchiveDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Appends the column interface pointer; a failed grow throws before any slot is written.
	/// </summary>
	internal unsafe static uint AddColumnDefinition(ATL.ColumnDefinitionArray* p, IColumnDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		IColumnDefinition** ptr = *(IColumnDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Appends the graph definition pointer at the end and returns its index.
	/// </summary>
	internal unsafe static uint AddGraphDefinition(ATL.GraphDefinitionArray* p, IGraphDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		IGraphDefinition** ptr = *(IGraphDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Appends the filter condition pointer at the end and returns its index.
	/// </summary>
	internal unsafe static uint AddFilterCondition(ATL.FilterConditionArray* p, IFilterCondition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		IFilterCondition** ptr = *(IFilterCondition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Appends the series item pointer at the end and returns its index.
	/// </summary>
	internal unsafe static uint AddSeriesDataItem(ATL.SeriesDataItemArray* p, ISeriesDataItem** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		ISeriesDataItem** ptr = *(ISeriesDataItem***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Frees only the pointer buffer, not the items it points to. The array's own fields are left
	/// as they were.
	/// </summary>
	internal unsafe static void FreeSeriesDataItemArray(ATL.SeriesDataItemArray* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			free(buffer);
		}
	}

	/// <summary>
	/// Appends the raw series definition pointer; the array itself neither constructs nor destroys
	/// it.
	/// </summary>
	internal unsafe static uint AddGraphSeriesDefinition(ATL.GraphSeriesDefinitionArray* p, GraphSeriesDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		GraphSeriesDefinition** ptr = *(GraphSeriesDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Releases the slot buffer only; each series definition must be released on its own.
	/// </summary>
	internal unsafe static void FreeGraphSeriesDefinitionArray(ATL.GraphSeriesDefinitionArray* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			free(buffer);
		}
	}

	/// <summary>
	/// Appends the archive definition pointer at index size.
	/// </summary>
	internal unsafe static uint AddGraphArchiveDefinition(ATL.GraphArchiveDefinitionArray* p, GraphArchiveDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		GraphArchiveDefinition** ptr = *(GraphArchiveDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Frees the slot buffer; the archive definitions themselves are released separately, for
	/// example through ReleaseGraphArchiveDefinition.
	/// </summary>
	internal unsafe static void FreeGraphArchiveDefinitionArray(ATL.GraphArchiveDefinitionArray* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			free(buffer);
		}
	}

	/// <summary>
	/// Unlike the pointer arrays, this builds a CStringW in the new slot from element, so the array
	/// owns its strings. The size is raised only after construction finishes.
	/// </summary>
	internal unsafe static uint AddString(ATL.StringArray* p, char* element)
	{
		int* sizeField = (int*)((byte*)p + 4);
		uint size = (uint)*sizeField;
		if (size >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, size + 1u))
		{
			AtlThrow(-2147024882);
		}
		// Slot address = buffer + size * 4, since each CStringW holds a single 4-byte pointer.
		ATL.CStringW* ptr = (ATL.CStringW*)(*(byte**)p + size * 4u);
		bool constructed = false;
		try
		{
			if (ptr != null)
			{
				ConstructString(ptr, element);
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
	/// Destroys every live string with CallDestructors before freeing the buffer; plain pointer arrays only
	/// free the buffer because they do not own their entries.
	/// </summary>
	internal unsafe static void FreeStringArray(ATL.StringArray* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			CallDestructors((ATL.CStringW*)buffer, *(uint*)((byte*)p + 4));
			free(*(void**)p);
		}
	}

	/// <summary>
	/// Appends the series definition interface pointer at index size.
	/// </summary>
	internal unsafe static uint AddGraphSeriesDefinitionInterface(ATL.GraphSeriesDefinitionInterfaceArray* p, IGraphSeriesDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		IGraphSeriesDefinition** ptr = *(IGraphSeriesDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Appends the archive definition interface pointer at index size.
	/// </summary>
	internal unsafe static uint AddGraphArchiveDefinitionInterface(ATL.GraphArchiveDefinitionInterfaceArray* p, IGraphArchiveDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		IGraphArchiveDefinition** ptr = *(IGraphArchiveDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Appends the hierarchy level pointer; the level records are owned and released elsewhere.
	/// </summary>
	internal unsafe static uint AddGraphHierarchyLevelDefinition(ATL.GraphHierarchyLevelDefinitionArray* p, GraphHierarchyLevelDefinition** element)
	{
		uint result = *(uint*)((byte*)p + 4);
		if (result >= *(uint*)((byte*)p + 8) && !GrowBuffer(p, result + 1u))
		{
			AtlThrow(-2147024882);
		}
		GraphHierarchyLevelDefinition** ptr = *(GraphHierarchyLevelDefinition***)p + result;
		if (ptr != null)
		{
			*ptr = *element;
		}
		*(int*)((byte*)p + 4) += 1;
		return result;
	}

	/// <summary>
	/// Frees only the slot buffer, leaving the level records untouched.
	/// </summary>
	internal unsafe static void FreeGraphHierarchyLevelDefinitionArray(ATL.GraphHierarchyLevelDefinitionArray* p)
	{
		void* buffer;
		if ((buffer = *(void**)p) != null)
		{
			free(buffer);
		}
	}

	/// <summary>
	/// Sets the element count. A size of 0 frees the buffer and zeroes size and capacity; a size
	/// within capacity constructs only the new tail slots; a larger size grows the buffer first and
	/// returns false if that fails. A grow step of -1 leaves the stored step unchanged.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SetLocalizedStringArraySize(ATL.LocalizedStringArray* p, uint nNewSize, int nGrowBy)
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
			// Shrinking only lowers the size field; the slots past the new size are not destroyed
			// here.
			uint size = *(uint*)((byte*)p + 4);
			if (size < nNewSize)
			{
				ConstructElements(*(LocalizedString***)p + size, nNewSize - size);
			}
			*(int*)((byte*)p + 4) = (int)nNewSize;
		}
		else
		{
			// On failure the size is left untouched, so the array stays consistent.
			if (!GrowLocalizedStringArray(p, nNewSize))
			{
				return false;
			}
			uint size = *(uint*)((byte*)p + 4);
			ConstructElements(*(LocalizedString***)p + size, nNewSize - size);
			*(int*)((byte*)p + 4) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Makes room for nNewSize slots and keeps existing ones. It returns true with no work when
	/// capacity already suffices, and false when calloc fails.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool GrowLocalizedStringArray(ATL.LocalizedStringArray* p, uint nNewSize)
	{
		uint capacity = *(uint*)((byte*)p + 8);
		if (nNewSize > capacity)
		{
			// First allocation: the larger of nNewSize and the grow step. For example, a step of 8
			// and a request for 3 allocate 8; a step of 0 and a request for 1 allocate 1.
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
				if (value == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8) = (int)allocSize;
			}
			else
			{
				// With a stored step of 0 the array grows by half its capacity, or by the
				// shortfall when that is larger. For example, capacity 10 and request 11 give a
				// step of max(1, 5) = 5, so 15 slots are allocated.
				uint growBy = *(uint*)((byte*)p + 12);
				if (growBy == 0u)
				{
					growBy = capacity >> 1;
					growBy = Math.Max(nNewSize - capacity, growBy);
				}
				uint grown = growBy + capacity;
				uint allocSize;
				if (nNewSize >= grown)
				{
					allocSize = nNewSize;
				}
				else
				{
					allocSize = grown;
				}
				// If the new block cannot be allocated, the old buffer and capacity stay in place
				// and false is returned.
				LocalizedString** ptr = (LocalizedString**)calloc(allocSize, 4u);
				if (ptr == null)
				{
					return false;
				}
				// Live elements move to the new block before the old buffer is freed, and only
				// then do the pointer and capacity change.
				RelocateElements(ptr, *(LocalizedString***)p, *(uint*)((byte*)p + 4));
				free(*(void**)p);
				*(LocalizedString***)p = ptr;
				*(int*)((byte*)p + 8) = (int)allocSize;
			}
		}
		return true;
	}
}

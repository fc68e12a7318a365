/*
 * Resizes native pointer arrays, with one SetCount and one GrowBuffer overload per element type.
 * Each array header is read as four 32-bit fields: the data pointer at offset 0, the count at 4,
 * the capacity at 8 and the growth step at 12. SetCount first stores the step. It then frees the
 * buffer, fills slots within the current capacity, or calls GrowBuffer to reallocate before
 * filling the new slots, and it writes the count last. GrowBuffer writes only the pointer and the
 * capacity, moving existing items with RelocateElements, so the count it leaves behind marks where
 * SetCount starts filling. The string array also destroys elements through CallDestructors when it
 * shrinks or empties.
 */
using System.Runtime.InteropServices;
using ATL;

internal partial class Module1
{
	/// <summary>
	/// Returns false only when GrowBuffer fails. In that case the count is not written, so the
	/// array keeps its old size. Newly exposed slots are passed to ConstructElements; slots cut off
	/// by shrinking are left as they are.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(KeyValueStringPairArray* p, uint nNewSize, int nGrowBy)
	{
		// -1 means keep the stored step. Any other value, including 0 or a negative number,
		// replaces it before the size is handled, so the new step already applies to a
		// reallocation in this same call.
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		// A new size of zero frees the buffer and clears count and capacity, but keeps the growth
		// step for the next allocation.
		if (nNewSize == 0)
		{
			// The pointer is read as a 32-bit value, so this layout assumes 32-bit addresses,
			// matching the 4-byte slots.
			uint data = (uint)(*(int*)p);
			// A zero pointer means nothing was allocated yet or the buffer was already freed. The
			// free is then skipped, but count and capacity are still cleared, so a repeated call
			// with zero is harmless.
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			// This case covers shrinking and growing within capacity. With count 5, capacity 8 and
			// a request for 7, ConstructElements gets the 2 slots starting at byte 20, and the
			// count becomes 7. A request for 3 only lowers the count.
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				// The new slots start at byte offset count * 4 from the data pointer. Only the
				// range between the old count and the new size is passed on.
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			// Growing past the capacity reallocates first. The count is read again afterwards so
			// the fill starts where the copied items end.
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			// With an old count of 3 and a request for 6, the fill starts 12 bytes into the new
			// block and covers 3 slots.
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		// Shrinking or growing within capacity can never fail.
		return true;
	}

	/// <summary>
	/// Ensures room for nNewSize items and leaves the count alone. A request that already fits
	/// returns true with nothing changed. The first allocation and a reallocation choose the
	/// capacity differently, as traced below.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(KeyValueStringPairArray* p, uint nNewSize)
	{
		// The capacity is read once and used both for the fit test and for the half-capacity
		// growth rule.
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			// With no buffer yet, the first allocation is the larger of the growth step and the
			// requested size. With a step of 0 that is exactly nNewSize.
			if (*(int*)p == 0)
			{
				// The stored step is read as unsigned. With a step of 8 and a request for 3, the
				// capacity becomes 8; with a step of 0, it becomes 3.
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				// calloc zero-fills the block, so slots past the count start at zero.
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				// The pointer is stored before the null check. On failure the data pointer reads 0
				// and the capacity stays unchanged, so the array is still consistent and empty.
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				// A step of 0 means grow by half the current capacity, or by the missing amount if
				// that is larger. With a capacity of 10, a request for 12 gives max(5, 2) = 5, so
				// the capacity becomes 15. A request for 30 gives max(5, 20) = 20, so the capacity
				// becomes 30.
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					// This subtraction cannot wrap, because the outer test already guarantees
					// nNewSize is above allocated.
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				// With a fixed step the new capacity is the larger of capacity + step and
				// nNewSize. With a capacity of 10 and a step of 4, a request for 12 gives 14 and a
				// request for 20 gives 20.
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				// Each slot is 4 bytes, the same stride SetCount uses for its fill offsets. Slots
				// from the old count up to the new capacity start zeroed.
				IKeyValueStringPair** newBuffer = (IKeyValueStringPair**)calloc(newAllocated, 4u);
				// If the allocation fails, the old buffer, count and capacity are untouched and
				// the caller's items stay valid.
				if (newBuffer == null)
				{
					return false;
				}
				// The existing items are copied into the new block before the old block is freed.
				// Reversing these two steps would read freed memory.
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		// True also covers the case where no growth was needed, so a caller cannot tell whether
		// the block moved. Element addresses taken before a growing call must be read again
		// afterwards.
		return true;
	}

	/// <summary>
	/// Same steps as the key/value overload, but for hierarchy definition pointers, and growth goes
	/// through the matching GrowBuffer overload.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(GraphHierarchyDefinitionArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		// Because the step was stored just above, a call with a size of zero both empties the
		// array and sets the step for the next allocation.
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			// On failure, both the count and the capacity are as they were before the call.
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the hierarchy array. The capacity rules match the key/value overload; only the element
	/// pointer type of the new block differs.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(GraphHierarchyDefinitionArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			// A data pointer of 0 picks the first-allocation path, whatever the stored capacity
			// is.
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				IGraphHierarchyDefinition** newBuffer = (IGraphHierarchyDefinition**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				// Only the live items, up to the count, are moved. The rest of the new block keeps
				// calloc's zeros.
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Resizes the projection archive array with the same three cases: empty, fill within capacity,
	/// or grow and then fill.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(ProjectionArchiveDefinitionArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				// For count 2, capacity 4 and a request for 4, the fill starts at byte 8 and
				// covers 2 slots.
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the projection archive array. On any failure before the reallocation completes, the
	/// old block and header stay usable.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(ProjectionArchiveDefinitionArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				// A step larger than the request reserves extra room on first use. With a step of
				// 16 and a request for 1, the capacity becomes 16.
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				// With the half-capacity rule and a capacity of 20, a request for 21 gives a step
				// of 10, so the capacity becomes 30.
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				IProjectionArchiveDefinition** newBuffer = (IProjectionArchiveDefinition**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				// The count passed here is the old count, which SetCount later reads back as the
				// start of its fill.
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Resizes the column definition array. A size request equal to the current count writes the
	/// same count back and fills nothing.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(ColumnDefinitionArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		// Only the pointer block is freed here; ConstructElements filled the slots, and nothing in
		// this case releases them.
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			// The grow path is taken only when the request exceeds the stored capacity.
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the column definition array with the same fixed-step and half-capacity rules.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(ColumnDefinitionArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					// With an odd capacity the half rounds down: a capacity of 7 gives a step of
					// 3, so a request for 8 yields a capacity of 10.
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				IColumnDefinition** newBuffer = (IColumnDefinition**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Resizes the graph definition array; same flow as the other pointer-array overloads.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(GraphDefinitionArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				// The fill address is computed as an integer sum of the count times 4 and the
				// stored pointer.
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the graph definition array into a block of IGraphDefinition pointers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(GraphDefinitionArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					// When missing equals the half step, either choice gives the same result. With
					// a capacity of 10 and a request for 15, both are 5, so the capacity becomes
					// 15.
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				IGraphDefinition** newBuffer = (IGraphDefinition**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Resizes the filter condition array; same flow as the other pointer-array overloads.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(FilterConditionArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			// GrowBuffer has already taken care of the first allocation when the pointer was 0, so
			// the fill below always writes into a real block.
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the filter condition array; same rules as the overloads above.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(FilterConditionArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					// With a capacity of 1, half is 0, so the missing amount decides. A request
					// for 2 gives a step of 1 and a capacity of 2.
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				IFilterCondition** newBuffer = (IFilterCondition**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Resizes the series data item array; same flow as the other pointer-array overloads.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(SeriesDataItemArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				// Only the gap between the old count and the new size is filled; existing items
				// keep their values.
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the series data item array into a block of ISeriesDataItem pointers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(SeriesDataItemArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				// Taking the larger value means the new capacity is at least nNewSize.
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				ISeriesDataItem** newBuffer = (ISeriesDataItem**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Resizes the series definition array, whose slots are GraphSeriesDefinition pointers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(GraphSeriesDefinitionArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				// For count 0, capacity 5 and a request for 5, the fill starts at the block's
				// start and covers all 5 slots.
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the series definition array; same capacity rules as the other overloads.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(GraphSeriesDefinitionArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				// Unlike most overloads here, the slot type is a pointer to GraphSeriesDefinition
				// itself rather than to an interface type.
				GraphSeriesDefinition** newBuffer = (GraphSeriesDefinition**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Grows the graph archive definition array with the same rules. It writes only the pointer and
	/// the capacity, never the count.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(GraphArchiveDefinitionArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				GraphArchiveDefinition** newBuffer = (GraphArchiveDefinition**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				// The old block is freed only after every live item has been copied.
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Keeps every slot below the count as a constructed string. Growth constructs strings in the
	/// new slots, shrinking destroys the cut-off tail before the count drops, and emptying destroys
	/// them all.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(StringArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		// This array type owns its elements. Every live element is destroyed before the block is
		// freed, and this is the only SetCount here that does so.
		if (nNewSize == 0)
		{
			// The pointer is zero only when no block exists, and then there are no strings to
			// destroy.
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				// The count is read from the header before it is cleared below, so that all
				// current elements are destroyed.
				CallDestructors((CStringW*)data, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				// ConstructStrings initialises each new slot from the old count up to nNewSize.
				ConstructStrings((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			else if (count > nNewSize)
			{
				// With a count of 6 and a request for 4, destruction starts at byte 16 and covers
				// 2 strings. This happens before the count is lowered, so no live string is left
				// beyond the count.
				CallDestructors((CStringW*)((int)(nNewSize * 4) + *(int*)p), count - nNewSize);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			// After a successful growth the count is the old one, so only the new slots are
			// constructed.
			ConstructStrings((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the string array. The old block is freed here without CallDestructors; the items moved
	/// by RelocateElements stay counted and are released later through the new block.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(StringArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				// The slots of the new block are 4-byte CStringW values laid out like the other
				// arrays.
				CStringW* newBuffer = (CStringW*)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Releases nElements strings in order, starting at pElements. It neither frees the block nor
	/// changes any count; SetCount handles both.
	/// </summary>
	internal static unsafe void CallDestructors(CStringW* pElements, uint nElements)
	{
		// The guard is needed because the loop below is a do-while. With zero elements it would
		// otherwise run once and the unsigned counter would wrap around to a huge value.
		if (nElements != 0)
		{
			CStringW* element = pElements;
			uint remaining = nElements;
			do
			{
				ReleaseString((CSimpleStringW*)element);
				// The 4-byte stride matches the slot size used by SetCount and GrowBuffer for
				// strings.
				element = (CStringW*)((byte*)element + 4L);
				remaining--;
			}
			while (remaining != 0);
		}
	}

	/// <summary>
	/// Resizes the series definition interface array; same flow as the other pointer-array
	/// overloads.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(GraphSeriesDefinitionInterfaceArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				// Shrinking here only lowers the count, without releasing the dropped pointers.
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}

	/// <summary>
	/// Grows the series definition interface array into a block of IGraphSeriesDefinition pointers.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool GrowBuffer(GraphSeriesDefinitionInterfaceArray* p, uint nNewSize)
	{
		uint allocated = (uint)(*(int*)((byte*)p + 8L));
		if (nNewSize > allocated)
		{
			if (*(int*)p == 0)
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				uint newAllocated = ((growBy > nNewSize) ? growBy : nNewSize);
				void* buffer = calloc(newAllocated, 4u);
				*(int*)p = (int)buffer;
				if (buffer == null)
				{
					return false;
				}
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
			else
			{
				uint growBy = (uint)(*(int*)((byte*)p + 12L));
				if (growBy == 0)
				{
					growBy = allocated >> 1;
					uint missing = nNewSize - allocated;
					if (missing <= growBy)
					{
						missing = growBy;
					}
					growBy = missing;
				}
				uint grown = growBy + allocated;
				uint newAllocated = ((nNewSize < grown) ? grown : nNewSize);
				// The capacity chosen above is at least nNewSize, so the fill that SetCount does
				// next stays inside this block.
				IGraphSeriesDefinition** newBuffer = (IGraphSeriesDefinition**)calloc(newAllocated, 4u);
				if (newBuffer == null)
				{
					return false;
				}
				RelocateElements(newBuffer, *(int*)p, (uint)(*(int*)((byte*)p + 4L)));
				free((void*)*(int*)p);
				*(int*)p = (int)newBuffer;
				*(int*)((byte*)p + 8L) = (int)newAllocated;
			}
		}
		return true;
	}

	/// <summary>
	/// Resizes the graph archive definition interface array with the same three cases as the other
	/// pointer arrays.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool SetCount(GraphArchiveDefinitionInterfaceArray* p, uint nNewSize, int nGrowBy)
	{
		if (nGrowBy != -1)
		{
			*(int*)((byte*)p + 12L) = nGrowBy;
		}
		if (nNewSize == 0)
		{
			uint data = (uint)(*(int*)p);
			if (data != 0)
			{
				free((void*)data);
				*(int*)p = 0;
			}
			*(int*)((byte*)p + 4L) = 0;
			*(int*)((byte*)p + 8L) = 0;
		}
		else if (nNewSize <= (uint)(*(int*)((byte*)p + 8L)))
		{
			uint count = (uint)(*(int*)((byte*)p + 4L));
			if (nNewSize > count)
			{
				// For count 1, capacity 3 and a request for 3, the fill starts at byte 4 and
				// covers 2 slots.
				ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			}
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		else
		{
			// This overload grows through the key/value array's GrowBuffer. It still must leave the
			// count unchanged when it fails, because the fill below relies on the old count.
			if (!GrowBuffer(p, nNewSize))
			{
				return false;
			}
			// The count is read again after growth, and the fill covers the slots from it up to
			// nNewSize.
			uint count = (uint)(*(int*)((byte*)p + 4L));
			ConstructElements((int)(count * 4 + *(int*)p), nNewSize - count);
			*(int*)((byte*)p + 4L) = (int)nNewSize;
		}
		return true;
	}
}

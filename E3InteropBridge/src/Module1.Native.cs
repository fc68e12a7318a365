using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using LANVITOR.BaseWPFComponents.DashboardControls;

// Functions the other Module1 parts call and no file held, written from their callers: the
// CStringW assignment, the data objects' constructors and destructors, the New… creators, the
// growth of the two arrays that no Module1 part grew, and the key/value conversion.
internal unsafe partial class Module1 : NativeRuntime
{
	/// <summary>
	/// Assigns nLength chars to the string. Length 0 drops the data and takes the shared empty
	/// string; otherwise the buffer is made unshared and large enough (PrepareWrite), then filled.
	/// </summary>
	internal static void SetString(ATL.CSimpleStringW* p, char* pszSrc, int nLength)
	{
		if (nLength == 0)
		{
			ReleaseString(p);
			ConstructString((ATL.CStringW*)p, null);
			return;
		}
		char* buffer = E3InteropBridge.Module1.PrepareWrite(p, nLength);
		CopyChars(buffer, *(int*)((byte*)buffer - 8), pszSrc, nLength);
		*(int*)((byte*)buffer - 12) = nLength;
		buffer[nLength] = '\0';
	}

	/// <summary>
	/// Constructs a CStringW in place: it takes the shared empty string, then the given chars.
	/// </summary>
	internal static void ConstructString(ATL.CStringW* p, char* psz)
	{
		if (!E3InteropBridge.Module1.s_nilStringInitialized)
		{
			E3InteropBridge.Module1.InitNilString();
		}
		byte* nil = (byte*)E3InteropBridge.Module1.s_pNilString;
		System.Threading.Interlocked.Increment(ref *(int*)(nil + 12));
		*(int*)p = (int)(nil + 16);
		if (psz != null)
		{
			SetString((ATL.CSimpleStringW*)p, psz, new string(psz).Length);
		}
	}

	// CAtlArray<CStringW> construct: each new slot gets an empty string.
	internal static void ConstructStrings(int p, uint n)
	{
		for (uint i = 0; i < n; i++)
		{
			ConstructString((ATL.CStringW*)(p + (int)(i * 4)), null);
		}
	}

	/// <summary>
	/// Finds the module that holds string resource id: the bridge's own module when it carries a
	/// resource named "#id".
	/// </summary>
	internal static HINSTANCE__* FindStringResourceInstance(uint id, int language)
	{
		var assembly = typeof(Module1).Assembly;
		if (assembly.GetManifestResourceInfo("#" + id) == null)
		{
			return null;
		}
		return (HINSTANCE__*)Marshal.GetHINSTANCE(assembly.ManifestModule);
	}

	// Loads string resource id (UTF-16 text) into the string.
	internal static void LoadString(ATL.CStringW* pStr, HINSTANCE__* module, uint id)
	{
		using (var reader = new StreamReader(typeof(Module1).Assembly.GetManifestResourceStream("#" + id), System.Text.Encoding.Unicode))
		{
			fixed (char* text = reader.ReadToEnd())
			{
				SetString((ATL.CSimpleStringW*)pStr, text, new string(text).Length);
			}
		}
	}

	private static void ConstructObject(void* p, uint size, params int[] stringOffsets)
	{
		for (uint i = 0; i < size; i++)
		{
			((byte*)p)[i] = 0;
		}
		foreach (int offset in stringOffsets)
		{
			ConstructString((ATL.CStringW*)((byte*)p + offset), null);
		}
	}

	private static void ReleaseStrings(void* p, params int[] stringOffsets)
	{
		foreach (int offset in stringOffsets)
		{
			ReleaseString((ATL.CSimpleStringW*)((byte*)p + offset));
		}
	}

	private static readonly int[] GraphDefinitionStrings = { 24, 28, 32, 112, 116, 120, 124, 128, 132, 136, 140, 144, 148, 152, 160, 164, 168, 172, 176, 180, 184, 188, 192, 196 };

	internal static GraphSeriesDefinition* GraphSeriesDefinitionConstruct(GraphSeriesDefinition* p)
	{
		ConstructObject(p, 60u, 12, 16, 20, 24);
		return p;
	}

	internal static GraphDefinition* GraphDefinitionConstruct(GraphDefinition* p)
	{
		ConstructObject(p, 260u, GraphDefinitionStrings);
		return p;
	}

	internal static GraphHierarchyLevelDefinition* GraphHierarchyLevelDefinitionConstruct(GraphHierarchyLevelDefinition* p)
	{
		ConstructObject(p, 24u, 12, 16);
		return p;
	}

	internal static GraphHierarchyDefinition* GraphHierarchyDefinitionConstruct(GraphHierarchyDefinition* p)
	{
		ConstructObject(p, 80u, 16, 20, 24, 28, 32);
		return p;
	}

	internal static ProjectionArchiveDefinition* ProjectionArchiveDefinitionConstruct(ProjectionArchiveDefinition* p)
	{
		ConstructObject(p, 52u, 4, 8, 20, 24, 28);
		return p;
	}

	internal static GraphArchiveDefinition* GraphArchiveDefinitionConstruct(GraphArchiveDefinition* p)
	{
		ConstructObject(p, 48u, 4, 20, 24, 28);
		return p;
	}

	internal static FilterCondition* FilterConditionConstruct(FilterCondition* p)
	{
		ConstructObject(p, 64u, 24, 28);
		return p;
	}

	internal static void GraphArchiveDefinitionDestruct(GraphArchiveDefinition* p)
	{
		ReleaseStrings(p, 4, 20, 24, 28);
	}

	// Deleting destructors: bit 0 of flags also frees the object's own block.
	internal static void* DeleteGraphHierarchyLevelDefinition(GraphHierarchyLevelDefinition* p, uint flags)
	{
		ReleaseStrings(p, 12, 16);
		if ((flags & 1u) != 0u)
		{
			delete(p, 24u);
		}
		return p;
	}

	internal static void* DeleteSeriesDataItem(SeriesDataItem* p, uint flags)
	{
		ReleaseStrings(p, 24, 28);
		if ((flags & 1u) != 0u)
		{
			delete(p, 32u);
		}
		return p;
	}

	// The collections are 20 bytes: an interface slot, then the array (+4 buffer, +8 count,
	// +12 capacity, +16 grow-by), all starting at zero.
	private static void* NewCollection()
	{
		void* p = @new(20u);
		ConstructObject(p, 20u);
		return p;
	}

	internal static ColumnDefinitionCollection* NewColumnDefinitionCollection()
	{
		return (ColumnDefinitionCollection*)NewCollection();
	}

	internal static IGraphArchivesCollection* NewGraphArchivesCollection()
	{
		return (IGraphArchivesCollection*)NewCollection();
	}

	internal static ISeriesCollection* NewSeriesCollection()
	{
		return (ISeriesCollection*)NewCollection();
	}

	// A list column: header string at 4, width 8, unit type 12, field id 16.
	internal static GraphDefinitionListColumnDefinition* NewGraphDefinitionListColumnDefinition()
	{
		void* p = @new(20u);
		ConstructObject(p, 20u, 4);
		return (GraphDefinitionListColumnDefinition*)p;
	}

	// These two arrays hold 4-byte slots like the key/value pair array, so they grow by its
	// GrowBuffer.
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GrowBuffer(ATL.GraphArchiveDefinitionInterfaceArray* p, uint nNewSize)
	{
		return GrowBuffer((ATL.KeyValueStringPairArray*)p, nNewSize);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool GrowBuffer(ATL.GraphHierarchyLevelDefinitionArray* p, uint nNewSize)
	{
		return GrowBuffer((ATL.KeyValueStringPairArray*)p, nNewSize);
	}

	/// <summary>
	/// The host's key/value collection (+4 pair pointers, +8 count; each pair's key at +4 and
	/// value at +8) as the list the control takes.
	/// </summary>
	internal static List<KeyValueString> ConvertKeyValuePairs(E3WPFDashboard* p, IKeyValueStringCollection* pKeyValuePairs)
	{
		var keyValuePairs = new List<KeyValueString>();
		KeyValueStringCollection* collection = (KeyValueStringCollection*)pKeyValuePairs;
		int* pairs = (int*)*(int*)((byte*)collection + 4);
		for (int i = 0; i < GetKeyValueCount(collection); i++)
		{
			KeyValueStringPair* pair = (KeyValueStringPair*)pairs[i];
			keyValuePairs.Add(new KeyValueString { Key = new string(GetKey(pair)), Value = new string(GetValue(pair)) });
		}
		return keyValuePairs;
	}
}

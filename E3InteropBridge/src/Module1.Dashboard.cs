/*
 * Implements the managed side of the native dashboard object and its data records by reading and
 * writing fields at fixed byte offsets. Accessors for graph, hierarchy, hierarchy-level and
 * projection-archive records write ints in place and measure null-terminated UTF-16 text before
 * handing it to SetString for an ATL CStringW field. The dashboard functions install the event
 * handler and the host callback and find the hosted WPF control through
 * GetIDashboardControlInterface. They forward theme, info, message, view and graph commands to
 * that control, most after moving the incoming pointer back to the object base by 36 or 64 bytes.
 * Factory functions allocate new native records for the caller to own, and the series-collection
 * functions read a count and release storage.
 */
using System;
using System.Runtime.InteropServices;
using LANVITOR.BaseWPFComponents.DashboardControls;
using DashboardChartTypes = LANVITOR.BaseWPFComponents.DashboardControls.ChartTypes;

internal unsafe partial class Module1
{
    /// <summary>
    /// Offsets 60 and 64 follow the native GraphDefinition layout and must stay in step with it.
    /// </summary>
    internal static void GraphDefinition_HierarchyLevelIDSet(GraphDefinition* p, int lHierarchyLevelID)
    {
        *(int*)((IntPtr)p + 60) = lHierarchyLevelID;
    }

    /// <summary>
    /// Reads the int at offset 60 written by the setter above; p must point at a live
    /// GraphDefinition, because the address is used exactly as given.
    /// </summary>
    internal static int GraphDefinition_HierarchyLevelIDGet(GraphDefinition* p)
    {
        return (* (int*)((IntPtr)p + 60));
    }

    /// <summary>
    /// The hierarchy order sits at offset 64, directly after the level id at 60, one int each.
    /// </summary>
    internal static void GraphDefinition_HierarchyOrderSet(GraphDefinition* p, int nHierarchyOrder)
    {
        *(int*)((IntPtr)p + 64) = nHierarchyOrder;
    }

    /// <summary>
    /// Returns the int at 64 as stored; neither accessor applies a range.
    /// </summary>
    internal static int GraphDefinition_HierarchyOrderGet(GraphDefinition* p)
    {
        return (* (int*)((IntPtr)p + 64));
    }

    internal static void GraphDefinition_XAxisSet(GraphDefinition* p, char* szAxis)
    {
        // String setters measure a null-terminated UTF-16 string by walking 2-byte units up to the
        // zero. A null pointer gives length 0, and that length is passed to SetString along with
        // the pointer. For example, "ab" stops at the third unit, giving length 2.
        char* end;
        int length;
        // The x-axis CStringW is at offset 160; the y-axis, the second description and the seven
        // local descriptions follow at 164 through 196, four bytes apart.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 160);
        if (szAxis != null)
        {
            // The loop body is empty: the step moves two bytes and the condition alone finds the
            // terminator, so callers must pass text that ends in a zero unit or the walk reads
            // past it.
            for (end = szAxis; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            // Subtracting char pointers counts 16-bit units, not bytes: three units starting at
            // address A end with the zero at A + 6, and the difference is 3.
            length = (int)(end - szAxis);
        }
        else
        {
            length = 0;
        }
        // The terminator is not counted, so SetString receives the text length alone; a null
        // pointer goes in together with length 0.
        SetString((ATL.CSimpleStringW*)target, szAxis, length);
    }

    internal static void GraphDefinition_YAxisSet(GraphDefinition* p, char* szAxis)
    {
        char* end;
        int length;
        // The same walk as the x-axis setter, writing the CStringW at offset 164.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 164);
        if (szAxis != null)
        {
            for (end = szAxis; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - szAxis);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, szAxis, length);
    }

    internal static void GraphDefinition_Description2Set(GraphDefinition* p, char* wszDescription)
    {
        char* end;
        int length;
        // The second description lies at 168, between the y-axis at 164 and the first local
        // description at 172.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 168);
        if (wszDescription != null)
        {
            for (end = wszDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszDescription, length);
    }

    internal static void GraphDefinition_DescriptionLocal0Set(GraphDefinition* p, char* wszDescription)
    {
        char* end;
        int length;
        // DescriptionLocal0 starts the run of local descriptions at 172, and each later index adds
        // four bytes, so index n is at 172 + 4n.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 172);
        if (wszDescription != null)
        {
            for (end = wszDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszDescription, length);
    }

    internal static void GraphDefinition_DescriptionLocal1Set(GraphDefinition* p, char* wszDescription)
    {
        char* end;
        int length;
        // Index 1: 172 + 4 = 176.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 176);
        if (wszDescription != null)
        {
            for (end = wszDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszDescription, length);
    }

    internal static void GraphDefinition_DescriptionLocal2Set(GraphDefinition* p, char* wszDescription)
    {
        char* end;
        int length;
        // Index 2: 172 + 8 = 180.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 180);
        if (wszDescription != null)
        {
            for (end = wszDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszDescription, length);
    }

    internal static void GraphDefinition_DescriptionLocal3Set(GraphDefinition* p, char* wszDescription)
    {
        char* end;
        int length;
        // Index 3: 172 + 12 = 184.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 184);
        if (wszDescription != null)
        {
            for (end = wszDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszDescription, length);
    }

    internal static void GraphDefinition_DescriptionLocal4Set(GraphDefinition* p, char* wszDescription)
    {
        char* end;
        int length;
        // Index 4: 172 + 16 = 188.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 188);
        if (wszDescription != null)
        {
            for (end = wszDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszDescription, length);
    }

    internal static void GraphDefinition_DescriptionLocal5Set(GraphDefinition* p, char* wszDescription)
    {
        char* end;
        int length;
        // Index 5: 172 + 20 = 192.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 192);
        if (wszDescription != null)
        {
            for (end = wszDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszDescription, length);
    }

    internal static void GraphDefinition_DescriptionLocal6Set(GraphDefinition* p, char* wszDescription)
    {
        char* end;
        int length;
        // Index 6: 172 + 24 = 196, the last of the seven local descriptions.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 196);
        if (wszDescription != null)
        {
            for (end = wszDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszDescription, length);
    }

    /// <summary>
    /// Hierarchy level records keep the level id at 4, the component id at 8, the two descriptions
    /// at 12 and 16 and the graph level at 20; no accessor here touches offset 0.
    /// </summary>
    internal static int GraphHierarchyLevelDefinition_LevelIDGet(GraphHierarchyLevelDefinition* p)
    {
        return (* (int*)((IntPtr)p + 4));
    }

    internal static void GraphHierarchyLevelDefinition_LevelIDSet(GraphHierarchyLevelDefinition* p, int lLevelID)
    {
        *(int*)((IntPtr)p + 4) = lLevelID;
    }

    internal static void GraphHierarchyLevelDefinition_LevelDescriptionSet(GraphHierarchyLevelDefinition* p, char* szLevelDescription)
    {
        char* end;
        int length;
        // The level description CStringW is at offset 12, right after the component id.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 12);
        if (szLevelDescription != null)
        {
            for (end = szLevelDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - szLevelDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, szLevelDescription, length);
    }

    internal static void GraphHierarchyLevelDefinition_LevelDescriptionLocalSet(GraphHierarchyLevelDefinition* p, char* szLevelDescription)
    {
        char* end;
        int length;
        // The local level description is at 16, next to the one at 12, and is measured the same
        // way.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 16);
        if (szLevelDescription != null)
        {
            for (end = szLevelDescription; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - szLevelDescription);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, szLevelDescription, length);
    }

    /// <summary>
    /// The graph level int at 20 follows the two description strings and is returned as stored.
    /// </summary>
    internal static int GraphHierarchyLevelDefinition_GraphLevelGet(GraphHierarchyLevelDefinition* p)
    {
        return (* (int*)((IntPtr)p + 20));
    }

    internal static void GraphHierarchyLevelDefinition_GraphLevelSet(GraphHierarchyLevelDefinition* p, int nGraphLevel)
    {
        *(int*)((IntPtr)p + 20) = nGraphLevel;
    }

    /// <summary>
    /// The component id at 8 sits between the level id at 4 and the first string at 12.
    /// </summary>
    internal static int GraphHierarchyLevelDefinition_ComponentIDGet(GraphHierarchyLevelDefinition* p)
    {
        return (* (int*)((IntPtr)p + 8));
    }

    internal static void GraphHierarchyLevelDefinition_ComponentIDSet(GraphHierarchyLevelDefinition* p, int lComponentID)
    {
        *(int*)((IntPtr)p + 8) = lComponentID;
    }

    /// <summary>
    /// Hierarchy records use 4 for the id, 8 for periodicity, a one-byte flag at 12, five strings
    /// from 16 to 32 and a 32-bit graph definition pointer at 60.
    /// </summary>
    internal static void GraphHierarchyDefinition_HierarchyIDSet(GraphHierarchyDefinition* p, int lHierarchyID)
    {
        *(int*)((IntPtr)p + 4) = lHierarchyID;
    }

    internal static int GraphHierarchyDefinition_HierarchyIDGet(GraphHierarchyDefinition* p)
    {
        return (* (int*)((IntPtr)p + 4));
    }

    /// <summary>
    /// Periodicity comes back as the raw int at 8, with no check of its range.
    /// </summary>
    internal static int GraphHierarchyDefinition_PeriodicityGet(GraphHierarchyDefinition* p)
    {
        return (* (int*)((IntPtr)p + 8));
    }

    internal static void GraphHierarchyDefinition_PeriodicitySet(GraphHierarchyDefinition* p, int nPeriodicity)
    {
        *(int*)((IntPtr)p + 8) = nPeriodicity;
    }

    internal static void GraphHierarchyDefinition_CompanyIDSet(GraphHierarchyDefinition* p, char* wszCompanyID)
    {
        char* end;
        int length;
        // The company id CStringW at 16 is the first of five strings placed four bytes apart.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 16);
        if (wszCompanyID != null)
        {
            for (end = wszCompanyID; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszCompanyID);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszCompanyID, length);
    }

    internal static void GraphHierarchyDefinition_NameSet(GraphHierarchyDefinition* p, char* wszHierarchyName)
    {
        char* end;
        int length;
        // The name string at 20, second of the five.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 20);
        if (wszHierarchyName != null)
        {
            for (end = wszHierarchyName; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszHierarchyName);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszHierarchyName, length);
    }

    internal static void GraphHierarchyDefinition_TypeSet(GraphHierarchyDefinition* p, char* wszType)
    {
        char* end;
        int length;
        // The type string at 24, third of the five.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 24);
        if (wszType != null)
        {
            for (end = wszType; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszType);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszType, length);
    }

    internal static void GraphHierarchyDefinition_UserSet(GraphHierarchyDefinition* p, char* wszUser)
    {
        char* end;
        int length;
        // The user string at 28, fourth of the five.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 28);
        if (wszUser != null)
        {
            for (end = wszUser; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszUser);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszUser, length);
    }

    internal static void GraphHierarchyDefinition_LastUpdateUserSet(GraphHierarchyDefinition* p, char* wszLastUpdateUser)
    {
        char* end;
        int length;
        // The last-update user at 32 closes the run of strings that starts at 16.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 32);
        if (wszLastUpdateUser != null)
        {
            for (end = wszLastUpdateUser; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszLastUpdateUser);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszLastUpdateUser, length);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GraphHierarchyDefinition_ProjectionOnlyGet(GraphHierarchyDefinition* p)
    {
        // The flag is one byte at offset 12, and any nonzero byte reads as true.
        return (*(byte*)((IntPtr)p + 12) != 0);
    }

    /// <summary>
    /// Writes through a bool pointer, so only the byte at 12 changes and true is stored as 1, which
    /// the getter reads back as nonzero.
    /// </summary>
    internal static void GraphHierarchyDefinition_ProjectionOnlySet(GraphHierarchyDefinition* p, [MarshalAs(UnmanagedType.U1)] bool bProjectionOnly)
    {
        *(bool*)((IntPtr)p + 12) = bProjectionOnly;
    }

    /// <summary>
    /// Only the address is written, cut to 32 bits by the int cast; this code adds no reference
    /// count and makes no copy.
    /// </summary>
    internal static void GraphHierarchyDefinition_GraphDefinitionSet(GraphHierarchyDefinition* p, IGraphDefinition* pGraphDefinition)
    {
        *(int*)((IntPtr)p + 60) = (int)pGraphDefinition;
    }

    internal static IGraphDefinition* GraphHierarchyDefinition_GraphDefinitionGet(GraphHierarchyDefinition* p)
    {
        // Reads back the 32-bit pointer stored by GraphHierarchyDefinition_GraphDefinitionSet at the same offset 60.
        return (IGraphDefinition*)(* (int*)((IntPtr)p + 60));
    }

    /// <summary>
    /// Projection archive records hold strings at 4, 8, 20, 24 and 28 and ints at 12, 16, 32 and
    /// 44.
    /// </summary>
    internal static void ProjectionArchiveDefinition_CompanyIDSet(ProjectionArchiveDefinition* p, char* wszCompanyID)
    {
        char* end;
        int length;
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 4);
        if (wszCompanyID != null)
        {
            for (end = wszCompanyID; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszCompanyID);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszCompanyID, length);
    }

    /// <summary>
    /// The archive code string at 8 follows the company id at 4.
    /// </summary>
    internal static void ProjectionArchiveDefinition_ArchiveCodeSet(ProjectionArchiveDefinition* p, char* wszArchiveCode)
    {
        char* end;
        int length;
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 8);
        if (wszArchiveCode != null)
        {
            for (end = wszArchiveCode; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszArchiveCode);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszArchiveCode, length);
    }

    /// <summary>
    /// The archive id at 12 is the first int, placed between the archive code at 8 and the
    /// projection id at 16.
    /// </summary>
    internal static int ProjectionArchiveDefinition_ArchiveIDGet(ProjectionArchiveDefinition* p)
    {
        return (* (int*)((IntPtr)p + 12));
    }

    internal static void ProjectionArchiveDefinition_ArchiveIDSet(ProjectionArchiveDefinition* p, int lArchiveID)
    {
        *(int*)((IntPtr)p + 12) = lArchiveID;
    }

    /// <summary>
    /// The projection id int at 16, directly before the reference id string at 20.
    /// </summary>
    internal static int ProjectionArchiveDefinition_ProjectionIDGet(ProjectionArchiveDefinition* p)
    {
        return (* (int*)((IntPtr)p + 16));
    }

    internal static void ProjectionArchiveDefinition_ProjectionIDSet(ProjectionArchiveDefinition* p, int lProjectionID)
    {
        *(int*)((IntPtr)p + 16) = lProjectionID;
    }

    internal static void ProjectionArchiveDefinition_ReferenceIDSet(ProjectionArchiveDefinition* p, char* wszReferenceID)
    {
        char* end;
        int length;
        // The reference id CStringW at offset 20.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 20);
        if (wszReferenceID != null)
        {
            for (end = wszReferenceID; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszReferenceID);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszReferenceID, length);
    }

    internal static void ProjectionArchiveDefinition_ProjectionNameSet(ProjectionArchiveDefinition* p, char* wszProjectionName)
    {
        char* end;
        int length;
        // The projection name CStringW at offset 24.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 24);
        if (wszProjectionName != null)
        {
            for (end = wszProjectionName; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszProjectionName);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszProjectionName, length);
    }

    internal static void ProjectionArchiveDefinition_OwnerSet(ProjectionArchiveDefinition* p, char* wszOwner)
    {
        char* end;
        int length;
        // The owner string at 28 is the last string before the job number at 32.
        ATL.CStringW* target = (ATL.CStringW*)((IntPtr)p + 28);
        if (wszOwner != null)
        {
            for (end = wszOwner; *(short*)end != 0; end = (char*)((IntPtr)end + 2))
            {
            }
            length = (int)(end - wszOwner);
        }
        else
        {
            length = 0;
        }
        SetString((ATL.CSimpleStringW*)target, wszOwner, length);
    }

    /// <summary>
    /// The job number at 32 is the first int after the strings and is read as stored.
    /// </summary>
    internal static int ProjectionArchiveDefinition_LastRunJobNumberGet(ProjectionArchiveDefinition* p)
    {
        return (* (int*)((IntPtr)p + 32));
    }

    internal static void ProjectionArchiveDefinition_LastRunJobNumberSet(ProjectionArchiveDefinition* p, int lLastRunJobNum)
    {
        *(int*)((IntPtr)p + 32) = lLastRunJobNum;
    }

    /// <summary>
    /// Offset 44 leaves a gap after the job number at 32, so the run time is not adjacent to it in
    /// the native layout.
    /// </summary>
    internal static int ProjectionArchiveDefinition_LastRunTimeGet(ProjectionArchiveDefinition* p)
    {
        // Returned as the raw stored int; no time conversion happens in either accessor.
        return (* (int*)((IntPtr)p + 44));
    }

    internal static void ProjectionArchiveDefinition_LastRunTimeSet(ProjectionArchiveDefinition* p, int lLastRunTime)
    {
        *(int*)((IntPtr)p + 44) = lLastRunTime;
    }

    /// <summary>
    /// Offset 4 is the field WPFDashboardEventHandler reads on every forwarded event, so it must be
    /// set before the control raises any; the address is stored as 32 bits.
    /// </summary>
    internal static void SetCallbackInterface(E3WPFDashboard* p, IE3WPFDashboardCallback* pCallbackInterface)
    {
        *(int*)((IntPtr)p + 4) = (int)pCallbackInterface;
    }

    /// <summary>
    /// Init uses the object base p as it arrives, unlike the control commands further down, which
    /// first subtract 36 or 64 bytes.
    /// </summary>
    internal static int Init(E3WPFDashboard* p)
    {
        // The handler is stored in the event-handler root at offset 72 before the callback is
        // registered, so the control never receives a handler that is not yet kept alive.
        var handler = new WPFDashboardEventHandler(p);
        ResetEventHandler((msclr.AutoDashboardEventHandlerRoot*)((IntPtr)p + 72), handler);
        // From here on, the control raises its requests on the handler, which passes them to the
        // host through the callback at offset 4.
        GetIDashboardControlInterface(p).SetCallbackInterface(handler);
        // Always reports success; nothing in the method returns 0.
        return 1;
    }

    internal static IDashboardControlInterface GetIDashboardControlInterface(E3WPFDashboard* p)
    {
        IDashboardControlInterface instance = null;
        // The control root at offset 76 is checked first. When it holds no handle, or yields null,
        // the hosted WPF instance from the content-host root at offset 52 is used instead.
        msclr.AutoDashboardControlRoot* controlRoot = (msclr.AutoDashboardControlRoot*)((IntPtr)p + 76);
        if (GetDashboardControlSafeBool(controlRoot) != null)
        {
            instance = GetDashboardControl((DashboardControlRoot*)controlRoot);
        }
        if (instance == null)
        {
            // The explicit cast throws InvalidCastException when the hosted control does not
            // implement IDashboardControlInterface; a null instance passes the cast as null.
            instance = (IDashboardControlInterface)E3InteropBridge.Module1.GetContainerWindow((ContainerWindowRoot*)((IntPtr)p + 52)).WPFControlInstance;
        }
        return instance;
    }

    internal static void SetIDashboardControlInterface(E3WPFDashboard* p, IDashboardControlInterface pInterface)
    {
        // The root at offset 76 is the one GetIDashboardControlInterface reads.
        ResetDashboardControl((msclr.AutoDashboardControlRoot*)((IntPtr)p + 76), pInterface);
    }

    internal static void SetDashboardTheme(E3WPFDashboard* p, int nThemeID)
    {
        // The native pointer arrives offset into the object; subtracting 36 bytes reaches the
        // E3WPFDashboard base that GetIDashboardControlInterface expects. Every method using this
        // adjustment must use the same offset, or the control lookup reads the wrong fields.
        IDashboardControlInterface control = GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 32));
        // Ids outside 0..7 leave the current theme unchanged rather than resetting it.
        switch (nThemeID)
        {
            case 0:
                {
                    // Ids map one to one in listed order, so id 4 sets the fifth theme and
                    // GetDashboardTheme turns that theme back into 4.
                    control.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE;
                    break;
                }
            case 1:
                {
                    control.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLACK;
                    break;
                }
            case 2:
                {
                    control.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007SILVER;
                    break;
                }
            case 3:
                {
                    control.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007AQUA;
                    break;
                }
            case 4:
                {
                    control.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2003;
                    break;
                }
            case 5:
                {
                    control.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICEXP;
                    break;
                }
            case 6:
                {
                    control.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_WINDOWSXP;
                    break;
                }
            case 7:
                {
                    control.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_JDADEFAULT;
                    break;
                }
        }
    }

    internal static int GetDashboardTheme(E3WPFDashboard* p)
    {
        int themeID = 0;
        // The mapping is the reverse of SetDashboardTheme's. A theme outside the switch yields 0.
        DashboardThemeTypes dashboardTheme = GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 32)).DashboardTheme;
        switch (dashboardTheme)
        {
            case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE:
                {
                    return 0;
                }
            case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLACK:
                {
                    return 1;
                }
            case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007SILVER:
                {
                    return 2;
                }
            case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007AQUA:
                {
                    return 3;
                }
            case DashboardThemeTypes.DASHBOARDTHEME_OFFICE2003:
                {
                    return 4;
                }
            case DashboardThemeTypes.DASHBOARDTHEME_OFFICEXP:
                {
                    return 5;
                }
            case DashboardThemeTypes.DASHBOARDTHEME_WINDOWSXP:
                {
                    return 6;
                }
            case DashboardThemeTypes.DASHBOARDTHEME_JDADEFAULT:
                {
                    return 7;
                }
        }
        // themeID is never reassigned, so an unlisted theme comes back as 0 and cannot be told
        // apart from the first theme.
        return themeID;
    }

    internal static int Create(E3WPFDashboard* p, HWND__* hWndParent, char* szControlNamespace, char* szControlName, tagRECT rectWindowPosition)
    {
        // Create and the two content-host methods after it pass p unchanged, cast to the
        // content-host type, unlike the control lookups that subtract 36 or 64 bytes.
        int result;
        // Any nonzero result from the content host is reduced to 1, so callers see only 1 or 0.
        if ((E3InteropBridge.Module1.ContentHostCreate((E3BaseWPFContentHost*)p, hWndParent, szControlNamespace, szControlName, rectWindowPosition)) != 0)
        {
            result = 1;
        }
        else
        {
            result = 0;
        }
        return result;
    }

    internal static int ReplaceWPFControl(E3WPFDashboard* p, HWND__* hWndControlToReplace, char* szControlNamespace, char* szControlName)
    {
        // Returns the content host's int unchanged, so unlike Create it is not limited to 0 and 1.
        return (E3InteropBridge.Module1.ContentHostReplaceWPFControl((E3BaseWPFContentHost*)p, hWndControlToReplace, szControlNamespace, szControlName));
    }

    internal static void WindowPosChanged(E3WPFDashboard* p, tagRECT rectNewLocation)
    {
        // The new rectangle is passed on by value, exactly as it arrived.
        E3InteropBridge.Module1.ContentHostWindowPosChanged((E3BaseWPFContentHost*)p, rectNewLocation);
    }

    internal static void Destroy(E3WPFDashboard* p)
    {
        // The dashboard is de-initialized before the content host is destroyed, while the control
        // instance can still be reached through the host.
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 32)).DeInitDashboard();
        // The content host receives p itself, while the control lookup above used p minus 36.
        E3InteropBridge.Module1.ContentHostDestroy((E3BaseWPFContentHost*)p);
    }

    /// <summary>
    /// Where the host's name is generic, the control's simple, clustered or stacked form is chosen:
    /// Line gives LineSimple, Column gives ColumnClustered and StackedBar gives BarStacked.
    /// </summary>
    internal static DashboardChartTypes ConvertGraphType(global::ChartTypes graphType)
    {
        DashboardChartTypes result;
        switch (graphType)
        {
            case global::ChartTypes.Line:
                {
                    result = DashboardChartTypes.LineSimple;
                    break;
                }
            case global::ChartTypes.Bar:
                {
                    result = DashboardChartTypes.BarClustered;
                    break;
                }
            case global::ChartTypes.Column:
                {
                    result = DashboardChartTypes.ColumnClustered;
                    break;
                }
            case global::ChartTypes.Area:
                {
                    result = DashboardChartTypes.Area;
                    break;
                }
            case global::ChartTypes.Pie:
                {
                    result = DashboardChartTypes.PieSimple;
                    break;
                }
            case global::ChartTypes.Doughnut:
                {
                    result = DashboardChartTypes.Doughnut;
                    break;
                }
            case global::ChartTypes.Scatter:
                {
                    result = DashboardChartTypes.Scatter;
                    break;
                }
            case global::ChartTypes.StackedBar:
                {
                    result = DashboardChartTypes.BarStacked;
                    break;
                }
            case global::ChartTypes.StackedColumn:
                {
                    result = DashboardChartTypes.ColumnStacked;
                    break;
                }
            case global::ChartTypes.StackedArea:
                {
                    result = DashboardChartTypes.StackedArea;
                    break;
                }
            case global::ChartTypes.Spline:
                {
                    result = DashboardChartTypes.Spline;
                    break;
                }
            case global::ChartTypes.Bubble:
                {
                    result = DashboardChartTypes.Bubble;
                    break;
                }
            case global::ChartTypes.Radar:
                {
                    result = DashboardChartTypes.Radar;
                    break;
                }
            case global::ChartTypes.StepLine:
                {
                    result = DashboardChartTypes.StepLine;
                    break;
                }
            case global::ChartTypes.Funnel:
                {
                    result = DashboardChartTypes.Funnel;
                    break;
                }
            default:
                {
                    // Any chart type not listed above maps to Bar, so an unknown type is shown as
                    // a bar chart instead of failing.
                    result = DashboardChartTypes.BarClustered;
                    break;
                }
        }
        return result;
    }

    /// <summary>
    /// Most ids map to the value with the same name plus FieldID; the renamed ones are CreatedDate
    /// to CreationDateFieldID and IsPublic to SharedFlagFieldID.
    /// </summary>
    internal static GraphDefinitionListFieldIDs ConvertFieldID(GraphDefinitionListFieldID fieldID)
    {
        // Default result for unmapped field ids, including ComponentID.
        GraphDefinitionListFieldIDs result = GraphDefinitionListFieldIDs.GraphIDFieldID;
        switch (fieldID)
        {
            case GraphDefinitionListFieldID.GraphID:
                {
                    return GraphDefinitionListFieldIDs.GraphIDFieldID;
                }
            case GraphDefinitionListFieldID.Description:
                {
                    return GraphDefinitionListFieldIDs.DescriptionFieldID;
                }
            case GraphDefinitionListFieldID.DescriptionLocal:
                {
                    return GraphDefinitionListFieldIDs.DescriptionLocalFieldID;
                }
            case GraphDefinitionListFieldID.GraphType:
                {
                    return GraphDefinitionListFieldIDs.GraphTypeFieldID;
                }
            case GraphDefinitionListFieldID.XAxis:
                {
                    return GraphDefinitionListFieldIDs.XAxisFieldID;
                }
            case GraphDefinitionListFieldID.YAxis:
                {
                    return GraphDefinitionListFieldIDs.YAxisFieldID;
                }
            case GraphDefinitionListFieldID.HierarchyLevelID:
                {
                    return GraphDefinitionListFieldIDs.HierarchyLevelIDFieldID;
                }
            case GraphDefinitionListFieldID.HierarchyOrder:
                {
                    return GraphDefinitionListFieldIDs.HierarchyOrderFieldID;
                }
            case GraphDefinitionListFieldID.ComponentID:
                {
                    // ComponentID has no counterpart and falls through to the GraphID default, as
                    // does any id not listed.
                    break;
                }
            case GraphDefinitionListFieldID.Periodicity:
                {
                    return GraphDefinitionListFieldIDs.PeriodicityFieldID;
                }
            case GraphDefinitionListFieldID.CompanyID:
                {
                    return GraphDefinitionListFieldIDs.CompanyIDFieldID;
                }
            case GraphDefinitionListFieldID.Owner:
                {
                    return GraphDefinitionListFieldIDs.OwnerFieldID;
                }
            case GraphDefinitionListFieldID.CreatedDate:
                {
                    return GraphDefinitionListFieldIDs.CreationDateFieldID;
                }
            case GraphDefinitionListFieldID.LastUpdateDate:
                {
                    return GraphDefinitionListFieldIDs.LastUpdateDateFieldID;
                }
            case GraphDefinitionListFieldID.LastUpdateUser:
                {
                    return GraphDefinitionListFieldIDs.LastUpdateUserFieldID;
                }
            case GraphDefinitionListFieldID.IsReadOnly:
                {
                    return GraphDefinitionListFieldIDs.IsReadOnlyFieldID;
                }
            case GraphDefinitionListFieldID.IsPublic:
                {
                    return GraphDefinitionListFieldIDs.SharedFlagFieldID;
                }
            case GraphDefinitionListFieldID.SeriesCount:
                {
                    return GraphDefinitionListFieldIDs.SeriesCountFieldID;
                }
            case GraphDefinitionListFieldID.FilterCount:
                {
                    return GraphDefinitionListFieldIDs.FilterCountFieldID;
                }
            case GraphDefinitionListFieldID.ArchiveID:
                {
                    return GraphDefinitionListFieldIDs.ArchiveIDFieldID;
                }
            case GraphDefinitionListFieldID.ProjectionID:
                {
                    return GraphDefinitionListFieldIDs.ProjectionIDFieldID;
                }
            case GraphDefinitionListFieldID.ReferenceID:
                {
                    return GraphDefinitionListFieldIDs.ReferenceIDFieldID;
                }
            case GraphDefinitionListFieldID.ArchiveCode:
                {
                    return GraphDefinitionListFieldIDs.ArchiveCodeFieldID;
                }
            case GraphDefinitionListFieldID.LastRunTime:
                {
                    return GraphDefinitionListFieldIDs.LastRunTimeFieldID;
                }
            case GraphDefinitionListFieldID.LastRunJobNum:
                {
                    return GraphDefinitionListFieldIDs.LastRunJobNumFieldID;
                }
        }
        return result;
    }

    internal static void SetDashboardInfo(E3WPFDashboard* p, char* wszCompanyID, int nGraphPeriodicity, int lDefaultGraphHierarchy, char* wszPeriodicityDescription, [MarshalAs(UnmanagedType.U1)] bool bDashboardIsReadOnly)
    {
        // A new business object is built on every call and handed to the control; this method
        // keeps no reference to it afterwards.
        DashboardBusObj dashboardBusObj = new DashboardBusObj();
        // new string on a char pointer expects a terminated string. The same applies to the
        // periodicity description and to the text message.
        dashboardBusObj.CompanyID = new string(wszCompanyID);
        // The default hierarchy and the periodicity ints are stored as given, with no range
        // applied.
        dashboardBusObj.DefaultGraphHierarchy = lDefaultGraphHierarchy;
        dashboardBusObj.GraphPeriodicity = nGraphPeriodicity;
        dashboardBusObj.GraphPeriodicityDescription = new string(wszPeriodicityDescription);
        // The flag arrives as a single byte because of the U1 marshaling on its parameter, and is
        // stored as the managed bool.
        dashboardBusObj.IsReadOnly = bDashboardIsReadOnly;
        // These calls arrive through a pointer 64 bytes into the object, so subtracting 4 and 60
        // restores the object base. This differs from the 36-byte adjustment in the theme methods,
        // so the two groups must not share an offset.
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).SetDashboardInfo(dashboardBusObj);
    }

    internal static void SetTextMessage(E3WPFDashboard* p, char* wszTextMessage)
    {
        // Uses the same 64-byte adjustment as SetDashboardInfo; the text is copied into a managed
        // string before the control sees it.
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).SetTextMessage(new string(wszTextMessage));
    }

    internal static void SetKeyValuePairCollection(E3WPFDashboard* p, IKeyValueStringCollection* pKeyValuePairs)
    {
        // Computed once, so the lookup and the key-value conversion both work on the same adjusted
        // address.
        E3WPFDashboard* dashboard = (E3WPFDashboard*)((IntPtr)p - 4 - 60);
        // The adjusted base is passed on so the conversion works against the same dashboard object
        // as the control lookup.
        GetIDashboardControlInterface(dashboard).SetKeyValueStringCollection(ConvertKeyValuePairs(dashboard, pKeyValuePairs));
    }

    internal static void DeleteCurrentGraph(E3WPFDashboard* p)
    {
        // No graph id crosses from native code, so the control acts on whichever graph it
        // currently shows.
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).DeleteCurrentGraph();
    }

    internal static void CopyCurrentGraph(E3WPFDashboard* p)
    {
        // Like DeleteCurrentGraph, this leaves the choice of graph to the control.
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).CopyCurrentGraph();
    }

    /// <summary>
    /// The factory methods ignore the dashboard pointer, and each call returns a new object for the
    /// caller to own.
    /// </summary>
    internal static IColumnDefinitionCollection* CreateColumnDefCollection(E3WPFDashboard* p)
    {
        // The allocator's result is cast to the interface pointer and returned; nothing here
        // stores it.
        return (IColumnDefinitionCollection*)NewColumnDefinitionCollection();
    }

    internal static IGraphDefinitionListColumnDefinition* CreateListColumnDefinition(E3WPFDashboard* p)
    {
        // The same pattern for a list column definition; p is not read.
        return (IGraphDefinitionListColumnDefinition*)NewGraphDefinitionListColumnDefinition();
    }

    internal static IGraphSeriesDefinition* CreateGraphSeriesDefinition(E3WPFDashboard* p)
    {
        // Calls the parameterless CreateGraphSeriesDefinition overload, not this method: the empty
        // argument list selects the other overload, so there is no recursion.
        return (IGraphSeriesDefinition*)CreateGraphSeriesDefinition();
    }

    internal static IGraphDefinition* CreateGraphDefinition(E3WPFDashboard* p)
    {
        // The same overload choice as above, so this call does not recurse either.
        return (IGraphDefinition*)CreateGraphDefinition();
    }

    internal static IGraphHierarchyLevelDefinition* CreateHierarchyLevelDef(E3WPFDashboard* p)
    {
        // Returns a new hierarchy level record; the accessors above reach its fields at offsets 4
        // through 20.
        return (IGraphHierarchyLevelDefinition*)CreateGraphHierarchyLevelDefinition();
    }

    internal static IGraphHierarchyDefinition* CreateHierarchyDefinition(E3WPFDashboard* p)
    {
        // Returns a new hierarchy record whose fields the accessors above reach at offsets 4
        // through 60.
        return (IGraphHierarchyDefinition*)CreateGraphHierarchyDefinition();
    }

    internal static IProjectionArchiveDefinition* CreateProjectionArchDef(E3WPFDashboard* p)
    {
        // Returns a new projection archive record for the accessors at offsets 4 through 44.
        return (IProjectionArchiveDefinition*)CreateProjectionArchiveDefinition();
    }

    internal static IGraphArchiveDefinition* CreateGraphArchDef(E3WPFDashboard* p)
    {
        // Returns a new graph archive definition, cast the same way as the other factories.
        return (IGraphArchiveDefinition*)CreateGraphArchiveDefinition();
    }

    internal static IGraphArchivesCollection* GetCompatibleGraphArchives(E3WPFDashboard* p)
    {
        // Despite its name, this returns a new empty collection rather than looking up archives.
        return NewGraphArchivesCollection();
    }

    internal static ISeriesCollection* CreateSeriesCollection(E3WPFDashboard* p)
    {
        // Like GetCompatibleGraphArchives, this returns the allocator's collection directly, with
        // no cast.
        return NewSeriesCollection();
    }

    internal static IFilterCondition* CreateFilterCondition(E3WPFDashboard* p)
    {
        // Raw allocation of 64 bytes, which must match the size passed to delete below.
        FilterCondition* filterConditionPtr = (FilterCondition*)@new(64u);
        bool constructed = false;
        FilterCondition* result;
        try
        {
            if (filterConditionPtr != null)
            {
                result = FilterConditionConstruct(filterConditionPtr);
            }
            else
            {
                // A failed allocation yields null, and nothing is freed.
                result = null;
            }
            // Set only after construction returns, so the finally block frees the raw memory only
            // when the constructor throws. A successful result is returned to the caller, which
            // then owns it.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                delete(filterConditionPtr, 64u);
            }
        }
        // The cast to the interface type happens only at return, and a null result stays null.
        return (IFilterCondition*)result;
    }

    internal static void RefreshView(E3WPFDashboard* p)
    {
        // Uses the 64-byte adjustment, like SetDashboardInfo and the other graph commands.
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).RefreshCurrentView();
    }

    /// <summary>
    /// The count is read from offset 8, beside the buffer pointer at offset 4.
    /// </summary>
    internal static int GetSeriesCount(SeriesCollection* p)
    {
        // The int at offset 8 is returned as stored; nothing checks it against the buffer at
        // offset 4.
        return (* (int*)((IntPtr)p + 8));
    }

    internal static void* DeleteSeriesCollection(SeriesCollection* p, [MarshalAs(UnmanagedType.U4)] uint flags)
    {
        // The field at offset 4 holds a separately allocated buffer and is released with free, not
        // delete. A zero value means no buffer was allocated.
        uint buffer = (uint)(*(int*)((IntPtr)p + 4));
        // The address was read as 32 bits, so it is tested and freed at that width.
        if (buffer != 0)
        {
            free((void*)buffer);
        }
        // Bit 0 of flags selects whether the object's own 20-byte block is released. Without it only
        // the inner buffer is freed, for objects whose storage belongs to someone else.
        if ((flags & 1) != 0)
        {
            // The object block is 20 bytes, covering both the buffer pointer at 4 and the count at
            // 8.
            delete(p, 20);
        }
        // p comes back whether or not its block was released, so after a call with bit 0 set the
        // returned pointer must not be used.
        return p;
    }

    internal static int GetGraphArchiveCount(GraphArchivesCollection* p)
    {
        // Reads offset 8 of a GraphArchivesCollection, the same place GetSeriesCount reads in a
        // SeriesCollection.
        return (* (int*)((IntPtr)p + 8));
    }
}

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
        return;
    }

    internal static int GraphDefinition_HierarchyLevelIDGet(GraphDefinition* p)
    {
        return (* (int*)((IntPtr)p + 60));
    }

    internal static void GraphDefinition_HierarchyOrderSet(GraphDefinition* p, int nHierarchyOrder)
    {
        *(int*)((IntPtr)p + 64) = nHierarchyOrder;
        return;
    }

    internal static int GraphDefinition_HierarchyOrderGet(GraphDefinition* p)
    {
        return (* (int*)((IntPtr)p + 64));
    }

    internal static void GraphDefinition_XAxisSet(GraphDefinition* p, char* szAxis)
    {
        char* num;
        int num1;
        // String setters measure a null-terminated UTF-16 string by walking 2-byte units up to the
        // zero. A null pointer gives length 0, and that length is passed to SetString along with
        // the pointer. For example, "ab" stops at the third unit, giving length 2.
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 160);
        if (szAxis != null)
        {
            for (num = szAxis; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - szAxis);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, szAxis, num1);
        return;
    }

    internal static void GraphDefinition_YAxisSet(GraphDefinition* p, char* szAxis)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 164);
        if (szAxis != null)
        {
            for (num = szAxis; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - szAxis);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, szAxis, num1);
        return;
    }

    internal static void GraphDefinition_Description2Set(GraphDefinition* p, char* wszDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 168);
        if (wszDescription != null)
        {
            for (num = wszDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszDescription, num1);
        return;
    }

    internal static void GraphDefinition_DescriptionLocal0Set(GraphDefinition* p, char* wszDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 172);
        if (wszDescription != null)
        {
            for (num = wszDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszDescription, num1);
        return;
    }

    internal static void GraphDefinition_DescriptionLocal1Set(GraphDefinition* p, char* wszDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 176);
        if (wszDescription != null)
        {
            for (num = wszDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszDescription, num1);
        return;
    }

    internal static void GraphDefinition_DescriptionLocal2Set(GraphDefinition* p, char* wszDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 180);
        if (wszDescription != null)
        {
            for (num = wszDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszDescription, num1);
        return;
    }

    internal static void GraphDefinition_DescriptionLocal3Set(GraphDefinition* p, char* wszDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 184);
        if (wszDescription != null)
        {
            for (num = wszDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszDescription, num1);
        return;
    }

    internal static void GraphDefinition_DescriptionLocal4Set(GraphDefinition* p, char* wszDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 188);
        if (wszDescription != null)
        {
            for (num = wszDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszDescription, num1);
        return;
    }

    internal static void GraphDefinition_DescriptionLocal5Set(GraphDefinition* p, char* wszDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 192);
        if (wszDescription != null)
        {
            for (num = wszDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszDescription, num1);
        return;
    }

    internal static void GraphDefinition_DescriptionLocal6Set(GraphDefinition* p, char* wszDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 196);
        if (wszDescription != null)
        {
            for (num = wszDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszDescription, num1);
        return;
    }

    internal static int GraphHierarchyLevelDefinition_LevelIDGet(GraphHierarchyLevelDefinition* p)
    {
        return (* (int*)((IntPtr)p + 4));
    }

    internal static void GraphHierarchyLevelDefinition_LevelIDSet(GraphHierarchyLevelDefinition* p, int lLevelID)
    {
        *(int*)((IntPtr)p + 4) = lLevelID;
        return;
    }

    internal static void GraphHierarchyLevelDefinition_LevelDescriptionSet(GraphHierarchyLevelDefinition* p, char* szLevelDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 12);
        if (szLevelDescription != null)
        {
            for (num = szLevelDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - szLevelDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, szLevelDescription, num1);
        return;
    }

    internal static void GraphHierarchyLevelDefinition_LevelDescriptionLocalSet(GraphHierarchyLevelDefinition* p, char* szLevelDescription)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 16);
        if (szLevelDescription != null)
        {
            for (num = szLevelDescription; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - szLevelDescription);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, szLevelDescription, num1);
        return;
    }

    internal static int GraphHierarchyLevelDefinition_GraphLevelGet(GraphHierarchyLevelDefinition* p)
    {
        return (* (int*)((IntPtr)p + 20));
    }

    internal static void GraphHierarchyLevelDefinition_GraphLevelSet(GraphHierarchyLevelDefinition* p, int nGraphLevel)
    {
        *(int*)((IntPtr)p + 20) = nGraphLevel;
        return;
    }

    internal static int GraphHierarchyLevelDefinition_ComponentIDGet(GraphHierarchyLevelDefinition* p)
    {
        return (* (int*)((IntPtr)p + 8));
    }

    internal static void GraphHierarchyLevelDefinition_ComponentIDSet(GraphHierarchyLevelDefinition* p, int lComponentID)
    {
        *(int*)((IntPtr)p + 8) = lComponentID;
        return;
    }

    internal static void GraphHierarchyDefinition_HierarchyIDSet(GraphHierarchyDefinition* p, int lHierarchyID)
    {
        *(int*)((IntPtr)p + 4) = lHierarchyID;
        return;
    }

    internal static int GraphHierarchyDefinition_HierarchyIDGet(GraphHierarchyDefinition* p)
    {
        return (* (int*)((IntPtr)p + 4));
    }

    internal static int GraphHierarchyDefinition_PeriodicityGet(GraphHierarchyDefinition* p)
    {
        return (* (int*)((IntPtr)p + 8));
    }

    internal static void GraphHierarchyDefinition_PeriodicitySet(GraphHierarchyDefinition* p, int nPeriodicity)
    {
        *(int*)((IntPtr)p + 8) = nPeriodicity;
        return;
    }

    internal static void GraphHierarchyDefinition_CompanyIDSet(GraphHierarchyDefinition* p, char* wszCompanyID)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 16);
        if (wszCompanyID != null)
        {
            for (num = wszCompanyID; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszCompanyID);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszCompanyID, num1);
        return;
    }

    internal static void GraphHierarchyDefinition_NameSet(GraphHierarchyDefinition* p, char* wszHierarchyName)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 20);
        if (wszHierarchyName != null)
        {
            for (num = wszHierarchyName; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszHierarchyName);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszHierarchyName, num1);
        return;
    }

    internal static void GraphHierarchyDefinition_TypeSet(GraphHierarchyDefinition* p, char* wszType)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 24);
        if (wszType != null)
        {
            for (num = wszType; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszType);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszType, num1);
        return;
    }

    internal static void GraphHierarchyDefinition_UserSet(GraphHierarchyDefinition* p, char* wszUser)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 28);
        if (wszUser != null)
        {
            for (num = wszUser; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszUser);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszUser, num1);
        return;
    }

    internal static void GraphHierarchyDefinition_LastUpdateUserSet(GraphHierarchyDefinition* p, char* wszLastUpdateUser)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 32);
        if (wszLastUpdateUser != null)
        {
            for (num = wszLastUpdateUser; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszLastUpdateUser);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszLastUpdateUser, num1);
        return;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GraphHierarchyDefinition_ProjectionOnlyGet(GraphHierarchyDefinition* p)
    {
        // The flag is one byte at offset 12, and any nonzero byte reads as true.
        return (*(byte*)((IntPtr)p + 12) != 0);
    }

    internal static void GraphHierarchyDefinition_ProjectionOnlySet(GraphHierarchyDefinition* p, [MarshalAs(UnmanagedType.U1)] bool bProjectionOnly)
    {
        *(bool*)((IntPtr)p + 12) = bProjectionOnly;
        return;
    }

    internal static void GraphHierarchyDefinition_GraphDefinitionSet(GraphHierarchyDefinition* p, IGraphDefinition* pGraphDefinition)
    {
        *(int*)((IntPtr)p + 60) = (int)pGraphDefinition;
        return;
    }

    internal static IGraphDefinition* GraphHierarchyDefinition_GraphDefinitionGet(GraphHierarchyDefinition* p)
    {
        // Reads back the 32-bit pointer stored by GraphHierarchyDefinition_GraphDefinitionSet at the same offset 60.
        return (IGraphDefinition*)(* (int*)((IntPtr)p + 60));
    }

    internal static void ProjectionArchiveDefinition_CompanyIDSet(ProjectionArchiveDefinition* p, char* wszCompanyID)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 4);
        if (wszCompanyID != null)
        {
            for (num = wszCompanyID; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszCompanyID);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszCompanyID, num1);
        return;
    }

    internal static void ProjectionArchiveDefinition_ArchiveCodeSet(ProjectionArchiveDefinition* p, char* wszArchiveCode)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 8);
        if (wszArchiveCode != null)
        {
            for (num = wszArchiveCode; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszArchiveCode);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszArchiveCode, num1);
        return;
    }

    internal static int ProjectionArchiveDefinition_ArchiveIDGet(ProjectionArchiveDefinition* p)
    {
        return (* (int*)((IntPtr)p + 12));
    }

    internal static void ProjectionArchiveDefinition_ArchiveIDSet(ProjectionArchiveDefinition* p, int lArchiveID)
    {
        *(int*)((IntPtr)p + 12) = lArchiveID;
        return;
    }

    internal static int ProjectionArchiveDefinition_ProjectionIDGet(ProjectionArchiveDefinition* p)
    {
        return (* (int*)((IntPtr)p + 16));
    }

    internal static void ProjectionArchiveDefinition_ProjectionIDSet(ProjectionArchiveDefinition* p, int lProjectionID)
    {
        *(int*)((IntPtr)p + 16) = lProjectionID;
        return;
    }

    internal static void ProjectionArchiveDefinition_ReferenceIDSet(ProjectionArchiveDefinition* p, char* wszReferenceID)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 20);
        if (wszReferenceID != null)
        {
            for (num = wszReferenceID; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszReferenceID);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszReferenceID, num1);
        return;
    }

    internal static void ProjectionArchiveDefinition_ProjectionNameSet(ProjectionArchiveDefinition* p, char* wszProjectionName)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 24);
        if (wszProjectionName != null)
        {
            for (num = wszProjectionName; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszProjectionName);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszProjectionName, num1);
        return;
    }

    internal static void ProjectionArchiveDefinition_OwnerSet(ProjectionArchiveDefinition* p, char* wszOwner)
    {
        char* num;
        int num1;
        ATL.CStringW* wszTemp = (ATL.CStringW*)((IntPtr)p + 28);
        if (wszOwner != null)
        {
            for (num = wszOwner; *(short*)num != 0; num = (char*)((IntPtr)num + 2))
            {
            }
            num1 = (int)(num - wszOwner);
        }
        else
        {
            num1 = 0;
        }
        SetString((ATL.CSimpleStringW*)wszTemp, wszOwner, num1);
        return;
    }

    internal static int ProjectionArchiveDefinition_LastRunJobNumberGet(ProjectionArchiveDefinition* p)
    {
        return (* (int*)((IntPtr)p + 32));
    }

    internal static void ProjectionArchiveDefinition_LastRunJobNumberSet(ProjectionArchiveDefinition* p, int lLastRunJobNum)
    {
        *(int*)((IntPtr)p + 32) = lLastRunJobNum;
        return;
    }

    /// <summary>
    /// Offset 44 leaves a gap after the job number at 32, so the run time is not adjacent to it in
    /// the native layout.
    /// </summary>
    internal static int ProjectionArchiveDefinition_LastRunTimeGet(ProjectionArchiveDefinition* p)
    {
        return (* (int*)((IntPtr)p + 44));
    }

    internal static void ProjectionArchiveDefinition_LastRunTimeSet(ProjectionArchiveDefinition* p, int lLastRunTime)
    {
        *(int*)((IntPtr)p + 44) = lLastRunTime;
        return;
    }

    internal static void SetCallbackInterface(E3WPFDashboard* p, IE3WPFDashboardCallback* pCallbackInterface)
    {
        *(int*)((IntPtr)p + 4) = (int)pCallbackInterface;
        return;
    }

    internal static int Init(E3WPFDashboard* p)
    {
        // The handler is stored in the event-handler root at offset 72 before the callback is
        // registered, so the control never receives a handler that is not yet kept alive.
        var handler = new WPFDashboardEventHandler((void*)p);
        ResetEventHandler((msclr.AutoDashboardEventHandlerRoot*)((IntPtr)p + 72), handler);
        GetIDashboardControlInterface(p).SetCallbackInterface((IDashboardNativeAPI)handler);
        // Always reports success; nothing in the method returns 0.
        return 1;
    }

    internal static IDashboardControlInterface GetIDashboardControlInterface(E3WPFDashboard* p)
    {
        IDashboardControlInterface instance = null;
        // The control root at offset 76 is checked first. When it holds no handle, or yields null,
        // the hosted WPF instance from the content-host root at offset 52 is used instead.
        E3WPFDashboard* controlRoot = (E3WPFDashboard*)((IntPtr)p + 76);
        if (GetDashboardControlSafeBool((msclr.AutoDashboardControlRoot*)controlRoot) != null)
        {
            instance = GetDashboardControl((DashboardControlRoot*)controlRoot);
        }
        if (null == (object)instance)
        {
            instance = (IDashboardControlInterface)(object)E3InteropBridge.Module1.GetContainerWindow((ContainerWindowRoot*)((IntPtr)p + 52)).WPFControlInstance;
        }
        return instance;
    }

    internal static void SetIDashboardControlInterface(E3WPFDashboard* p, IDashboardControlInterface pInterface)
    {
        // The root at offset 76 is the one GetIDashboardControlInterface reads.
        ResetDashboardControl((msclr.AutoDashboardControlRoot*)((IntPtr)p + 76), pInterface);
        return;
    }

    internal static void SetDashboardTheme(E3WPFDashboard* p, int nThemeID)
    {
        // The native pointer arrives offset into the object; subtracting 36 bytes reaches the
        // E3WPFDashboard base that GetIDashboardControlInterface expects. Every method using this
        // adjustment must use the same offset, or the control lookup reads the wrong fields.
        IDashboardControlInterface dashboardTheme_with_value = GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 32));
        // Ids outside 0..7 leave the current theme unchanged rather than resetting it.
        switch (nThemeID)
        {
            case 0:
                {
                    dashboardTheme_with_value.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE;
                    break;
                }
            case 1:
                {
                    dashboardTheme_with_value.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLACK;
                    break;
                }
            case 2:
                {
                    dashboardTheme_with_value.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007SILVER;
                    break;
                }
            case 3:
                {
                    dashboardTheme_with_value.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007AQUA;
                    break;
                }
            case 4:
                {
                    dashboardTheme_with_value.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICE2003;
                    break;
                }
            case 5:
                {
                    dashboardTheme_with_value.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_OFFICEXP;
                    break;
                }
            case 6:
                {
                    dashboardTheme_with_value.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_WINDOWSXP;
                    break;
                }
            case 7:
                {
                    dashboardTheme_with_value.DashboardTheme = DashboardThemeTypes.DASHBOARDTHEME_JDADEFAULT;
                    break;
                }
        }
        return;
    }

    internal static int GetDashboardTheme(E3WPFDashboard* p)
    {
        int num = 0;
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
        return num;
    }

    internal static int Create(E3WPFDashboard* p, HWND__* hWndParent, char* szControlNamespace, char* szControlName, tagRECT rectWindowPosition)
    {
        int num;
        // Any nonzero result from the content host is reduced to 1, so callers see only 1 or 0.
        if ((E3InteropBridge.Module1.ContentHostCreate((E3BaseWPFContentHost*)p, hWndParent, szControlNamespace, szControlName, rectWindowPosition)) != 0)
        {
            num = 1;
        }
        else
        {
            num = 0;
        }
        return num;
    }

    internal static int ReplaceWPFControl(E3WPFDashboard* p, HWND__* hWndControlToReplace, char* szControlNamespace, char* szControlName)
    {
        return (E3InteropBridge.Module1.ContentHostReplaceWPFControl((E3BaseWPFContentHost*)p, hWndControlToReplace, szControlNamespace, szControlName));
    }

    internal static void WindowPosChanged(E3WPFDashboard* p, tagRECT rectNewLocation)
    {
        E3InteropBridge.Module1.ContentHostWindowPosChanged((E3BaseWPFContentHost*)p, rectNewLocation);
        return;
    }

    internal static void Destroy(E3WPFDashboard* p)
    {
        // The dashboard is de-initialized before the content host is destroyed, while the control
        // instance can still be reached through the host.
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 32)).DeInitDashboard();
        E3InteropBridge.Module1.ContentHostDestroy((E3BaseWPFContentHost*)p);
        return;
    }

    internal static DashboardChartTypes ConvertGraphType(global::ChartTypes graphType)
    {
        DashboardChartTypes ec;
        switch (graphType)
        {
            case global::ChartTypes.Line:
                {
                    ec = DashboardChartTypes.LineSimple;
                    break;
                }
            case global::ChartTypes.Bar:
                {
                    ec = DashboardChartTypes.BarClustered;
                    break;
                }
            case global::ChartTypes.Column:
                {
                    ec = DashboardChartTypes.ColumnClustered;
                    break;
                }
            case global::ChartTypes.Area:
                {
                    ec = DashboardChartTypes.Area;
                    break;
                }
            case global::ChartTypes.Pie:
                {
                    ec = DashboardChartTypes.PieSimple;
                    break;
                }
            case global::ChartTypes.Doughnut:
                {
                    ec = DashboardChartTypes.Doughnut;
                    break;
                }
            case global::ChartTypes.Scatter:
                {
                    ec = DashboardChartTypes.Scatter;
                    break;
                }
            case global::ChartTypes.StackedBar:
                {
                    ec = DashboardChartTypes.BarStacked;
                    break;
                }
            case global::ChartTypes.StackedColumn:
                {
                    ec = DashboardChartTypes.ColumnStacked;
                    break;
                }
            case global::ChartTypes.StackedArea:
                {
                    ec = DashboardChartTypes.StackedArea;
                    break;
                }
            case global::ChartTypes.Spline:
                {
                    ec = DashboardChartTypes.Spline;
                    break;
                }
            case global::ChartTypes.Bubble:
                {
                    ec = DashboardChartTypes.Bubble;
                    break;
                }
            case global::ChartTypes.Radar:
                {
                    ec = DashboardChartTypes.Radar;
                    break;
                }
            case global::ChartTypes.StepLine:
                {
                    ec = DashboardChartTypes.StepLine;
                    break;
                }
            case global::ChartTypes.Funnel:
                {
                    ec = DashboardChartTypes.Funnel;
                    break;
                }
            default:
                {
                    // Any chart type not listed above maps to Bar, so an unknown type is shown as
                    // a bar chart instead of failing.
                    ec = DashboardChartTypes.BarClustered;
                    break;
                }
        }
        return ec;
    }

    internal static GraphDefinitionListFieldIDs ConvertFieldID(GraphDefinitionListFieldID fieldID)
    {
        // Default result for unmapped field ids, including ComponentID.
        GraphDefinitionListFieldIDs num = GraphDefinitionListFieldIDs.GraphIDFieldID;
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
        return num;
    }

    internal static void SetDashboardInfo(E3WPFDashboard* p, char* wszCompanyID, int nGraphPeriodicity, int lDefaultGraphHierarchy, char* wszPeriodicityDescription, [MarshalAs(UnmanagedType.U1)] bool bDashboardIsReadOnly)
    {
        DashboardBusObj dashboardBusObj = new DashboardBusObj();
        // new string on a char pointer expects a terminated string. The same applies to the
        // periodicity description and to the text message.
        dashboardBusObj.CompanyID = new string(wszCompanyID);
        dashboardBusObj.DefaultGraphHierarchy = lDefaultGraphHierarchy;
        dashboardBusObj.GraphPeriodicity = nGraphPeriodicity;
        dashboardBusObj.GraphPeriodicityDescription = new string(wszPeriodicityDescription);
        dashboardBusObj.IsReadOnly = bDashboardIsReadOnly;
        // These calls arrive through a pointer 64 bytes into the object, so subtracting 4 and 60
        // restores the object base. This differs from the 36-byte adjustment in the theme methods,
        // so the two groups must not share an offset.
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).SetDashboardInfo(dashboardBusObj);
        return;
    }

    internal static void SetTextMessage(E3WPFDashboard* p, char* wszTextMessage)
    {
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).SetTextMessage(new string(wszTextMessage));
        return;
    }

    internal static void SetKeyValuePairCollection(E3WPFDashboard* p, IKeyValueStringCollection* pKeyValuePairs)
    {
        E3WPFDashboard* num = (E3WPFDashboard*)((IntPtr)p - 4 - 60);
        // The adjusted base is passed on so the conversion works against the same dashboard object
        // as the control lookup.
        GetIDashboardControlInterface(num).SetKeyValueStringCollection((ConvertKeyValuePairs(num, pKeyValuePairs)));
        return;
    }

    internal static void DeleteCurrentGraph(E3WPFDashboard* p)
    {
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).DeleteCurrentGraph();
        return;
    }

    internal static void CopyCurrentGraph(E3WPFDashboard* p)
    {
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).CopyCurrentGraph();
        return;
    }

    /// <summary>
    /// The factory methods ignore the dashboard pointer, and each call returns a new object for the
    /// caller to own.
    /// </summary>
    internal static IColumnDefinitionCollection* CreateColumnDefCollection(E3WPFDashboard* p)
    {
        return (IColumnDefinitionCollection*)NewColumnDefinitionCollection();
    }

    internal static IGraphDefinitionListColumnDefinition* CreateListColumnDefinition(E3WPFDashboard* p)
    {
        return (IGraphDefinitionListColumnDefinition*)NewGraphDefinitionListColumnDefinition();
    }

    internal static IGraphSeriesDefinition* CreateGraphSeriesDefinition(E3WPFDashboard* p)
    {
        return (IGraphSeriesDefinition*)CreateGraphSeriesDefinition();
    }

    internal static IGraphDefinition* CreateGraphDefinition(E3WPFDashboard* p)
    {
        return (IGraphDefinition*)CreateGraphDefinition();
    }

    internal static IGraphHierarchyLevelDefinition* CreateHierarchyLevelDef(E3WPFDashboard* p)
    {
        return (IGraphHierarchyLevelDefinition*)CreateGraphHierarchyLevelDefinition();
    }

    internal static IGraphHierarchyDefinition* CreateHierarchyDefinition(E3WPFDashboard* p)
    {
        return (IGraphHierarchyDefinition*)CreateGraphHierarchyDefinition();
    }

    internal static IProjectionArchiveDefinition* CreateProjectionArchDef(E3WPFDashboard* p)
    {
        return (IProjectionArchiveDefinition*)CreateProjectionArchiveDefinition();
    }

    internal static IGraphArchiveDefinition* CreateGraphArchDef(E3WPFDashboard* p)
    {
        return (IGraphArchiveDefinition*)CreateGraphArchiveDefinition();
    }

    internal static IGraphArchivesCollection* GetCompatibleGraphArchives(E3WPFDashboard* p)
    {
        // Despite its name, this returns a new empty collection rather than looking up archives.
        return NewGraphArchivesCollection();
    }

    internal static ISeriesCollection* CreateSeriesCollection(E3WPFDashboard* p)
    {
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
                delete((void*)filterConditionPtr, 64u);
            }
        }
        return (IFilterCondition*)result;
    }

    internal static void RefreshView(E3WPFDashboard* p)
    {
        GetIDashboardControlInterface((E3WPFDashboard*)((IntPtr)p - 4 - 60)).RefreshCurrentView();
        return;
    }

    /// <summary>
    /// The count is read from offset 8, beside the buffer pointer at offset 4.
    /// </summary>
    internal static int GetSeriesCount(SeriesCollection* p)
    {
        return (* (int*)((IntPtr)p + 8));
    }

    internal static void* DeleteSeriesCollection(SeriesCollection* p, [MarshalAs(UnmanagedType.U4)] uint flags)
    {
        // The field at offset 4 holds a separately allocated buffer and is released with free, not
        // delete. A zero value means no buffer was allocated.
        uint item = (uint)(*(int*)((IntPtr)p + 4));
        if (item != 0)
        {
            free((void*)item);
        }
        // Bit 0 of flags selects whether the object's own 20-byte block is released. Without it only
        // the inner buffer is freed, for objects whose storage belongs to someone else.
        if ((flags & 1) != 0)
        {
            delete(p, 20);
        }
        return (void*)p;
    }

    internal static int GetGraphArchiveCount(GraphArchivesCollection* p)
    {
        return (* (int*)((IntPtr)p + 8));
    }
}

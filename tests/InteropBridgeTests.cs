extern alias E3Bridge;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using LANVITOR.BaseWPFComponents.DashboardControls;
using Xunit;
using Bridge = E3Bridge::Module1;

namespace LANVITOR.Tests
{
    // The bridge's native types live in its own global namespace, reached here only through the
    // E3Bridge alias, so they do not capture the DTO names the other tests use.
    public unsafe class InteropBridgeTests
    {
        [Fact]
        public void CopyChars_CopiesCountedOrTerminatedCharsAndThrowsForBadArguments()
        {
            char* dest = stackalloc char[6];
            fixed (char* src = "abcd")
            {
                Bridge.CopyChars(dest, 6, src, 2);
                Assert.Equal("ab", new string(dest, 0, 2));

                // -1 measures the source and copies its terminator too.
                dest[4] = 'x';
                Bridge.CopyChars(dest, 6, src, -1);
                Assert.Equal("abcd\0", new string(dest, 0, 5));

                // A destination too small, or a null source, is E_INVALIDARG.
                IntPtr d = (IntPtr)dest, s = (IntPtr)src;
                Assert.Throws<ArgumentException>(() => Bridge.CopyChars((char*)d, 3, (char*)s, 4));
                Assert.Throws<ArgumentException>(() => Bridge.CopyChars((char*)d, 6, null, -1));
            }
        }

        [Fact]
        public void DashboardHandler_KeepsTheControlItIsHandedInTheRootThatLookupsRead()
        {
            byte* dashboard = (byte*)Marshal.AllocHGlobal(80);
            GCHandle root = GCHandle.Alloc(null);
            try
            {
                *(int*)(dashboard + 76) = GCHandle.ToIntPtr(root).ToInt32();
                Assert.Null(Bridge.GetDashboardControlSafeBool((E3Bridge::msclr.AutoDashboardControlRoot*)(dashboard + 76)));

                // The control hands its interface to the bridge's handler, which stores it at +76,
                // the root GetIDashboardControlInterface reads before the hosted control.
                var control = new RecordingDashboardControl();
                new E3Bridge::WPFDashboardEventHandler(dashboard).SetDashboardInterface(control);
                Assert.NotNull(Bridge.GetDashboardControlSafeBool((E3Bridge::msclr.AutoDashboardControlRoot*)(dashboard + 76)));
                Assert.Same(control, Bridge.GetDashboardControl((E3Bridge::DashboardControlRoot*)(dashboard + 76)));
            }
            finally
            {
                root.Free();
                Marshal.FreeHGlobal((IntPtr)dashboard);
            }
        }

        [Fact]
        public void ConvertGraphTypeAndFieldID_MapNativeIdsOntoTheDtoEnums()
        {
            Assert.Equal(ChartTypes.LineSimple, Bridge.ConvertGraphType(E3Bridge::ChartTypes.Line));
            Assert.Equal(ChartTypes.ColumnStacked, Bridge.ConvertGraphType(E3Bridge::ChartTypes.StackedColumn));
            Assert.Equal(ChartTypes.Funnel, Bridge.ConvertGraphType(E3Bridge::ChartTypes.Funnel));
            Assert.Equal(ChartTypes.BarClustered, Bridge.ConvertGraphType((E3Bridge::ChartTypes)99));

            Assert.Equal(GraphDefinitionListFieldIDs.SharedFlagFieldID, Bridge.ConvertFieldID(E3Bridge::GraphDefinitionListFieldID.IsPublic));
            Assert.Equal(GraphDefinitionListFieldIDs.LastRunJobNumFieldID, Bridge.ConvertFieldID(E3Bridge::GraphDefinitionListFieldID.LastRunJobNum));
            // ComponentID has no counterpart and falls back to the graph id.
            Assert.Equal(GraphDefinitionListFieldIDs.GraphIDFieldID, Bridge.ConvertFieldID(E3Bridge::GraphDefinitionListFieldID.ComponentID));
        }

        private class RecordingDashboardControl : IDashboardControlInterface
        {
            public DashboardThemeTypes DashboardTheme { get; set; }
            public void SetCallbackInterface(IDashboardNativeAPI dashboardCallback) { }
            public void DeInitDashboard() { }
            public void BindGraphDefinitions(List<GraphDefinitionListColumnDefinition> columnDefinitions, List<GraphDefinition> graphDefinitions) { }
            public void SetGraphDefinition(GraphDefinition graphDefinition) { }
            public void BindGraph(GraphDefinition graphDefinition, bool bMoreDataAvailable) { }
            public void BindGraphSeriesData(int graphID, List<GraphSeriesDefinition> seriesCollection) { }
            public void SetDashboardInfo(DashboardBusObj dashboardInfo) { }
            public void SetLocalizedStrings(List<LocalizedString> localizedStrings) { }
            public void DeleteCurrentGraph() { }
            public void CopyCurrentGraph() { }
            public void RefreshCurrentView() { }
            public void SetHierarchyList(List<GraphHierarchyDefinition> hierarchyCollection) { }
            public void SetProjectionArchiveList(List<ProjectionArchiveDefinition> projectionArchiveCollection) { }
            public void SetGraphArchiveList(List<GraphArchiveDefinition> graphArchiveCollection) { }
            public void SetKeyValueStringCollection(List<KeyValueString> keyValuePairs) { }
            public void SetTextMessage(string strTextMessage) { }
        }
    }
}

/*
 * Tests ReflectionHelper on GraphDefinition objects. It covers static reads and existence checks
 * of plain and dotted property paths, an instance wrapper whose BindingFlags decide which
 * properties it can see, and lookup of assemblies, types and methods by name. Each test builds its
 * own graph, mostly through Graph(), so no state passes between tests. The assertions fix which
 * inputs must give null or false rather than throw.
 */
using System;
using System.Reflection;
using LANVITOR.BaseWPFComponents.DashboardControls;
using LANVITOR.BaseWPFComponents.Utilities;
using Xunit;

namespace LANVITOR.Tests
{
    // WPF does not load under Mono, so only 001's WPF-free code is tested here: ReflectionHelper,
    // through which the graph lists read each column's value off a GraphDefinition.
    public class BaseWPFComponentsTests
    {
        /// <summary>
        /// Builds a graph that holds one value of each kind the list columns read: an int id, two
        /// strings, a DateTime and a nested hierarchy whose name is reached through a dotted path.
        /// </summary>
        private static GraphDefinition Graph()
        {
            return new GraphDefinition
            {
                GraphDefinitionID = 7,
                GraphDescription = "Sales by region",
                StartingViewDescription = "Component",
                GraphCreated = new DateTime(2024, 2, 29),
                GraphHierarchy = new GraphHierarchyDefinition { HierarchyName = "Regions" }
            };
        }

        [Fact]
        public void GetProperty_ReadsTheListColumnsOffAGraphDefinition()
        {
            GraphDefinition graph = Graph();

            // The column names GraphDefinitionListControl maps its field ids to.
            Assert.Equal("Sales by region", ReflectionHelper.GetProperty(graph, "GraphDescription"));
            Assert.Equal("Component", ReflectionHelper.GetProperty(graph, "StartingViewDescription"));
            // The value comes back as an object holding an int, so it equals the boxed 7 and not a
            // string "7".
            Assert.Equal(7, ReflectionHelper.GetProperty(graph, "GraphDefinitionID"));
            // The cast picks the typed Assert.Equal overload, so the two DateTime values are
            // compared directly.
            Assert.Equal(new DateTime(2024, 2, 29), (DateTime)ReflectionHelper.GetProperty(graph, "GraphCreated"));
            // A dotted path reads GraphHierarchy first and then reads HierarchyName on the object
            // that step returns.
            Assert.Equal("Regions", ReflectionHelper.GetProperty(graph, "GraphHierarchy.HierarchyName"));

            // Missing or empty names, a null object and a null step all give null.
            Assert.Null(ReflectionHelper.GetProperty(graph, "NoSuchColumn"));
            Assert.Null(ReflectionHelper.GetProperty(graph, ""));
            Assert.Null(ReflectionHelper.GetProperty(null, "GraphDescription"));
            // With the hierarchy cleared, the first step of the path yields null, and the lookup
            // is expected to stop there and return null instead of throwing.
            graph.GraphHierarchy = null;
            Assert.Null(ReflectionHelper.GetProperty(graph, "GraphHierarchy.HierarchyName"));
        }

        [Fact]
        public void PropertyExists_ChecksEachStepOfADottedPathByDeclaredType()
        {
            // The test name says each step is checked against its declared type, so a fresh graph
            // with no values set is enough to resolve the dotted path.
            GraphDefinition graph = new GraphDefinition();

            Assert.True(ReflectionHelper.PropertyExists(graph, "GraphDescription"));
            Assert.True(ReflectionHelper.PropertyExists(graph, "GraphHierarchy.HierarchyName"));
            // The first step exists but the second does not, so the whole path counts as missing.
            Assert.False(ReflectionHelper.PropertyExists(graph, "GraphHierarchy.NoSuchLevel"));
            Assert.False(ReflectionHelper.PropertyExists(graph, "NoSuchColumn"));
            Assert.False(ReflectionHelper.PropertyExists(null, "GraphDescription"));
        }

        [Fact]
        public void Instance_GetsAndSetsWithItsFlagsAndIgnoresUnknownProperties()
        {
            GraphDefinition graph = Graph();
            ReflectionHelper helper = new ReflectionHelper(graph);

            helper.SetProperty("GraphDescription", "Renamed");
            // An unknown name and a string that does not fit the int id are both expected to be
            // ignored without throwing, as the id still reading 7 below shows.
            helper.SetProperty("NoSuchColumn", "ignored");
            helper.SetProperty("GraphDefinitionID", "not a number");
            Assert.Equal("Renamed", graph.GraphDescription);
            Assert.Equal(7, graph.GraphDefinitionID);
            Assert.Equal("Renamed", helper.GetProperty("GraphDescription"));
            Assert.True(helper.PropertyExists("GraphHierarchy.HierarchyName"));

            // Flags without Instance find no instance property.
            helper.Flags = BindingFlags.Static | BindingFlags.Public;
            Assert.Null(helper.GetProperty("GraphDescription"));
            // Putting Instance back makes the same lookup succeed again, so the flags are applied
            // on each call and not fixed when the helper is made.
            helper.Flags = BindingFlags.Instance | BindingFlags.Public;
            Assert.Equal("Renamed", helper.GetProperty("GraphDescription"));
        }

        [Fact]
        public void CreateObjectAndCallMethod_FindTypesAndMethodsByName()
        {
            // Looks up the assembly by the simple name of the assembly that holds GraphDefinition
            // and expects that same Assembly object back.
            Assembly dto = ReflectionHelper.GetAssembly(typeof(GraphDefinition).Assembly.GetName().Name);
            Assert.Same(typeof(GraphDefinition).Assembly, dto);
            Assert.Null(ReflectionHelper.GetAssembly("NoSuchAssembly"));

            // Type names match case-insensitively; an unknown name gives null.
            object created = ReflectionHelper.CreateObject(dto, "lanvitor.basewpfcomponents.dashboardcontrols.graphdefinition");
            Assert.IsType<GraphDefinition>(created);
            Assert.Null(ReflectionHelper.CreateObject(dto, "NoSuchType"));
            // A null assembly also gives null when a Type is passed instead of a name.
            Assert.Null(ReflectionHelper.CreateObject(null, typeof(GraphDefinition)));

            // CreateClone takes no parameters, so null is passed as the argument array.
            GraphDefinition clone = (GraphDefinition)ReflectionHelper.CallMethod(Graph(), "CreateClone", null);
            Assert.Equal("Sales by region", clone.GraphDescription);
            Assert.Null(ReflectionHelper.CallMethod(Graph(), "NoSuchMethod", null));
        }
    }
}

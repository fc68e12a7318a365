/*
 * Tests the logic inside the data objects. It covers how a graph clones its series and archives,
 * how a one-letter subset code maps to an option and back, and how SetupDataDTO stores the current
 * language and theme in the last entry of each list. It also covers the mapping from theme numbers
 * to theme types, exception messages taken from ErrorInfo, and reading settings from the
 * application config. Each test builds fresh objects. The config test needs a TestSetting entry in
 * the test assembly's config file.
 */
using System.Collections.Generic;
using DashboardDataDTO;
using LANVITOR.BaseWPFComponents.DashboardControls;
using Xunit;

namespace LANVITOR.Tests
{
    public class DtoTests
    {
        [Fact]
        public void CreateClone_CopiesAsNewGraphWithClonedSeriesAndArchives()
        {
            // The source sets the fields the clone treats in different ways: an id it resets, a
            // dashboard object it drops and a hierarchy it shares.
            GraphDefinition source = new GraphDefinition
            {
                GraphDefinitionID = 42,
                GraphName = "Sales",
                DashboardObject = new DashboardBusObj(),
                GraphHierarchy = new GraphHierarchyDefinition(),
                DataSelectionDescription = "selection"
            };
            // SeriesNumber 2 lets the clone's DisplaySeriesNumber be checked as 3. DashboardID and
            // the data item are set so the clone can be seen to leave them out.
            GraphSeriesDefinition series = new GraphSeriesDefinition { SeriesNumber = 2, MetricCode = "REV", DashboardID = "D1" };
            series.SeriesDataValues.Add(new GraphSeriesDataItem { DataValue = 5 });
            source.SeriesDefinitions.Add(series);
            source.GraphArchivesDefinitions.Add(new GraphArchiveDefinition { ArchiveID = 9, ProjectionName = "P" });

            GraphDefinition clone = source.CreateClone();

            // The clone starts as a new graph with id 0 and no DashboardObject, while plain values
            // such as the name and the selection text carry over.
            Assert.Equal(0, clone.GraphDefinitionID);
            Assert.Equal("Sales", clone.GraphName);
            Assert.Null(clone.DashboardObject);
            Assert.Equal("selection", clone.DataSelectionDescription);
            // The hierarchy is shared by reference, but the list of series axis names is a new
            // instance.
            Assert.Same(source.GraphHierarchy, clone.GraphHierarchy);
            Assert.NotSame(source.SeriesAxisElementNames, clone.SeriesAxisElementNames);
            GraphSeriesDefinition seriesClone = Assert.Single(clone.SeriesDefinitions);
            Assert.NotSame(series, seriesClone);
            Assert.Equal("REV", seriesClone.MetricCode);
            Assert.Equal(3, seriesClone.DisplaySeriesNumber);
            // Series data values and the dashboard id are not copied, so both are null in the
            // series clone.
            Assert.Null(seriesClone.SeriesDataValues);
            Assert.Null(seriesClone.DashboardID);
            GraphArchiveDefinition archiveClone = Assert.Single(clone.GraphArchivesDefinitions);
            Assert.NotSame(source.GraphArchivesDefinitions[0], archiveClone);
            Assert.Equal(9, archiveClone.ArchiveID);
            Assert.Equal("P", archiveClone.ProjectionName);

            // When both lists are null the clone gets null lists as well, not empty ones.
            source.SeriesDefinitions = null;
            source.GraphArchivesDefinitions = null;
            Assert.Null(source.CreateClone().SeriesDefinitions);
            Assert.Null(source.CreateClone().GraphArchivesDefinitions);
        }

        [Fact]
        public void SubsetNumberType_MapsOptionToCodeAndBack()
        {
            GraphDefinition graph = new GraphDefinition();
            // A new graph reports code A, the code that later selects ActualCount.
            Assert.Equal("A", graph.SubsetNumberType);
            graph.SubsetNumberType = "P";
            Assert.Equal(SubsetOptions.Percentage, graph.SubsetOption);
            Assert.Equal("P", graph.SubsetNumberType);
            graph.SubsetNumberType = "A";
            Assert.Equal(SubsetOptions.ActualCount, graph.SubsetOption);
            // An empty code selects Percentage, the same as P.
            graph.SubsetNumberType = "";
            Assert.Equal(SubsetOptions.Percentage, graph.SubsetOption);
            // Option value 5 maps back to an empty string.
            graph.SubsetOption = (SubsetOptions)5;
            Assert.Equal(string.Empty, graph.SubsetNumberType);
        }

        [Fact]
        public void SetupData_CurrentLanguageAndThemeAreTheLastEntries()
        {
            SetupDataDTO setup = new SetupDataDTO();
            // With no language or theme lists, both current values read as empty and the theme
            // type falls back to the Office 2007 blue value.
            Assert.Equal(string.Empty, setup.CurrentLanguageCode);
            Assert.Equal(string.Empty, setup.CurrentTheme);
            Assert.Equal(DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE, setup.CurrentThemeType);

            setup.AvailableLanguages = new List<KeyValueString>();
            // Setting the current language on an empty list adds nothing, because the value is
            // only written into an existing last entry.
            setup.CurrentLanguageCode = "fr";
            Assert.Empty(setup.AvailableLanguages);

            setup.AvailableLanguages.Add(new KeyValueString { Key = "English", Value = "en" });
            setup.AvailableLanguages.Add(new KeyValueString { Key = "German", Value = "de" });
            // The current language is read from the last entry, here the German one with Value de.
            Assert.Equal("de", setup.CurrentLanguageCode);
            setup.CurrentLanguageCode = "fr";
            // Setting it rewrites the last entry in place rather than adding one: the count stays
            // 2 and that entry's Key now reads fr.
            Assert.Equal(2, setup.AvailableLanguages.Count);
            Assert.Equal("fr", setup.CurrentLanguageCode);
            Assert.Equal("fr", setup.AvailableLanguages[1].Key);

            setup.AvailableThemes = new List<KeyValueString> { new KeyValueString { Key = "Blue", Value = "0" } };
            // The theme works the same way with a single entry, and a current theme of 3 maps to
            // the Office 2007 aqua type.
            setup.CurrentTheme = "3";
            Assert.Single(setup.AvailableThemes);
            Assert.Equal("3", setup.CurrentTheme);
            Assert.Equal(DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007AQUA, setup.CurrentThemeType);
        }

        [Fact]
        public void MapThemeType_MapsOneToSevenAndElseBlue()
        {
            // Numbers 1 to 7 each pick a type and are checked here at 1, 6 and 7. The values 0, 8
            // and -1 below all fall back to blue.
            Assert.Equal(DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLACK, SetupDataDTO.MapThemeType(1));
            Assert.Equal(DashboardThemeTypes.DASHBOARDTHEME_WINDOWSXP, SetupDataDTO.MapThemeType(6));
            Assert.Equal(DashboardThemeTypes.DASHBOARDTHEME_JDADEFAULT, SetupDataDTO.MapThemeType(7));
            Assert.Equal(DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE, SetupDataDTO.MapThemeType(0));
            Assert.Equal(DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE, SetupDataDTO.MapThemeType(8));
            Assert.Equal(DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE, SetupDataDTO.MapThemeType(-1));
        }

        [Fact]
        public void DashboardException_MessageComesFromErrorInfo()
        {
            // Message is the ErrorMessage of the wrapped ErrorInfo, and ErrorDetails exposes that
            // ErrorInfo's code.
            DashboardException error = new DashboardException(new ErrorInfo { ErrorCode = DashboardErrors.InvalidLogin, ErrorMessage = "Wrong password" });
            Assert.Equal("Wrong password", error.Message);
            Assert.Equal(DashboardErrors.InvalidLogin, error.ErrorDetails.ErrorCode);
            // The constructor accepts a null ErrorInfo, but reading Message afterwards throws
            // NullReferenceException.
            Assert.Throws<System.NullReferenceException>(() => new DashboardException(null).Message);
        }

        [Fact]
        public void GetConfigSetting_ReadsTheApplicationConfigFile()
        {
            // The value comes from a TestSetting entry in the test assembly's config file, and a
            // key that is not there gives null.
            Assert.Equal("read from the test assembly's config", DashboardConfiguration.GetConfigSetting("TestSetting"));
            Assert.Null(DashboardConfiguration.GetConfigSetting("NoSuchSetting"));
        }
    }
}

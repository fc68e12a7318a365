/*
 * Defines the serializable error record, the exception that wraps it, and the setup payload
 * carrying localized strings, languages, themes, companies, dashboard data and a token.
 * SetupDataDTO treats the last entry of its language and theme lists as the current choice. Its
 * CurrentLanguageCode and CurrentTheme properties are not data members: they read and replace that
 * last entry rather than storing a value of their own. CurrentThemeType turns the current theme,
 * held as a numeric string, into a theme enum through MapThemeType.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DashboardDataDTO
{
    [DataContract]
    public class ErrorInfo
    {
        [DataMember]
        public string ErrorMessage
        {
            get;
            set;
        }

        [DataMember]
        public DashboardErrors ErrorCode
        {
            get;
            set;
        }

        public ErrorInfo()
        {
        }
    }

    /// <summary>
    /// Exception whose Message comes from the wrapped ErrorInfo rather than from a string passed to
    /// the base constructor.
    /// </summary>
    public class DashboardException : Exception
    {
        public DashboardException(ErrorInfo errorDetails)
        {
            ErrorDetails = errorDetails;
        }

        public ErrorInfo ErrorDetails
        {
            get;
            private set;
        }

        public override string Message
        {
            get
            {
                return ErrorDetails.ErrorMessage;
            }
        }
    }

    [DataContract]
    public class SetupDataDTO
    {
        [DataMember]
        public List<LANVITOR.BaseWPFComponents.DashboardControls.LocalizedString> LocalizedStrings { get; set; }

        [DataMember]
        public LANVITOR.BaseWPFComponents.DashboardControls.DashboardBusObj DashboardData { get; set; }

        [DataMember]
        public Guid AuthenticationToken { get; set; }

        /// <summary>
        /// Not a data member: the current language is the last entry of AvailableLanguages, so only
        /// the list is serialized and this property reads or rewrites that entry.
        /// </summary>
        public string CurrentLanguageCode
        {
            get
            {
                if (this.AvailableLanguages == null || this.AvailableLanguages.Count == 0)
                {
                    return string.Empty;
                }
                return this.AvailableLanguages[this.AvailableLanguages.Count - 1].Value;
            }
            set
            {
                // With a null or empty list the setter silently drops the value instead of adding
                // a first entry.
                if (this.AvailableLanguages == null || this.AvailableLanguages.Count == 0)
                {
                    return;
                }
                // Replaces the last entry in place, so the list length stays the same; the new
                // entry uses the code as both Key and Value, and the old entry's Key and
                // DashboardID are not kept.
                this.AvailableLanguages.RemoveAt(this.AvailableLanguages.Count - 1);
                this.AvailableLanguages.Add(new LANVITOR.BaseWPFComponents.DashboardControls.KeyValueString() { Key = value, Value = value });
            }
        }

        [DataMember]
        public List<LANVITOR.BaseWPFComponents.DashboardControls.KeyValueString> AvailableLanguages { get; set; }

        [DataMember]
        public List<LANVITOR.BaseWPFComponents.DashboardControls.KeyValueString> AvailableThemes { get; set; }

        [DataMember]
        public List<LANVITOR.BaseWPFComponents.DashboardControls.KeyValueString> CompanyList { get; set; }

        /// <summary>
        /// Derived only from CurrentTheme: an empty theme gives Office 2007 Blue, otherwise the
        /// string must be an integer for Convert.ToInt32, e.g. "3" maps to Aqua.
        /// </summary>
        public LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes CurrentThemeType
        {
            get
            {
                string mapThemeType = this.CurrentTheme;
                if (string.IsNullOrEmpty(mapThemeType))
                {
                    return LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE;
                }
                return MapThemeType(Convert.ToInt32(mapThemeType));
            }
        }

        /// <summary>
        /// Same last-entry rule as CurrentLanguageCode, applied to AvailableThemes; the setter
        /// likewise does nothing on a null or empty list.
        /// </summary>
        public string CurrentTheme
        {
            get
            {
                if (this.AvailableThemes == null || this.AvailableThemes.Count == 0)
                {
                    return string.Empty;
                }
                return this.AvailableThemes[this.AvailableThemes.Count - 1].Value;
            }
            set
            {
                if (this.AvailableThemes == null || this.AvailableThemes.Count == 0)
                {
                    return;
                }
                this.AvailableThemes.RemoveAt(this.AvailableThemes.Count - 1);
                this.AvailableThemes.Add(new LANVITOR.BaseWPFComponents.DashboardControls.KeyValueString() { Key = value, Value = value });
            }
        }

        [DataMember]
        public int CurrentApplicationMode { get; set; }

        [DataMember]
        public bool HasDashboardAccess { get; set; }

        /// <summary>
        /// Maps the stored theme number to the enum: 1 to 7 select a named theme, and every other
        /// value, including 0 and negatives, falls back to Office 2007 Blue.
        /// </summary>
        public static LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes MapThemeType(int nativeThemeType)
        {
            LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes theme;
            switch (nativeThemeType)
            {
                case 1:
                    theme = LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLACK;
                    break;
                case 2:
                    theme = LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007SILVER;
                    break;
                case 3:
                    theme = LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007AQUA;
                    break;
                case 4:
                    theme = LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_OFFICE2003;
                    break;
                case 5:
                    theme = LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_OFFICEXP;
                    break;
                case 6:
                    theme = LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_WINDOWSXP;
                    break;
                case 7:
                    theme = LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_JDADEFAULT;
                    break;
                default:
                    theme = LANVITOR.BaseWPFComponents.DashboardControls.DashboardThemeTypes.DASHBOARDTHEME_OFFICE2007BLUE;
                    break;
            }
            return theme;
        }
    }

    /// <summary>
    /// NoError is the first member and therefore the zero value, which is what ErrorInfo.ErrorCode
    /// holds until it is set.
    /// </summary>
    public enum DashboardErrors
    {
        NoError,
        NotLoggedIn,
        InvalidLogin,
        LoginExpired,
        ServerUnavailable
    }
}

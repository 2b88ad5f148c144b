/*
 * Two parallel records of the same ten accessibility and appearance values. AccSettingsC is the
 * internal form held by Settings.AccSettings, and AccSettings is the public form with a multi-line
 * ToString. Both conversion methods copy field by field, so a field added to one type must be
 * added to both methods and to ToString, or it is dropped in the round trip.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Windows;
using com.sap.nw.nwbc.util.trace;
using com.sap.nw.nwbc.util.sqlite.Internals;

namespace com.sap.nw.nwbc.settings
{
    internal class AccSettingsC
    {
        public bool IsRtl;
        public bool IsAccMode;
        public bool IsAnimatedFocusOn;
        public string Theme;
        public double FontSize;
        public double OpticalZoom;
        public string BrandingImageFileLocation;
        public bool AllowDataExtraction;
        public string CustomTheme;
        public string CustomThemeFileLocation;

        /// <summary>
        /// Returns a new object and leaves the source unchanged; value fields are copied and
        /// strings are shared by reference.
        /// </summary>
        public AccSettings ConvertToAccSettings()
        {
            AccSettings accSettings = new AccSettings();
            accSettings.IsAccMode = IsAccMode;
            accSettings.IsRtl = IsRtl;
            accSettings.IsAnimatedFocusOn = IsAnimatedFocusOn;
            accSettings.FontSize = FontSize;
            accSettings.Theme = Theme;
            accSettings.OpticalZoom = OpticalZoom;
            accSettings.BrandingImageFileLocation = BrandingImageFileLocation;
            accSettings.AllowDataExtraction = AllowDataExtraction;
            accSettings.CustomTheme = CustomTheme;
            accSettings.CustomThemeFileLocation = CustomThemeFileLocation;
            return accSettings;

        }

        /// <summary>
        /// A null accs throws NullReferenceException on the first field read.
        /// </summary>
        public static AccSettingsC ConvertToAccSettingC(AccSettings accs)
        {
            AccSettingsC accSettings = new AccSettingsC();
            accSettings.IsAccMode = accs.IsAccMode;
            accSettings.IsAnimatedFocusOn = accs.IsAnimatedFocusOn;
            accSettings.IsRtl = accs.IsRtl;
            accSettings.FontSize = accs.FontSize;
            accSettings.Theme = accs.Theme;
            accSettings.OpticalZoom = accs.OpticalZoom;
            accSettings.BrandingImageFileLocation = accs.BrandingImageFileLocation;
            accSettings.AllowDataExtraction = accs.AllowDataExtraction;
            accSettings.CustomTheme = accs.CustomTheme;
            accSettings.CustomThemeFileLocation = accs.CustomThemeFileLocation;
            return accSettings;
        }
    }

    public class AccSettings
    {
        public bool IsRtl;
        public bool IsAccMode;
        public bool IsAnimatedFocusOn;
        public string Theme;
        public double FontSize;
        public double OpticalZoom;
        public string BrandingImageFileLocation;
        public bool AllowDataExtraction;
        public string CustomTheme;
        public string CustomThemeFileLocation;

        /// <summary>
        /// Prints one "Name: value" pair per line, joined by Environment.NewLine with no trailing
        /// newline. Doubles and booleans use the current culture, so a FontSize of 1.5 prints as
        /// "1,5" under a comma-decimal culture.
        /// </summary>
        public override string ToString()
        {
            return $"IsRtl: {IsRtl}{Environment.NewLine}"
                   + $"IsAccMode: {IsAccMode}{Environment.NewLine}"
                   + $"IsAnimatedFocusOn: {IsAnimatedFocusOn}{Environment.NewLine}"
                   + $"Theme: {Theme}{Environment.NewLine}"
                   + $"FontSize: {FontSize}{Environment.NewLine}"
                   + $"OpticalZoom: {OpticalZoom}{Environment.NewLine}"
                   + $"BrandingImageFileLocation: {BrandingImageFileLocation}{Environment.NewLine}"
                   + $"AllowDataExtraction: {AllowDataExtraction}{Environment.NewLine}"
                   + $"CustomTheme: {CustomTheme}{Environment.NewLine}"
                   + $"CustomThemeFileLocation: {CustomThemeFileLocation}";
        }
    }
}

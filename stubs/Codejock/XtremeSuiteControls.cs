// Stand-in for the Codejock Xtreme SuiteControls ActiveX library (XtremeSuiteControls): only the
// theme settings the program calls.
using XtremeCommandBars;

namespace XtremeSuiteControls
{
    public enum XTPTabAppearanceStyle { xtpTabThemeOffice2013, xtpTabThemeVisualStudio2010 }
    public enum XTPTabColorStyle { xtpTabColorDefault, xtpTabColorAll, xtpTabColorOffice2013 }
    public enum AppearanceStyle { xtpAppearanceOffice2003, xtpAppearanceOffice2013, xtpAppearanceResource }

    public interface SuiteControlsGlobalSettings
    {
        ResourceImages ResourceImages { get; }
    }

    public class SuiteControlsGlobalSettingsClass : SuiteControlsGlobalSettings
    {
        private readonly ResourceImages fImagens = new ResourceImages();
        public ResourceImages ResourceImages { get { return fImagens; } }
    }

    public class TabPaintManager
    {
        /// <summary>
        /// This is only stored here, while in Codejock setting it turns off Luna colors.
        /// </summary>
        public bool DisableLunaColors { get; set; }
    }
}

/*
 * Sets up the blue Office 2007 ribbon theme; SetTema passes its DLL path and INI name to
 * ResourceImages.LoadFromFile for both the command bars and the suite controls.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2007Blue : TemaUtil {

		public TemaOffice2007Blue() {
			fID = 2890;
			fArquivoDll = @"Dlls\Office2007.dll";
			fArquivoIni = @"Office2007Blue.ini";
			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowBlueBackColor;
			fNome = "Azul 2007";

			fVisualTheme = XTPVisualTheme.xtpThemeRibbon;
			fButtonStyle = XTPButtonStyle.xtpButtonAutomatic;
			fTabAppearance = XTPTabAppearanceStyle.xtpTabThemeVisualStudio2010;
			fAppearance = AppearanceStyle.xtpAppearanceResource;
			fTabColor = XTPTabColorStyle.xtpTabColorAll;
		}

	}
}

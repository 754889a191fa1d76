/*
 * Sets up the black Office 2007 ribbon theme with gray alternate grid rows; it is external, so its
 * DLL must exist or SetTema falls back to the default.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2007Blak : TemaUtil {

		public TemaOffice2007Blak() {
			fID = 2892;
			fArquivoDll = @"Dlls\Office2007.dll";
			fArquivoIni = @"Office2007Black.ini";
			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowBlackBackColor;
			fNome = "Preto 2007";

			fVisualTheme = XTPVisualTheme.xtpThemeRibbon;
			fButtonStyle = XTPButtonStyle.xtpButtonAutomatic;
			fTabAppearance = XTPTabAppearanceStyle.xtpTabThemeVisualStudio2010;
			fAppearance = AppearanceStyle.xtpAppearanceResource;
			fTabColor = XTPTabColorStyle.xtpTabColorAll;
		}

	}
}

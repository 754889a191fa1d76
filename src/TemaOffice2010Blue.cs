/*
 * Sets up the blue Office 2010 ribbon theme; its ID 2895 is what SetTema(int) matches against
 * Lista to pick it.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2010Blue : TemaUtil {

		public TemaOffice2010Blue() {
			fID = 2895;
			fArquivoDll = @"Dlls\Office2010.dll";
			fArquivoIni = @"Office2010Blue.ini";
			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowBlueBackColor;
			fNome = "Azul 2010";

			fVisualTheme = XTPVisualTheme.xtpThemeRibbon;
			fButtonStyle = XTPButtonStyle.xtpButtonCaption;
			fTabAppearance = XTPTabAppearanceStyle.xtpTabThemeVisualStudio2010;
			fAppearance = AppearanceStyle.xtpAppearanceResource;
			fTabColor = XTPTabColorStyle.xtpTabColorAll;
		}

	}
}

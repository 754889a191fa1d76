/*
 * Sets up the black Office 2010 ribbon theme with a caption-style system button; its skin is read
 * from Office2010.dll using the INI name below.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2010Blak : TemaUtil {

		public TemaOffice2010Blak() {
			fID = 2897;
			fArquivoDll = @"Dlls\Office2010.dll";
			fArquivoIni = @"Office2010Black.ini";
			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowBlackBackColor;
			fNome = "Preto 2010";

			fVisualTheme = XTPVisualTheme.xtpThemeRibbon;
			fButtonStyle = XTPButtonStyle.xtpButtonCaption;
			fTabAppearance = XTPTabAppearanceStyle.xtpTabThemeVisualStudio2010;
			fAppearance = AppearanceStyle.xtpAppearanceResource;
			fTabColor = XTPTabColorStyle.xtpTabColorAll;
		}

	}
}

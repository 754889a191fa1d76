/*
 * Sets up the silver Office 2010 ribbon theme; being non-internal, it makes SetTema turn the
 * Office 2007 frame on for the command bars after applying it.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2010Silver : TemaUtil {

		public TemaOffice2010Silver() {
			fID = 2896;
			fArquivoDll = @"Dlls\Office2010.dll";
			fArquivoIni = @"Office2010Silver.ini";
			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowAquaBackColor;
			fNome = "Prata 2010";

			fVisualTheme = XTPVisualTheme.xtpThemeRibbon;
			fButtonStyle = XTPButtonStyle.xtpButtonCaption;
			fTabAppearance = XTPTabAppearanceStyle.xtpTabThemeVisualStudio2010;
			fAppearance = AppearanceStyle.xtpAppearanceResource;
			fTabColor = XTPTabColorStyle.xtpTabColorAll;
		}

	}
}

/*
 * Sets up the white Office 2013 theme; UpdateControlsLayout and UpdateControlLayout test for this
 * type to paint forms, panels, group boxes and tab pages white instead of SystemColors.Control.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2013 : TemaUtil {

		public TemaOffice2013() {
			fID = 2899;
			fArquivoDll = System.IO.Path.Combine("DLLs", "Office2013.dll");
			fArquivoIni = @"Office2013White.ini";
			fNome = "Branco 2013";

			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowAquaBackColor;

			fVisualTheme = XTPVisualTheme.xtpThemeOffice2013;
			fButtonStyle = XTPButtonStyle.xtpButtonCaption;
			fTabAppearance = XTPTabAppearanceStyle.xtpTabThemeOffice2013;
			fAppearance = AppearanceStyle.xtpAppearanceOffice2013;
			fTabColor = XTPTabColorStyle.xtpTabColorOffice2013;
		}

	}
}

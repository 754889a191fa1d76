/*
 * Defines the built-in blue theme, which is also the fallback held in TemaUtil.TemaPadrao.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2003 : TemaUtil {

		public TemaOffice2003() {
			fID = 2903;
			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowBlueBackColor;
			fNome = "Azul 2003";

			fVisualTheme = XTPVisualTheme.xtpThemeOffice2003;
			fButtonStyle = XTPButtonStyle.xtpButtonAutomatic;
			fAppearance = AppearanceStyle.xtpAppearanceOffice2003;
			fTabColor = XTPTabColorStyle.xtpTabColorAll;

			// Internal, so SetTema loads no skin DLL and leaves the Office 2007 frame off.
			fInterno = true;
		}

	}
}

/*
 * Configures the Aqua ribbon theme, whose skin comes from the Office2007 DLL and the INI named
 * below; SetTema uses the default theme instead when that DLL is absent.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2007Aqua : TemaUtil {

		public TemaOffice2007Aqua() {
			fID = 2893;
			fArquivoDll = @"Dlls\Office2007.dll";
			fArquivoIni = @"Office2007Aqua.ini";
			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowAquaBackColor;
			fNome = "Aqua 2007";

			fVisualTheme = XTPVisualTheme.xtpThemeRibbon;
			fButtonStyle = XTPButtonStyle.xtpButtonCaption;
			fTabAppearance = XTPTabAppearanceStyle.xtpTabThemeVisualStudio2010;
			fAppearance = AppearanceStyle.xtpAppearanceResource;
			fTabColor = XTPTabColorStyle.xtpTabColorAll;
		}

	}
}

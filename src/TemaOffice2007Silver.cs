/*
 * Sets up the silver Office 2007 ribbon theme; it reuses the Aqua grid row color, and
 * ArquivoDllCompleto resolves its DLL path against TemaUtil.BasePath.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;

	public class TemaOffice2007Silver : TemaUtil {
		public TemaOffice2007Silver() {
			fID = 2891;
			fArquivoDll = @"Dlls\Office2007.dll";
			fArquivoIni = @"Office2007Silver.ini";
			fAlternativeGridRowBackColor = TemaUtil.AlternativeRowAquaBackColor;
			fNome = "Prata 2007";

			fVisualTheme = XTPVisualTheme.xtpThemeRibbon;
			fButtonStyle = XTPButtonStyle.xtpButtonAutomatic;
			fTabAppearance = XTPTabAppearanceStyle.xtpTabThemeVisualStudio2010;
			fAppearance = AppearanceStyle.xtpAppearanceResource;
			fTabColor = XTPTabColorStyle.xtpTabColorAll;
		}

	}
}

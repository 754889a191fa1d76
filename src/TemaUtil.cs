/*
 * Holds one theme's settings for the Xtreme command bars and suite controls, filled in by each
 * subclass constructor. It also holds static state shared by the whole program: the lazily built
 * catalogue Lista with its IDs, the current theme fAtual, and the remembered AxCommandBars.
 * SetTema chooses the theme, falls back to the default when an external theme's DLL is missing,
 * loads the skin resources and repaints the command bars. Show, ShowDialog and the
 * UpdateControlsLayout overloads then walk a form's control tree and restyle each control from the
 * current theme.
 */
namespace Garlavel {
	using XtremeCommandBars;
	using XtremeSuiteControls;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows.Forms;
	using System.Drawing;
	using AxXtremeSuiteControls;
	using AxXtremeCommandBars;
	using Garlavel.Controls;

	public class TemaUtil {

		#region Alternative Grid Rows BackColor
		/// <summary>
		/// Color is a struct, so each theme copies one of these when it is built; changing a field
		/// later does not alter themes already in Lista.
		/// </summary>
		public static Color AlternativeRowBlueBackColor = Color.FromArgb(220, 234, 252);
		public static Color AlternativeRowBlackBackColor = Color.FromArgb(229, 229, 229);
		public static Color AlternativeRowAquaBackColor = Color.FromArgb(234, 236, 238);
		public static Color AlternativeRowSilverBackColor = Color.FromArgb(229, 229, 229);
		#endregion

		#region Temas
		/// <summary>
		/// Built in the static initializer; the same instance heads Lista and is the fallback in
		/// SetTema and Atual.
		/// </summary>
		protected static TemaUtil TemaPadrao = new TemaOffice2003();
		#endregion

		#region Propriedades Internas
		protected Color fAlternativeGridRowBackColor;
		protected int fID;
		protected string fArquivoDll = string.Empty;
		protected string fArquivoIni = string.Empty;
		protected string fNome = string.Empty;
		/// <summary>
		/// True when the theme needs no external skin DLL; SetTema then skips ExisteDll and
		/// resource loading.
		/// </summary>
		protected bool fInterno;
		#endregion

		#region Propriedades
		protected XTPVisualTheme fVisualTheme;
		protected XTPButtonStyle fButtonStyle;
		protected XTPTabAppearanceStyle fTabAppearance;
		protected AppearanceStyle fAppearance;
		/// <summary>
		/// Fields a subclass does not set keep their defaults, so TemaOffice2003 has the enum's
		/// zero TabAppearance; this TabColor default is overwritten by every theme shown.
		/// </summary>
		protected XTPTabColorStyle fTabColor = XTPTabColorStyle.xtpTabColorDefault;
		#endregion

		#region Implementação

		#region Propriedades

		/// <summary>
		/// Cor a ser utilizadas nas linhas de grids.
		/// </summary>
		public Color AlternativeGridRowBackColor {
			get { return fAlternativeGridRowBackColor; }
		}

		public int ID {
			get { return fID; }
		}

		public string Nome {
			get { return fNome; }
		}

		/// <summary>
		/// Returns the display name, which the SetTema warning uses and which a list control shows
		/// for a theme.
		/// </summary>
		public override string ToString() {
			return Nome;
		}

		public bool Interno {
			get {
				return fInterno;
			}
		}

		public XTPVisualTheme VisualTheme {
			get {
				return fVisualTheme;
			}
		}

		public XTPButtonStyle ButtonStyle {
			get {
				return fButtonStyle;
			}
		}

		public XTPTabAppearanceStyle TabAppearance {
			get {
				return fTabAppearance;
			}
		}

		public AppearanceStyle Appearance {
			get {
				return fAppearance;
			}
		}

		public XTPTabColorStyle TabColor {
			get { return fTabColor; }
		}

		#endregion

		#region Static Fields

		private static string fBasePath = null;
		/// <summary>
		/// Local de onde os arquivos estão sendo executados.
		/// </summary>
		public static string BasePath {
			get {
				// Computed once from the executing assembly's folder; assigning null through the
				// setter makes the next read recompute it.
				if (fBasePath == null) {
					fBasePath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
				}

				return fBasePath;
			}

			set { fBasePath = value; }
		}

		private string fArquivoDllCompleto;

		/// <summary>
		/// Cached per instance on first read, so setting BasePath afterwards does not change a path
		/// already computed.
		/// </summary>
		protected string ArquivoDllCompleto {
			get {
				if (fArquivoDllCompleto == null) {

					string caminho = BasePath;

					// Steps up one level when running from a folder named DLLS in any case,
					// because fArquivoDll already starts with Dlls; e.g. base <app>\Dlls becomes
					// <app>, giving <app>\Dlls\Office2007.dll.
					if (System.IO.Path.GetFileName(caminho).ToUpper() == "DLLS") {
						caminho = System.IO.Path.GetDirectoryName(caminho);
					}

					fArquivoDllCompleto = System.IO.Path.Combine(caminho, fArquivoDll);
				}

				return fArquivoDllCompleto;
			}
		}
		/// <summary>
		/// Tema atualmente carregado.
		/// </summary>
		private static TemaUtil fAtual = null;
		public static TemaUtil Atual {
			get {
				if (fAtual == null) {
					// Without an earlier SetTema, this finds the Lista entry of TemaPadrao's type,
					// which is the TemaPadrao instance itself as Lista's first item; nothing is
					// loaded and no command bars are touched.
					fAtual = Lista.Where(item => item.GetType().Equals(TemaPadrao.GetType())).FirstOrDefault();
				}

				return fAtual;
			}
		}

		private static int[] fListaIDs = null;
		/// <summary>
		/// Lista os IDs disponíveis.
		/// </summary>
		public static int[] ListaIDs {
			get {
				if (fListaIDs == null) {
					// Reading Lista builds the array and fills fListaIDs as a side effect; the
					// ToString result is discarded.
					Lista.ToString();
				}

				return fListaIDs;
			}
		}

		private static TemaUtil[] fLista = null;
		/// <summary>
		/// Lista todos os temas disponíveis.
		/// </summary>
		public static TemaUtil[] Lista {
			get {
				if (fLista == null) {
					// Built once in this order, default first; the IDs shown are all distinct, so
					// SetTema(int) finds at most one match, and fListaIDs follows the same order.
					fLista = new List<TemaUtil>() {
						TemaPadrao,
						new TemaOffice2007Aqua(),
						new TemaOffice2007Blak(),
						new TemaOffice2007Blue(),
						new TemaOffice2007Silver(),
						new TemaOffice2010Blak(),
						new TemaOffice2010Blue(),
						new TemaOffice2010Silver(),
						new TemaOffice2013(),
					}.ToArray();

					fListaIDs = Array.ConvertAll(fLista, f => f.ID);
				}

				return fLista;
			}
		}

		#endregion
		/// <summary>
		/// Tries fArquivoDll resolved against the current directory, then as given, then under
		/// BasePath via ArquivoDllCompleto, returning true at the first hit. SetTema calls it only
		/// for non-internal themes, whose path is set.
		/// </summary>
		public bool ExisteDll() {
			if (System.IO.File.Exists(System.IO.Path.GetFullPath(fArquivoDll))) { return true; }

			if (System.IO.File.Exists(fArquivoDll)) { return true; }

			return System.IO.File.Exists(ArquivoDllCompleto);
		}

		public static bool SetTema(int TemaAtual) {
			// An unknown ID yields null, which SetTema(TemaUtil) replaces with the default theme
			// without a warning.
			return SetTema(TemaUtil.Lista.Where(item => item.ID == TemaAtual).FirstOrDefault(), null);
		}

		public static bool SetTema(int TemaAtual, AxCommandBars commandBars = null) {
			return SetTema(TemaUtil.Lista.Where(item => item.ID == TemaAtual).FirstOrDefault(), commandBars);
		}

		public static bool SetTema(Type temaType, AxCommandBars commandBars = null) {
			// Needs a public parameterless constructor; the new instance is not the one held in
			// Lista.
			TemaUtil tema = (TemaUtil)Activator.CreateInstance(temaType);

			return SetTema(tema, commandBars);
		}

		public static bool SetTema(TemaUtil tema, AxCommandBars commandBars = null) {
			// Remembered for Show, ShowDialog and later SetTema calls made without command bars.
			if (commandBars != null) {
				fCommandBars = commandBars;
			}

			if (tema == null) {
				tema = TemaPadrao;
			}

			// A missing DLL switches to the default theme; the requested one stays in tema for the
			// warning below.
			if (tema.Interno == false && tema.ExisteDll() == false) {
				fAtual = TemaPadrao;
			} else {
				fAtual = tema;
			}

			// Loads the skin images into both the command bars and the suite controls global
			// settings, using the full path of ArquivoDllCompleto when File.Exists fails on it as
			// stored.
			if (fAtual.Interno == false) {
				XtremeCommandBars.CommandBarsGlobalSettings cbLocalThemeCommandResManager = new XtremeCommandBars.CommandBarsGlobalSettingsClass();

				if (System.IO.File.Exists(fAtual.ArquivoDllCompleto)) {
					cbLocalThemeCommandResManager.ResourceImages.LoadFromFile(fAtual.ArquivoDllCompleto, fAtual.fArquivoIni);
				} else {
					cbLocalThemeCommandResManager.ResourceImages.LoadFromFile(System.IO.Path.GetFullPath(fAtual.ArquivoDllCompleto), fAtual.fArquivoIni);
				}

				XtremeSuiteControls.SuiteControlsGlobalSettings cbLocalThemeControlsResManager = new XtremeSuiteControls.SuiteControlsGlobalSettingsClass();

				if (System.IO.File.Exists(fAtual.ArquivoDllCompleto)) {
					cbLocalThemeControlsResManager.ResourceImages.LoadFromFile(fAtual.ArquivoDllCompleto, fAtual.fArquivoIni);
				} else {
					cbLocalThemeControlsResManager.ResourceImages.LoadFromFile(System.IO.Path.GetFullPath(Atual.ArquivoDllCompleto), fAtual.fArquivoIni);
				}
			}

			// With command bars passed in, the theme is applied in full; otherwise only the
			// VisualTheme of the remembered ones changes.
			if (commandBars != null) {
				// The frame is turned off before the theme and metrics are refreshed, then turned
				// back on only when the theme finally applied is not internal.
				commandBars.EnableOffice2007Frame(false);

				commandBars.VisualTheme = fAtual.VisualTheme;

				commandBars.PaintManager.RefreshMetrics();
				commandBars.RecalcLayout();

				// Only a ribbon menu bar has a system button to restyle.
				RibbonBar ribbonBar = commandBars.ActiveMenuBar as RibbonBar;
				if (ribbonBar != null) {
					ribbonBar.SystemButton.Style = fAtual.ButtonStyle;
				}

				commandBars.AllowFrameTransparency(false);
				commandBars.EnableOffice2007Frame(!fAtual.Interno);

			} else if (fCommandBars != null) {
				fCommandBars.VisualTheme = fAtual.VisualTheme;
			}

			// IDs differ only after a fallback; e.g. requesting 2897 with Office2010.dll absent
			// makes fAtual the default 2903 and shows this warning, and the method still returns
			// true.
			if (tema.ID != fAtual.ID) {
				MessageBox.Show("Não foi possível carregar o tema [" + tema.ToString()
								+ "], não foi encontrado o aquivo [" + tema.ArquivoDllCompleto + "], foi carregado o tema [" + fAtual.ToString() + "] que estava disponível.",
								"Garlavel", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return true;
		}

		private static AxCommandBars fCommandBars = null;

		public static DialogResult ShowDialog(Form form, IWin32Window owner) {
			// If the remembered command bars sit on another form, the Office 2007 frame is
			// disabled and re-enabled on this form's handle, which reading Handle creates if
			// needed.
			if (fCommandBars != null) {
				var cbForm = fCommandBars.FindForm();
				if (cbForm == null || cbForm.Handle.ToInt32() != form.Handle.ToInt32()) {
					fCommandBars.DisableOffice2007FrameHandle(form.Handle.ToInt32());
					fCommandBars.EnableOffice2007FrameHandle(form.Handle.ToInt32());
				}
			}

			UpdateControlsLayout(form);
			// Any exception from showing is displayed in a message box, and the dialog then counts
			// as Cancel.
			try {
				if (owner == null) {
					return form.ShowDialog();
				} else {
					return form.ShowDialog(owner);
				}
			} catch (Exception er) {
				MessageBox.Show(er.ToString());
			}
			return DialogResult.Cancel;

		}

		public static void Show(Form form) {
			// Restyles before showing; the frame is enabled after Show, and only for forms with a
			// border once command bars have been remembered.
			UpdateControlsLayout(form);

			form.Show();

			if (fCommandBars != null) {
				if (form.FormBorderStyle != FormBorderStyle.None) {
					fCommandBars.EnableOffice2007FrameHandle(form.Handle.ToInt32());
				}
			}
		}

		/// <summary>
		/// Stores the command bars without applying any theme.
		/// </summary>
		public static void Configurar(AxCommandBars commandBars) {
			fCommandBars = commandBars;
		}

		public static bool IsNullCommandBars {
			get {
				return fCommandBars == null;
			}
		}

		/// <summary>
		/// Matches by simple type name rather than by type, and descends only into controls
		/// implementing IContainerControl.
		/// </summary>
		private static AxCommandBars FindCommandBars(Control.ControlCollection controls) {
			AxCommandBars cb = null;
			foreach (Control control in controls) {
				if (control.GetType().Name == typeof(AxCommandBars).Name) {
					cb = control as AxCommandBars;
				} else if (control is System.Windows.Forms.IContainerControl) {
					cb = FindCommandBars(control.Controls);
					if (cb != null) {
						break;
					}
				}

			}

			return cb;
		}

		/// <summary>
		/// Atualiza os controles conforme o tema aplicado.
		/// </summary>
		/// <param name="form"></param>
		public static void UpdateControlsLayout(Form form) {
			// With no theme chosen yet (fAtual null), the background is left as it is, but the
			// children are still restyled.
			if (form != null && fAtual != null) {
				if (fAtual is TemaOffice2013) {
					form.BackColor = Color.White;
				} else {
					form.BackColor = SystemColors.Control;
				}
			}

			UpdateControlsLayout(form.Controls);
		}

		/// <summary>
		/// Atualiza os controles conforme o tema aplicado.
		/// </summary>
		/// <param name="control"></param>
		public static void UpdateControlsLayout(UserControl control) {
			if (control != null && fAtual != null) {
				if (fAtual is TemaOffice2013) {
					control.BackColor = Color.White;
				} else {
					control.BackColor = SystemColors.Control;
				}
			}

			UpdateControlsLayout(control.Controls);
		}

		/// <summary>
		/// Restyles one control from the current theme, the default one when none was set yet. Only
		/// the first matching branch runs, so order matters for controls that fit
		/// several types.
		/// </summary>
		public static void UpdateControlLayout(Control control) {
			if (control is AxTabControl) {
				AxTabControl tabControl = control as AxTabControl;

				tabControl.Appearance = Atual.TabAppearance;
				tabControl.Color = Atual.TabColor;
				tabControl.PaintManager.DisableLunaColors = true;

			} else if (control is LabelEdit) {
				control.BackColor = Color.Transparent;

			} else if (control is System.Windows.Forms.Panel || control is System.Windows.Forms.GroupBox || control is FiltroPeriodo) {
				if (fAtual is TemaOffice2013) {
					control.BackColor = Color.White;
				} else {
					control.BackColor = SystemColors.Control;
				}

			} else if (control is DataGridViewEdit) {
				// Sets a static member, so the alternate row color applies to the DataGridViewEdit
				// type as a whole, not just to this control.
				DataGridViewEdit.AlternatingRowBackColor = Atual.fAlternativeGridRowBackColor;

			} else if (control is AxPushButton) {
				AxPushButton pushButton = control as AxPushButton;

				pushButton.Appearance = Atual.Appearance;
			} else if (control is AxRadioButton) {
				AxRadioButton radioButton = control as AxRadioButton;
				radioButton.Appearance = Atual.Appearance;

			} else if (control is AxGroupBox) {
				AxGroupBox groupBox = control as AxGroupBox;
				groupBox.Appearance = Atual.Appearance;
				if (fAtual is TemaOffice2013) {
					groupBox.BackColor = Color.White;
				} else {
					groupBox.BackColor = SystemColors.Control;
				}
			} else if (control is AxTabControlPage) {
				if (fAtual is TemaOffice2013) {
					control.BackColor = Color.White;
				} else {
					control.BackColor = SystemColors.Control;
				}
			}
		}

		/// <summary>
		/// Depth-first: each control's children are restyled before the control itself, so for Form
		/// &gt; Panel &gt; TabControl the tab control is done before the panel.
		/// </summary>
		private static void UpdateControlsLayout(Control.ControlCollection controls) {
			foreach (Control control in controls) {
				UpdateControlsLayout(control.Controls);
				UpdateControlLayout(control);
			}
		}
		#endregion
	}

}

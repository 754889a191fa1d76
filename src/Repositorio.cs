using AxXtremeCommandBars;
namespace Garlavel {
	using System.Windows.Forms;
	using XtremeCommandBars;

	public partial class Repositorio : System.Windows.Forms.Form {

		#region Singleton

		/// <summary>
		/// Created lazily on first access. The form is never shown and only hosts the shared image
		/// manager, whose icons are read through Icons.
		/// </summary>
		private static Repositorio fCurrent;

		private Repositorio() {
			InitializeComponent();
		}

		/// <summary>
		/// Obtém a instância atual da classe.
		/// </summary>
		public static Repositorio Current {
			get {
				if (fCurrent == null)
					fCurrent = new Repositorio();

				return fCurrent;
			}
		}

		#endregion

		#region Icons Implementação

		/// <summary>
		/// Obtém a coleção de ícones do repositiorio.
		/// </summary>
		public ImageManagerIcons Icons {
			get { return ImageManager.Icons; }
		}
		#endregion

	}
}

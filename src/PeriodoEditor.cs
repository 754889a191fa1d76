/*
 * UserControl for choosing PDVs and an inclusive month range, writing its result into lists the
 * caller owns. Editar must run first: it stores the caller's lists and server, fills the checklist
 * with every server PDV checked, and sets both month editors to the current month. Carregar then
 * applies the stored lists to the controls. PodeConfirmar validates and may swap the editors.
 * Confirmar clears and refills the same list objects in place.
 */
using Garlavel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace Garlavel {
  public partial class PeriodoEditor : UserControl {
    #region Private Fields

    private Servidor fServidor;
    /// <summary>
    /// Holds periods as "yyMM" strings and is the caller's own list, not a copy.
    /// </summary>
    private List<string> fPeriodos;
    private List<int> fListaPDVs;

    #endregion Private Fields

    #region Public Constructors

    public PeriodoEditor() {
      InitializeComponent();
    }

    #endregion Public Constructors

    #region Public Methods

    /// <summary>
    /// PDVs are appended without clearing listPDV, so a second call adds duplicates.
    /// </summary>
    public void Editar(Servidor servidor, List<string> periodos, List<int> listaPDVs) {
      fPeriodos = periodos;
      fListaPDVs = listaPDVs;
      fServidor = servidor;
      textFinal.Text = textInicio.Text = DateTime.Today.ToString("MM/yyyy");
      foreach (var pdv in fServidor.PDVs) {
        listPDV.Items.Add(pdv);
        listPDV.SetItemChecked(listPDV.Items.Count-1, true);
      }
    }

    public void Carregar() {
      for (var i=0; i<listPDV.Items.Count;i++) {
        // PDVs are matched by Numero; any unlisted PDV is unchecked.
        if (fListaPDVs.Contains(((PDV)listPDV.Items[i]).Numero)) {
          listPDV.SetItemChecked(i, true);
        } else {
          listPDV.SetItemChecked(i, false);
        }
      }
      // Sorting reorders the caller's list; "yyMM" strings within one century sort
      // chronologically, so "2312" comes before "2401".
      fPeriodos.Sort();
      var periodo = fPeriodos.FirstOrDefault();
      if (!string.IsNullOrEmpty(periodo)) {
        // Adding "01" supplies a day, so "2403" parses as "240301" and is shown as "03/2024".
        textInicio.Text = DateTime.ParseExact(periodo + "01", "yyMMdd", null).ToString("MM/yyyy");
      }
      periodo = fPeriodos.LastOrDefault();
      if (!string.IsNullOrEmpty(periodo)) {
        textFinal.Text = DateTime.ParseExact(periodo + "01", "yyMMdd", null).ToString("MM/yyyy");
      }
    }

    public bool PodeConfirmar() {
      Control focar = null;
      String mensagem = null;
      // Each check runs only while no message is set, so only the first failure is reported and
      // focused.
      if (mensagem == null && listPDV.CheckedItems.Count == 0) {
        mensagem = "Nenhum PDV selecionado!";
        focar = listPDV;
      }
      if (mensagem == null && !periodoValido(textInicio.Text)) {
        mensagem = "Período inicial inválido!";
        focar = textInicio;
      }
      if (mensagem == null && !periodoValido(textFinal.Text)) {
        mensagem = "Período final inválido!";
        focar = textFinal;
      }
      // A reversed range raises no message; the two editors are swapped instead.
      if (mensagem == null && DateTime.ParseExact("01/" + textFinal.Text, "dd/MM/yyyy", null) < DateTime.ParseExact("01/" + textInicio.Text, "dd/MM/yyyy", null)) {
        var final = textFinal.Text;
        textFinal.Text = textInicio.Text;
        textInicio.Text = final;
      }
      if (!String.IsNullOrEmpty(mensagem)) {
        MessageBox.Show(mensagem, "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      if (focar != null) {
        focar.Focus();
      }
      return mensagem == null;
    }

    public void Confirmar() {
      fPeriodos.Clear();
      fListaPDVs.Clear();
      foreach (PDV pdv in listPDV.CheckedItems) {
        fListaPDVs.Add(pdv.Numero);
      }
      var inicio = textInicio.Value;
      var fim = textFinal.Value;
      // Steps one month at a time, inclusive; 11/2023 to 02/2024 yields "2311", "2312", "2401",
      // "2402".
      for (var mes = inicio; mes <= fim; mes = mes.AddMonths(1)) {
        fPeriodos.Add(mes.ToString("yyMM"));
      }
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// The "01/" prefix turns "MM/yyyy" text into a full day, so only the month and year are
    /// checked.
    /// </summary>
    private bool periodoValido(String text) {
      DateTime data;
      return DateTime.TryParseExact("01/" + text, "dd/MM/yyyy", null, DateTimeStyles.AssumeLocal, out data);
    }

    /// <summary>
    /// Enter moves focus from the list to the start month, then to the end month; on the end month
    /// it does nothing.
    /// </summary>
    private void controls_KeyUp(object sender, KeyEventArgs e) {
      if (e.KeyCode == Keys.Enter) {
        if (listPDV.Equals(sender)) {
          textInicio.Focus();
        } else if (textInicio.Equals(sender)) {
          textFinal.Focus();
        }

      }
    }
    #endregion Private Methods
  }
}

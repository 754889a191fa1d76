/*
 * Base form that restores the window's earlier size after a minimize, plus static helpers that
 * build fixed-size labels, ActiveX push buttons and read-only grid columns. OnShown records the
 * starting size. WndProc updates it when a minimize command arrives in Normal state, and reapplies
 * it when a restore command arrives while Minimized. Both branches act before the message is
 * passed on to the base handler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Garlavel.Controls
{
    public class FormBase : Form
    {
        private IntPtr SC_MAXIMIZE = new IntPtr(0xF030);
        private IntPtr SC_RESTORE = new IntPtr(0xF120);
        private IntPtr SC_MINIMIZE = new IntPtr(0xF020);
        private const int WM_SYSCOMMAND = 0x0112;

        /// <summary>
        /// Last size seen in Normal state. It is written by OnShown and the minimize branch, and
        /// read only by the restore branch.
        /// </summary>
        private System.Drawing.Size fTamanhoNormal;

        public virtual void OnInterface()
        {
        }

        #region Designer

        /// <summary>
        /// Rótulo alinhado à direita, à esquerda do campo que descreve.
        /// </summary>
        protected static Label rotulo(string texto, int x, int y)
        {
            // The box is fixed at 70x20, so callers choose only the text and position.
            return new Label() { Location = new Point(x, y), Size = new Size(70, 20), Text = texto, TextAlign = ContentAlignment.MiddleRight };
        }

        protected static AxXtremeSuiteControls.AxPushButton botao(string nome, string texto, int x, int y, int largura, EventHandler clique)
        {
            // Height is fixed at 23 and only the width varies per button. The caller's handler is
            // attached to ClickEvent before the button is returned.
            AxXtremeSuiteControls.AxPushButton botao = new AxXtremeSuiteControls.AxPushButton() { Name = nome, Caption = texto, Location = new Point(x, y), Size = new Size(largura, 23) };
            botao.ClickEvent += clique;
            return botao;
        }

        /// <summary>
        /// Coluna só de leitura de um grid ligado a dados.
        /// </summary>
        protected static DataGridViewTextBoxColumn coluna(string propriedade, string titulo, int largura)
        {
            // The column Name is set to the bound property name.
            return new DataGridViewTextBoxColumn() { DataPropertyName = propriedade, HeaderText = titulo, Name = propriedade, Width = largura, ReadOnly = true };
        }

        #endregion

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // FormBase
            // 
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "FormBase";
            this.ResumeLayout(false);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            fTamanhoNormal = Size;
        }

        protected override void WndProc(ref Message m)
        {
            // Windows uses the low four bits of WParam itself, so the value is masked with 0xFFF0
            // before comparing. For example, 0xF122 masked gives 0xF120, which still counts as a
            // restore.
            if (m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt32() & 0xFFF0) == SC_MINIMIZE.ToInt32())
            {
                if (WindowState == FormWindowState.Normal)
                {
                    // This runs before base.WndProc processes the minimize, so it records the size
                    // the window had while still normal.
                    fTamanhoNormal = Size;
                }
            }
            else if (m.Msg == WM_SYSCOMMAND && (m.WParam.ToInt32() & 0xFFF0) == SC_RESTORE.ToInt32())
            {
                if (WindowState == FormWindowState.Minimized)
                {
                    // The saved size is applied before the base handler performs the restore.
                    Size = fTamanhoNormal;
                }
            }

            base.WndProc(ref m);
        }
    }
}

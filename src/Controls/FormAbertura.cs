/*
 * Shows a borderless, round-cornered startup window as one shared instance that startup code
 * updates through static calls. Either ShowSplash overload creates the window on first use, writes
 * the message, shows the window and pumps pending messages so it paints while the calling thread
 * keeps working. The longer overload also sets the logo, licence and program labels. HideSplash
 * disposes the window and clears the shared field, so a later ShowSplash builds a new one.
 */
namespace Garlavel.Controls
{
    using System;
    using System.Windows.Forms;

    public class FormAbertura : Form
    {
        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        static extern IntPtr CreateRoundRectRgn(
            int nLeftRect,
            int nTopRect,
            int nRightRect,
            int nBottomRect,
            int nWidthEllipse,
            int nHeightEllipse);

        [System.Runtime.InteropServices.DllImport("Gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// Shared window reused across ShowSplash calls; it is null before the first show and after
        /// HideSplash.
        /// </summary>
        private static FormAbertura fInstance;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureLogo2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label labelUsuario;
        private System.Windows.Forms.Label labelSerie;
        private System.Windows.Forms.Label labelMensagem;
        private System.Windows.Forms.Label labelPrograma;
        private System.Windows.Forms.Label labelVersao;

        public FormAbertura()
        {
            InitializeComponent();

            // Arredondando os cantos, onde há o GDI do Windows.
            try
            {
                // Runs after InitializeComponent so Width and Height already hold the designer
                // size. 34 is the width and height of each corner ellipse. If Gdi32 cannot be
                // loaded, the catch leaves the form with square corners.
                IntPtr regiao = CreateRoundRectRgn(0, 0, Width, Height, 34, 34);
                this.Region = System.Drawing.Region.FromHrgn(regiao);
                // The GDI handle is released once the Region has been built from it.
                DeleteObject(regiao);
            }
            catch (DllNotFoundException)
            {
            }
        }

        public static void ShowSplash(ILicenca licenca, System.Drawing.Image logo, string mensagem, string programa = "")
        {
            // Created here without TopMost. Only the one-argument overload sets TopMost, and only
            // when that overload is the one that creates the window.
            if (fInstance == null)
                fInstance = new FormAbertura();

            fInstance.pictureLogo2.Image = logo;
            if (licenca != null)
            {
                fInstance.labelPrograma.Text = licenca.Programa;
                fInstance.labelUsuario.Text = licenca.Nome;
                fInstance.labelSerie.Text = licenca.NumeroSerie;
            }
            else
            {
                // Without a licence the labels are cleared, so values from an earlier call do not
                // remain on the reused window.
                fInstance.labelPrograma.ResetText();
                fInstance.labelUsuario.ResetText();
                fInstance.labelSerie.ResetText();
            }

            // A non-empty programa overrides licenca.Programa. For example, Programa "A" with
            // programa "B" shows "B".
            if (!String.IsNullOrEmpty(programa))
                fInstance.labelPrograma.Text = programa;
           
            fInstance.labelMensagem.Text = mensagem;
            
            fInstance.Show();
            fInstance.BringToFront();
            // DoEvents processes pending window messages so the splash paints before control
            // returns to blocking startup work.
            Application.DoEvents();

            // The version is written after the first paint. The Refresh calls that follow repaint
            // the labels immediately instead of waiting for the message loop.
            fInstance.labelVersao.Text = Garlavel.ProgramUtil.GetVersaoAtual();
            fInstance.labelPrograma.Refresh();
            fInstance.labelUsuario.Refresh();
            fInstance.labelSerie.Refresh();
            fInstance.labelMensagem.Refresh();
            fInstance.Refresh();
        }

        public static void ShowSplash(string mensagem)
        {
            if (fInstance == null)
            {
                fInstance = new FormAbertura();
                // TopLevel and TopMost are set only on creation, keeping the window above others
                // during startup.
                fInstance.TopLevel = true;
                fInstance.TopMost = true;
            }

            fInstance.labelMensagem.Text = mensagem;
            
            fInstance.Show();
            fInstance.BringToFront();
            Application.DoEvents();
            fInstance.labelPrograma.Refresh();
            fInstance.labelUsuario.Refresh();
            fInstance.labelSerie.Refresh();
            fInstance.labelMensagem.Refresh();
            fInstance.Refresh();
        }

        public static void HideSplash()
        {
            if (fInstance != null)
                fInstance.Dispose();
            // Disposed and cleared, so the next ShowSplash creates a fresh instance.
            fInstance = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormAbertura));
            this.pictureLogo2 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.labelUsuario = new System.Windows.Forms.Label();
            this.labelSerie = new System.Windows.Forms.Label();
            this.labelMensagem = new System.Windows.Forms.Label();
            this.labelPrograma = new System.Windows.Forms.Label();
            this.labelVersao = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo2)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureLogo2
            // 
            this.pictureLogo2.Image = ((System.Drawing.Image)(resources.GetObject("pictureLogo2.Image")));
            this.pictureLogo2.Location = new System.Drawing.Point(454, 22);
            this.pictureLogo2.Name = "pictureLogo2";
            this.pictureLogo2.Size = new System.Drawing.Size(123, 123);
            this.pictureLogo2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureLogo2.TabIndex = 3;
            this.pictureLogo2.TabStop = false;
            this.pictureLogo2.Visible = false;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(613, 381);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(165, 18);
            this.label1.TabIndex = 4;
            this.label1.Text = "Empresa Exemplo Ltda.";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(359, 228);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(230, 18);
            this.label2.TabIndex = 5;
            this.label2.Text = "www.empresa-exemplo.example";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label2.Visible = false;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(359, 246);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(230, 18);
            this.label3.TabIndex = 5;
            this.label3.Text = "contato@empresa-exemplo.example";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label3.Visible = false;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(359, 285);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(230, 18);
            this.label4.TabIndex = 5;
            this.label4.Text = "Produto Licenciado para:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label4.Visible = false;
            // 
            // labelUsuario
            // 
            this.labelUsuario.BackColor = System.Drawing.Color.Transparent;
            this.labelUsuario.ForeColor = System.Drawing.Color.White;
            this.labelUsuario.Location = new System.Drawing.Point(200, 303);
            this.labelUsuario.Name = "labelUsuario";
            this.labelUsuario.Size = new System.Drawing.Size(389, 18);
            this.labelUsuario.TabIndex = 5;
            this.labelUsuario.Text = "#";
            this.labelUsuario.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelUsuario.Visible = false;
            // 
            // labelSerie
            // 
            this.labelSerie.BackColor = System.Drawing.Color.Transparent;
            this.labelSerie.ForeColor = System.Drawing.Color.White;
            this.labelSerie.Location = new System.Drawing.Point(200, 321);
            this.labelSerie.Name = "labelSerie";
            this.labelSerie.Size = new System.Drawing.Size(389, 18);
            this.labelSerie.TabIndex = 5;
            this.labelSerie.Text = "#";
            this.labelSerie.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.labelSerie.Visible = false;
            // 
            // labelMensagem
            // 
            this.labelMensagem.BackColor = System.Drawing.Color.Transparent;
            this.labelMensagem.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelMensagem.ForeColor = System.Drawing.Color.White;
            this.labelMensagem.Location = new System.Drawing.Point(22, 381);
            this.labelMensagem.Name = "labelMensagem";
            this.labelMensagem.Size = new System.Drawing.Size(333, 20);
            this.labelMensagem.TabIndex = 5;
            this.labelMensagem.Text = "Carregando";
            this.labelMensagem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelPrograma
            // 
            this.labelPrograma.AutoSize = true;
            this.labelPrograma.BackColor = System.Drawing.Color.Transparent;
            this.labelPrograma.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelPrograma.ForeColor = System.Drawing.Color.White;
            this.labelPrograma.Location = new System.Drawing.Point(22, 22);
            this.labelPrograma.Name = "labelPrograma";
            this.labelPrograma.Size = new System.Drawing.Size(122, 22);
            this.labelPrograma.TabIndex = 4;
            this.labelPrograma.Text = "PROGRAMA";
            // 
            // labelVersao
            // 
            this.labelVersao.AutoSize = true;
            this.labelVersao.BackColor = System.Drawing.Color.Transparent;
            this.labelVersao.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelVersao.ForeColor = System.Drawing.Color.White;
            this.labelVersao.Location = new System.Drawing.Point(678, 22);
            this.labelVersao.Name = "labelVersao";
            this.labelVersao.Size = new System.Drawing.Size(70, 22);
            this.labelVersao.TabIndex = 6;
            this.labelVersao.Text = "Versao";
            // 
            // FormAbertura
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(790, 421);
            this.Controls.Add(this.labelVersao);
            this.Controls.Add(this.labelPrograma);
            this.Controls.Add(this.labelMensagem);
            this.Controls.Add(this.labelSerie);
            this.Controls.Add(this.labelUsuario);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureLogo2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAbertura";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormAbertura";
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

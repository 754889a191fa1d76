namespace Garlavel {
	partial class Repositorio {
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Repositorio));
			this.ImageManager = new AxXtremeCommandBars.AxImageManager();
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).BeginInit();
			this.SuspendLayout();
			// 
			// ImageManager
			// 
			this.ImageManager.Enabled = true;
			this.ImageManager.Location = new System.Drawing.Point(12, 12);
			this.ImageManager.Name = "ImageManager";
			this.ImageManager.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("ImageManager.OcxState")));
			this.ImageManager.Size = new System.Drawing.Size(24, 24);
			this.ImageManager.TabIndex = 17;
			// 
			// Repositorio
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(284, 261);
			this.Controls.Add(this.ImageManager);
			this.Name = "Repositorio";
			this.Text = "Repositorio";
			((System.ComponentModel.ISupportInitialize)(this.ImageManager)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private AxXtremeCommandBars.AxImageManager ImageManager;
	}
}

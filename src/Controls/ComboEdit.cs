/*
 * A combo box with two additions: a label that covers the edit area and shows the current text
 * while the control is disabled, and type-ahead search for drop-down lists. Resize keeps the label
 * fitted beside the button, enabling or disabling shows or hides it, and each text change copies
 * the text into it. In a drop-down list, each letter or digit is added to a prefix and restarts a
 * one-second timer. The first item that starts with the prefix is selected, and the timer's tick
 * clears the prefix. The paint overrides switch text rendering to antialiasing before the base
 * draws.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace Garlavel.Controls
{
    public class ComboEdit : ComboBox, IDataField
    {
        #region Declaração de Variáveis
        private string fDataField;
        /// <summary>
        /// Prefix typed so far. An empty value means the next key starts a new search.
        /// </summary>
        private String fFiltro = "";
        /// <summary>
        /// Idle timer: if a second passes without a matching key press, its tick resets the prefix.
        /// </summary>
        private Timer fTimer;
        /// <summary>
        /// Child label, shown only while disabled. It takes the combo's BackColor once, when the
        /// combo is built.
        /// </summary>
        private Label labelDesabilitado;
        #endregion

        [Category("Data")]
        public string DataField
        {
            get { return fDataField; }
            set { fDataField = value; }
        }

        public ComboEdit() : base()
        {
            fTimer = new Timer();
            fTimer.Interval = 1000;
            fTimer.Enabled = false;
            fTimer.Tick += new EventHandler(fTimer_Tick);

            labelDesabilitado = new Label();
            labelDesabilitado.AutoSize = false;
            labelDesabilitado.ResetText();
            labelDesabilitado.BackColor = this.BackColor;
            labelDesabilitado.Visible = false;
            labelDesabilitado.TextAlign = ContentAlignment.MiddleLeft;
            // Added as a child control, so it is drawn inside the combo's bounds and moves with
            // it.
            this.Controls.Add(labelDesabilitado);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            // Inset by 2 pixels. For example, a 121x21 combo gives a label of 100x17.
            labelDesabilitado.Location = new Point(2, 2);

            // Only resized when the combo is taller than 4 and wider than 21; the 21 pixels leave
            // the dropdown button uncovered.
            if (this.Height > 4)
                labelDesabilitado.Height = this.Height - 4;

            if (this.Width > 21)
                labelDesabilitado.Width = this.Width - 21;
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // The label shows only while the control is disabled, and it covers the greyed-out
            // text.
            labelDesabilitado.Visible = !this.Enabled;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Keeping the label text in step means it already shows the current value when the
            // control is disabled.
            labelDesabilitado.Text = this.Text;
        }

        void fTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer makes it fire only once per burst of typing, and clearing the
            // prefix makes the next key start over.
            fTimer.Enabled = false;
            fFiltro = "";
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            pevent.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            base.OnPaintBackground(pevent);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            base.OnPaint(e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            base.OnDrawItem(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Type-ahead applies only to DropDownList style, only to letters and digits, and only
            // while the list is closed. Every other key goes straight to the base.
            if (this.DropDownStyle == ComboBoxStyle.DropDownList)
                if (Char.IsDigit(e.KeyChar) || Char.IsLetter(e.KeyChar))
                    if (!this.DroppedDown)
                    {
                        if (!fTimer.Enabled)
                            fTimer.Start();
                        else
                        {
                            // Stop then Start resets the full second, so the prefix lasts as long
                            // as keys keep coming.
                            fTimer.Stop();
                            fTimer.Start();
                        }
                        // For example, typing "a" then "b" within a second builds "ab", which
                        // matches the first item starting with "AB" in any case.
                        fFiltro += e.KeyChar.ToString();

                        // When the combo is bound to a DataView with a DisplayMember, the rows are
                        // searched directly. A match is selected by its ValueMember column through
                        // SelectedValue.
                        if (!String.IsNullOrEmpty(this.DisplayMember) && this.DataSource is DataView)
                        {
                            // If anything throws, the exception is swallowed before Handled is
                            // set, so the base handles the key itself.
                            try
                            {
                                DataView items = this.DataSource as DataView;
                                // The first matching row wins. If nothing matches, the selection
                                // stays as it was, but the key is still marked handled.
                                for (int c = 0; c < items.Count; c++)
                                    if (items[c][this.DisplayMember].ToString().ToUpper().StartsWith(fFiltro.ToUpper()))
                                    {
                                        this.SelectedValue = items[c][this.ValueMember];
                                        break;
                                    }

                                // Marking the key handled keeps the base combo from also acting on
                                // the same keystroke.
                                e.Handled = true;
                            }
                            catch (Exception)
                            { }
                        }
                        else if (this.Items.Count > 0)
                        {
                            try
                            {
                                // The fallback searches Items through GetItemText, which uses the
                                // same display text the list shows.
                                for (int c = 0; c < this.Items.Count; c++)
                                    if (this.GetItemText(this.Items[c]).ToUpper().StartsWith(fFiltro.ToUpper()))
                                    {
                                        this.SelectedIndex = c;
                                        break;
                                    }

                                e.Handled = true;
                            }
                            catch (Exception)
                            { }
                        }
                    }

            // The base is always called, with Handled set or not.
            base.OnKeyPress(e);
        }
    }
}

/*
 * DataGridView with custom cell and border painting and an alternating row colour shared by all
 * instances. A static list tracks every live grid so the static AlternatingRowBackColor setter can
 * push a new colour to each. Grids join the list in the constructor and leave it on Dispose, where
 * the lazily created border pens are also released. OnCellPainting draws data rows itself, and
 * header cells too when UseSortColorRed is on, marking the sorted column's header in red.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace Garlavel.Controls
{
    public class DataGridViewEdit : DataGridView
    {
        bool fUseCaption;
        bool fUseSortColorRed;
        Color fBorderColor = SystemColors.ButtonShadow;
        bool fUseAlternatingRowColor = true;
        Pen penBordaHeader;
        Pen penBordaRow;
        /// <summary>
        /// Every constructed grid is added here and removed in DataGridViewEdit_Disposed, so a grid
        /// that is never disposed stays referenced.
        /// </summary>
        static List<DataGridViewEdit> Instancias = new List<DataGridViewEdit>();

        /// <summary>
        /// The starting colour comes from TemaUtil and is shared by every instance.
        /// </summary>
        static Color fAlternatingRowBackColor = TemaUtil.AlternativeRowBlueBackColor;

        public DataGridViewEdit()
            : base()
        {

            // With UserPaint and AllPaintingInWmPaint set, background and foreground painting both
            // go through the overrides below in one pass.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            // Columns are not created from the data source, so each one must be added explicitly.
            AutoGenerateColumns = false;
            RowTemplate.Height = 19;
            RowHeadersWidth = 21;
            GridColor = SystemColors.Control;
            BackgroundColor = SystemColors.Control;

            this.Disposed += DataGridViewEdit_Disposed;
            Instancias.Add(this);
        }


        /// <summary>
        /// Utiliza um 'label' na primeira linha para identificar as colunas
        /// </summary>
        [Browsable(true), DefaultValue(false), Category("Appearance")]
        public bool UseCaption
        {
            get { return this.fUseCaption; }
            set
            {
                this.fUseCaption = value;

                // Only the header height sizing mode changes here: true locks the height, and
                // false sizes headers to their content.
                if (value)
                    ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                else
                    ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            }
        }

        [Browsable(true), DefaultValue(false), Category("Appearance")]
        public bool UseSortColorRed
        {
            get { return this.fUseSortColorRed; }
            set
            {
                fUseSortColorRed = value;
            }
        }

        [Category("Appearance")]
        public Color BorderColor
        {
            get { return this.fBorderColor; }
            set { this.fBorderColor = value; }
        }

        /// <summary>
        /// Exposed in the designer's property list.
        /// </summary>
        [Browsable(true), Category("Appearance")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        [DefaultValue(true), Category("Appearance")]
        public bool UseAlternatingRowColor
        {
            get { return this.fUseAlternatingRowColor; }
            set { this.fUseAlternatingRowColor = value; }
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            pevent.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            base.OnPaintBackground(pevent);
        }

        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            // Row index -1 is the header row; header cells keep the grid's default painting unless
            // UseSortColorRed is set.
            if (e.RowIndex == -1) // nos 'captions'
            {
                if (fUseSortColorRed)
                {
                    if (SortedColumn != null && e.ColumnIndex == SortedColumn.Index)
                    {
                        e.CellStyle.ForeColor = Color.Red;
                    }
                    else
                    {
                        e.CellStyle.ForeColor = Color.Black;
                    }

                    if (penBordaHeader == null)
                    {
                        penBordaHeader = new Pen(Color.FromArgb(160, 160, 160));
                    }

                    // Paints the standard parts except the content background, then draws a grey
                    // separator one pixel left of the cell; setting Handled stops the grid from
                    // drawing the cell again.
                    e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);

                    e.Graphics.DrawLine(penBordaHeader, e.CellBounds.X - 1, e.CellBounds.Y, e.CellBounds.X - 1, e.CellBounds.Bottom);

                    e.Handled = true;
                }

            }
            else if (e.RowIndex >= 0) // linhas normais
            {
                // Data cells are drawn in full, then given a white line just left of the cell and
                // a light grey line on its left edge.
                e.Paint(e.CellBounds, DataGridViewPaintParts.All);
                if (penBordaRow == null)
                {
                    penBordaRow = new Pen(Color.FromArgb(240, 240, 240));
                }

                e.Graphics.DrawLine(Pens.White, e.CellBounds.X - 1, e.CellBounds.Y, e.CellBounds.X - 1, e.CellBounds.Bottom);
                e.Graphics.DrawLine(penBordaRow, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.X, e.CellBounds.Bottom);
                e.Handled = true;
            }

            // The base call still raises the CellPainting event, so handlers see Handled already
            // set.
            base.OnCellPainting(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            base.OnPaint(e);

            // The alternating colour is reapplied on paint whenever it differs from the shared
            // value, so an instance picks up changes on redraw.
            if (this.UseAlternatingRowColor)
            {
                if (this.AlternatingRowsDefaultCellStyle.BackColor != AlternatingRowBackColor)
                {
                    this.AlternatingRowsDefaultCellStyle.BackColor = AlternatingRowBackColor;
                }
                // The one-pixel frame in BorderColor is drawn only when alternating colours are
                // enabled and the border style is FixedSingle; any drawing exception is swallowed.
                if (this.BorderStyle == BorderStyle.FixedSingle)
                {
                    try
                    {
                        using (Pen pen = new Pen(this.BorderColor, 1.0f))
                        {
                            e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                        }
                    }
                    catch (Exception)
                    {

                    }

                }
            }
        }

        void DataGridViewEdit_Disposed(object sender, EventArgs e)
        {
            // Both pens are created lazily while painting and released here.
            if (this.penBordaHeader != null)
            {
                this.penBordaHeader.Dispose();
            }
            if (this.penBordaRow != null)
            {
                this.penBordaRow.Dispose();
            }
            // Removing the grid from the static list keeps later colour changes from reaching
            // disposed grids.
            if (Instancias.Contains(this))
            {
                Instancias.Remove(this);
            }
        }

        public static Color AlternatingRowBackColor
        {
            get { return fAlternatingRowBackColor; }
            set
            {
                fAlternatingRowBackColor = value;

                UpdateInstancias(value);
            }
        }

        /// <summary>
        /// Only grids with UseAlternatingRowColor set are changed; the rest keep their current
        /// alternating colour.
        /// </summary>
        private static void UpdateInstancias(Color value)
        {
            foreach (DataGridViewEdit dataGridViewEdit in Instancias)
            {
                if (dataGridViewEdit.UseAlternatingRowColor)
                {
                    dataGridViewEdit.AlternatingRowsDefaultCellStyle.BackColor = value;
                }
            }
        }
    }
}

/*
 * Date entry box built on MaskedTextBox that accepts loosely typed day/month/year input and
 * rewrites it as a full dd/MM/yyyy string. Key presses are filtered, and slashes are inserted as
 * the user types. On validation the text is split on slashes, and missing or out-of-range parts
 * are filled from today's date or clamped. Because ValidatingType is DateTime, ValidateText() acts
 * as the parse check for the validation rules and for Value and EditValue. EditValue maps a box
 * that does not parse to null for binding through the DataField name.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Garlavel.Controls
{
    [ToolboxItem(true)] // Intencionalmente deixei para aparecer na ToolBox, pois preciso dele na hora que adicionar o DataNavigator
    public class DataEdit : MaskedTextBox, IDataField
    {       
        private bool fUseMaskFormat;
        private string fDataField;
        
        public DataEdit()
            : base()
        {
            // Makes ValidateText() parse the text as a DateTime and return null when it does not
            // parse; validation, Value and EditValue all rely on this.
            this.ValidatingType = typeof(DateTime);
        }

        [DefaultValue(false),Category("Behavior")]
        public bool UseMaskFormat
        {
            get { return fUseMaskFormat; }

            set
            {
                fUseMaskFormat = value;
                // True applies a fixed mask of two-digit day, two-digit month and four-digit year;
                // false clears the mask so free typing and the key filter take over.
                if (fUseMaskFormat)
                {
                    this.Mask = "00/00/0000";
                }
                else
                {
                    this.Mask = String.Empty;
                }
            }
        }

        /// <summary>
        /// Hidden from the designer so the mask is normally set through UseMaskFormat.
        /// </summary>
        [Browsable(false)]
        public new string Mask
        {
            get
            {
                return base.Mask;
            }
            set
            {
                base.Mask = value;
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Selecting everything on entry lets the next keystroke replace the whole date.
            SelectionStart = 0;
            SelectAll();
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            // Both paint paths reset the text rendering hint to the system default before drawing.
            pevent.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            base.OnPaintBackground(pevent);
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SystemDefault;
            base.OnPaint(e);
        }

        /// <summary>
        /// Blocks keys by setting e.Handled, then may append a slash; the order matters because the
        /// slash checks below read e.Handled.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Bloqueando a digitação de caracteres não numéricos
            if (!Char.IsNumber(e.KeyChar)
                && !Char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }

            // The numeric filter above blocks a slash, so this lets it back through while the text
            // holds at most one slash; at most two can be typed by hand.
            if (e.KeyChar == '/')
            {
                if (this.Text.Count(f => f == '/') <= 1)
                {
                    e.Handled = false;
                }
            }


            // Limita a digitação da data até 10 digitos caso não seja um caractere de controle e não tenha nenhum texto marcado
            if (!Char.IsControl(e.KeyChar) && this.Text.Length >= 10 && this.SelectionLength == 0)
            {
                e.Handled = true;
            }

            base.OnKeyPress(e);

            // The typed key goes into Text after this handler, so the slash is appended before it; a
            // slash typed by the user or a blocked key skips this.
            if (this.Text.Length == 2
                && !Char.IsControl(e.KeyChar) && e.KeyChar != '/'
                && !this.Text.Contains('/')
                && !e.Handled)
            {
                this.Text = this.Text + "/";
                this.Select(this.Text.Length, 0);
                return;
            }

            // After "12/03" (length 5, one slash), typing a digit first appends the second slash
            // so the digit starts the year; the slash count keeps a hand-typed "1/2/3" from
            // getting a third slash.
            if (this.Text.Length == 5
                && !Char.IsControl(e.KeyChar) && e.KeyChar != '/')
            {
                if (this.Text.Count(f => f == '/') <= 1
                    && !e.Handled)
                {
                    this.Text = this.Text + "/";
                    this.Select(this.Text.Length, 0);
                }
            }
        }


        protected override void OnValidating(System.ComponentModel.CancelEventArgs e)
        {
            // With a mask, an untouched box still holds literal slashes and spaces, so these are
            // stripped before the emptiness test; without a mask only an empty string counts as
            // empty.
            bool vazio;
            if ( this.UseMaskFormat ) {
                vazio = this.Text.Replace(" ", "").Replace("/", "").Length == 0;
            }
            else
            {
                vazio = string.IsNullOrEmpty(this.Text);
            }

            // Text that does not parse as a date is rebuilt from its slash-separated parts; empty
            // text is left alone.
            if (this.ValidateText() == null && !vazio)
            {
                string[] partes = this.Text.Split('/');
                int day = 0;
                int month = 0;
                int year = 0;
                // A lone number is taken as a day of the current month; "5" in March 2024 becomes
                // "05/03/2024", and a zero day or one past the month's end yields today instead.
                if (partes.Length == 1)
                {
                    if (int.TryParse(partes[0], out day))
                    {
                        if (day > 0 && day <= DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month))
                        {
                            this.Text = new DateTime(DateTime.Today.Year, DateTime.Today.Month, day).ToString("dd/MM/yyyy");
                        }
                        else
                            this.Text = DateTime.Today.ToString("dd/MM/yyyy");
                    }
                    else
                        this.ResetText();
                }
                else if (partes.Length == 2)
                {
                    // Two parts are read as day/month in the current year, and a failed parse
                    // leaves 0. Month 0 or over 12 becomes the current month, day 0 becomes
                    // today's day, and a day past the month's end is cut to the last day, so
                    // "31/02" becomes the last day of February this year.
                    int.TryParse(partes[0], out day);
                    int.TryParse(partes[1], out month);

                    if (month == 0)
                        month = DateTime.Today.Month;
                    if (month > 12)
                        month = DateTime.Today.Month;
                    if (day == 0)
                        day = DateTime.Today.Day;
                    if (day > DateTime.DaysInMonth(DateTime.Today.Year, month))
                        day = DateTime.DaysInMonth(DateTime.Today.Year, month);

                    this.Text = new DateTime(DateTime.Today.Year, month, day).ToString("dd/MM/yyyy");
                }
                else if (partes.Length == 3)
                {
                    int.TryParse(partes[0], out day);
                    int.TryParse(partes[1], out month);
                    int.TryParse(partes[2], out year);

                    // A two-digit year is widened around a pivot ten years past the current
                    // two-digit year. In a year ending in 24, "35" exceeds 34 and becomes 1935,
                    // while "30" becomes 2030.
                    if (partes[2].Length == 2)
                    {
                        try
                        {
                            int anoCurto = int.Parse(DateTime.Today.Year.ToString("0000").Substring(2, 2));
                            if (year > anoCurto + 10)
                            {
                                year = int.Parse(DateTime.Today.Year.ToString("0000").Substring(0, 2) + "00") - 100 + year;
                            }
                            else
                            {
                                year = int.Parse(DateTime.Today.Year.ToString("0000").Substring(0, 2) + year.ToString("00"));
                            }
                        }
                        catch (Exception)
                        {

                        }

                    }


                    // Years up to 1760, including an unparsed 0, fall back to the current year. A
                    // month over 12 is clamped to 12 rather than reset, and day 0 becomes the 1st.
                    // In a year ending in 24, "0/13/99" becomes "01/12/1999".
                    if (year == 0 || year <= 1760)
                        year = DateTime.Today.Year;
                    if (month > 12)
                        month = 12;
                    if (month == 0)
                        month = DateTime.Today.Month;
                    if (day == 0)
                        day = 1;
                    if (day > DateTime.DaysInMonth(year, month))
                        day = DateTime.DaysInMonth(year, month);


                    this.Text = new DateTime(year, month, day).ToString("dd/MM/yyyy");
                }
            }
            else if (this.ValidateText() != null
                && this.Text.Length == 8)
            {
                // This splits the parsed date written as day/month/two-digit year.
                string[] partes = ((DateTime)this.ValidateText()).ToString("dd'/'MM'/'yy").Split('/');

                // Eight-character text that parses is re-read with a two-digit year and has 2000
                // added, so a year typed as 31 comes out as 2031 in the full format.
                if (partes.Length == 3)
                {
                    int day = 0;
                    int month = 0;
                    int year = 0;

                    int.TryParse(partes[0], out day);
                    int.TryParse(partes[1], out month);
                    int.TryParse(partes[2], out year);
                    year += 2000;

                    if (year == 0 || year <= 1760)
                        year = DateTime.Today.Year;
                    if (month > 12)
                        month = 12;
                    if (month == 0)
                        month = DateTime.Today.Month;
                    if (day == 0)
                        day = 1;
                    if (day > DateTime.DaysInMonth(year, month))
                        day = DateTime.DaysInMonth(year, month);

                    this.Text = new DateTime(year, month, day).ToString("dd/MM/yyyy");
                }
            }
            else if (this.ValidateText() != null
                && this.Text.Length < 10)
            {
                // Any other parsed text shorter than 10 characters, such as a single-digit day or
                // month, is rewritten in the padded dd/MM/yyyy form.
                this.Text = ((DateTime)this.ValidateText()).ToString("dd/MM/yyyy");
            }

            base.OnValidating(e);
        }

        public DateTime Value
        {
            get
            {
                // A null result gives a DateTime? with no value, so text that does not parse
                // yields default DateTime with zero ticks.
                DateTime? data = (DateTime?)this.ValidateText();

                if (data.HasValue)
                {
                    return data.Value;
                }
                else
                {
                    return new DateTime();
                }
            }
        }

        public object EditValue
        {
            get
            {


                // Zero ticks is the marker Value returns for text that does not parse, and it is
                // mapped here to null.
                if (this.Value.Ticks == 0)
                {
                    return null;
                }
                else
                {
                    return this.Value;
                }
            }
            set
            {
                if (value == null)
                {
                    this.ResetText();
                }
                else
                {
                    // A DateTime with zero ticks clears the box, and strings go through
                    // DateTime.TryParse with the current culture. Values of any other type leave
                    // the text unchanged.
                    if (value is DateTime)
                    {
                        DateTime data = (DateTime)value;

                        if (data.Ticks > 0)
                        {
                            this.Text = ((DateTime)value).ToString("dd/MM/yyyy");
                        }
                        else
                        {
                            this.ResetText();
                        }

                    }
                    else if (value is string)
                    {
                        DateTime data = new DateTime();

                        if (DateTime.TryParse(value.ToString(), out data))
                        {
                            if (data.Ticks > 0)
                            {
                                this.Text = data.ToString("dd/MM/yyyy");
                            }
                            else
                            {
                                this.ResetText();
                            }
                        }
                        else
                        {
                            this.ResetText();
                        }
                    }
                }
            }
        }

        /// <summary>
        ///   Campo onde deve pegar o valor
        /// </summary>
        [Category("Data")]
        public string DataField
        {
            get { return fDataField; }

            set { fDataField = value; }
        }

        /// <summary>
        /// Runs the same normalisation as leaving the control, using a fresh CancelEventArgs whose
        /// cancel flag is then discarded, and returns true.
        /// </summary>
        public bool ForceValidade()
        {
            this.OnValidating(new CancelEventArgs());
            return true;
        }
    }
}

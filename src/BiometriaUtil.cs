/*
 * Drives a fingerprint library through COM to capture a print, compare it with templates stored in
 * the database and log progress into a TextBox. CapturarDigital stores the captured template in an
 * internal slot. IdentificarDigital then reads that slot, loads the employee or the client
 * fingerprint table depending on the constructor flag, and takes the code of the first row whose
 * stored prints match. That code is confirmed against the matching master table before success is
 * reported. All of these steps share the device, extraction and matching objects held in fields.
 */
using System;
using System.Data;
using NBioBSPCOMLib;
using System.Collections.Generic;

namespace Garlavel
{
    public class BiometriaUtil : IDisposable
    {

        /// <summary>
        /// Zero means no error, which is the value IdentificarDigital compares ErrorCode against.
        /// </summary>
        public const int NBioAPIERROR_NONE = 0;

        // Device Id
        // Arquivo NBioBSPCOMLib_type.h
        public const int NBioAPI_DEVICE_ID_NONE = 0;
        public const int NBioAPI_DEVICE_ID_FDP02_0 = 1;
        public const int NBioAPI_DEVICE_ID_FDU01_0 = 2;
        public const int NBioAPI_DEVICE_ID_OSU02_0 = 3;
        public const int NBioAPI_DEVICE_ID_FDU11_0 = 4;
        public const int NBioAPI_DEVICE_ID_FSC01_0 = 5;
        public const int NBioAPI_DEVICE_ID_FDU03_0 = 6;
        public const int NBioAPI_DEVICE_ID_AUTO_DETECT = 255;

        // Device Name
        // Arquivo NBioBSPCOMLib_Device.h
        public const int NBioAPI_DEVICE_NAME_FDP02 = 1;
        public const int NBioAPI_DEVICE_NAME_FDU01 = 2;
        public const int NBioAPI_DEVICE_NAME_OSU02 = 3;
        public const int NBioAPI_DEVICE_NAME_FDU11 = 4;
        public const int NBioAPI_DEVICE_NAME_FSC01 = 5;
        public const int NBioAPI_DEVICE_NAME_FDU03 = 6;

        // Window Style
        // arquivo NBioBSPCOMLib_type.h
        public const int NBioAPI_WINDOW_STYLE_POPUP = 0x00;
        /// <summary>
        /// Window styles are bit values: the low ones pick the window mode and the higher ones can
        /// be combined with them, e.g. INVISIBLE with NO_WELCOME gives 0x40001.
        /// </summary>
        public const int NBioAPI_WINDOW_STYLE_INVISIBLE = 0x01; //1
        public const int NBioAPI_WINDOW_STYLE_CONTINUOUS = 0x02; //2
        public const int NBioAPI_WINDOW_STYLE_NO_FPIMG = 0x10000; //65536
        public const int NBioAPI_WINDOW_STYLE_TOPMOST = 0x20000; //131072
        public const int NBioAPI_WINDOW_STYLE_NO_WELCOME = 0x40000; //262144
        public const int NBioAPI_WINDOW_STYLE_NO_TOPMOST = 0x80000; //524288

        /// Objetos de Controle da Digital
        private NBioBSPCOMLib.NBioBSP objNBioBSP = null;
        private IDevice objDevice = null;
        private IExtraction objExtraction = null;
        private IMatching objMatching = null;

        /// <summary>
        /// True selects the employee tables and false the client tables, for both the fingerprint
        /// lookup and the existence check.
        /// </summary>
        private bool fUsarFuncionario;
        /// <summary>
        /// Index of the fFingerDigital slot used by capture and identification; only 0 and 1 are
        /// valid.
        /// </summary>
        private int fFingerQualDigital;
        private System.Windows.Forms.TextBox fControlHistorico;

        public event System.EventHandler<BiometriaCaptureEventArgs> OnCaptureEvent;
        public event System.EventHandler<BiometriaEnrollEventArgs> OnEnrollEvent;

        public BiometriaUtil(System.Windows.Forms.TextBox controlHistorico, bool usarFuncionario)
        {
            fControlHistorico = controlHistorico;
            fUsarFuncionario = usarFuncionario;
        }

        /// <summary>
        /// Two slots for captured templates in text-encoded form; each slot starts as null.
        /// </summary>
        private string[] fFingerDigital = new string[2];
        /// <summary>
        /// Captures one fingerprint with the library window hidden, drawing the print into the
        /// window whose handle is pictureHandle and waiting up to tempo seconds (tempo 5 gives a
        /// 5000 ms timeout). The device is opened just before Capture and closed after the template
        /// is saved, so it is held only for the duration of this call.
        /// </summary>
        public void CapturarDigital(int pictureHandle, int tempo)
        {
            // Lets pending UI messages run before the blocking capture starts.
            System.Windows.Forms.Application.DoEvents();
           
            objExtraction.WindowStyle = NBioAPI_WINDOW_STYLE_INVISIBLE;
            objExtraction.FPForeColor = "000000";
            objExtraction.FPBackColor = "FFFFFF";
            objExtraction.DefaultTimeout = tempo * 1000;
            objExtraction.FingerWnd = pictureHandle;

            objDevice.Open(BiometriaUtil.NBioAPI_DEVICE_ID_AUTO_DETECT);

            // Iniciar a captura
            objExtraction.Capture(0);
           
            // guardar a digital capturada
            fFingerDigital[fFingerQualDigital] = objExtraction.TextEncodeFIR;

            // Fechar o device
            objDevice.Close(BiometriaUtil.NBioAPI_DEVICE_ID_AUTO_DETECT);
        }

        /// <summary>
        /// Returns true only when the matcher reports a result of 1 for the pair; any other result,
        /// including one after an error, gives false.
        /// </summary>
        public bool VerificarDigitais(string digital1, string digital2)
        {
            // conforme situacao de captura efetua a comparacao de digitais
            // 1 digital tem que ser da base de dados
            // 2 digital tem que ser da caputura
            objMatching.VerifyMatch(digital1, digital2);
            if (objMatching.MatchingResult == 1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Maps finger numbers to names: 1 to 5 are the left hand from thumb to little finger, 6 to
        /// 9 the right hand from thumb to ring finger, and 0 the right little finger. Any other
        /// number throws KeyNotFoundException.
        /// </summary>
        public string DescricaoDedo(int dedo)
        {
            var _descricao = new Dictionary<int, string>()
            {
                { 1, "Polegar da Mão Esquerda" },
                { 2, "Indicador da Mão Esquerda" },
                { 3, "Médio da Mão Esquerda" },
                { 4, "Anelar da Mão Esquerda" },
                { 5, "Mínimo da Mão Esquerda" },
                { 6, "Polegar da Mão Direita" },
                { 7, "Indicador da Mão Direita" },
                { 8, "Médio da Mão Direita" },
                { 9, "Anelar da Mão Direita" },
                { 0, "Mínimo da Mão Direita" },
            };

            return _descricao[dedo];
        }

        /// <summary>
        /// The out values start at 0, and codigo stays 0 unless a row matches and the master table
        /// confirms that code. The method returns true only when the matcher reports no error and
        /// codigo ends up greater than 0.
        /// </summary>
        public bool IdentificarDigital(out int codigo, out int autSenha)
        {
            codigo = 0;
            autSenha = 0;
            LogFinger(0, 0, 0, false, "Identificando digital...");
            // With an empty or whitespace-only template in the slot, no table is read, and only
            // the error check and logging below run.
            if (DigitalValida())
            {
                DataTable tablela;
                if (fUsarFuncionario)
                {
                    tablela = FillFuncionarios();
                }
                else
                {
                    tablela = FillClientes();
                }

                // Rows are checked in table order and the first row where either stored print
                // matches wins; each row costs up to two library comparisons.
                foreach (DataRow row in tablela.Rows)
                {
                    string impressao1 = row["IMPRESSAO1"].ToString();
                    string impressao2 = row["IMPRESSAO2"].ToString();
                    if (VerificarDigitais(impressao1, fFingerDigital[fFingerQualDigital]) ||
                        VerificarDigitais(impressao2, fFingerDigital[fFingerQualDigital]))
                    {
                        // A null Codigo or Senha becomes 0.
                        codigo = row.Field<int?>("Codigo").GetValueOrDefault();
                        autSenha = row.Field<int?>("Senha").GetValueOrDefault();
                        break;
                    }
                }

                // Verificar se realmente encontrou um registro válido
                if (fUsarFuncionario)
                {
                    // This runs even when no row matched, with code 0, and resets any code that
                    // has no row in the master table back to 0.
                    if (!ExisteFuncionarioComCodigo(codigo))
                    {
                        codigo = 0;
                    }
                }
                else
                {
                    if (!ExisteClienteComCodigo(codigo))
                    {
                        codigo = 0;
                    }
                }
            }

            
            // The matcher's error state comes from its last operation, so this check runs whether
            // or not a row matched.
            if (objMatching.ErrorCode != 0)
            {
                LogFinger(0, 0, 0, false, " Falhou");
                LogFinger(1, 0, 1, false, string.Format("{0} (Erro {1})", objMatching.ErrorDescription, objMatching.ErrorCode));
            }
            else
            {
                var descricaoIdentificacao = fUsarFuncionario ? "Funcionário" : "Cliente";
                var info = string.Format("{0} não encontrado", descricaoIdentificacao);
                if (codigo > 0)
                {
                    LogFinger(0, 0, 0, false, " Ok");
                    LogFinger(1, 0, 1, false, info);
                    return true;
                }
                else
                {
                    LogFinger(0, 0, 0, false, " Falhou");
                    LogFinger(1, 0, 1, false, info);
                }
            }

            return false;
        }

        /// <summary>
        /// True when the current slot holds non-blank text; Trim is called on it directly, so the
        /// slot must not be null.
        /// </summary>
        private bool DigitalValida()
        {
            return fFingerDigital[fFingerQualDigital].Trim().Length > 0;
        }

        /// <summary>
        /// Turns the library's enroll callback id into an OnEnrollEvent; nothing happens when no
        /// handler is attached.
        /// </summary>
        private void bio_OnEnrollEvent(int EventID)
        {
            var e = new BiometriaEnrollEventArgs { EventID = EventID };
            OnEnrollEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Forwards the capture quality value to OnCaptureEvent handlers, if any are attached.
        /// </summary>
        private void bio_OnCaptureEvent(int Quality)
        {
            var e = new BiometriaCaptureEventArgs { Quality = Quality };
            OnCaptureEvent?.Invoke(this, e);
        }

        /// <summary>
        /// Appends informacao with qtdEnterAntes newlines before it, an optional dd/MM/yyyy
        /// HH:mm:ss timestamp when now is true, qtdTabs tabs, and qtdEnterApos newlines after it.
        /// For example, (1, 0, 1, false, "Falhou") appends a newline, a tab and Falhou. The caret
        /// is then moved to the end of the text.
        /// </summary>
        public void LogFinger(int qtdEnterAntes, int qtdEnterApos, int qtdTabs, bool now, string informacao)
        {
            var log = "";

            // Once the text reaches 20000 characters, only its last 1000 are kept behind a
            // continuation marker, so the box stays bounded.
            if (fControlHistorico.Text.Length >= 20000)
            {
                fControlHistorico.Text = "CONTINUAÇÃO ... \n\n" + fControlHistorico.Text.Substring(fControlHistorico.Text.Length - 1000);
            }

            for (int i = 0; i < qtdEnterAntes; i++)
            {
                log += "\n";
            }

            if (now) { log += DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " "; }
            for (int i = 0; i < qtdTabs; i++) { log += "\t"; }
            log += informacao;
            for (int i = 0; i < qtdEnterApos; i++) { log += "\n"; }
            fControlHistorico.Text += log;
            fControlHistorico.SelectionStart = fControlHistorico.Text.Length;
        }

        /// <summary>
        /// Both fill queries alias their code and password columns to Codigo and Senha, so
        /// IdentificarDigital reads either table the same way.
        /// </summary>
        private DataTable FillFuncionarios()
        {
            DataTable result = null;
            using (var db = new DbSql())
            {
                var sql = "SELECT Funcionario AS Codigo, QUALSENHA AS Senha, IMPRESSAO1, IMPRESSAO2 FROM TABELA_DIGITALFUN";
                result = db.Fill(sql);
            }
            return result;
        } 
        private DataTable FillClientes()
        {
            DataTable result = null;
            using (var db = new DbSql())
            {
                var sql = "SELECT Cliente AS Codigo, Autorizado AS Senha, IMPRESSAO1, IMPRESSAO2 FROM TABELA_DIGITALCLI";
                result = db.Fill(sql);
            }
            return result;
        }

        /// <summary>
        /// Any scalar that is neither null nor DBNull means the row exists; the code is an int, so
        /// the formatted SQL holds only digits and a sign.
        /// </summary>
        private bool ExisteFuncionarioComCodigo(int idFuncionario)
        {
            string sql = string.Format("SELECT 1 FROM TABELA_FUN WHERE CODIGO = {0}", idFuncionario);
            object value = null;
            using (var db = new DbSql())
            {
                value = db.ExecuteScalar(sql);
            }
            return value != null && value != DBNull.Value;
        }

        private bool ExisteClienteComCodigo(int idCliente)
        {
            var sql = string.Format("SELECT 1 FROM TABELA_CLI WHERE CODIGO = {0}", idCliente);
            object value = null;
            using (var db = new DbSql())
            {
                value = db.ExecuteScalar(sql);
            }
            return value != null && value != DBNull.Value;
        }

        /// <summary>
        /// Static check that either fingerprint table exists; it needs no device or TextBox.
        /// </summary>
        public static bool TemModuloDigital()
        {
            var result = false;
            using (var db = new DbSql())
            {
                result = db.TabelaExiste("TABELA_DIGITALFUN") || db.TabelaExiste("Tabela_DigitalCli");
            }
            return result;
        }

        /// <summary>
        /// Only drops the references to the library objects; no method is called on them.
        /// </summary>
        public void Dispose()
        {
            if (objNBioBSP != null)
            {
                objNBioBSP = null;
            }
            if (objDevice != null)
            {
                objDevice = null;

            }
            if (objExtraction != null)
            {
                objExtraction = null;
            }
            if (objMatching != null)
            {
                objMatching = null;
            }
        }
    }

    public class BiometriaCaptureEventArgs : EventArgs
    {
        public int Quality { set; get; }
    }

    public class BiometriaEnrollEventArgs : EventArgs
    {
        public int EventID { set; get; }
    }
}

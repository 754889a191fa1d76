/*
 * Handles the authorizer's reply to a CF-e command that sends the TRANSMITIR-PENDENCIA action.
 * Parametro builds the semicolon-separated request line for this command's Link. OnVerificou polls
 * a response file in the DLLs folder under the server's local path. When a reply with a matching
 * LINK is found, its RESULTADO sets the command status and its MENSAGEM becomes the command's
 * message.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Garlavel
{
    public class CmdTransmissao : CmdBase
    {
        /// <summary>
        /// Guards OnVerificou against re-entry: a call that arrives while another is still running
        /// returns at once and leaves the status untouched.
        /// </summary>
        bool verificando = false;

        public CmdTransmissao(Processo processo, int link) : base(processo, 1, 20)
        {
            this.Link = link;
        }

        public override void OnVerificou(CancelEventArgs e)
        {
            if (verificando == true)
            {
                return;
            }
            verificando = true;

            // The response file is read and then deleted, so each reply is taken only once. If the
            // file is not there yet, resposta stays null, nothing changes, and the next poll tries
            // again.
            string file = Path.Combine(this.Processo.Servidor.GetCaminhoServidorLocal(), "DLLs", this.ArquivoResposta);
            string[] resposta = null;
            try
            {
                if (File.Exists(file))
                {
                    resposta = Servidor.ReadAllLines(file);

                    try
                    {
                        File.Delete(file);
                    }
                    catch (System.Exception)
                    {
                        // A failed delete only shows a warning; the reply that was already read is
                        // still applied below.
                        MessageBox.Show("Erro ao deletar o arquivo!", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (System.Exception)
            {
                // Any failure while reading the file is treated as if no reply had arrived yet.
                resposta = null;
            }
            if (resposta != null)
            {
                string link;
                string resultado;
                string mensagem;

                link = GetParametroValor(resposta, "LINK");
                resultado = GetParametroValor(resposta, "RESULTADO").ToUpper();
                mensagem = GetParametroValor(resposta, "MENSAGEM");

                // Replies for another Link are ignored, even though their file has already been
                // deleted above.
                if (link == this.Link.ToString())
                {
                    if (resultado == "OK")
                    {
                        this.fStatus = CmdStatus.Sucesso;
                    }
                    else if (resultado == "ERRO")
                    {
                        this.fStatus = CmdStatus.Erro;
                    }
                    else
                    {
                        // Any result other than OK or ERRO is recorded as Falha and sets Cancel on
                        // the event arguments.
                        this.fStatus = CmdStatus.Falha;
                        e.Cancel = true;
                    }
                    this.Mensagem = mensagem;
                }
            }
            verificando = false;
        }

        /// <summary>
        /// Arquivo, na pasta DLLs, em que o autorizador responde.
        /// </summary>
        protected virtual string ArquivoResposta
        {
            get { return "Resposta.cfe"; }
        }

        public override string Parametro
        {
            get
            {
                string banco = "";
                string processo = Link.ToString();
                string versao = ProgramUtil.GetVersaoAtual();
                string maquina = "0";
                string serie = Program.Lic.NumeroSerie;
                string cupom = "";
                string acao = "TRANSMITIR-PENDENCIA";
                string relatorio = "";
                string ecff = "FALSE";

                // DbSql is opened only to read the database file name and is disposed right after.
                using (DbSql db = new DbSql())
                {
                    banco = db.DbArquivo;
                }

                // Fields are positional: fifteen values joined by ';'. The log flag is field
                // fourteen, either TRUE or empty, and the last field is empty, so the line ends
                // like '...;FALSE;TRUE;'.
                List<string> lista = new List<string>();
                {
                    lista.Add(banco);
                    lista.Add(processo);
                    lista.Add(versao);
                    lista.Add(maquina);
                    lista.Add(serie);
                    lista.Add(cupom);
                    lista.Add(acao);
                    lista.Add(relatorio);
                    lista.Add(ecff);
                    lista.Add("FALSE");
                    lista.Add("ADV");
                    lista.Add("FALSE");
                    lista.Add("FALSE");

                    if (this.Processo.Servidor.GerarLogCFe)
                    {
                        lista.Add("TRUE");
                    }
                    else
                    {
                        lista.Add(string.Empty);
                    }

                    lista.Add(string.Empty);

                    return String.Join(";", lista.ToArray());
                }
            }
        }
    }
}

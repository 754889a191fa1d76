/*
 * Copies CFe XML files from each selected PDV's folder into the server's local XML tree, then
 * stamps a sync time on the PDVs whose listed files were all handled. OnProcessar checks the
 * destination root and filters PDVs by ListaPDVs and reachability. It then passes them to
 * sincronizarSelecionados, which lists month folders by Periodos, gathers files into a
 * SincInfoCollection that counts files per PDV, and copies each file whose destination is missing
 * or is a contingency copy of a different size. fStatusFalha is shared by these steps: any failed
 * check sets it, and the sync warning is cleared only when a pass ends with it still false.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using System.Security;
using System.Security.AccessControl;

namespace Garlavel
{
    /// <summary>
    /// The events fire in stage order during a pass: directory listing, file listing, copy start,
    /// one or more per file, copy end. They are raised only when a handler is attached.
    /// </summary>
    public class ProcessoSincronizar : Processo, ICopiaArquivos
    {
        #region Eventos

        public event EventHandler<TransmissaoEventArgs> Processou;
        public event EventHandler DiretoriosListaInicio;
        public event EventHandler<CaminhosListaEventArgs> DiretoriosListaFinal;
        public event EventHandler ArquivosListaInicio;
        public event EventHandler<CaminhosListaEventArgs> ArquivosListaFinal;
        public event EventHandler<CopiaInicioEventArgs> ArquivosCopiaInicio;
        public event EventHandler<CopiaEventArgs> ArquivoCopiou;
        public event EventHandler ArquivosCopiaFinal;
        public event EventHandler<CopiaEventArgs> ArquivoCopiaErro;
        public event EventHandler<CaminhoEventArgs> CaminhoErro;

        #endregion

        #region Campos

        /// <summary>
        /// Holds periods as four-character yyMM strings. An empty list or a "????" entry means
        /// every month folder is listed.
        /// </summary>
        private List<string> fPeriodos;
        /// <summary>
        /// Holds PDV numbers to restrict a pass. When it is empty, every PDV of the server is
        /// considered.
        /// </summary>
        private List<int> fListaPDVs;
        /// <summary>
        /// Is cleared at the start of each pass and gets one destination path per file visited,
        /// whether it was copied, kept or failed.
        /// </summary>
        private List<string> fArquivosProcessados;
        /// <summary>
        /// Is reset by OnProcessar and set by any failed path check, listing error or copy error in
        /// the same pass.
        /// </summary>
        private bool fStatusFalha;
        /// <summary>
        /// A single instance is reused for every Processou event, so a handler that keeps the
        /// reference sees it overwritten by the next file.
        /// </summary>
        private TransmissaoEventArgs fProcessouEventArgs;

        #endregion

        #region Classes

        /// <summary>
        /// Pairs the file list with per-PDV counters of files found and files handled. These
        /// counters decide which PDVs get a new sync time.
        /// </summary>
        private class SincInfoCollection : List<SincInfo>
        {
            private Dictionary<int, SincInfoPDV> PDVs = new Dictionary<int, SincInfoPDV>();
            private List<string> Arquivos = new List<string>();

            /// <summary>
            /// this.Add resolves to the hiding Add below, so each string added here also updates
            /// the counters.
            /// </summary>
            public void Add(string arquivo)
            {
                this.Add(new SincInfo(arquivo));
            }

            /// <summary>
            /// Hides List.Add with new, so the counters are updated only when the call goes through
            /// a SincInfoCollection reference, not through a List&lt;SincInfo&gt; one.
            /// </summary>
            public new void Add(SincInfo info)
            {
                if (!this.PDVs.ContainsKey(info.Numero))
                {
                    this.PDVs.Add(info.Numero, new SincInfoPDV(info.Numero));
                }

                this.PDVs[info.Numero].TotalArquivos++;
                this.Arquivos.Add(info.Arquivo);
                base.Add(info);
            }

            public void AddRange(IEnumerable<string> arquivos)
            {
                foreach (string arquivo in arquivos)
                {
                    this.Add(arquivo);
                }
            }

            public string[] GetLista()
            {
                return this.Arquivos.ToArray();
            }

            /// <summary>
            /// The PDV number must have been added first, or the dictionary lookup throws
            /// KeyNotFoundException.
            /// </summary>
            public void Processou(SincInfo info)
            {
                this.PDVs[info.Numero].TotalProcessados++;
            }

            public bool Processado(int numero)
            {
                // Is true only when handled >= found. For example, 3 files with 2 handled gives
                // false. A PDV with no files at all is not in the dictionary, so it also gives
                // false.
                return this.PDVs.ContainsKey(numero) && !(this.PDVs[numero].TotalProcessados < this.PDVs[numero].TotalArquivos);
            }
        }

        private class SincInfoPDV
        {
            private int fNumero;
            private int fTotalArquivos;
            private int fTotalProcessados;

            public SincInfoPDV(int numero)
            {
                this.fNumero = numero;
            }

            public int Numero
            {
                get
                {
                    return this.fNumero;
                }
            }

            public int TotalArquivos
            {
                get
                {
                    return this.fTotalArquivos;
                }

                set
                {
                    this.fTotalArquivos = value;
                }
            }

            public int TotalProcessados
            {
                get
                {
                    return this.fTotalProcessados;
                }

                set
                {
                    this.fTotalProcessados = value;
                }
            }
        }

        private class SincInfo
        {
            private int fNumero;
            private string fArquivo;

            public SincInfo(string arquivo)
            {
                this.fArquivo = arquivo;
                // The PDV number is read from characters 22–24 of the file name; a shorter name or
                // a non-numeric slice gives 0.
                string nome = Path.GetFileNameWithoutExtension(this.fArquivo);
                int.TryParse(nome.Length >= 25 ? nome.Substring(22, 3) : string.Empty, out this.fNumero);
            }

            public int Numero
            {
                get
                {
                    return this.fNumero;
                }
            }

            public string Arquivo
            {
                get
                {
                    return this.fArquivo;
                }
            }
        }

        #endregion

        #region Propriedades

        public List<string> Periodos
        {
            get
            {
                // Is created on first read and the same instance is returned afterwards, so
                // callers fill or clear it in place.
                if (this.fPeriodos == null)
                {
                    this.fPeriodos = new List<string>();
                }

                return this.fPeriodos;
            }
        }

        public List<int> ListaPDVs
        {
            get
            {
                if (this.fListaPDVs == null)
                {
                    this.fListaPDVs = new List<int>();
                }

                return this.fListaPDVs;
            }
        }

        public List<string> ArquivosProcessados
        {
            get
            {
                if (this.fArquivosProcessados == null)
                {
                    this.fArquivosProcessados = new List<string>();
                }

                return this.fArquivosProcessados;
            }
        }

        #endregion

        #region Constructores

        /// <summary>
        /// Turns on logs and warnings, and seeds Periodos with the current and previous month.
        /// AddMonths rolls the year, so January also yields December of the year before.
        /// </summary>
        public ProcessoSincronizar(Servidor servidor)
            : base(servidor)
        {
            this.UsarLogs = true;
            this.UsarAvisos = true;
            DateTime today = DateTime.Today;
            this.Periodos.Add(today.ToString("yyMM"));
            this.Periodos.Add(today.AddMonths(-1).ToString("yyMM"));
        }

        #endregion

        #region Métodos

        protected override void OnConfigurar()
        {
            this.Nome = "Sincronização de Xmls.";
            // Converts minutes to milliseconds, so 5 gives 300000. Zero falls back to 60000, and a
            // negative value passes 0 to the base.
            if (this.Servidor.SincronizarIntervaloXMinutos > 0)
            {
                this.OnConfigurar(this.Servidor.SincronizarIntervaloXMinutos * 60 * 1000);
            }
            else if (this.Servidor.SincronizarIntervaloXMinutos == 0)
            {
                this.OnConfigurar(60000);
            }
            else
            {
                this.OnConfigurar(0);
            }
        }

        protected override void OnProcessar()
        {
            // The PDV list is reloaded before Servidor.PDVs is read below.
            Servicos.OnCarregarPDVs();
            this.fStatusFalha = false;
            this.ArquivosProcessados.Clear();
            // If the destination root fails its checks, no PDV is visited and fStatusFalha is
            // already true, so the warning stays.
            if (testaCaminhoDestinoSincronizacao())
            {
                List<PDV> selecionados = new List<PDV>();
                foreach (PDV pdv in this.Servidor.PDVs)
                {
                    if (this.ListaPDVs.Count == 0 || this.ListaPDVs.Contains(pdv.Numero))
                    {
                        // An unreachable PDV is logged, warned about and marks the pass as failed,
                        // but the other PDVs still run.
                        if (this.testaExisteCaminho(pdv))
                        {
                            selecionados.Add(pdv);
                        }
                    }
                }

                this.sincronizarSelecionados(selecionados);
            }

            if (this.UsarAvisos && !this.fStatusFalha)
            {
                Servicos.OnLimpar(Avisos.SincronizarFalhar);
            }
        }

        private void sincronizarSelecionados(List<PDV> pdvs)
        {
            int i = 0;
            ProcessoSincronizar.SincInfoCollection coll = new ProcessoSincronizar.SincInfoCollection();
            Dictionary<int, PDV> pdvGerenciados = new Dictionary<int, PDV>();
            if (this.DiretoriosListaInicio != null)
            {
                this.DiretoriosListaInicio(this, EventArgs.Empty);
            }
            List<string> lstDirs = new List<string>();
            string filtro;
            foreach (PDV item in pdvs)
            {
                // Dictionary.Add throws ArgumentException if two selected PDVs share a number.
                pdvGerenciados.Add(item.Numero, item);
                string pastaPdv = Path.Combine(item.Caminho, Servidor.CAMINHO_LOCAL_XMLs, string.Format(Servidor.CAMINHO_NFCe_PDV, item.Numero));
                // This branch tests Directory.Exists and lists every yyyy-MM shaped folder. The
                // branch below instead catches errors per period.
                if (this.Periodos.Count == 0 || this.Periodos.FirstOrDefault(f => f == "????") != null)
                {
                    if (Directory.Exists(pastaPdv))
                    {
                        lstDirs.AddRange(Directory.GetDirectories(pastaPdv, "????-??"));
                    }
                }
                else
                {
                    foreach (string periodo in this.Periodos)
                    {
                        // Builds a folder mask from yyMM, for example "2403" gives "??24-03",
                        // which matches "2024-03". A period shorter than four characters throws
                        // here, outside the try.
                        filtro = string.Format("??{0}-{1}", periodo.Substring(0, 2), periodo.Substring(2, 2));
                        try
                        {
                            lstDirs.AddRange(Directory.GetDirectories(pastaPdv, filtro));
                        }
                        catch (DirectoryNotFoundException)
                        {
                            // The PDV has no XML folder yet: nothing to copy, not a failure.
                        }
                        catch (Exception)
                        {
                            // The PDV's folder exists but could not be listed, so the pass counts
                            // as failed.
                            this.fStatusFalha = true;
                        }
                    }
                }
            }

            if (this.DiretoriosListaFinal != null)
            {
                this.DiretoriosListaFinal(this, new CaminhosListaEventArgs(lstDirs.ToArray()));
            }

            if (this.ArquivosListaInicio != null)
            {
                this.ArquivosListaInicio(this, EventArgs.Empty);
            }

            foreach (string dir in lstDirs)
            {
                // Rebuilds yyMM from the folder name: "2024-03" plus "01" is parsed as yyyy-MMdd
                // and gives "2403". A folder that matches the mask but is not a valid month throws
                // FormatException, which is not caught here.
                string periodoStr = DateTime.ParseExact(Path.GetFileName(dir) + "01", "yyyy-MMdd", null).ToString("yyMM");
                // Regular and contingency files of that month are both gathered. Each name passes
                // through SincInfo, which reads its PDV number.
                filtro = string.Format("??{0}*-CFe.XML", periodoStr);
                coll.AddRange(Directory.GetFiles(dir, filtro));
                filtro = string.Format("??{0}*-CFe_Cont.XML", periodoStr);
                coll.AddRange(Directory.GetFiles(dir, filtro));
            }

            if (this.ArquivosListaFinal != null)
            {
                this.ArquivosListaFinal(this, new CaminhosListaEventArgs(coll.GetLista()));
            }

            if (this.ArquivosCopiaInicio != null)
            {
                this.ArquivosCopiaInicio(this, new CopiaInicioEventArgs(coll.Count));
            }

            bool fazerUpdate = false;
            string arquivoDestino;
            string erro;
            foreach (var info in coll)
            {
                // Pumps pending UI messages on each file, which lets a stop request arrive. After
                // a break, the PDVs with files left unhandled are not stamped below.
                System.Windows.Forms.Application.DoEvents();
                if (this.Servidor.Status == Processamento.Parando)
                {
                    break;
                }

                // Returns null for names shorter than 35 characters.
                arquivoDestino = this.getArquivoDestinoAutorizado(info.Arquivo);
                fazerUpdate = false;
                // If the destination folder is unavailable, the file is only logged. It still
                // falls through to be recorded and counted as handled, without setting
                // fStatusFalha.
                if (this.testaExisteCaminhoArquivoDestino(info.Numero, arquivoDestino))
                {
                    if (System.IO.File.Exists(arquivoDestino))
                    {
                        // An existing regular file is never overwritten. An existing contingency
                        // file is deleted and copied again only when its size differs from the
                        // source.
                        if (arquivoDestino.ToUpper().Contains(Servidor.FILTRO_XMLS_CONTINGENCIA.ToUpper()))
                        {
                            if (!this.xmlAutorizado(info.Arquivo, arquivoDestino))
                            {
                                ArquivoUtil.Deletar(arquivoDestino);
                                fazerUpdate = true;
                            }
                            else
                            {
                                fazerUpdate = false;
                            }
                        }
                        else
                        {
                            fazerUpdate = false;
                        }
                    }
                    else
                    {
                        fazerUpdate = true;
                    }

                    if (fazerUpdate)
                    {
                        erro = null;
                        // On failure, a warning carries both folders and the error text.
                        // ArquivoCopiaErro gets the zero-based index i, and the pass is marked as
                        // failed.
                        if (this.Servidor.CopiarArquivo(info.Arquivo, arquivoDestino, out erro))
                        {
                            this.OnProcessou(pdvGerenciados[info.Numero], arquivoDestino, ArquivosTipos.Copiado);
                        }
                        else
                        {
                            if (this.UsarAvisos)
                            {
                                Servicos.OnAvisar(Avisos.SincronizarFalhar, string.Format("Erro ao tentar copiar o arquivo {0}.\nDe {1}\nPara {2}\nErro: {3}.", Path.GetFileName(info.Arquivo), Path.GetDirectoryName(info.Arquivo), Path.GetDirectoryName(arquivoDestino), erro));
                            }

                            if (this.ArquivoCopiaErro != null)
                            {
                                this.ArquivoCopiaErro(this, new CopiaEventArgs(arquivoDestino, i, false));
                            }

                            this.fStatusFalha = true;
                        }
                    }
                    else
                    {
                        this.OnProcessou(pdvGerenciados[info.Numero], arquivoDestino, ArquivosTipos.Existente);
                    }
                }

                // These steps run for every visited file, including skipped and failed ones.
                // ArquivoCopiou gets the one-based count and whether a copy was attempted, which
                // stays true even when the copy failed.
                this.ArquivosProcessados.Add(arquivoDestino);
                i++;
                if (this.ArquivoCopiou != null)
                {
                    this.ArquivoCopiou(this, new CopiaEventArgs(arquivoDestino, i, fazerUpdate));
                }

                coll.Processou(info);
            }

            // Only PDVs whose found and handled counts match get the current time stored, saved
            // and announced.
            foreach (PDV pdv in pdvGerenciados.Values)
            {
                if (coll.Processado(pdv.Numero))
                {
                    pdv.Sincronizacao = DateTime.Now;
                    this.Servidor.Gravar(pdv);
                    Servicos.OnComputadoresAtualizou();
                }
            }

            if (this.ArquivosCopiaFinal != null)
            {
                this.ArquivosCopiaFinal(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Treats the destination as already authorized when its byte length equals the source's.
        /// The content is not compared.
        /// </summary>
        private bool xmlAutorizado(string arquivoOrigem, string arquivoDestino)
        {
            return new FileInfo(arquivoOrigem).Length == new FileInfo(arquivoDestino).Length;
        }

        /// <summary>
        /// Only logs when the folder is missing and cannot be created; it raises no warning and
        /// does not set the failure flag.
        /// </summary>
        private bool testaExisteCaminhoArquivoDestino(int numero, string destino)
        {
            var pasta = Path.GetDirectoryName(destino);
            bool result = this.Servidor.ExisteCaminho(pasta);
            if (!result && this.UsarLogs)
            {
                this.Servidor.GravaLog(string.Format("Destino dos Xmls do PDV {0} ({1}) não está acessível, e não pode ser criado!", numero, pasta));
            }

            return result;
        }

        /// <summary>
        /// Reads yyMM from characters 2–5 and the PDV number from 22–24. For example, "2403"
        /// becomes folder "2024-03" under the PDV subfolder of the local root. int.Parse throws on
        /// non-digits, unlike the TryParse in SincInfo.
        /// </summary>
        private string getArquivoDestinoAutorizado(string arquivoOrigem)
        {
            string destino = null;
            string nomeArquivo = Path.GetFileName(arquivoOrigem);
            if (nomeArquivo.Length >= 35)
            {
                int numero = int.Parse(nomeArquivo.Substring(22, 3));
                string periodo = DateTime.ParseExact(nomeArquivo.Substring(2, 4), "yyMM", null).ToString("yyyy-MM");
                destino = Path.Combine(Path.Combine(Path.Combine(this.Servidor.GetCaminhoServidorLocalXml(), string.Format(Servidor.CAMINHO_NFCe_PDV, numero)), periodo), nomeArquivo);
            }

            return destino;
        }

        /// <summary>
        /// Failure is logged, warned about and flagged. The PDV is then left out of the selection.
        /// </summary>
        private bool testaExisteCaminho(PDV pdv)
        {
            bool result = this.Servidor.ExisteCaminho(pdv.Caminho);
            if (!result)
            {
                string mensagem = string.Format("Caminho do PDV {0} ({1}) Não está acessível ou é inválido!", pdv.Nome, pdv.Caminho);
                if (this.UsarLogs)
                {
                    this.Servidor.GravaLog(mensagem);
                }

                if (this.UsarAvisos)
                {
                    Servicos.OnAvisar(Avisos.SincronizarFalhar, mensagem);
                }

                this.fStatusFalha = true;
            }

            return result;
        }

        /// <summary>
        /// The checks run in order: empty path, missing path that cannot be created, no write
        /// permission. Each later check runs only while erro is still null, so only the first
        /// failure is reported, through log, warning and CaminhoErro.
        /// </summary>
        private bool testaCaminhoDestinoSincronizacao()
        {
            string caminho = this.Servidor.GetCaminhoServidorLocalXml();
            string erro = null;
            if (erro == null && string.IsNullOrEmpty(caminho))
            {
                erro = "Caminho de Destino dos Xmls é inválido!";
            }

            if (erro == null && !this.Servidor.ExisteCaminho(caminho))
            {
                erro = string.Format("Caminho de Destino de Xmls ({0}) não existe e não pode ser criado!", caminho);
            }

            if (erro == null && !this.Servidor.CaminhoTemPermissaoGravar(caminho))
            {
                erro = string.Format("Não á permissão de gravação no caminho {0}!", caminho);
            }

            if (!string.IsNullOrEmpty(erro))
            {
                if (this.UsarLogs)
                {
                    this.Servidor.GravaLog(erro);
                }

                if (this.UsarAvisos)
                {
                    Servicos.OnAvisar(Avisos.SincronizarFalhar, erro);
                }

                if (this.CaminhoErro != null)
                {
                    this.CaminhoErro(this, new CaminhoEventArgs(caminho));
                }

                this.fStatusFalha = true;
            }

            return erro == null;
        }

        /// <summary>
        /// Builds the event arguments only when a handler is attached. The handler then reads the
        /// shared instance, updated to this PDV, file and outcome.
        /// </summary>
        private void OnProcessou(PDV pdv, string arquivo, ArquivosTipos tipo)
        {
            if (this.Processou != null)
            {
                if (this.fProcessouEventArgs == null)
                {
                    this.fProcessouEventArgs = new TransmissaoEventArgs();
                }

                this.fProcessouEventArgs.PDV = pdv;
                this.fProcessouEventArgs.Arquivo = arquivo;
                this.fProcessouEventArgs.Tipo = tipo;
                this.Processou(this, this.fProcessouEventArgs);
            }
        }
        #endregion
    }
}

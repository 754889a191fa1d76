using System;
using System.Data;
using System.Linq;

namespace Garlavel
{
    /// <summary>
    /// Processo de transmissão dos cupons fiscais.
    /// </summary>
    public class ProcessoTransmitir : Processo
    {
        #region Eventos

        /// <summary>
        /// Evento gerado ao iniciar a transmissão de um cupom.
        /// </summary>
        public event System.EventHandler TransmissaoIniciou;

        /// <summary>
        /// Evento gerado ao verificar a transmissão de um cupom.
        /// </summary>
        public event System.EventHandler TransmissaoVerificou;

        /// <summary>
        /// Evento gerado ao terminar a transmissão de um cupom.
        /// </summary>
        public event System.EventHandler TransmissaoTerminou;

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor.
        /// </summary>
        /// <param name="servidor">Classe do servidor.</param>
        public ProcessoTransmitir(Servidor servidor) :
            base(servidor)
        {
            // Logging and warnings are on by default. Warnings in cmd_Terminou depend on
            // UsarAvisos.
            this.UsarLogs = true;
            this.UsarAvisos = true;
        }

        #endregion

        #region Métodos protegido

        /// <summary>
        /// Rotina executada ao configurar o processo.
        /// </summary>
        protected override void OnConfigurar()
        {
            this.Nome = "Transmissão de cupons fiscais.";
            // The interval is in minutes and is converted to milliseconds, for example 5 gives 5 *
            // 60 * 1000 = 300000. Zero or a negative value passes 0.
            if (this.Servidor.TransmissaoIntervaloXMinutos > 0)
                this.OnConfigurar((this.Servidor.TransmissaoIntervaloXMinutos * 60 * 1000));
            else
                this.OnConfigurar(0);
        }

        /// <summary>
        /// Rotina executada ao processar o processo.
        /// </summary>
        protected override void OnProcessar()
        {
            // se ainda existirem comandos em execução, deixar o sistema concluir
            if (this.Servidor.Comandos.Count > 0)
                return;

            // atualizar a lista de cupoms
            Servicos.OnAtualizarCupoms();

            // pegar os cupoms não transmitidos e não transmitir devido a erro na última tentativa ou o limite de tentativas foi atingido
            int[] links = this.Servidor.Cupoms.AsEnumerable()
                 .Where(item => (item.Field<Nullable<bool>>("Erro").GetValueOrDefault() == false && item.IsNull("Ultima") && (item.Field<Nullable<int>>("TentativaLimite").GetValueOrDefault() < this.Servidor.TransmissaoLimiteTentativas || this.Servidor.TransmissaoLimiteTentativas == 0))).Select(item => item.Field<int>("Link")).ToArray();

            // se o array retornar nulo ou vazio, procurar cupoms com erro na última tentativa
            if (links == null || links.Length == 0)
            {
                // pegar os cupoms com erro na última tentativa
                links = this.Servidor.Cupoms.AsEnumerable().Where(item => (item.Field<Nullable<bool>>("Erro").GetValueOrDefault() == false && (item.Field<Nullable<int>>("TentativaLimite").GetValueOrDefault() < this.Servidor.TransmissaoLimiteTentativas || this.Servidor.TransmissaoLimiteTentativas == 0))).OrderBy(item => item.Field<Nullable<System.DateTime>>("Ultima").GetValueOrDefault()).Select(item => item.Field<int>("Link")).ToArray();
            }

            // se possuir cupoms a transmitir
            if (links != null && links.Length > 0)
            {
                //enviar todos os comandos para transmissão
                foreach (int item in links)
                {
                    // verificar se foi solicitado cancelamento
                    if (this.Servidor.Status == Processamento.Parando)
                        break;

                    // Commands run one at a time. The DoEvents loop below waits for each to leave
                    // Iniciando, which keeps the interface responsive without starting the next
                    // receipt.
                    CmdBase cmdBase = null;

                    // transmissão em serviço
                    if (this.Servidor.TrabalharServico && this.Servidor.SuportaServico)
                    {
                        // verificar se não existe o serviço e se obter permissão de criá-lo
                        if (!this.Servidor.ServicoIniciado())
                            this.Servidor.IniciarServicoCFe(true);

                        // If TrabalharServico and SuportaServico are not both true, the direct
                        // command runs in this application instead.
                        cmdBase = new CmdTransmissaoServico(this, item);
                    }
                    // transmissão no aplicativo do servidor
                    else
                        cmdBase = new CmdTransmissao(this, item);

                    // criar os eventos do comando
                    cmdBase.Terminou += cmd_Terminou;
                    // Handlers are attached before Processar so that events raised at once during
                    // processing are not lost.
                    cmdBase.Iniciou += cmd_Iniciou;
                    cmdBase.Verificou += cmd_Verificou;

                    // processar comando
                    cmdBase.Processar();

                    // enquanto o comando não termina, libear o aplicativo para atualziar a interface 
                    while (cmdBase.Status == CmdStatus.Iniciando)
                        System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        #endregion

        #region Métodos públicos

        /// <summary>
        /// Solicitar a transmissão de um link de cupom fiscal específico.
        /// </summary>
        /// <param name="link">Identificar internamente a ser transmitida.</param>
        public void Transmitir(int link)
        {
            // atualizar a lista de cupoms
            Servicos.OnAtualizarCupoms();

            // buscar o cupom
            DataRow item = this.Servidor.Cupoms.AsEnumerable().Where(row => row.Field<Nullable<int>>("Link").GetValueOrDefault() == link).FirstOrDefault();
            // An unknown link does nothing: no command is created and no event is raised.
            if (item != null)
            {
                // Manual sending ignores Erro, Ultima and the attempt limits, and it does not wait
                // for the command to finish, unlike OnProcessar.
                CmdBase cmdBase = null;

                // transmissão em serviço
                if (this.Servidor.TrabalharServico && this.Servidor.SuportaServico)
                {
                    // verificar se não existe o serviço e se obter permissão de criá-lo
                    if (!this.Servidor.ServicoIniciado())
                        this.Servidor.IniciarServicoCFe(true);

                    // This uses the row's own Link, which equals the requested link because the
                    // lookup matched on it.
                    cmdBase = new CmdTransmissaoServico(this, item.Field<int>("Link"));
                }
                // transmissão no aplicativo do servidor
                else
                    cmdBase = new CmdTransmissao(this, item.Field<int>("Link"));

                // criar os eventos do comando
                cmdBase.Terminou += cmd_Terminou;
                cmdBase.Iniciou += cmd_Iniciou;
                cmdBase.Verificou += cmd_Verificou;

                // processar comando
                cmdBase.Processar();
            }
        }

        #endregion

        #region Eventos privados

        /// <summary>
        /// Evento gerado ao verificar a geração do comando.
        /// </summary>
        /// <param name="sender">Comando.</param>
        /// <param name="e">Parâmetros.</param>
        void cmd_Verificou(object sender, System.EventArgs e)
        {
            // classe do comando
            CmdBase cmd = sender as CmdBase;

            // alterar a legenda
            DataRow item = this.Servidor.Cupoms.Rows.Find(cmd.Link);
            // The row can be missing if the list was refreshed after the command was created, so
            // the caption is updated only when it exists.
            if (item != null)
                item["Mensagem"] = "Aguardando transmissão...";

            // notificar para atualziar interface de usuário
            Servicos.OnComandoStatus();

            // gerar evento na classe
            if (this.TransmissaoVerificou != null)
                this.TransmissaoVerificou(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Evento gerado ao iniciar a geração do comando.
        /// </summary>
        /// <param name="sender">Comando.</param>
        /// <param name="e">Parâmetros.</param>
        void cmd_Iniciou(object sender, System.EventArgs e)
        {
            // classe do comando
            CmdBase cmd = sender as CmdBase;

            // alterar a legenda
            DataRow item = this.Servidor.Cupoms.Rows.Find(cmd.Link);
            // The same missing-row guard applies here. The caption only reflects the state on
            // screen.
            if (item != null)
                item["Mensagem"] = "Iniciando transmissão...";

            // notificar para atualziar interface de usuário
            Servicos.OnComandoStatus();

            // gerar evento na classe
            if (this.TransmissaoIniciou != null)
                this.TransmissaoIniciou(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Evento gerado ao concluir a geração do comando.
        /// </summary>
        /// <param name="sender">Comando.</param>
        /// <param name="e">Parâmetros.</param>
        void cmd_Terminou(object sender, System.EventArgs e)
        {
            // classe do comando
            CmdBase cmd = sender as CmdBase;

            // se o comando transmitiu com sucesso
            if (cmd.Status == CmdStatus.Sucesso)
            {
                // remover o item de controle da nota transmitida
                controleNotaExcluir(cmd.Link);

                // atualizar a lista de cupoms
                Servicos.OnAtualizarCupoms();
            }
            // se o comando não transmitiu
            else if (cmd.Status == CmdStatus.Erro)
            {
                // pegar mensagem
                string msg = cmd.Mensagem;
                // A null message becomes empty so that the Replace calls below cannot throw.
                if (msg == null) msg = string.Empty;

                // atualizar a notaControle
                controleNotaAtualizar(cmd.Link, true, msg.Replace("§", System.Environment.NewLine), 0, 0);

                // alterar a legenda
                DataRow item = this.Servidor.Cupoms.Rows.Find(cmd.Link);
                // The control record in the database was already written above, so a missing
                // on-screen row loses only the caption and the Erro and Ultima flags.
                if (item != null)
                {
                    // With Erro set, the receipt is left out of both selections in OnProcessar, so
                    // automatic passes never retry it. Only Transmitir(link) still sends it.
                    item["Ultima"] = System.DateTime.Now;
                    item["Erro"] = true;
                    item["Mensagem"] = msg.Replace("§", " ");
                }

                // gerar manifestação no evento de log
                if (this.UsarAvisos)
                {
                    // When the row is missing, the warning carries only the raw message, without
                    // number and machine.
                    if (item != null)
                        msg = string.Format("Erro ao transmitir o Cupom nº {0}-{1}: {2}", item["Numero"], item["Maquina"], msg);
                    Servicos.OnAvisar(Avisos.TransmissaoErro, msg.Replace("§", System.Environment.NewLine), cmd.Link);
                }

                // atualizar a lista de cupoms
                Servicos.OnAtualizarCupoms();
            }
            // se o comando terminou sem concluir a transmissão
            else
            {
                // alterar a legenda
                DataRow item = this.Servidor.Cupoms.Rows.Find(cmd.Link);
                // Without the on-screen row there is no count to go on, so neither the database
                // nor the attempt counters are updated for this outcome.
                if (item != null)
                {
                    string msg = cmd.Mensagem;
                    if (msg == null) msg = string.Empty;

                    // A command that ends while still in Iniciando with no message is treated as
                    // cancelled, so the row does not show an empty caption.
                    if (string.IsNullOrEmpty(msg) && cmd.Status == CmdStatus.Iniciando)
                        msg = "Processo cancelado!";

                    // Setting Ultima takes the receipt out of the first-pass selection, and the
                    // retry pass sends the oldest Ultima first.
                    item["Ultima"] = System.DateTime.Now;
                    item["Mensagem"] = msg.Replace("§", System.Environment.NewLine);
                    // Tentativa counts failures since the last warning. A missing value counts as
                    // 0, so the first failure gives 1.
                    int tentativa = item.Field<Nullable<int>>("Tentativa").GetValueOrDefault() + 1;
                    // This failure's number among all attempts, which never resets.
                    int tentativaLimite = item.Field<Nullable<int>>("TentativaLimite").GetValueOrDefault() + 1;
                    if (tentativa >= this.Servidor.TransmissaoAvisoFalharTentativas)
                    {
                        // Resetting to 0 restarts the warning count, so the warning repeats once
                        // every TransmissaoAvisoFalharTentativas failed attempts, for example on
                        // attempts 3, 6 and 9 when the setting is 3. TentativaLimite keeps
                        // growing, and it is the value that filters retries.
                        tentativa = 0;
                        if (this.UsarAvisos)
                            Servicos.OnAvisar(Avisos.TransmissaoFalhar, string.Format("Falha ao tentar transmitir pela {3}ª vez o Cupom nº {0}-{1}: {2}", item["Numero"], item["Maquina"], msg.Replace("§", System.Environment.NewLine), tentativaLimite), cmd.Link);
                    }

                    // atualizar a notaControle
                    controleNotaAtualizar(cmd.Link, false, msg.Replace("§", System.Environment.NewLine), tentativa, tentativaLimite);

                    // atualizar controle visual
                    item["Tentativa"] = tentativa;
                    // TentativaLimite never resets here. Once it reaches
                    // TransmissaoLimiteTentativas (when that setting is nonzero), both selections
                    // in OnProcessar skip the receipt.
                    item["TentativaLimite"] = tentativaLimite;
                    Servicos.OnSetTentativa(Avisos.TransmissaoFalhar, cmd.Link, tentativa);
                }
            }

            // notificar para atualziar interface de usuário
            Servicos.OnComandoStatus();

            // verificar se não existem mais comandos na lista e gerar o final do processo
            Servicos.OnParada();

            // gerar evento para terminar transmissão
            if (this.TransmissaoTerminou != null)
                this.TransmissaoTerminou(this, System.EventArgs.Empty);
        }

        /// <summary>
        /// Eliminar o registro de controle na nota, pois ela foi transmitida.
        /// </summary>
        /// <param name="link">Identificação interna.</param>
        private void controleNotaExcluir(int link)
        {
            // This deletes both the note and its attempt records once the receipt is sent, so
            // nothing from the old attempt count remains for that link.
            using (DbSql conn = new DbSql())
            {
                // nota
                conn.Excluir("Tabela_CFe_Nota", "Link", link);

                // nota_tentativa
                conn.Excluir("Tabela_CFe_Tentativa", "Link", link);
            }
        }

        /// <summary>
        /// Atualizar o registro de controle na nota.
        /// </summary>
        /// <param name="link">Identificação interna.</param>
        /// <param name="erro">Gerar erro.</param>
        /// <param name="mensagem">Mensagem a ser informada.</param>
        /// <param name="tentativa">Tentativa.</param>
        /// <param name="tentativaLimite">Limite de tentativa.</param>
        private void controleNotaAtualizar(int link, bool erro, string mensagem, int tentativa, int tentativaLimite)
        {
            using (DbSql conn = new DbSql())
            {
                // nota
                Tabela_CFe_Nota item = new Tabela_CFe_Nota();
                // Loading by Link before writing lets Gravar update an existing control record
                // rather than add a second one, and it keeps Primeira.
                item.Carregar(conn, string.Format("Link = {0}", link));
                // Link is set after Carregar so that a record that was not found still gets the
                // right key.
                item.Link = link;
                item.Erro = erro;
                item.Mensagem = mensagem;
                item.Tentativa = tentativa;
                item.TentativaLimite = tentativaLimite;
                // A record that is new or never had a first attempt has Primeira at Ticks 0, so it
                // gets the current time. Later calls keep the first value.
                if (item.Primeira.Ticks == 0) item.Primeira = System.DateTime.Now;
                item.Ultima = System.DateTime.Now;
                item.Gravar(conn);
            }
        }

        #endregion
    }
}

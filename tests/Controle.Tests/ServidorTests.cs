/*
 * Tests `Servidor` loading, licensing and transmission passes. The constructor calls `Licenca(1)`
 * and registers PDVs 1 and 2. It seeds notes 1 to 3 on machine 1 and note 4 on machine 2; notes 1,
 * 3 and 4 have keys, and only 1 and 4 have XML on the server. It enables error and failure
 * warnings with a failure alert after 2 attempts and a limit of 3. Tests then run
 * `ProcessoTransmitir` passes or call `Transmitir`, `Iniciar` and `Parar` and check statuses,
 * control rows and alerts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Garlavel;
using Xunit;

namespace Controle.Tests
{
    public class ServidorTests : Base
    {
        private readonly Servidor fServidor;

        public ServidorTests()
        {
            Licenca(1);
            new Tabela_CFe_PDV() { Numero = 1, Nome = "Caixa 1", Caminho = Pasta }.Gravar(new DbSql());
            new Tabela_CFe_PDV() { Numero = 2, Nome = "Caixa 2", Caminho = Pasta }.Gravar(new DbSql());
            Nota(1, 1, "2026-12-10 09:00:00", chave: Chave(1, 1));
            Nota(2, 1, "2026-12-10 09:05:00");
            Nota(3, 1, "2026-12-10 09:10:00", chave: Chave(1, 3));
            Nota(4, 2, "2026-12-10 09:15:00", chave: Chave(2, 4));
            XmlNoServidor(Chave(1, 1), 1);
            XmlNoServidor(Chave(2, 4), 2);
            fServidor = new Servidor();
            fServidor.Carregar();
            fServidor.TransmissaoAvisoErro = fServidor.TransmissaoAvisoErroTela = true;
            fServidor.TransmissaoAvisoFalhar = fServidor.TransmissaoAvisoFalharTela = true;
            fServidor.TransmissaoAvisoFalharTentativas = 2;
            fServidor.TransmissaoLimiteTentativas = 3;
        }

        private int[] Pendentes()
        {
            // Links of the pending coupons, sorted so comparisons ignore table order.
            return fServidor.Cupoms.AsEnumerable().Select(row => row.Field<int>("Link")).OrderBy(link => link).ToArray();
        }

        /// <summary>
        /// Loads a note's control row; when none exists the fields stay at their defaults.
        /// </summary>
        private Tabela_CFe_Nota Controle(int link)
        {
            Tabela_CFe_Nota nota = new Tabela_CFe_Nota();
            nota.Carregar(new DbSql(), "Link = " + link);
            return nota;
        }

        private int StatusNFe(int link)
        {
            return new DbSql().ExecuteScalarInt("SELECT StatusNFe FROM Tabela_Nota1 WHERE Link = " + link, null);
        }

        [Fact]
        public void Carregar_LicenciaOsPDVsDeMenorNumeroEListaSeusCupons()
        {
            // With `Licenca(1)` only the lower-numbered PDV 1 is licensed.
            Assert.Equal(new[] { 1 }, fServidor.Licenciados.Select(pdv => pdv.Numero));
            Assert.False(fServidor.PDVs.Single(pdv => pdv.Numero == 2).Licenciado);

            fServidor.Atualizar();

            // Note 4 belongs to the unlicensed PDV 2, so it is not listed, and every listed coupon
            // starts as `Pendente`.
            Assert.Equal(new[] { 1, 2, 3 }, Pendentes());
            Assert.Equal(new[] { "Pendente" }, fServidor.Cupoms.AsEnumerable().Select(row => row["Status"].ToString()).Distinct());
        }

        [Fact]
        public void Transmissao_AceitaRecusaERepeteAsFalhasAteOLimite()
        {
            ProcessoTransmitir processo = Processo<ProcessoTransmitir>(fServidor);

            Rodar(processo);

            Assert.Equal(1, StatusNFe(1));
            // Note 1, with key and XML, is accepted: `StatusNFe` becomes 1 and no control row
            // remains.
            Assert.False(new DbSql().ExecuteScalarInt("SELECT COUNT(*) FROM Tabela_CFe_Nota WHERE Link = 1", null) > 0);
            Assert.Equal(new[] { 2, 3 }, Pendentes());
            Assert.True(Controle(2).Erro);
            Assert.Contains("sem chave", Controle(2).Mensagem);
            Alerta erro = fServidor.Alertas.Single();
            Assert.Equal(new object[] { Avisos.TransmissaoErro, 2 }, new object[] { erro.Aviso, erro.Link });
            // Note 3 has a key but no XML, so one attempt is recorded without an error.
            Assert.Equal(new object[] { false, 1 }, new object[] { Controle(3).Erro, Controle(3).TentativaLimite });

            Rodar(processo);
            Assert.Equal(2, Controle(3).TentativaLimite);
            // The second attempt reaches the alert threshold of 2, and exactly one
            // `TransmissaoFalhar` is raised for note 3.
            Assert.Equal(1, fServidor.Alertas.Count(alerta => alerta.Aviso == Avisos.TransmissaoFalhar && alerta.Link == 3));

            Rodar(processo);
            DateTime ultima = Controle(3).Ultima;
            Rodar(processo);
            // The third pass reaches the limit of 3; the fourth leaves both the count and `Ultima`
            // unchanged, so no more attempts are made.
            Assert.Equal(new object[] { 3, ultima }, new object[] { Controle(3).TentativaLimite, Controle(3).Ultima });
            // `Rows.Find` needs `Cupoms` to have a primary key on `Link`.
            Assert.Equal("Limite de Tentativas", fServidor.Cupoms.Rows.Find(3)["Status"]);
            // The rejected note 2 ends with `StatusNFe` 9, and a pass run directly leaves no
            // queued commands.
            Assert.Equal(9, StatusNFe(2));
            Assert.Empty(fServidor.Comandos);
        }

        [Fact]
        public void Transmitir_EnviaUmCupomAMao()
        {
            fServidor.Transmitir(1);

            // `Transmitir` queues one command, which drains asynchronously.
            Assert.Single(fServidor.Comandos);
            Assert.True(Esperar(() => fServidor.Comandos.Count == 0));
            Assert.Equal(new[] { 2, 3 }, Pendentes());
            Assert.Equal(1, StatusNFe(1));
            // Note 3 still has no XML, so here it ends with `StatusNFe` 9, while note 1 is
            // accepted.
            Assert.Equal(9, StatusNFe(3));
            Assert.Equal(Processamento.Parado, fServidor.Status);
        }

        [Fact]
        public void Servico_TransmitePorNotaCFeETerminaQuandoOcioso()
        {
            fServidor.TrabalharServico = true;
            Assert.True(fServidor.SuportaServico);
            // Only note 1 is left, so a single pass empties the list.
            Sql("DELETE FROM Tabela_Nota1 WHERE Link <> 1");

            Rodar(Processo<ProcessoTransmitir>(fServidor));

            Assert.Equal(1, StatusNFe(1));
            Assert.Empty(Pendentes());
            Assert.False(File.Exists(Path.Combine(Pasta, "DLLs", "Resposta.cfe")));
            Assert.Equal(1, Autorizadores());
            // The pass leaves no `Resposta.cfe` behind and one authorizer running, which must exit
            // on its own once idle.
            Assert.True(Esperar(() => Autorizadores() == 0));
        }

        [Fact]
        public void Parar_FicaParandoAteAPassagemTerminarEDepoisParado()
        {
            List<Processamento> status = new List<Processamento>();
            fServidor.StatusAtualizou += (sender, e) => status.Add(fServidor.Status);
            // `Parar` is called from inside the pass, as soon as transmission starts.
            Processo<ProcessoTransmitir>(fServidor).TransmissaoIniciou += (sender, e) => fServidor.Parar();

            fServidor.Iniciar();
            Rodar(Processo<ProcessoTransmitir>(fServidor));

            // The status goes Iniciado, then Parando while the pass finishes, then Parado.
            Assert.Equal(new[] { Processamento.Iniciado, Processamento.Parando, Processamento.Parado }, status.ToArray());
            // The pass still completes, leaving only note 3's control row, and every process timer
            // ends up disabled.
            Assert.Equal(new[] { 3 }, DbTabelaDef.CarregarTodos<Tabela_CFe_Nota>(new DbSql(), "").Select(nota => nota.Link));
            Assert.DoesNotContain(fServidor.Processos, processo => processo.TimerEnabled);
        }
    }
}

// Stand-in for the authorizer GarlavelCFe.dll, which sends a receipt issued in contingency to the
// tax authority. This one only checks what the program hands it and answers as the real one does:
//
// Direct mode: started with the transmission line (';'-joined; field 0 the database file, field 1
// the receipt's Link), it answers in DLLs/Resposta.cfe.
// Service mode: started with "SERVICO", it stays resident (one instance at a time), answers each
// DLLs/NOTA.CFE in DLLs/RESPOSTA.CFE, and ends on DLLs/TERMINAR.CFE or after a while idle.
//
// The answer holds LINK=, RESULTADO= (OK, ERRO, or FALHA) and MENSAGEM= lines: ERRO when the
// receipt is not in Tabela_Nota1 or has no access key, FALHA while its contingency XML is not yet
// in the server's XML folder, else OK after it takes the receipt out of contingency (StatusNFe 9
// to 1).
using System;
using System.IO;
using System.Text;
using System.Threading;
using Mono.Data.Sqlite;

namespace GarlavelCFe
{
    public static class Autorizador
    {
        private const int OCIOSO_SEGUNDOS = 10;
        private static readonly string Pasta = AppDomain.CurrentDomain.BaseDirectory;

        public static int Main(string[] args)
        {
            string parametro = string.Join(" ", args);
            if (parametro == "SERVICO")
                Servico();
            else
                Responder(parametro, "Resposta.cfe");
            return 0;
        }

        private static void Servico()
        {
            // The lock (fcntl, held until the process ends) keeps a second service from starting.
            using (FileStream trava = new FileStream(Path.Combine(Pasta, "GarlavelCFe.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                try
                {
                    trava.Lock(0, 1);
                }
                catch (IOException)
                {
                    return;
                }
                string nota = Path.Combine(Pasta, "NOTA.CFE");
                string terminar = Path.Combine(Pasta, "TERMINAR.CFE");
                DateTime ultima = DateTime.Now;
                while (!File.Exists(terminar) && (DateTime.Now - ultima).TotalSeconds < OCIOSO_SEGUNDOS)
                {
                    if (File.Exists(nota))
                    {
                        string pedido = File.ReadAllText(nota, Encoding.Default);
                        File.Delete(nota);
                        Responder(pedido, "RESPOSTA.CFE");
                        ultima = DateTime.Now;
                    }
                    Thread.Sleep(200);
                }
                if (File.Exists(terminar))
                    File.Delete(terminar);
            }
        }

        private static void Responder(string parametro, string arquivo)
        {
            string[] campos = parametro.Split(';');
            string link = campos.Length > 1 ? campos[1].Trim() : string.Empty;
            string resultado;
            string mensagem;
            try
            {
                transmitir(campos[0], link, out resultado, out mensagem);
            }
            catch (Exception ex)
            {
                resultado = "FALHA";
                mensagem = ex.Message;
            }
            string temp = Path.Combine(Pasta, Path.GetFileNameWithoutExtension(arquivo) + ".TMP");
            string resposta = Path.Combine(Pasta, arquivo);
            File.WriteAllText(temp, string.Format("LINK={0}\r\nRESULTADO={1}\r\nMENSAGEM={2}\r\n", link, resultado, mensagem), Encoding.Default);
            if (File.Exists(resposta))
                File.Delete(resposta);
            File.Move(temp, resposta);
        }

        private static void transmitir(string banco, string link, out string resultado, out string mensagem)
        {
            using (SqliteConnection conexao = new SqliteConnection("Data Source=" + banco))
            {
                conexao.Open();
                SqliteCommand cmd = conexao.CreateCommand();
                cmd.CommandText = "SELECT ChaveNFe FROM Tabela_Nota1 WHERE Link = @Link";
                cmd.Parameters.AddWithValue("@Link", link);
                object chave = cmd.ExecuteScalar();
                if (chave == null || chave == DBNull.Value)
                {
                    resultado = "ERRO";
                    mensagem = string.Format("Cupom {0} sem chave de acesso ou fora da base de dados.", link);
                    return;
                }
                string xmls = Path.Combine(Path.GetDirectoryName(Pasta.TrimEnd(Path.DirectorySeparatorChar)), "XML", "CFe");
                string xml = chave + "-CFe_Cont.XML";
                if (!Directory.Exists(xmls) || Directory.GetFiles(xmls, xml, SearchOption.AllDirectories).Length == 0)
                {
                    resultado = "FALHA";
                    mensagem = string.Format("O Xml {0} ainda não está no servidor.", xml);
                    return;
                }
                cmd.CommandText = "UPDATE Tabela_Nota1 SET StatusNFe = 1 WHERE Link = @Link";
                cmd.ExecuteNonQuery();
                resultado = "OK";
                mensagem = "Cupom transmitido.";
            }
        }
    }
}

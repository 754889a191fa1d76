using System;

namespace Garlavel
{
    /// <summary>
    /// Aviso exibido na tela; Link 0 é um aviso sem cupom (backup, sincronização, certificado).
    /// </summary>
    public class Alerta
    {
        public int ID { get; set; }
        public Avisos Aviso { get; set; }
        public string Mensagem { get; set; }
        public int Link { get; set; }
        public DateTime Data { get; set; }
    }
}

/*
 * Carries one log message, fixed at construction and read-only afterwards, to an event's handlers.
 */
using System;

namespace Garlavel
{
    public class LogEventArgs : EventArgs
    {
        private string fMensagem;

        public LogEventArgs(string mensagem)
        {
            fMensagem = mensagem;
        }

        public string Mensagem
        {
            get { return fMensagem; }
        }
    }
}

/*
 * Collects recipients and then sends one message through MAPISendMail. Each recipient is
 * marshalled into a single block of unmanaged memory, and the message points at that block. The
 * block is released after the call, whether the send succeeded or threw. The recipient list is
 * never cleared, so a later SendMailDirect goes to everyone added so far, and recipients must be
 * added before sending.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Garlavel
{
    /// <summary>
    /// Envia e-mail pelo cliente de e-mail padrão do Windows (MAPI32.dll), sem abrir a janela do
    /// cliente.
    /// </summary>
    public class MAPIUtil
    {
        private const int MAPI_TO = 1;
        private const int SUCCESS_SUCCESS = 0;

        /// <summary>
        /// The sequential ANSI layout mirrors the MAPI C structure so the marshaller can pass the
        /// instance as a pointer, which means the field order must stay as it is.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiRecipDesc
        {
            public int reserved;
            public int recipClass;
            public string name;
            public string address;
            public int eIDSize;
            public IntPtr entryID;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr sessao, IntPtr janela, MapiMessage mensagem, int flags, int reservado);

        /// <summary>
        /// Recipients for the next send, kept across sends.
        /// </summary>
        private List<MapiRecipDesc> fDestinatarios = new List<MapiRecipDesc>();

        public bool AddRecipientTo(string email)
        {
            fDestinatarios.Add(new MapiRecipDesc() { recipClass = MAPI_TO, name = email, address = "SMTP:" + email });
            return true;
        }

        /// <summary>
        /// Um erro do MAPI vira exceção, com o código que ele devolveu.
        /// </summary>
        public void SendMailDirect(string assunto, string corpo)
        {
            int tamanho = Marshal.SizeOf(typeof(MapiRecipDesc));
            // One contiguous array of recipient structs; with a struct size of 24 and 3 recipients
            // this allocates 72 bytes, and recipient i sits at offset i*24.
            IntPtr destinatarios = Marshal.AllocHGlobal(tamanho * fDestinatarios.Count);
            try
            {
                for (int i = 0; i < fDestinatarios.Count; i++)
                    Marshal.StructureToPtr(fDestinatarios[i], new IntPtr(destinatarios.ToInt64() + i * tamanho), false);
                MapiMessage mensagem = new MapiMessage() { subject = assunto, noteText = corpo, recipCount = fDestinatarios.Count, recips = destinatarios };
                // No session handle and no parent window are passed, and any nonzero return is the
                // MAPI error code put into the exception.
                int erro = MAPISendMail(IntPtr.Zero, IntPtr.Zero, mensagem, 0, 0);
                if (erro != SUCCESS_SUCCESS)
                    throw new InvalidOperationException(string.Format("Erro {0} ao enviar o e-mail pelo MAPI.", erro));
            }
            finally
            {
                // DestroyStructure frees the ANSI strings that StructureToPtr allocated for name
                // and address, before the block itself is released.
                for (int i = 0; i < fDestinatarios.Count; i++)
                    Marshal.DestroyStructure(new IntPtr(destinatarios.ToInt64() + i * tamanho), typeof(MapiRecipDesc));
                Marshal.FreeHGlobal(destinatarios);
            }
        }
    }
}

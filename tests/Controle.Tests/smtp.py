# Test SMTP server (Debian's python3-aiosmtpd) with STARTTLS, as EnviarEmail always asks for SSL.
# Mono's TLS client only offers what OpenSSL 3 calls security level 0, so the context allows it.
# Arguments: port, certificate, key, Maildir folder, user, password.
import ssl
import sys
import time
from aiosmtpd.controller import Controller
from aiosmtpd.handlers import Mailbox
from aiosmtpd.smtp import AuthResult

porta, certificado, chave, caixa, usuario, senha = sys.argv[1:7]
contexto = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
contexto.minimum_version = ssl.TLSVersion.TLSv1
contexto.set_ciphers("DEFAULT@SECLEVEL=0")
contexto.load_cert_chain(certificado, chave)


def autenticar(servidor, sessao, envelope, mecanismo, dados):
    return AuthResult(success=dados.login.decode() == usuario and dados.password.decode() == senha)


Controller(Mailbox(caixa), hostname="127.0.0.1", port=int(porta), tls_context=contexto,
           require_starttls=True, authenticator=autenticar).start()
while True:
    time.sleep(1)

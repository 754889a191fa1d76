/*
 * Holds a report record whose yes/no flags are mirrored as Portuguese text, several event-argument
 * types for paths, copy progress, transmissions and processes, and a certificate-expiry check.
 * CopiaEventArgs reads the terminal number, month and year from fixed positions in the copied
 * file's name. ProcessoCertificados walks the server's PDV list and compares each certificate's
 * validity date with today. It raises at most one tiered warning per run, marks which tiers have
 * fired on that PDV and saves it, and clears every certificate warning when a run raises none.
 */
namespace Garlavel
{
  using System.Windows.Forms;
  using AxXtremeCommandBars;
  using System;
  using System.IO;
  using System.IO.Compression;
  using System.Data.SqlClient;
  using System.Security.Cryptography.X509Certificates;
  using System.Security.Cryptography;
  using System.Management;


  public class XmlRelatorio
  {
    private bool fEmBase, fEmDisco;
    /// <summary>
    /// The text fields start at "Não" to match the flags' false defaults. Each setter rewrites both
    /// the flag and its text, so the text changes only through EmBase and EmDisco.
    /// </summary>
    private string fEmDiscoTexto = "Não";
    private string fEmBaseTexto = "Não";

    public int Numero { get; set; }
    public int Maquina { get; set; }
    public string Chave { get; set; }
    public bool EmBase
    {
      get
      {
        return fEmBase;
      }
      set
      {
        fEmBase = value;
        fEmBaseTexto = value ? "Sim" : "Não";
      }
    }
    public bool EmDisco
    {
      get
      {
        return fEmDisco;
      }
      set
      {
        fEmDisco = value;
        fEmDiscoTexto = value ? "Sim" : "Não";
      }
    }
    public string EmDiscoTexto
    {
      get
      {
        return fEmDiscoTexto;
      }
    }
    public string EmBaseTexto
    {
      get
      {
        return fEmBaseTexto;
      }
    }
    public bool Cancelada { get; set; }
  }

  public class CaminhosListaEventArgs : EventArgs
  {
    private string[] fCaminhos;

    public CaminhosListaEventArgs(string[] caminhos)
    {
      fCaminhos = caminhos;
    }
    public string[] Caminhos
    {
      get
      {
        // A null array is replaced with an empty one on first read and kept, so handlers can loop
        // over Caminhos without a null check.
        if (fCaminhos == null)
        {
          fCaminhos = new string[0];
        }
        return fCaminhos;
      }
    }
  }
  public class TransmissaoEventArgs : EventArgs
  {
    public PDV PDV { get; set; }
    public string Arquivo { get; set; }
    public ArquivosTipos Tipo { get; set; }
  }
  public class CopiaInicioEventArgs : EventArgs
  {
    private int fTotal;

    public CopiaInicioEventArgs(int total)
    {
      fTotal = total;
    }
    public int Total
    {
      get
      {
        return fTotal;
      }
    }
  }
  public class CopiaEventArgs : EventArgs
  {
    private string fNome;
    private string fArquivo;
    private int fPosicao;
    private bool fCopiado = true;

    public CopiaEventArgs(string arquivo, int posicao, bool copiado)
    {
      fArquivo = arquivo;
      fPosicao = posicao;
      fCopiado = copiado;
      // The name without its extension is taken once here. PDV, Mes and Ano all slice it at fixed
      // positions, so PDV throws when the name is shorter than 25 characters.
      fNome = Path.GetFileNameWithoutExtension(fArquivo);
    }

    public bool Copiado
    {
      get
      {
        return fCopiado;
      }
    }
    public string Arquivo
    {
      get
      {
        return fArquivo;
      }
    }
    public int Posicao
    {
      get
      {
        return fPosicao;
      }
    }
    public string PDV
    {
      get
      {
        // Characters 22 to 24 are parsed as an integer and written with at least two digits. For
        // example, "007" gives "PDV 07" and "123" gives "PDV 123".
        return string.Format("PDV {0:00}", int.Parse(fNome.Substring(22, 3)));
      }
    }
    public string Mes
    {
      get
      {
        // Characters 4 and 5 hold the two-digit month and are passed unchanged to
        // StringUtil.MesPorEstenso.
        return StringUtil.MesPorEstenso(fNome.Substring(4, 2));
      }
    }
    public string Ano
    {
      get
      {
        // Characters 2 and 3 hold a two-digit year. Prefixing "0101" makes a complete ddMMyy date,
        // so ParseExact, using the current culture, expands the year to four digits. For example,
        // "24" becomes 1 January of a year ending in 24.
        return DateTime.ParseExact("0101" + fNome.Substring(2, 2), "ddMMyy", null).Year.ToString();
      }
    }
  }
  public class CaminhoEventArgs : EventArgs
  {
    private string fCaminho;

    public CaminhoEventArgs(string caminho)
    {
      fCaminho = caminho;
    }

    public string Caminho
    {
      get
      {
        return fCaminho;
      }
    }
  }
  public class ProcessoEventArgs : EventArgs
  {
    private Processo fProcesso;
    public ProcessoEventArgs(Processo processo)
    {
      fProcesso = processo;
    }
    public Processo Processo
    {
      get
      {
        return fProcesso;
      }
    }
  }
  public class ProcessoCertificados : Processo
  {
    public ProcessoCertificados(Servidor servidor)
      : base(servidor)
    {
      // Logging and notices are both switched on. OnProcessar checks UsarAvisos before each notice
      // and before clearing.
      UsarLogs = true;
      UsarAvisos = true;
    }
    protected override void OnConfigurar()
    {
      Nome = "Verificação da valida de certificados.";
      OnConfigurar(10800000);
    }
    protected override void OnProcessar()
    {
      string mensagem = "Faltam {0} dias para o vencimento do certificado do computador {1}.";
      bool aviso = false;
      int dias;
      foreach (PDV pdv in Servidor.PDVs)
      {
        // This counts whole days from today to the validity date. An expired certificate gives a
        // negative count, which passes every day limit.
        dias = pdv.Validade.Subtract(DateTime.Today).Days;
        // Only the 5-day tier repeats. AvisoDia lets it fire at most once per calendar day, while
        // the wider tiers rely on one-shot flags. Tiers are tested from narrowest to widest, so a
        // terminal at 8 days gets the 10-day warning, and the skipped 20, 30 and 60 flags are set
        // with it.
        if (Servidor.CertificadoAvisoValidade5 && dias <= 5
          && (!pdv.AvisoDia.HasValue || pdv.AvisoDia < DateTime.Today))
        {
          aviso = true;
          // Stamping today blocks a repeat 5-day notice until tomorrow. Because the wider flags
          // are already set, no other tier fires for this PDV in the meantime.
          pdv.AvisoDia = DateTime.Today;
          pdv.Aviso10 = pdv.Aviso20 = pdv.Aviso30 = pdv.Aviso60 = true;
          // The flags are saved before the notice is sent.
          Servidor.Gravar(pdv);
          if (UsarAvisos)
          {
            Servicos.OnAvisar(Avisos.CertificadoValidade5, string.Format(mensagem, dias, pdv));
          }
        }
        else
          if (Servidor.CertificadoAvisoValidade10 && !pdv.Aviso10 && dias <= 10)
          {
            aviso = true;
            pdv.Aviso10 = pdv.Aviso20 = pdv.Aviso30 = pdv.Aviso60 = true;
            Servidor.Gravar(pdv);
            if (UsarAvisos)
            {
              Servicos.OnAvisar(Avisos.CertificadoValidade10, string.Format(mensagem, dias, pdv));
            }
          }
          else
            if (Servidor.CertificadoAvisoValidade20 && !pdv.Aviso20 && dias <= 20)
            {
              aviso = true;
              pdv.Aviso20 = pdv.Aviso30 = pdv.Aviso60 = true;
              Servidor.Gravar(pdv);
              if (UsarAvisos)
              {
                Servicos.OnAvisar(Avisos.CertificadoValidade20, string.Format(mensagem, dias, pdv));
              }
            }
            else
              if (Servidor.CertificadoAvisoValidade30 && !pdv.Aviso30 && dias <= 30)
              {
                aviso = true;
                pdv.Aviso30 = pdv.Aviso60 = true;
                Servidor.Gravar(pdv);
                if (UsarAvisos)
                {
                  Servicos.OnAvisar(Avisos.CertificadoValidade30, string.Format(mensagem, dias, pdv));
                }
              }
              else
                if (Servidor.CertificadoAvisoValidade60 && !pdv.Aviso60 && dias <= 60)
                {
                  aviso = true;
                  pdv.Aviso60 = true;
                  Servidor.Gravar(pdv);
                  if (UsarAvisos)
                  {
                    Servicos.OnAvisar(Avisos.CertificadoValidade60, string.Format(mensagem, dias, pdv));
                  }
                }
        // Stopping at the first PDV that raised a notice limits each run to one notice. Later PDVs
        // are reached only on runs where the earlier ones raise nothing.
        if (aviso)
        {
          break;
        }
      }
      // If nothing was raised, all five certificate notices are cleared. This includes a run where
      // the only PDV within the limits already got its 5-day notice today.
      if (UsarAvisos && !aviso)
      {
        Servicos.OnLimpar(Avisos.CertificadoValidade60);
        Servicos.OnLimpar(Avisos.CertificadoValidade30);
        Servicos.OnLimpar(Avisos.CertificadoValidade20);
        Servicos.OnLimpar(Avisos.CertificadoValidade10);
        Servicos.OnLimpar(Avisos.CertificadoValidade5);
      }
    }
  }
}

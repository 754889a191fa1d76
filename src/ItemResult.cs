using System;

namespace Garlavel
{
  /// <summary>
  /// Utilizado para retornar informações para a aplicação.
  /// </summary>
  public class ItemResult<T> : IDisposable, IResult
  {
    /// <summary>
    /// Indica de a operação foi executada com sucesso.
    /// </summary>
    public bool Sucesso { get; set; }
    
    /// <summary>
    /// Informar o código da operação.
    /// </summary>
    public string Codigo { get; set; }
    
    /// <summary>
    /// Informar a mensagem da operação.
    /// </summary>
    public string Mensagem { get; set; }

    /// <summary>
    /// Dados que serão retornados
    /// na operação.
    /// </summary>
    public T Dados { get; set; }

    #region Implementing IDisposable object

    /// <summary>
    /// Dispose the Dados object.
    /// </summary>
    public void Dispose()
    {
      if (Dados != null && Dados is IDisposable)
      {
        ((IDisposable)Dados).Dispose();
      }
      // Clearing Dados makes a second Dispose call skip the payload instead of disposing it twice.
      Dados = default(T);
      GC.Collect();
    }

    #endregion

    /// <summary>
    /// Gerar uma InfoResult.
    /// </summary>
    public InfoResult ToInfoResult()
    {
      // The copy carries the status only, never Dados.
      return new InfoResult { Sucesso = Sucesso, Codigo = Codigo, Mensagem = Mensagem };
    }

    /// <summary>
    /// Copies only the status fields and leaves Dados unchanged; a null info throws
    /// NullReferenceException.
    /// </summary>
    public void From(IResult info)
    {
      Codigo = info.Codigo;
      Mensagem = info.Mensagem;
      Sucesso = info.Sucesso;
    }

    public override string ToString()
    {
      // With no code, only the message is shown; otherwise Codigo "E1" and Mensagem "Falha" give
      // "(E1) Falha".
      if (string.IsNullOrEmpty(Codigo)) return Mensagem;
      return string.Format("({0}) {1}", Codigo, Mensagem);
    }
  }
}

namespace Garlavel
{
	/// <summary>
	/// Classe  envolve os Funcionários
	/// </summary>
	public class FuncionarioInfo
	{
		#region "Propriedades"
        /// <summary>
        /// Código do Funcionário
        /// </summary>
        public int Codigo { get; set; }

        /// <summary>
        /// Nome do Funcionario
        /// </summary>
        public string Nome { get; set; }

        /// <summary>
        /// Senha do Funcionario
        /// </summary>
        public string Senha { get; set; }

        /// <summary>
        /// Senha confirmada?
        /// </summary>
        public bool SenhaOk { get; set; }

        /// <summary>
        /// Flag
        /// </summary>
        public bool Flag { get; set; }

        /// <summary>
        /// Permissão Gerencia
        /// </summary>
        public bool Gerencia { get; set; }

        /// <summary>
        /// Permissão Vendedor
        /// </summary>
        public bool Vendedor { get; set; }

        /// <summary>
        /// Permissão Menos
        /// </summary>
        public bool Menos { get; set; }

        /// <summary>
        /// Tema da Garlavel
        /// </summary>
        public int TemaGarlavel { get; set; }
		#endregion
	}
}

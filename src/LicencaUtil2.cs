/*
 * Checks and stores per-module software licences that are bound to the machine's hardware
 * identifiers. LerLicenca drives the check: it asks the local licence store, through
 * fBuscaDadosLicencaDLL and the 'GARLAVEL;command;data' text protocol of pBuscarDadosLicenca, for
 * the machine identifiers and the decrypted record of each module named in Programa. It parses
 * each record into the public company fields, matches the record's NSU against the identifiers,
 * then checks the copy count and the expiry date. Records live as encrypted, hidden files under
 * the user profile, with names derived by fNomeArquivoChave. Dates are day serials from
 * GetDateNumber.
 */
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Management;

namespace Garlavel {
    /// <summary>
    /// An instance holds the outcome of the last LerLicenca: Liberado, the per-module flags, and
    /// the company fields of the record parsed last. The public fields are overwritten each time
    /// another module's record is parsed, so after a multi-module check they describe the last
    /// record tried.
    /// </summary>
    public class LicencaUtil2 : ILicenca {
        private const string LicencaGarlavelDLL = "LicencaGarlavel.dll";
        private const string msgSemLicenca = "Este módulo do GARLAVEL não possui licença para ser utilizado neste computador!";
        private const string msgPerdeuLicenca = "Este módulo do GARLAVEL perdeu a licença de uso para este computador pois existe outro computador usando a mesma licença!";
        private const string msgTEFPDVValidade = "O PDV com TEF não pode operar pois a validade expirou.";
        private const string msgRegWinData = "Alguns parâmetros do Windows não estavam de acordo com o Garlavel e foram corrigidos.";
        private const string msgRegWinCorrigeData = "Você precisa Reiniciar o seu computador para que as alterações tenham efeito.";
        private const string msgPASSOU = "Este módulo do GARLAVEL ultrapassou sua data de validade!";
        private const string msgCONTATO = "Entre em contato com o seu fornecedor para regularizar a sua situação.";
        private const string msgSiTefPDVValidade = "O PDV com SiTef não pode operar pois a validade expirou.";
        private const string msgDEMOFIM = "Esta demonstração do GARLAVEL teve o seu tempo limite excedido!";

        /// <summary>
        /// Marker that the file readers return when no licence file exists. fCarregarDados rejects
        /// a record whose first field equals it, and LIC_LER passes it through unchanged inside the
        /// key list so each module keeps its slot.
        /// </summary>
        private const string vSemLicenca = "SemLicença";
        /// <summary>
        /// Month limit constant kept alongside the messages.
        /// </summary>
        private const int vLimiteMeses = 6;

        public bool Liberado { get; set; }
        /// <summary>
        /// Folder and file names of the demo store, the licence store and the saved-identifier
        /// file, set at the start of LerLicenca from the assembly's major version. Every file
        /// helper combines them with vPathTemp, so LerLicenca must have run before any store
        /// access.
        /// </summary>
        public string vArquivoDEMO;
        public string vCaminhoDemo;
        public string vCaminhoReg;
        public string vChaveReg;
        /// <summary>
        /// When true, LerLicenca fills fixed demo company data instead of reading licence files.
        /// </summary>
        public bool Demonstracao = false;
        //
        public string LicencaADV;
        public string LicencaPDV;
        public string LicencaPDO;
        public string LicencaOSV;
        public string LicencaTEF;
        public string LicencaNFE;
        public string LicencaNFS;
        public string LicencaSTF;
        public string LicencaCFE;
        public string Usuario;
        /// <summary>
        /// Module flags, set in LerLicenca from the NSU match of the TEF, STF, CFE, NFE and NFS
        /// records only, not from the copies or expiry checks.
        /// </summary>
        public bool PDVcomTEF = false;
        public bool PDVcomTEFLicenca = false;
        public bool PDVcomSiTef = false;
        public bool PDVcomSiTefLicenca = false;
        public bool PDVcomCFE = false;
        public bool PDVcomCFELicenca = false;
        public string NomeFilial;
        public bool UsaNFe = false;
        public bool UsaNFS = false;
        //
        public string DadosADV { get; set; }
        public string DadosPDV { get; set; }
        public string DadosPDO { get; set; }
        public string DadosOSV { get; set; }
        public string DadosTEF { get; set; }
        public string DadosNFE { get; set; }
        public string DadosNFS { get; set; }
        public string DadosSTF { get; set; }
        public string DadosCFE { get; set; }
        //
        public string vUsuario { get; set; }
        public string vPathTemp { get; set; }
        //
        private string vRetGarlavelVersao;
        //
        public string Programa {
            get {
                return fPrograma;
            }
            set {
                fPrograma = value;
            }
        }
        private string fPrograma;
        public string Versao { get; set; }
        public int Filial { get; set; }
        public string Nome { get; set; }
        public string Endereco { get; set; }
        public string Bairro { get; set; }
        public string Cidade { get; set; }
        public string CEP { get; set; }
        public string UF { get; set; }
        public string Telefone { get; set; }
        public string CNPJ { get; set; }
        public string IE { get; set; }
        public string NumeroSerie { get; set; }
        public string Maquina { get; set; }
        /// <summary>
        /// Copy of LerLicenca's vComMensagem argument.
        /// </summary>
        private bool fMostrarMensagem = false;
        /// <summary>
        /// Version text built in LerLicenca and added to the note that GravarPerdaValidade writes.
        /// </summary>
        private string fVersaoPrograma;
        /// <summary>
        /// Machine identifiers taken from the LIC_LER reply, each followed by its pair-swapped
        /// form, with dashes removed. Filled once per instance, because fBuscarLicencas only adds
        /// to it while it is empty.
        /// </summary>
        private List<string> fArrayHDnoComputador = new List<string>();
        /// <summary>
        /// One decrypted record per requested module, in the same order as fArrayChaves; cleared
        /// and refilled on each fBuscarLicencas.
        /// </summary>
        private List<string> fArrayLicencas = new List<string>();
        /// <summary>
        /// Module codes split from Programa on '-', so 'ADV-TEF' gives ADV and TEF; LerLicenca
        /// pairs entry i with record i of fArrayLicencas.
        /// </summary>
        private List<string> fArrayChaves = new List<string>();
        public string NSU { get; set; }
        /// <summary>
        /// Identifiers joined with ';', including the pair-swapped copies.
        /// </summary>
        public string ArrayHDs {
            get {
                return string.Join(";", fArrayHDnoComputador.ToArray());
            }
        }
        //

        public int ValidadeSiTef;
        public int ValidadeTEF;
        /// <summary>
        /// Day serial of the next due check, from record field 18; 0 when the record lacks that
        /// field.
        /// </summary>
        public int ProximaConferencia;
        public string UsuarioMicro;
        /// <summary>
        /// Number of copies in the record; LerLicenca accepts only 1 or 2.
        /// </summary>
        public int Copias;
        /// <summary>
        /// Expiry as a day serial; the value 99999 suppresses the near-expiry warning.
        /// </summary>
        public int Validade;
        public string Contador;
        private int fPDVs;
        public int PDVs {
            get {
                return fPDVs;
            }
            set {
                fPDVs = value;
            }
        }
        // versao do assembly
        private System.Version fVersion = null;
        /// <summary>
        /// Lazily caches the executing assembly's version. LerLicenca chooses the store names by
        /// its Major and formats the version text from it, and pGravaProximaConferencia compares
        /// Versao against its Major.
        /// </summary>
        private System.Version Version {
            get {
                if (fVersion == null) {
                    fVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                }
                return fVersion;
            }
        }
        //
        //
        public void LerLicenca(bool vComMensagem, bool vSemConferencia = false) {
            // Major version 11 uses its own set of folder and file names for the stores; every
            // other version uses the second set, so licences written under one set are not seen
            // under the other.
            if (Version.Major == 11) {
                vArquivoDEMO = "{2C7E3735-4C7C-2A68-2B7A-4477065D02}";
                vCaminhoDemo = @"{2755001F-4C02-4911-2B663D7C2D}\";
                vCaminhoReg = @"{2C42141F-0213-2E74-3667-257C43015C50}\";
            } else {
                vArquivoDEMO = "{2755001F-0213-3763-3D7B-2A13277537}";
                vCaminhoDemo = @"{2755001F-4C7C-2A68-2B7A440253}\";
                vCaminhoReg = @"{2C42141F-0213-4901-4472-317F2F101B151E}\";
            }
            // File name of the saved machine-identifier file inside the vCaminhoReg folder.
            vChaveReg = "2D4500151E5C2B54165D055F";
            //
            fMostrarMensagem = vComMensagem;
            // The format pads minor and build to two digits: version 11.3.7 gives 'Versão do
            // programa 11.03.07' on a new line.
            fVersaoPrograma = "\nVersão do programa " + string.Format("{0}.{1:00}.{2:00}", Version.Major, Version.Minor, Version.Build);
            //
            UsuarioMicro = GetUsuarioMicro();
            //
            if (Demonstracao) {
                Filial = 1;
                Nome = Programa == "ADV" ? "GARLAVEL Demonstração" : "Demonstração";
                Cidade = "PORTO ALEGRE";
                UF = "RS";
                NumeroSerie = "DEM-99999";
                Maquina = "01";
                if (vComMensagem) {
                    Liberado = fBuscarDEMO();
                }
                if (!Liberado) {
                    if (vComMensagem) {
                        MessageBox.Show(msgDEMOFIM, "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }
                    return;
                }
                return;
            } else {
                // Programa may list several modules joined by '-'; each becomes one slot that is
                // matched by index against the records that fBuscarLicencas returns.
                fArrayChaves.Clear();
                fArrayChaves.AddRange(Programa.Split('-'));
                if (fBuscarLicencas()) {
                    // Tries each record in turn and stops at the first that ends Liberado.
                    // Programa is reassigned per slot and then normalised by fChaveLicenca, so
                    // after the loop it holds the code of the last module tried.
                    for (int i = 0; i < fArrayLicencas.Count; i++) {
                        Programa = fArrayChaves[i];
                        //
                        bool XCarregou = fBuscarChave(i);
                        // pega licenca
                        var xTemLicenca = XCarregou;
                        if (xTemLicenca) {
                            // The NSU and each identifier are compared with dashes and spaces
                            // removed and in upper case, and a match also counts when either is a
                            // prefix of the other: NSU 'ab-12 cd' becomes 'AB12CD', which matches
                            // an identifier 'AB12'.
                            string vNSU_HD = NSU.Replace("-", "").Replace(" ", "").ToUpper().Trim();
                            for (int j = 0; j < fArrayHDnoComputador.Count; j++) {
                                string vHD_melhorEngenharia = fArrayHDnoComputador[j].Replace("-", "").Replace(" ", "").ToUpper().Trim();
                                if (vNSU_HD == vHD_melhorEngenharia || vNSU_HD.StartsWith(vHD_melhorEngenharia) || vHD_melhorEngenharia.StartsWith(vNSU_HD)) {
                                    xTemLicenca = true;
                                    break;
                                }
                                xTemLicenca = false;
                            }
                            // A record whose NSU matches no identifier is treated as not loaded,
                            // so it fails below but is not deleted at the end of the loop.
                            if (!xTemLicenca) {
                                Liberado = false;
                                XCarregou = false;
                                if (vComMensagem && i == fArrayLicencas.Count - 1) {
                                    // The message shows the record's NSU next to the first
                                    // identifier read from the machine.
                                    MessageBox.Show("A licença não está liberada para operar neste computador!\n" +
                                        " NSU: '" + NSU + "' - Leitura: '" + fArrayHDnoComputador[0] + "'.", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                }
                            }
                        }
                        // Builds the readable key with check digits into the matching Licenca*
                        // field and rewrites Programa to its three-letter code.
                        fChaveLicenca();
                        if (Programa == "TEF") {
                            PDVcomTEF = xTemLicenca;
                        }
                        if (Programa == "STF") {
                            PDVcomSiTef = xTemLicenca;
                        }
                        if (Programa == "CFE") {
                            PDVcomCFE = xTemLicenca;
                        }
                        if (Programa == "NFE") {
                            UsaNFe = xTemLicenca;
                        }
                        if (Programa == "NFS") {
                            UsaNFS = xTemLicenca;
                        }
                        //
                        if (!xTemLicenca || Copias < 1 || Copias > 2) {
                            Liberado = false;
                            if (vComMensagem && i == fArrayLicencas.Count - 1) {
                                MessageBox.Show(msgSemLicenca, "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            }
                        } else {
                            Liberado = true;
                            //
                            if (GetDateNumber() > Validade) {
                                if (GetDateNumber() > Validade) {
                                    MessageBox.Show("Este módulo do GARLAVEL ultrapassou sua data de validade! - " + Programa + "\n" + "Entre em contato com o seu fornecedor para regularizar a sua situação.", "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                    Liberado = false;
                                    GravarPerdaValidade();
                                }
                            } else if (Validade != 99999 && (Validade - GetDateNumber()) <= 7) {
                                if (vComMensagem && i == fArrayLicencas.Count - 1) {
                                    MessageBox.Show(string.Format("Faltam {0} dia(s) para o bloqueio do GARLAVEL. {1}", Validade - GetDateNumber() + 1, msgCONTATO), "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                                }
                            }
                            // preenche nome da licenca na propriedade da classe
                            pAtribuirNomeLicenca();
                        }
                        // The first Liberado module ends the loop. A record that was loaded and
                        // matched the machine but failed the copies or expiry check is removed
                        // from the store, so a new licence can be installed in its place.
                        if (Liberado) {
                            break;
                        } else if (XCarregou) {
                            // remove a chave (para poder comprar nova licenca)
                            fDeletarChave();
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Records on the remote CHAVES database that the current licence has expired. The built
        /// prefix vChave is compared against the first 21 characters of each stored key, so the
        /// check digits at the end of a stored key play no part. Nothing is written when no key
        /// matches.
        /// </summary>
        public void GravarPerdaValidade() {
            string vChave = Programa + "-" + NumeroSerie + "-" + string.Format("{0:000}", Filial) + "-" + string.Format("{0:000}", Contador);
            string vChaveParcial = vChave;

            // PESQUISA
            vChaveParcial = vChave;
            DbSite xSite = new DbSite();
            // Single quotes are doubled because the value is spliced straight into the SQL text.
            string xSql = "SELECT TOP 1 IdChaves FROM CHAVES WHERE LEFT(CHAVE, 21) = '" + vChaveParcial.Replace("'", "''") + "'";
            var dt = xSite.Fill(xSql, "Garlavel9ws.asp");
            try {
                if (dt != null && dt.Rows.Count > 0) {
                    // Inserts one history row for the first matched IdChaves, with the current
                    // timestamp and a note carrying today's date, the NSU and the program version
                    // text.
                    xSql = "INSERT INTO HISTORICOCHAVES (DATA, IDCHAVES, OBSERVACAO, DATA_ATUALIZADO) " +
                        "VALUES ({0}, {1}, {2}, {2});";
                    xSql = string.Format(xSql,
                        string.Format("'{0:yyyy/MM/dd HH:mm:ss}'", DateTime.Now),
                        dt.Rows[0]["IdChaves"], string.Format("'Ultrapassada a data de validade que era até {0:dd/MM/yyyy}. HD {1} {2}'", DateTime.Today, (NSU ?? "").Replace("'", "''"), (fVersaoPrograma ?? "").Replace("'", "''")),
                        string.Format("'{0:yyyy/MM/dd}'", DateTime.Today));
                    xSite.Execute(xSql, "Garlavel9ws.asp");
                }
            } finally {
                if (dt != null) {
                    dt.Dispose();
                }
            }
        }
        /// <summary>
        /// Parses a '|'-separated licence record in the field order that pGravarLicenca writes: 0
        /// Filial, 1 to 11 company and machine data, 12 Copias, 13 Validade, 14 Contador, 15 TEF or
        /// SiTef validity, 16 Versao, 17 NSU, 18 next check. Returns false and leaves the fields
        /// untouched for an empty record or for the SemLicença marker. A non-numeric Filial, Copias
        /// or Validade throws from Convert.ToInt32.
        /// </summary>
        private bool fCarregarDados(string vDados) {

            if (string.IsNullOrEmpty(vDados)) {
                return false;
            }
            string[] vArray = vDados.Split('|');
            if (vArray[0] == vSemLicenca) {
                return false;
            }
            //
            Filial = Convert.ToInt32(vArray[0]);
            //
            if (vArray.Length >= 1) {
                Nome = vArray[1];
            }
            if (vArray.Length >= 2) {
                Endereco = vArray[2];
            }
            if (vArray.Length >= 3) {
                Bairro = vArray[3];
            }
            if (vArray.Length >= 4) {
                Cidade = vArray[4];
            }
            if (vArray.Length >= 5) {
                CEP = vArray[5];
            }
            if (vArray.Length >= 6) {
                UF = vArray[6];
            }
            if (vArray.Length >= 7) {
                Telefone = vArray[7];
            }
            if (vArray.Length >= 8) {
                CNPJ = vArray[8];
            }
            if (vArray.Length >= 9) {
                IE = vArray[9];
            }
            if (vArray.Length >= 10) {
                NumeroSerie = vArray[10];
            }
            if (vArray.Length >= 11) {
                Maquina = vArray[11];
            }
            if (vArray.Length >= 12) {
                Copias = Convert.ToInt32(vArray[12]);
            }
            if (vArray.Length >= 13) {
                Validade = Convert.ToInt32(vArray[13]);
            }
            if (vArray.Length >= 14) {
                Contador = vArray[14];
            }
            // Field 15 goes to ValidadeSiTef or ValidadeTEF depending on Programa; other modules
            // ignore it.
            if (vArray.Length >= 15) {
                if (Programa == "STF") {
                    // nao atualiza se ja foi atualizado
                    if (ValidadeSiTef == 0) {
                        ValidadeSiTef = Convert.ToInt32(vArray[15]);
                    }
                } else if (Programa == "TEF") {
                    // nao atualiza se ja foi atualizado
                    if (ValidadeTEF == 0) {
                        ValidadeTEF = Convert.ToInt32(vArray[15]);
                    }
                }
            }
            if (vArray.Length >= 16) {
                Versao = vArray[16];
            }
            //
            if (vArray.Length >= 17) {
                // The NSU is kept without dashes, matching the dash-free identifiers it is
                // compared with.
                NSU = vArray[17].Replace("-", "");
            }
            //
            if (vArray.Length >= 18) {
                // A value of four digits or fewer gets a leading 4, so '5123' becomes 45123.
                if (vArray[18].SomenteNumeros().Length <= 4) {
                    vArray[18] = "4" + vArray[18];
                }
                ProximaConferencia = Convert.ToInt32(vArray[18].SomenteNumeros());
            } else {
                // With no field 18 the check counts as due at once, since fDeveFazerConferencia
                // treats 0 as due.
                ProximaConferencia = 0;
            }
            return true;
        }
        /// <summary>
        /// Compares the licence CNPJ with the given one after SomenteNumeros on the argument and
        /// after stripping leading zeros from both: a licence CNPJ '01234567000189' matches
        /// '1.234.567/0001-89', since both reduce to '1234567000189'.
        /// </summary>
        public bool CNPJLiberado(string cnpj) {
            var fFilialCNPJ = CNPJ.TrimStart('0');
            return fFilialCNPJ == cnpj.SomenteNumeros().TrimStart('0');
        }

        /// <summary>
        /// Builds the machine identifier list joined by ';': the serial of drive 0, the MAC
        /// address, the processor ID, and one entry holding the serials of all further drives run
        /// together. Each serial is cut at its first NUL character and empty values are left out,
        /// so the list can hold fewer than four entries. A failure to read the MAC address or the
        /// processor ID shows a message box and that entry is skipped.
        /// </summary>
        public string fNumeroHD_ComDLL() { // da instalacao
            List<string> vListaHD = new List<string>();
            string vHD = "";
            string vDados;
            HardwareUtil vHardWareUtils = new HardwareUtil();
            vDados = vHardWareUtils.GetSerialNumber(0);
            int x;
            // Copies characters up to the first NUL, so 'WD123' followed by NULs gives 'WD123'.
            for (x = 0; x < vDados.Length; x++) {
                if (Convert.ToInt32(vDados[x]) == 0) {
                    break;
                }
                vHD = vHD + vDados.Substring(x, 1);
            }
            if (!string.IsNullOrEmpty(vHD)) {
                vListaHD.Add(vHD);
            }
            //
            vHD = "";
            try {
                vHD = vHardWareUtils.GetMACAddress();
            } catch (Exception vErr) {
                MessageBox.Show("Erro ao acessar o MAC Address: " + vErr.ToString());
            }
            // A null result is treated like an empty one and left out.
            if (vHD == null) {
                vHD = string.Empty;
            }
            vHD = vHD.Trim();
            if (!string.IsNullOrEmpty(vHD)) {
                vListaHD.Add(vHD);
            }

            //
            vHD = "";
            try {
                vHD = vHardWareUtils.GetProcessadorID();
            } catch (Exception vErr) {
                MessageBox.Show("Erro ao acessar o ID do Processador: " + vErr.ToString());
            }
            if (vHD == null) {
                vHD = string.Empty;
            }
            vHD = vHD.Trim();
            if (!string.IsNullOrEmpty(vHD)) {
                vListaHD.Add(vHD);
            }
            //
            vHD = "";
            // Drives from index 1 on are concatenated into a single string rather than listed as
            // separate entries.
            int vTodosOshd;
            vTodosOshd = vHardWareUtils.GetDriversCount();
            if (vTodosOshd > 1) {
                for (int i = 1; i < vTodosOshd; i++) {
                    vDados = vHardWareUtils.GetSerialNumber(i);
                    for (int j = 0; j < vDados.Length; j++) {
                        if (Convert.ToInt32(vDados[j]) == 0) {
                            break;
                        }
                        vHD = vHD + vDados.Substring(j, 1);
                    }
                }
            }
            if (!string.IsNullOrEmpty(vHD)) {
                vListaHD.Add(vHD);
            }

            // With every source readable this gives four ';'-separated entries, drive 0 first.
            return string.Join(";", vListaHD.ToArray());
        }

        /// <summary>
        /// Returns the processor ID followed by the last four characters of the machine name, or
        /// the whole name when it is four characters or shorter. One specific combined value is
        /// replaced by its first eight characters plus the system drive letter from fVolumeHD.
        /// </summary>
        private string fProcessadorID() {
            string xRetorno = "";
            string xValor = new HardwareUtil().GetProcessadorID();
            xRetorno = xValor;
            if (xRetorno.Length > 8) {
                xRetorno = xRetorno.Substring(8);
            }
            var xMaquina = Environment.MachineName;
            if (xMaquina.Length > 4) {
                xMaquina = xMaquina.Substring(xMaquina.Length - 4, 4);
            }
            xRetorno = xValor + xMaquina;
            if (xRetorno == "000206A7IDOR") {
                xRetorno = xRetorno.Substring(0, 8) + fVolumeHD();
            }
            return xRetorno;

        }
        /// <summary>
        /// Drive letter of the system folder: 'C:\Windows\system32' has the root 'C:\', which gives
        /// 'C'.
        /// </summary>
        private string fVolumeHD() {
            // drive Path.GetPathRoot
            // volume  Path.GetPathRoot().Substring(0,1)
            var letraDrive = Path.GetPathRoot(Environment.GetFolderPath(Environment.SpecialFolder.System));
            return letraDrive.Substring(0, 1);
        }

        private string fDiretorioWindowsSystem() {
            return Environment.GetFolderPath(Environment.SpecialFolder.System);
        }
        /// <summary>
        /// Takes record vIndice, keeps it in the Dados* property of the current Programa (an
        /// unknown code keeps it nowhere) and parses it with fCarregarDados.
        /// </summary>
        private bool fBuscarChave(int vIndice) {
            string vDados = fArrayLicencas[vIndice];
            switch (Programa) {
                case "ADV":
                    DadosADV = vDados;
                    break;
                case "PDV":
                    DadosPDV = vDados;
                    break;
                case "PDO":
                    DadosPDO = vDados;
                    break;
                case "OSV":
                    DadosOSV = vDados;
                    break;
                case "TEF":
                    DadosTEF = vDados;
                    break;
                case "NFE":
                    DadosNFE = vDados;
                    break;
                case "NFS":
                    DadosNFS = vDados;
                    break;
                case "STF":
                    DadosSTF = vDados;
                    break;
                case "CFE":
                    DadosCFE = vDados;
                    break;
            }
            return fCarregarDados(vDados);
        }
        /// <summary>
        /// Runs LIC_LER for the current Programa. The reply is ';'-separated: every field but the
        /// last is a machine identifier, and the last holds the module records joined by '#$%'. On
        /// error it shows the store's message, clears Liberado and returns false.
        /// </summary>
        private bool fBuscarLicencas() {
            bool xRetorno = false;

            {
                // Versao is cleared so that it holds only what the parsed records set.
                Versao = "";

                string xHDs;
                Resp vResp = fBuscaDadosLicencaDLL("LIC_LER", Programa);
                if (vResp.Erro) {
                    MessageBox.Show("Ocorreu um erro na tentativa de leitura das licenças do Garlavel neste computador.\n\n " + vResp.Mensagem + (vResp.Resposta != "" ? "\n" + vResp.Resposta : ""), "Garlavel", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    Liberado = false;
                    xRetorno = false;
                } else {
                    string[] xRes = vResp.Resposta.Split(';');
                    // Identifiers are taken only once per instance; later calls refresh only the
                    // records.
                    if (fArrayHDnoComputador.Count == 0) {
                        // 0 - HDs
                        xHDs = "";
                        for (int i = 0; i < xRes.Length - 1; i++) {
                            if (!string.IsNullOrEmpty(xHDs)) {
                                xHDs += ";";
                            }
                            xHDs += xRes[i];
                        }
                        // Each identifier is kept together with its pair-swapped form, so an NSU
                        // equal to either form matches in LerLicenca.
                        xHDs = fAdicionaHDinvertido(xHDs);
                        fArrayHDnoComputador.AddRange(xHDs.Replace("-", "").Split(';'));
                    }
                    // 1 - Chaves
                    string xChaves = xRes[xRes.Length - 1];
                    fArrayLicencas.Clear();
                    // One list entry per '#$%'-separated record, including SemLicença entries for
                    // modules without a file.
                    fArrayLicencas.AddRange(xChaves.Split(new string[] { "#$%" }, StringSplitOptions.None));
                    xRetorno = true;
                }
            }
            return xRetorno;
        }
        /// <summary>
        /// Returns each ';'-separated identifier followed by a copy with every two characters
        /// swapped, padding odd lengths with a leading space first. '1234' gives '1234;2143'; 'ABC'
        /// is padded to ' ABC', whose pairs ' A' and 'BC' swap to 'A CB', giving 'ABC;A CB'.
        /// </summary>
        private string fAdicionaHDinvertido(string sHD) {
            string[] xArray = sHD.Split(';');
            string xRetorno = "";
            for (int i = 0; i < xArray.Length; i++) {
                string vChaveHD = xArray[i];
                if ((vChaveHD.Length % 2) != 0) {
                    vChaveHD = " " + vChaveHD;
                }

                string vNovaChaveHD = "";
                for (int j = 0; j < vChaveHD.Length; j += 2) {
                    vNovaChaveHD = vNovaChaveHD + vChaveHD.Substring(j + 2 - 1, 1) + vChaveHD.Substring(j + 1 - 1, 1);
                }
                xRetorno = xRetorno + xArray[i] + ";" + vNovaChaveHD + ";";
            }
            if (xRetorno.EndsWith(";")) {
                xRetorno = xRetorno.Substring(0, xRetorno.Length - 1);
            }
            return xRetorno;
        }
        /// <summary>
        /// Builds the readable key 'XXX-serial-FFF-CCC-DD' for the current module, stores it in the
        /// matching Licenca* field, and normalises Programa to the three-letter code, mapping long
        /// names such as 'PDV-TEF' to TEF. Returns empty and changes nothing when NumeroSerie,
        /// Filial or Contador is unset. Example: ADV, serial '123-45678', Filial 7 and Contador '9'
        /// give 'ADV-123-45678-007-009-28'.
        /// </summary>
        private string fChaveLicenca() {
            if (string.IsNullOrEmpty(NumeroSerie) || Filial == 0 || string.IsNullOrEmpty(Contador)) {
                return string.Empty;
            }
            string xPrograma = string.Empty;
            switch (Programa) {
                case "Advanced":
                case "ADV":
                    xPrograma = "ADV";
                    break;
                case "PDV":
                    xPrograma = "PDV";
                    break;
                case "PDO":
                    xPrograma = "PDO";
                    break;
                case "Ordem de Serviço":
                case "OSV":
                    xPrograma = "OSV";
                    break;
                case "PDV-TEF":
                case "TEF":
                    xPrograma = "TEF";
                    break;
                case "NFE":
                    xPrograma = "NFE";
                    break;
                case "NFS":
                    xPrograma = "NFS";
                    break;
                case "PDV-SiTef":
                case "STF":
                    xPrograma = "STF";
                    break;
                case "PDV-CFE":
                case "CFE":
                    xPrograma = "CFE";
                    break;
                default:
                    break;
            }
            //
            string vChaveParcial = string.Empty;
            // The check digits are computed over a dash-free string of the program code, the first
            // three and last five serial characters, the filial and the counter, for example
            // 'ADV12345678007009'; a serial shorter than five characters throws here.
            vChaveParcial = xPrograma + NumeroSerie.Substring(0, 3) + NumeroSerie.Substring(NumeroSerie.Length - 5, 5) + Filial.ToString("000") + Contador.PadLeft(3, '0');
            //
            vChaveParcial = xPrograma + "-" + NumeroSerie + "-" + Filial.ToString("000") + "-" + Contador.PadLeft(3, '0') + "-" + fDigitoVerificador(vChaveParcial);
            //
            Programa = xPrograma;
            switch (Programa) {
                case "ADV":
                    LicencaADV = vChaveParcial;
                    break;
                case "PDV":
                    LicencaPDV = vChaveParcial;
                    break;
                case "PDO":
                    LicencaPDO = vChaveParcial;
                    break;
                case "OSV":
                    LicencaOSV = vChaveParcial;
                    break;
                case "TEF":
                    LicencaTEF = vChaveParcial;
                    break;
                case "NFE":
                    LicencaNFE = vChaveParcial;
                    break;
                case "NFS":
                    LicencaNFS = vChaveParcial;
                    break;
                case "STF":
                    LicencaSTF = vChaveParcial;
                    break;
                case "CFE":
                    LicencaCFE = vChaveParcial;
                    break;
            }
            //
            return vChaveParcial;
        }
        

        /// <summary>
        /// Turns each non-digit into one digit, namely the first and last digits of its character
        /// code added together and reduced by 10 when above 9, then appends the modulo-10 and
        /// modulo-11 digits of the result. 'A' is 65 and 6+5=11 gives 1; 'D' (68) and 'V' (86) both
        /// give 4. So 'ADV12345678007009' becomes '14412345678007009', whose check digits are 2 and
        /// 8.
        /// </summary>
        private string fDigitoVerificador(string vChaveParcial) {
            //
            char[] mm = vChaveParcial.ToArray();
            // troca letras
            for (int i = 0; i < mm.Length; i++) {
                //
                if (!char.IsNumber(mm[i])) {
                    string cod = Convert.ToInt32(mm[i]).ToString("00");
                    int ss = Convert.ToInt32(cod.Substring(0, 1)) + Convert.ToInt32(cod.Substring(cod.Length - 1, 1));
                    if (ss > 9) {
                        ss = ss - 10;
                    }
                    mm[i] = ss.ToString()[0];
                }
            }
            vChaveParcial = new string(mm);
            //
            return Digito_Verificador_Modulo10(vChaveParcial) + Digito_Verificador_Modulo11(vChaveParcial);
        }

        /// <summary>
        /// Weights the digits 2,1,2,1… from the right, adds the digits of each product, and returns
        /// 10 minus the sum mod 10, or 0 when the sum is a multiple of 10. For '12': 2×2=4 plus
        /// 1×1=1 gives 5, so the result is '5'.
        /// </summary>
        private string Digito_Verificador_Modulo10(string numero) {
            int resto;
            int soma = 0;
            int multiplicador = 2;
            for (int i = numero.Length - 1; i >= 0; i--) {
                //
                string cod = ((int.Parse(numero.Substring(i, 1)) * multiplicador)).ToString("00");
                soma = soma + Convert.ToInt32(cod.Substring(0, 1)) + Convert.ToInt32(cod.Substring(1, 1));
                //
                if (multiplicador == 1) {
                    multiplicador = 2;
                } else {
                    multiplicador = 1;
                }
            }
            resto = soma % 10;
            if (resto == 0) {
                return "0";
            } else {
                return (10 - resto).ToString();
            }
        }

        /// <summary>
        /// Weights the digits 2 to 9 cyclically from the right, multiplies the sum by 10, and
        /// returns 11 minus the remainder mod 11, or '1' when the remainder is 0. For '12':
        /// 2×2+1×3=7, and 70 mod 11 is 4, so the result is '7'.
        /// </summary>
        private string Digito_Verificador_Modulo11(string numero) {
            int resto;
            int soma = 0;
            //
            int multiplicador = 2;
            for (int i = numero.Length - 1; i >= 0; i--) {
                soma = soma + (Convert.ToInt32(numero.Substring(i, 1)) * multiplicador);
                if (multiplicador < 9) {
                    multiplicador = multiplicador + 1;
                } else {
                    multiplicador = 2;
                }
            }
            soma = (soma * 10);
            resto = soma % 11;
            if (resto == 0) {
                return "1";
            } else {
                return (11 - resto).ToString();
            }
        }

        /// <summary>
        /// Writes the module's timer entry '$&lt;Programa&gt;Timer' holding the day serial ten days
        /// ahead followed by '|', so with today at 45000 it stores '45010|'. The file is written
        /// only when Versao's first character equals Version.Major as text, but ProximaConferencia
        /// is set either way.
        /// </summary>
        private void pGravaProximaConferencia() {
            string vTimer = "$" + Programa + "Timer";
            int xValidade = Convert.ToInt32(GetDateNumber(DateTime.Today.AddDays(10)));
            // gravar hora chave
            string xParam = xValidade + "|";
            Resp vRes;
            if (Versao.Substring(0, 1) == Version.Major.ToString()) {
                vRes = fBuscaDadosLicencaDLL("LIC_GRAVAR", vTimer + ";" + xParam);
                if (vRes.Erro) {
                    MessageBox.Show(vRes.Mensagem, "Controle CF-e", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
            ProximaConferencia = xValidade;
        }
        /// <summary>
        /// Fetches the remote CHAVES row, joined with its client's VERSAO, whose first 21 key
        /// characters equal those of chave; chave must be at least 21 characters or Substring
        /// throws.
        /// </summary>
        private DataTable fLerLicencaSite(string chave) {
            chave = chave.Substring(0, 21);
            string xSql = string.Format("SELECT CHAVES.*, CLIENTES.VERSAO FROM CHAVES INNER JOIN CLIENTES ON CHAVES.IDUSUARIO = CLIENTES.IDCLIENTES WHERE LEFT(CHAVES.CHAVE,21) = '{0}'", chave.Replace("'", "''"));
            DataTable dt = new DbSite().Fill(xSql, "Garlavel9ws.asp");
            return dt;
        }
        /// <summary>
        /// Sets Usuario to a fixed display name for each listed serial number. Several serials can
        /// share one name, and any serial not listed leaves Usuario equal to NumeroSerie.
        /// </summary>
        private void pAtribuirNomeLicenca() {
            switch (NumeroSerie) {
                case "059-70005":
                case "020-00210":
                    Usuario = "DRANEVEX";
                    break;
                case "019-90081":
                case "019-90082":
                case "030-20382":
                    Usuario = "OBNELIA";
                    break;
                case "119-90164":
                    Usuario = "EXPRESSO";
                    break;
                case "020-00208":
                    Usuario = "FENMENIX";
                    break;
                case "090-00271":
                    Usuario = "ZALMENIA";
                    break;
                case "049-80028":
                case "080-40541":
                case "091-01342":
                    Usuario = "PELSATRA";
                    break;
                case "041-21689":
                    Usuario = "LORRORIX";
                    break;
                case "079-90150":
                    Usuario = "SYSALIX";
                    break;
                case "040-00233":
                    Usuario = "ELRELIO";
                    break;
                case "030-00221":
                    Usuario = "TALMEZA";
                    break;
                case "080-00263":
                    Usuario = "ALLELIA";
                    break;
                case "069-90136":
                    Usuario = "JALDELIX";
                    break;
                case "089-90155":
                case "080-70859":
                case "021-11428":
                case "081-11529":
                case "021-31842":
                    Usuario = "NAPOLITANA";
                    break;
                case "090-00272":
                    Usuario = "DRUGSTORE";
                    break;
                case "059-90120":
                    Usuario = "PES&CIA";
                    break;
                case "099-90157":
                    Usuario = "BLITZ";
                    break;
                case "069-90130":
                    Usuario = "MAD.RENDABEX";
                    break;
                case "079-90141":
                    Usuario = "GARVITEC";
                    break;
                case "019-90086":
                    Usuario = "SOLNENO";
                    break;
                case "030-00222":
                    Usuario = "SELBETO";
                    break;
                case "100-00278":
                    Usuario = "ALLAVEL";
                    break;
                case "010-10304":
                case "050-20376":
                    Usuario = "BRIVINO";
                    break;
                case "120-00298":
                    Usuario = "TELRARIO";
                    break;
                case "060-00248":
                    Usuario = "LANLELIN";
                    break;
                case "010-10305":
                case "120-00296":
                    Usuario = "VALRERIO";
                    break;
                case "059-90123":
                    Usuario = "JALLARA";
                    break;
                case "080-00255":
                    Usuario = "ACL";
                    break;
                case "030-10312":
                    Usuario = "TELVABEX";
                    break;
                case "059-80036":
                    Usuario = "VALMEBEX";
                    break;
                case "030-10310":
                    Usuario = "CAMORRA";
                    break;
                case "050-10320":
                    Usuario = "GARNOZO";
                    break;
                case "060-10331":
                    Usuario = "PIPOCAS";
                    break;
                case "069-90132":
                    Usuario = "BRIRERA";
                    break;
                case "050-10319":
                    Usuario = "NORVIRO";
                    break;
                case "070-10337":
                    Usuario = "ADESIVOS";
                    break;
                case "020-10308":
                    Usuario = "PRIRORIA";
                    break;
                case "060-10322":
                    Usuario = "LANRORIA";
                    break;
                case "070-10332":
                    Usuario = "MIRIREN";
                    break;
                case "080-10345":
                    Usuario = "OBDETO";
                    break;
                case "090-10349":
                    Usuario = "VALLAVO";
                    break;
                case "100-10352":
                    Usuario = "BRIRORA";
                    break;
                case "050-10317":
                    Usuario = "VALROLOR";
                    break;
                case "110-10355":
                    Usuario = "SELVETO";
                    break;
                case "110-10357":
                    Usuario = "ENGENHO";
                    break;
                case "080-10340":
                    Usuario = "LORVEMEX";
                    break;
                case "120-10362":
                    Usuario = "SELSAVIA";
                    break;
                case "110-10358":
                    Usuario = "TALVINEX";
                    break;
                case "010-20367":
                    Usuario = "PELVOVIO";
                    break;
                case "010-20369":
                    Usuario = "D.ESTILO";
                    break;
                case "079-70019":
                case "059-80032":
                    Usuario = "QUICK";
                    break;
                case "030-20373":
                    Usuario = "DOMANI";
                    break;
                case "049-80030":
                    Usuario = "LANLEREL";
                    break;
                case "060-20381":
                    Usuario = "CONFORTO";
                    break;
                case "110-10360":
                    Usuario = "ZENTETIX";
                    break;
                case "030-20372":
                    Usuario = "GAMESHOP";
                    break;
                case "070-20387":
                    Usuario = "GAMECENTER";
                    break;
                case "010-20399":
                    Usuario = "DALRAZO";
                    break;
                case "120-20406":
                    Usuario = "SELSANIA";
                    break;
                case "020-00207":
                    Usuario = "PRIRERIX";
                    break;
                case "080-20390":
                    Usuario = "CYTENO";
                    break;
                case "020-30420":
                    Usuario = "RENBEFEN";
                    break;
                case "020-30423":
                    Usuario = "TELVOZA";
                    break;
                case "080-00260":
                    Usuario = "DORNERIX";
                    break;
                case "060-30443":
                    Usuario = "TALTAVO";
                    break;
                case "050-30438":
                    Usuario = "DorlaLix";
                    break;
                case "070-30450":
                    Usuario = "LORRIRIX";
                    break;
                case "070-30454":
                    Usuario = "METALICA";
                    break;
                case "030-30427":
                    Usuario = "RENVEDEX";
                    break;
                case "090-20396":
                    Usuario = "LORBEVIA";
                    break;
                case "109-80062":
                case "039-90106":
                    Usuario = "TABA";
                    break;
                case "110-30485":
                    Usuario = "CALRARO";
                    break;
                case "100-30481":
                    Usuario = "RALRARO";
                    break;
                case "110-30489":
                    Usuario = "VelleDor";
                    break;
                case "060-30447":
                    Usuario = "VELTARA";
                    break;
                case "100-30471":
                    Usuario = "ZENROREN";
                    break;
                case "050-20379":
                    Usuario = "BOTAFOGO";
                    break;
                case "100-30473":
                    Usuario = "SELLELOR";
                    break;
                case "100-30478":
                    Usuario = "GARLAVIO";
                    break;
                case "010-40495":
                    Usuario = "SELMEREX";
                    break;
                case "020-40501":
                    Usuario = "BELVALIN";
                    break;
                case "020-40502":
                    Usuario = "GALVOLOR";
                    break;
                case "020-30416":
                    Usuario = "NATURAL";
                    break;
                case "030-40510":
                    Usuario = "JALMERIX";
                    break;
                case "120-00300":
                    Usuario = "SELTEMEX";
                    break;
                case "050-40523":
                    Usuario = "ZALVIVO";
                    break;
                case "040-40512":
                    Usuario = "GALVIRO";
                    break;
                case "100-40559":
                case "100-81050":
                    Usuario = "PELDATRA";
                    break;
                case "040-40517":
                    Usuario = "JALVONO";
                    break;
                case "010-50582":
                    Usuario = "VALVORIA";
                    break;
                case "050-40521":
                    Usuario = "TALREVIA";
                    break;
                case "020-50587":
                    Usuario = "DORVERIA";
                    break;
                case "050-50605":
                    Usuario = "ZALMEBEX";
                    break;
                case "020-50584":
                    Usuario = "DRABETIX";
                    break;
                case "120-30491":
                    Usuario = "ZENLENOR";
                    break;
                case "129-80075":
                case "129-80076":
                    Usuario = "GTK E PADRE REUS";
                    break;
                case "079-70012":
                case "019-90091":
                    Usuario = "ARCO";
                    break;
                case "080-50638":
                    Usuario = "VELNOTOR";
                    break;
                case "100-50653":
                    Usuario = "GARMETO";
                    break;
                case "110-50657":
                    Usuario = "VALLAREN";
                    break;
                case "050-50607":
                    Usuario = "BRAVIVAN";
                    break;
                case "040-50601":
                    Usuario = "CALNOLIO";
                    break;
                case "020-60683":
                    Usuario = "ZENDEVEL";
                    break;
                case "050-60709":
                    Usuario = "TELVOVIA";
                    break;
                case "050-60701":
                    Usuario = "ALLARIO";
                    break;
                case "040-50595":
                    Usuario = "VALLATIX";
                    break;
                case "060-60713":
                    Usuario = "EVSAVO";
                    break;
                case "120-20405":
                    Usuario = "ELTETO";
                    break;
                case "040-60692":
                    Usuario = "IXRARIA";
                    break;
                case "040-60696":
                    Usuario = "SELBELIO";
                    break;
                case "050-60707":
                    Usuario = "BRASIL KIDS";
                    break;
                case "070-60725":
                    Usuario = "ONSITE";
                    break;
                case "110-50659":
                    Usuario = "CYMEVEL";
                    break;
                case "060-30442":
                    Usuario = "BRIREVAN";
                    break;
                case "070-60724":
                    Usuario = "CYDARIX";
                    break;
                case "090-60736":
                    Usuario = "SOLUCAO";
                    break;
                case "090-60738":
                    Usuario = "TALVIFEN";
                    break;
                case "060-60716":
                case "060-60176":
                    Usuario = "LECHER";
                    break;
                case "110-60753":
                    Usuario = "BELVIFEN";
                    break;
                case "100-60748":
                    Usuario = "PRITATOR";
                    break;
                case "080-40539":
                    Usuario = "FENNENEX";
                    break;
                case "120-60756":
                    Usuario = "MELMEMEX";
                    break;
                case "070-50620":
                case "090-50640":
                    Usuario = "IXNERIA";
                    break;
                case "010-70766":
                    Usuario = "QUADATIA";
                    break;
                case "020-70772":
                    Usuario = "BRIVAREL";
                    break;
                case "110-60755":
                    Usuario = "TALDENIA";
                    break;
                case "030-70784":
                    Usuario = "QUALELIA";
                    break;
                case "090-50639":
                    Usuario = "X10";
                    break;
                case "100-60751":
                    Usuario = "KERN";
                    break;
                case "040-70802":
                case "071-11512":
                case "071-11513":
                case "071-11514":
                case "071-11515":
                case "071-11516":
                    Usuario = "OTICA SYSAREN";
                    break;
                case "080-00262":
                    Usuario = "RALROTRA";
                    break;
                case "080-70863":
                    Usuario = "COOK STORE";
                    break;
                case "129-90194":
                    Usuario = "MOVEIS CYVORIA";
                    break;
                case "079-90145":
                    Usuario = "SELNOVO";
                    break;
                case "050-70814":
                    Usuario = "MIVEZA";
                    break;
                case "110-70901":
                    Usuario = "QUANONIA";
                    break;
                case "110-70899":
                    Usuario = "ALVOVO";
                    break;
                case "020-70770":
                    Usuario = "LORRETRA";
                    break;
                case "120-70910":
                    Usuario = "DALRITRO";
                    break;
                case "030-10308":
                case "011-42040":
                    Usuario = "LANVOTO";
                    break;
                case "091-01329":
                    Usuario = "GALSAREN";
                    break;
                case "030-40507":
                    Usuario = "DORDAVIK";
                    break;
                case "100-70887":
                case "080-50633":
                    Usuario = "EMPORIO ATRIUM";
                    break;
                case "100-70890":
                    Usuario = "RALLETIA";
                    break;
                case "100-40560":
                    Usuario = "CALROREX";
                    break;
                case "070-70842":
                    Usuario = "SELSANOR";
                    break;
                case "020-80939":
                    Usuario = "RALDENIA";
                    break;
                case "010-80931":
                    Usuario = "DRAMEZA";
                    break;
                case "020-80943":
                case "101-31986":
                    Usuario = "TORVORO";
                    break;
                case "040-80961":
                    Usuario = "ALNEVEL";
                    break;
                case "030-80955":
                case "121-11609":
                    Usuario = "LANNETRA";
                    break;
                case "110-70903":
                    Usuario = "ZENVIRIA";
                    break;
                case "050-80982":
                    Usuario = "MERCADO RENRERA";
                    break;
                case "060-70825":
                    Usuario = "EVTARO";
                    break;
                case "060-81001":
                    Usuario = "ZENBETIX";
                    break;
                case "010-80927":
                    Usuario = "OBRANEX";
                    break;
                case "061-21720":
                case "061-11492":
                case "021-01206":
                case "061-01284":
                case "111-01386":
                case "021-11422":
                case "120-81072":
                case "071-01290":
                case "061-11481":
                case "011-01195":
                case "011-01196":
                case "021-01203":
                case "091-01338":
                case "021-01204":
                case "091-01339":
                case "080-81023":
                    Usuario = "MERCADOQUADATIA";
                    break;
                case "060-80999":
                case "051-21696":
                case "071-11509":
                    Usuario = "MADEIREIRAQUADATIA";
                    break;
                case "080-50630":
                    Usuario = "EVRAVEL";
                    break;
                case "100-81047":
                    Usuario = "MULTI FERRAGEM";
                    break;
                case "100-81045":
                    Usuario = "FERRAGEM PORAO";
                    break;
                case "120-70919":
                    Usuario = "ANGUS DA GRUTA";
                    break;
                case "010-91088":
                    Usuario = "VALLATIX";
                    break;
                case "080-81028":
                    Usuario = "ZENNOREN";
                    break;
                case "040-91110":
                    Usuario = "SOLNOREN";
                    break;
                case "060-70819":
                case "031-42061":
                    Usuario = "LOJA SLEEPER";
                    break;
                case "070-91137":
                    Usuario = "SYNONIX";
                    break;
                case "060-91125":
                    Usuario = "MIVOTOR";
                    break;
                case "019-90085":
                case "040-00241":
                    Usuario = "COSTI";
                    break;
                case "060-91126":
                    Usuario = "AÇUCENA";
                    break;
                case "100-91167":
                    Usuario = "GJCALNEVO";
                    break;
                case "021-11427":
                    Usuario = "CALNEVO";
                    break;
                case "101-31972":
                    Usuario = "FLEX";
                    break;
                case "080-40544":
                    Usuario = "SUPER RIBA";
                    break;
                case "090-91157":
                    Usuario = "RASCUNHO";
                    break;
                case "021-01207":
                    Usuario = "BAZAR NAVEGANTES";
                    break;
                case "031-01222":
                    Usuario = "TORTEVIK";
                    break;
                case "090-91160":
                    Usuario = "IDEA CAFFÉ";
                    break;
                case "031-01227":
                    Usuario = "SYDEMEX";
                    break;
                case "031-01226":
                    Usuario = "MIVIMEX";
                    break;
                case "080-50634":
                    Usuario = "DALLELOR";
                    break;
                case "010-60675":
                    Usuario = "ANJINHOS";
                    break;
                case "051-01264":
                case "041-01242":
                case "041-01241":
                    Usuario = "ZENSALIA";
                    break;
                case "010-80930":
                    Usuario = "BELNERIX";
                    break;
                case "030-60686":
                    Usuario = "DAVINCI";
                    break;
                case "061-11490":
                    Usuario = "RALVILOR";
                    break;
                case "120-81071":
                    Usuario = "LITORAL";
                    break;
                case "120-60758":
                    Usuario = "EVREZA";
                    break;
                case "121-21801":
                    Usuario = "DALNONIX-FILIAL";
                    break;
                case "060-00247":
                case "080-30459":
                case "059-80035":
                case "011-21619":
                case "080-91150":
                    Usuario = "PICCOLO";
                    break;
                case "090-81041":
                case "021-42055":
                    Usuario = "REQUINTE";
                    break;
                case "101-31976":
                    Usuario = "FLECK HORTIFRUTI";
                    break;
                case "060-91124":
                    Usuario = "CONVEXO";
                    break;
                case "121-32021":
                    Usuario = "SYDENIA";
                    break;
                default:
                    Usuario = NumeroSerie;
                    break;
            }
        }
        /// <summary>
        /// Deletes the stored licence file of the current Programa; returns false after showing the
        /// store's message when the store reports an error.
        /// </summary>
        private bool fDeletarChave() {
            Resp vRes = fBuscaDadosLicencaDLL("LIC_DELETAR", Programa);
            if (vRes.Erro) {
                MessageBox.Show(vRes.Mensagem, "Garlavel", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }
            return true;

        }
        /// <summary>
        /// Due when the next-check date has been reached or is unset, when it lies more than 10
        /// days ahead (further than pGravaProximaConferencia sets it), or when the TEF or SiTef
        /// module's own validity has passed. With today at 45000, ProximaConferencia 45015 is due
        /// because 15 &gt; 10.
        /// </summary>
        private bool fDeveFazerConferencia() {
            if (GetDateNumber() >= ProximaConferencia ||
                ProximaConferencia == 0 ||
                (ProximaConferencia - GetDateNumber()) > 10 ||
                (Programa == "TEF" && ValidadeTEF < GetDateNumber()) ||
                (Programa == "STF" && ValidadeSiTef < GetDateNumber())
                ) {
                return true;
            }
            return false;
        }
        private double GetDateNumber() {
            return GetDateNumber(DateTime.Today);
        }
        /// <summary>
        /// Days since 1 January 1900 plus 2: that day gives 2 and 11 January 1900 gives 12.
        /// Validade, ProximaConferencia and the TEF and SiTef validities are compared on this
        /// scale.
        /// </summary>
        private double GetDateNumber(DateTime today) {
            return (today - new DateTime(1900, 1, 1)).TotalDays + 2;
        }
        private DateTime GetDate(int dias) {
            // converte dia para data
            return new DateTime(1900, 1, 1).AddDays(dias + 2);
        }
        /// <summary>
        /// Same scale including the time of day as a fraction: noon on 1 January 1900 gives 2.5.
        /// </summary>
        private double GetNowNumber() {
            return (System.DateTime.Now - new System.DateTime(1900, 1, 1)).TotalDays + 2;
        }

        /// <summary>
        /// True when any given CNPJ equals the licence CNPJ under the same rules as CNPJLiberado; a
        /// null or empty argument list gives false.
        /// </summary>
        public bool Liberados(params string[] CNPJs) {
            if (CNPJs == null) {
                CNPJs = new string[0];
            }
            return CNPJs.Where(item => {
                var fFilialCNPJ = CNPJ.TrimStart('0');
                return fFilialCNPJ == item.SomenteNumeros().TrimStart('0');
            }).FirstOrDefault() != null;
        }
        /// <summary>
        /// Serialises the current public fields as fields 0 to 16 of the layout fCarregarDados
        /// reads, joined by '|', and writes them as the current Programa's licence through
        /// LIC_GRAVAR. Field 15 carries ValidadeSiTef for STF and ValidadeTEF otherwise; the NSU
        /// and the next-check date are not part of what is written.
        /// </summary>
        private void pGravarLicenca(string vChave) {
            List<string> vSaida = new List<string>();
            vSaida.Add(Filial.ToString());
            vSaida.Add(Nome);
            vSaida.Add(Endereco);
            vSaida.Add(Bairro);
            vSaida.Add(Cidade);
            vSaida.Add(CEP);
            vSaida.Add(UF);
            vSaida.Add(Telefone);
            vSaida.Add(CNPJ);
            vSaida.Add(IE);
            vSaida.Add(NumeroSerie);
            vSaida.Add(Maquina);
            vSaida.Add(Copias.ToString());
            vSaida.Add(Validade.ToString());
            vSaida.Add(Contador);
            //
            if (Programa == "STF") {
                vSaida.Add(ValidadeSiTef.ToString());
            } else {
                vSaida.Add(ValidadeTEF.ToString());
            }
            vSaida.Add(Versao);
            //
            string xParam = string.Join("|", vSaida.ToArray());
            Resp vRes = fBuscaDadosLicencaDLL("LIC_GRAVAR", Programa + ";" + xParam);
            if (vRes.Erro) {
                MessageBox.Show(vRes.Mensagem, "Garlavel", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        /// <summary>
        /// Parsed reply of one store command. Resposta never returns null and gives an empty string
        /// instead.
        /// </summary>
        private class Resp {
            private string fResposta;
            public bool Erro { get; set; }
            public string Mensagem { get; set; }
            public string Resposta {
                get {
                    if (fResposta == null) {
                        fResposta = string.Empty;
                    }
                    return fResposta;
                }
                set {
                    fResposta = value;
                }
            }
        }
        /// <summary>
        /// Sends "GARLAVEL;&lt;command&gt;;&lt;data&gt;" to pBuscarDadosLicenca and expects
        /// "GARLAVEL;TRUE;&lt;payload&gt;" or "GARLAVEL;FALSE;&lt;message&gt;".
        /// </summary>
        private Resp fBuscaDadosLicencaDLL(string vComando, string vDados = null) {
            string vParametro = string.Empty;
            //
            Resp vResp = new Resp();
            vResp.Resposta = "";
            vResp.Mensagem = "";
            vResp.Erro = false;
            //
            vParametro = string.Format("GARLAVEL;{0};", vComando);
            if (!string.IsNullOrEmpty(vDados)) {
                vParametro += vDados;
            }
            // The same string is overwritten with the reply.
            pBuscarDadosLicenca(ref vParametro);
            //
            string[] xArray = vParametro.Split(';');
            if (xArray != null && xArray.Length > 0) {
                if (xArray[0].StartsWith("GARLAVEL")) {
                    if (xArray.Length >= 1) {
                        if (xArray[1] == "TRUE") {
                            List<string> vListaRetorno;
                            // Read-type commands keep every field after TRUE, joined again with
                            // ';', so a payload that itself contains ';' arrives whole; write
                            // commands return no payload.
                            switch (vComando) {
                                case "LIC_GRAVAR":
                                case "TMP_GRAVAR":
                                    break;
                                case "NSU_LER":
                                case "NSU_GRAVADO":
                                case "NSU_GRAVAR":
                                case "LIC_LER":
                                case "LIC_DELETAR":
                                case "TMP_LER":
                                case "TMP_DELETAR":
                                case "DEMO_LER":
                                case "DEMO_GRAVAR":
                                case "DEMO_LER_ARQ":
                                    vListaRetorno = new List<string>();
                                    for (int i = 2; i < xArray.Length; i++) {
                                        vListaRetorno.Add(xArray[i]);
                                    }
                                    vResp.Resposta = string.Join(";", vListaRetorno.ToArray());
                                    break;
                                default:
                                    // nao trata
                                    break;
                            }
                        } else {
                            // A reply other than TRUE passes its third field on as the error
                            // message.
                            vResp.Erro = true;
                            if (xArray.Length >= 2)
                                vResp.Mensagem = xArray[2];
                            else
                                vResp.Mensagem = "Resposta recebida incompleta #1.";
                        }
                    } else {
                        vResp.Erro = true;
                        vResp.Mensagem = "Resposta recebida incompleta #2.";
                    }
                } else {
                    vResp.Erro = true;
                    vResp.Mensagem = "Resposta recebida incompleta #3.";
                }
            } else {
                vResp.Erro = true;
                vResp.Mensagem = "Resposta recebida incompleta #4.";
            }
            return vResp;
        }
        /// <summary>
        /// Executes one store command in place: vParametro comes in as 'GARLAVEL;command;args' and
        /// is replaced by 'GARLAVEL;TRUE;payload' or 'GARLAVEL;FALSE;message'. It also resets
        /// vPathTemp to USERPROFILE and vUsuario to that folder's name, so a missing USERPROFILE
        /// fails every command.
        /// </summary>
        private void pBuscarDadosLicenca(ref string vParametro) {
            string xRetorno = string.Empty;
            //
            vRetGarlavelVersao = "GARLAVEL;";
            vPathTemp = Environment.GetEnvironmentVariable("USERPROFILE");
            vUsuario = string.IsNullOrEmpty(vPathTemp) ? null : new System.IO.DirectoryInfo(vPathTemp).Name;
            //
            if (string.IsNullOrEmpty(vPathTemp)) {
                xRetorno = vRetGarlavelVersao + "FALSE;CAMINHO INVÁLIDO PARA INSTALAÇÃO.";
            } else {
                xRetorno = vParametro;
                // Double quotes are blanked before the command is split.
                xRetorno = xRetorno.Replace('"', ' ');
                //
                // GARLAVEL;PESQUISAR;
                if (xRetorno.Substring(0, 6) == "GARLAVEL;") {
                    var xArgs = xRetorno.Split(';');
                    //
                    if (xArgs[1].ToUpper().Substring(0, 4) == "DEMO") {
                        vPathTemp = Path.Combine(vPathTemp, "Temp");
                    } else {
                        vPathTemp = Path.Combine(vPathTemp, "Storage");
                    }
                    //
                    switch (xArgs[1]) {
                        case "DEMO_LER":
                            // The demo file is read raw and decrypted only when it exists.
                            xRetorno = BuscaLicencaNoHD("", Arquivos.Demo);
                            if (xRetorno != vSemLicenca) {
                                xRetorno = CriptografiaUtil.Descriptografar(xRetorno, "<chave-demo>");
                            }
                            break;
                        case "DEMO_LER_ARQ":
                            string vNumeroHD = xArgs[2];
                            // The third argument is the identifier handed to the external demo
                            // tool.
                            xRetorno = BuscaLicencaNoArquivo(vNumeroHD);
                            break;
                        case "DEMO_GRAVAR":
                            string xDados = xArgs[2];
                            xRetorno = CriptografiaUtil.Criptografar(xDados, "<chave-demo>");
                            xRetorno = GravaLicencaNoHD("", xRetorno, Arquivos.Demo);
                            break;
                        case "DEMO_DELETAR":
                            xRetorno = DeletaLicencaNoHD("", Arquivos.Demo);
                            break;
                        case "TMP_LER":
                            // Temporary entries are named by the first three characters of the
                            // argument, encrypted, and live in the system folder as
                            // '12<name>.cpx'.
                            string vNome = xArgs[2].Substring(0, 3);
                            //
                            xRetorno = CriptografiaUtil.Criptografar(vNome, "<chave-nome>");
                            xRetorno = BuscaLicencaNoHD(xRetorno, Arquivos.Temp);
                            if (xRetorno != vSemLicenca) {
                                xRetorno = CriptografiaUtil.Descriptografar(xRetorno, "<chave-temp>");
                            }
                            break;
                        case "TMP_GRAVAR":
                            string vNome2 = xArgs[2].Substring(0, 3);
                            //
                            vNome2 = CriptografiaUtil.Criptografar(vNome2, "<chave-nome>");
                            string xDados2 = xArgs[3];
                            xDados2 = CriptografiaUtil.Criptografar(xDados2, "<chave-temp>");
                            xRetorno = GravaLicencaNoHD(vNome2, xDados2, Arquivos.Temp);
                            break;
                        case "TMP_DELETAR":
                            string vNome3 = xArgs[2].Substring(0, 3);
                            vNome3 = CriptografiaUtil.Criptografar(vNome3, "<chave-nome>");
                            xRetorno = DeletaLicencaNoHD(vNome3, Arquivos.Temp);
                            break;
                        case "LIC_LER":
                            string vNSU = "";
                            // Machine identifiers are gathered only for a plain LIC_LER; a timer
                            // read skips them and returns the bare data.
                            if (!xArgs[2].ToUpper().EndsWith("TIMER")) {
                                vNSU = NumeroUnicoDaMaquina(false);
                            }
                            //
                            if (xArgs[2].StartsWith("ANY")) {
                                string[] xArrayPrograma = new string[] { "ADV", "PDV", "PDO", "OSV" };
                                string xRetornoLic = "";
                                for (int i = 0; i < xArrayPrograma.Length; i++) {
                                    vNome = fNomeArquivoChave(xArrayPrograma[i]);
                                    xRetorno = BuscaLicencaNoHD(vNome, Arquivos.Licença);
                                    if (xRetorno != vSemLicenca) {
                                        xRetorno = CriptografiaUtil.Descriptografar(xRetorno, "<chave-licenca>");
                                        // tirar data
                                        xRetorno = xRetorno.Substring(0, 6);
                                        // buscar chave complementar
                                        if (!xArgs[2].ToUpper().EndsWith("TIMER")) {
                                            vNome = fNomeArquivoChave("$" + xArrayPrograma[i] + "Timer");
                                            string vDadosTimer = BuscaLicencaNoHD(vNome, Arquivos.Licença);
                                            if (vDadosTimer != vSemLicenca) {
                                                vDadosTimer = CriptografiaUtil.Descriptografar(vDadosTimer, "<chave-licenca>");
                                                // tirar data
                                                vDadosTimer = vDadosTimer.Substring(0, 6);
                                            } else {
                                                vDadosTimer = "00000|";
                                            }
                                            // 6 do chave + 6 do timer
                                            xRetorno = xRetorno + vDadosTimer;
                                        }
                                        xRetornoLic = xRetorno;
                                        break;
                                    }
                                }
                                // SemLicença when none of the four modules has a file.
                                if (xRetornoLic == "") {
                                    xRetorno = vSemLicenca;
                                } else{
                                    xRetorno = xRetornoLic;
                                }
                            } else {
                                string xRetornoLic = "";
                                // Otherwise each '-'-separated module is read in order: its record
                                // drops its first five characters and gains its timer data after
                                // the timer's first six characters, or '00000|' without a timer. A
                                // module with no file contributes SemLicença, so every module
                                // keeps one slot for LerLicenca to pair by index.
                                string[] xArrayPrograma = xArgs[2].Split('-');
                                for (int i = 0; i < xArrayPrograma.Length; i++) {
                                    vNome = fNomeArquivoChave(xArrayPrograma[i]);
                                    xRetorno = BuscaLicencaNoHD(vNome, Arquivos.Licença);
                                    if (xRetorno != vSemLicenca) {
                                        xRetorno = CriptografiaUtil.Descriptografar(xRetorno, "<chave-licenca>");
                                        // tirar data
                                        xRetorno = xRetorno.Substring(5, xRetorno.Length - 5);
                                        // buscar chave complementar
                                        if (!xArgs[2].ToUpper().EndsWith("TIMER")) {
                                            vNome = fNomeArquivoChave("$" + xArrayPrograma[i] + "Timer");
                                            string vDadosTimer = BuscaLicencaNoHD(vNome, Arquivos.Licença);
                                            if (vDadosTimer != vSemLicenca) {
                                                vDadosTimer = CriptografiaUtil.Descriptografar(vDadosTimer, "<chave-licenca>");
                                                // tirar data
                                                vDadosTimer = vDadosTimer.Substring(6, vDadosTimer.Length - 6);
                                            } else {
                                                vDadosTimer = "00000|";
                                            }
                                            // 6 do chave + 6 do timer
                                            xRetorno = xRetorno + vDadosTimer;
                                        }
                                    }
                                    // Entries are joined with '#$%', which fBuscarLicencas splits
                                    // on.
                                    if (xRetornoLic != "")
                                        xRetornoLic += "#$%";
                                    xRetornoLic = xRetornoLic + xRetorno;
                                }
                                xRetorno = xRetornoLic;
                            }
                            if (xArgs[2].EndsWith("TIMER")) {
                                break;
                            }
                            // The ';'-joined identifiers come first and the record list last,
                            // which is the layout fBuscarLicencas splits.
                            xRetorno = vNSU + ";" + xRetorno;
                            break;
                        case "LIC_GRAVAR":
                            // The file name comes from fNomeArquivoChave, so reads and writes of
                            // one module under the same profile folder name use the same file.
                            vNome = fNomeArquivoChave(xArgs[2]);
                            xDados = xArgs[3];
                            // A short time-based text goes before the data and is encrypted with
                            // it; the readers strip leading characters to remove it.
                            xDados = DateTime.Now.ToString("{0:ss:MM}") + xDados;
                            xDados = CriptografiaUtil.Criptografar(xDados, "<chave-licenca>");
                            xRetorno = GravaLicencaNoHD(vNome, xDados, Arquivos.Licença);
                            break;
                        case "LIC_DELETAR":
                            vNome = fNomeArquivoChave(xArgs[2]);
                            xRetorno = DeletaLicencaNoHD(vNome, Arquivos.Licença);
                            break;
                        case "NSU_LER":
                            // Returns the identifiers without saving them.
                            xRetorno = NumeroUnicoDaMaquina();
                            break;
                        case "NSU_GRAVADO":
                            // The saved identifier file is encrypted with the demo key, so it is
                            // decrypted with that key here.
                            xRetorno = NumeroUnicoDaMaquinaGravadoNoHD();
                            xRetorno = CriptografiaUtil.Descriptografar(xRetorno, "<chave-demo>");
                            xRetorno = xRetorno.Trim();
                            break;
                        case "NSU_GRAVAR":
                            // Saves the identifiers to the hidden identifier file.
                            vNSU = NumeroUnicoDaMaquina(true);
                            break;
                        default:
                            xRetorno = vRetGarlavelVersao + "FALSE;COMANDO NÃO IDENTIFICADO.";
                            break;
                    }
                    xRetorno = vRetGarlavelVersao + "TRUE;" + xRetorno;
                } else {
                    xRetorno = vRetGarlavelVersao + "FALSE;COMANDO INVALIDO.";
                }

            }
            vParametro = xRetorno;
        }
        /// <summary>
        /// Returns the ';'-joined identifiers from fNumeroHD_ComDLL. When asked, it also saves them
        /// encrypted as the file vChaveReg inside vPathTemp and vCaminhoReg, clearing the hidden
        /// attributes first so the overwrite is allowed, then marking file and folder hidden and
        /// system again.
        /// </summary>
        private string NumeroUnicoDaMaquina(bool GravarRegWindows = false) {
            string XresgetHD = "";

            string vResult;

            XresgetHD = fNumeroHD_ComDLL();

            if (GravarRegWindows) {
                vResult = CriptografiaUtil.Criptografar(XresgetHD, "<chave-demo>");
                //
                ArquivoUtil.CriarDiretorio(vPathTemp);
                // DoEvents between the file steps lets the UI process its messages during the disk
                // work.
                System.Windows.Forms.Application.DoEvents();
                //
                //' grava arquivo
                if (ArquivoUtil.ExisteDiretorio(System.IO.Path.Combine(vPathTemp, vCaminhoReg)))
                    ArquivoUtil.SetAtributoNormal(System.IO.Path.Combine(vPathTemp, vCaminhoReg));
                else
                    ArquivoUtil.CriarDiretorio(System.IO.Path.Combine(vPathTemp, vCaminhoReg));

                System.Windows.Forms.Application.DoEvents();
                if (ArquivoUtil.ExisteArquivo(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vChaveReg)))
                    ArquivoUtil.SetAtributoNormal(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vChaveReg));

                System.Windows.Forms.Application.DoEvents();
                File.WriteAllText(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vChaveReg), vResult);
                System.Windows.Forms.Application.DoEvents();

                ArquivoUtil.SetAtributoHiddenSystem(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vChaveReg));
                ArquivoUtil.SetAtributoHiddenSystem(System.IO.Path.Combine(vPathTemp, vCaminhoReg));
            }
            return XresgetHD;
        }
        /// <summary>
        /// Reads the saved identifier file back, still encrypted; empty when the file does not
        /// exist.
        /// </summary>
        private string NumeroUnicoDaMaquinaGravadoNoHD() {
            if (File.Exists(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vChaveReg))) {
                return File.ReadAllText(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vChaveReg));
            } else {
                return string.Empty;
            }
        }
        /// <summary>
        /// Derives the encrypted file name of a module's licence. Timer names are encrypted as
        /// given. Otherwise the module code picks a position from 1 (ADV) to 9 (NFS), and the
        /// profile folder name is padded to 10 characters with a fixed filler when shorter. The
        /// character at that position moves to the front of code plus name: with user 'abcdefghij',
        /// ADV gives 'aADVbcdefghij' and PDV gives 'bPDVacdefghij' before encryption.
        /// </summary>
        private string fNomeArquivoChave(string vNome) {
            string vResult, vTitulo, xChave, vCNPJ, xPrograma;
            int vFinal = 0;
            //
            vResult = vNome;
            if (vResult.ToUpper().EndsWith("TIMER")) {
                return CriptografiaUtil.Criptografar(vResult, "<chave-nome>");
            }
            xPrograma = vResult.Substring(0, 3);
            switch (xPrograma) {
                case "ADV":
                    vFinal = 1;
                    break;
                case "PDV":
                    vFinal = 2;
                    break;
                case "PDO":
                    vFinal = 3;
                    break;
                case "OSV":
                    vFinal = 4;
                    break;
                case "TEF":
                    vFinal = 5;
                    break;
                case "NFE":
                    vFinal = 6;
                    break;
                case "STF":
                    vFinal = 7;
                    break;
                case "CFE":
                    vFinal = 8;
                    break;
                case "NFS":
                    vFinal = 9;
                    break;
            }
            vCNPJ = vUsuario;
            //
            if (vCNPJ.Length < 10) {
                vCNPJ += "!@#$%^&*()7463529108";
                vCNPJ = vCNPJ.Substring(0, 10);
            }
            vResult = xPrograma + vCNPJ;
            xChave = vResult.Substring(3 + vFinal - 1, 1);
            xPrograma = vResult.Substring(0, 3);
            vTitulo = vResult.Substring(4 + vFinal - 1, vResult.Length - (4 + vFinal - 1));
            //
            if (vFinal > 1) {
                // For positions above 1, the name characters that came before the picked one are
                // put back in front of the rest, so only the picked character has moved.
                vTitulo = vResult.Substring(3, vFinal - 1) + vTitulo;
            }
            //
            return CriptografiaUtil.Criptografar(xChave + xPrograma + vTitulo, "<chave-nome>");
        }

        /// <summary>
        /// Reads raw, still encrypted, contents from the location vTipo selects: Temp in the system
        /// folder, Demo as the fixed demo file, and Licença under vCaminhoReg using the system's
        /// default ANSI encoding. A missing file yields SemLicença, and one trailing CRLF is
        /// dropped.
        /// </summary>
        private string BuscaLicencaNoHD(string vArquivo, Arquivos vTipo) {
            string vRetorno;
            if (vTipo == Arquivos.Temp) {
                if (ArquivoUtil.ExisteArquivo(ArquivoUtil.DiretorioWindowsSystem + "\\12" + vArquivo + ".cpx")) {
                    vRetorno = File.ReadAllText(ArquivoUtil.DiretorioWindowsSystem + "\\12" + vArquivo + ".cpx");
                } else {
                    vRetorno = vSemLicenca;
                }
            } else if (vTipo == Arquivos.Demo) {
                // Combining and then appending with '+' builds a valid path because the folder
                // name ends with a backslash.
                if (ArquivoUtil.ExisteArquivo(System.IO.Path.Combine(vPathTemp, vCaminhoDemo) + vArquivoDEMO)) {
                    vRetorno = File.ReadAllText(System.IO.Path.Combine(vPathTemp, vCaminhoDemo) + vArquivoDEMO);
                } else {
                    vRetorno = vSemLicenca;
                }
            } else if (vTipo == Arquivos.Licença) {
                if (ArquivoUtil.ExisteArquivo(System.IO.Path.Combine(vPathTemp, vCaminhoReg) + vArquivo)) {
                    vRetorno = File.ReadAllText(System.IO.Path.Combine(vPathTemp, vCaminhoReg) + vArquivo, Encoding.Default);
                } else {
                    vRetorno = vSemLicenca;
                }
            } else {
                vRetorno = vSemLicenca;
            }
            //
            if (vRetorno != null && vRetorno.EndsWith("\r\n")) {
                vRetorno = vRetorno.Substring(0, vRetorno.Length - 2);
            }
            return vRetorno;
        }
        /// <summary>
        /// Runs the demo tool and polls the clipboard for its "GARLAVEL;TRUE;..." reply: up to 100
        /// tries 100 ms apart, about 10 seconds.
        /// </summary>
        public string BuscaLicencaNoArquivo(string vNumeroHD) {
            string vRetorno;
            string vArquivo = "Demonstracao.lic";
            vRetorno = "SEM RESPOSTA";
            if (ArquivoUtil.ExisteArquivo(vArquivo)) {
                // The clipboard is cleared first so an older reply is not taken for the new one.
                System.Windows.Forms.Clipboard.Clear();
                // The request passed as arguments is 'GARLAVEL;DEMO;' followed by the identifier.
                Shell(vArquivo, vRetGarlavelVersao + "DEMO;" + vNumeroHD);
                for (int i = 0; i < 100; i++) {
                    System.Threading.Thread.Sleep(100);
                    vRetorno = System.Windows.Forms.Clipboard.GetText();
                    string[] vRespPartes = vRetorno.Split(';');
                    if (vRespPartes != null && vRespPartes.Length > 0) {
                        if (vRespPartes[0] == "GARLAVEL") {
                            if (vRespPartes.Length >= 3) {
                                if (vRespPartes[1] == "TRUE") {
                                    // On success only the third field is returned; the failures
                                    // come back as plain text such as 'SEM DEMO LIC', with no
                                    // error flag.
                                    vRetorno = vRespPartes[2];
                                    break;
                                } else {
                                    vRetorno = "SEM TRUE NO COMANDO";
                                    break;
                                }
                            } else {
                                vRetorno = "SEM GARLAVEL NO COMANDO";
                                break;
                            }
                        } else {
                            // Clipboard text that does not start with "GARLAVEL" ends the wait at
                            // once.
                            break;
                        }
                    }
                }
            } else {
                vRetorno = "SEM DEMO LIC";
            }
            return vRetorno;
        }
        /// <summary>
        /// Writes vDados to the location vTipo selects, creating folders as needed. For Demo and
        /// Licença, an existing folder and file get normal attributes before the write, because
        /// File.WriteAllText will not overwrite a hidden file, and both are marked hidden and
        /// system afterwards. Always returns 'OK'; write failures surface as exceptions.
        /// </summary>
        private string GravaLicencaNoHD(string vArquivo, string vDados, Arquivos vTipo) {
            if (vTipo == Arquivos.Temp) {
                // Temp files go straight into the system folder under the '12' prefix, with no
                // attribute handling.
                File.WriteAllText(System.IO.Path.Combine(ArquivoUtil.DiretorioWindowsSystem, "12" + vArquivo + ".cpx"), vDados);
            } else if (vTipo == Arquivos.Demo) {
                if (!ArquivoUtil.ExisteDiretorio(vPathTemp)) {
                    ArquivoUtil.CriarDiretorio(vPathTemp);
                }
                System.Windows.Forms.Application.DoEvents();
                if (ArquivoUtil.ExisteDiretorio(System.IO.Path.Combine(vPathTemp, vCaminhoDemo))) {
                    ArquivoUtil.SetAtributoNormal(System.IO.Path.Combine(vPathTemp, vCaminhoDemo));
                } else
                    ArquivoUtil.CriarDiretorio(System.IO.Path.Combine(vPathTemp, vCaminhoDemo));

                System.Windows.Forms.Application.DoEvents();
                if (ArquivoUtil.ExisteArquivo(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoDemo), vArquivoDEMO)))
                    ArquivoUtil.SetAtributoNormal(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoDemo), vArquivoDEMO));

                System.Windows.Forms.Application.DoEvents();
                File.WriteAllText(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoDemo), vArquivoDEMO), vDados);
                System.Windows.Forms.Application.DoEvents();
                ArquivoUtil.SetAtributoHiddenSystem(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoDemo), vArquivoDEMO));
                ArquivoUtil.SetAtributoHiddenSystem(System.IO.Path.Combine(vPathTemp, vCaminhoDemo));
            } else if (vTipo == Arquivos.Licença) {
                // The Storage or Temp base folder is created before the licence folder inside it.
                ArquivoUtil.CriarDiretorio(vPathTemp);
                System.Windows.Forms.Application.DoEvents();
                if (ArquivoUtil.ExisteDiretorio(System.IO.Path.Combine(vPathTemp, vCaminhoReg)))
                    ArquivoUtil.SetAtributoNormal(System.IO.Path.Combine(vPathTemp, vCaminhoReg));
                else
                    ArquivoUtil.CriarDiretorio(System.IO.Path.Combine(vPathTemp, vCaminhoReg));

                System.Windows.Forms.Application.DoEvents();
                if (ArquivoUtil.ExisteArquivo(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vArquivo)))
                    ArquivoUtil.SetAtributoNormal(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vArquivo));

                System.Windows.Forms.Application.DoEvents();
                File.WriteAllText(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vArquivo), vDados);
                System.Windows.Forms.Application.DoEvents();
                ArquivoUtil.SetAtributoHiddenSystem(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vArquivo));
                ArquivoUtil.SetAtributoHiddenSystem(System.IO.Path.Combine(vPathTemp, vCaminhoReg));
            }
            return "OK";
        }
        /// <summary>
        /// Removes the file vTipo selects when it exists, resetting attributes first for Demo and
        /// Licença files; returns 'OK' whether or not a file was there.
        /// </summary>
        private string DeletaLicencaNoHD(string vArquivo, Arquivos vTipo) {
            if (vTipo == Arquivos.Temp) {
                if (ArquivoUtil.ExisteArquivo(System.IO.Path.Combine(ArquivoUtil.DiretorioWindowsSystem, "12" + vArquivo + ".cpx"))) {
                    ArquivoUtil.Deletar(System.IO.Path.Combine(ArquivoUtil.DiretorioWindowsSystem, "12" + vArquivo + ".cpx"));
                }
            } else if (vTipo == Arquivos.Demo) {
                if (ArquivoUtil.ExisteArquivo(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoDemo), vArquivoDEMO))) {
                    ArquivoUtil.SetAtributoNormal(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoDemo), vArquivoDEMO));
                    ArquivoUtil.Deletar(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoDemo), vArquivoDEMO));
                }
            } else if (vTipo == Arquivos.Licença) {
                if (ArquivoUtil.ExisteArquivo(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vArquivo))) {
                    ArquivoUtil.SetAtributoNormal(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vArquivo));
                    ArquivoUtil.Deletar(System.IO.Path.Combine(System.IO.Path.Combine(vPathTemp, vCaminhoReg), vArquivo));
                }

            }
            return "OK";
        }

        /// <summary>
        /// Starts arquivo from the executing assembly's folder with the given arguments, without
        /// the shell and without waiting for it to finish; the caller collects the result by other
        /// means.
        /// </summary>
        private void Shell(string arquivo, string argumentos) {
            Process processo = new Process();
            processo.StartInfo.Arguments = argumentos;
            processo.StartInfo.UseShellExecute = false;
            processo.StartInfo.FileName = Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), arquivo);
            processo.StartInfo.RedirectStandardOutput = false;
            //
            processo.Start();

        }

        private bool fBuscarDEMO() {
            Resp vRes = fBuscaDadosLicencaDLL("DEMO_LER");
            return false;
        }

        private string GetUsuarioMicro() {
            string vUsuario = "";
            try {
                string Path = System.IO.Path.GetDirectoryName(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                DirectoryInfo Pasta = new DirectoryInfo(Path);
                vUsuario = Pasta.Name;
            } catch (Exception) {
            }
            return vUsuario;
        }

        /// <summary>
        /// Selects the store location that BuscaLicencaNoHD, GravaLicencaNoHD and DeletaLicencaNoHD
        /// work on.
        /// </summary>
        public enum Arquivos {
            Licença = 0,
            Temp = 1,
            Demo = 2
        }
    }
}

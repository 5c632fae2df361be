/*
 * Prints a batch of cheques on a serial-attached cheque printer through native PertoChekSer.dll
 * calls. ImprimeCheques opens the port, sends four commands per cheque, each acknowledged before
 * the next, then closes the port and returns a success text.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using MitaLiaConector;

namespace MitaLia
{
    public class ImpressaoPertoCheckService
    {
        [DllImport("PertoChekSer.dll")]
        public static extern int IniComm(string lpszParam);

        [DllImport("PertoChekSer.dll")]
        public static extern int EndComm();

        [DllImport("PertoChekSer.dll")]
        public static extern int EnvComm(string lpszBuf);

        [DllImport("PertoChekSer.dll")]
        public static extern int RecComm(int nTimeout, StringBuilder lpszBuf);

        public string ImprimeCheques(Mensagem mensagem)
        {
            // The parameter is port name and baud rate, then no parity, 8 data bits, 1 stop bit;
            // every native call here reports success with 1.
            int retorno = IniComm($"{mensagem.LotePertoCheck.NomeDaPortaSerial}:{mensagem.LotePertoCheck.TaxaDeTransmissaoNaPortaSerial},N,8,1");
            if (retorno != 1)
            {
                throw new Exception("Falha na inicialização da impressora!");
            }

            StringBuilder mensagemDeErro = new StringBuilder();

            // Sends one command and reads its reply into the shared buffer with a timeout of 10;
            // unless the call returns 1 and the reply is exactly %000, it throws and the whole
            // batch stops.
            void enviaComando(string comando)
            {
                retorno = EnvComm(comando);
                if (retorno != 1)
                {
                    throw new Exception($"Falha {retorno} ao enviar o comando {comando} para a impressora");
                }

                retorno = RecComm(10, mensagemDeErro);
                if (retorno != 1 || mensagemDeErro.ToString() != "%000")
                {
                    throw new Exception(mensagemDeErro.ToString());
                }
            }

            foreach (var cheque in mensagem.LotePertoCheck.Cheques)
            {
                // For 1234.5, pt-BR gives 1234,50, removing the comma gives 123450, padding gives
                // 000000123450.
                string valorCheque = cheque.Valor.ToString("0.00", CultureInfo.GetCultureInfo("pt-BR")).Replace(",", "").PadLeft(12, '0');
                enviaComando($"!{cheque.Data:ddMMyy}");
                enviaComando($"#{mensagem.LotePertoCheck.Localidade}");
                enviaComando($"%{cheque.NomeDoFavorecido}");
                enviaComando($"$0{valorCheque}{mensagem.LotePertoCheck.CodigoDoBanco}");
            }

            EndComm();
            return "Sucesso";
        }
    }
}

/*
 * Holds what travels over the pipe with BinaryFormatter, which needs the [Serializable] marks: a
 * Mensagem names an operation and carries a LotePertoCheck of serial port settings, place, bank
 * code and the Cheque entries to print.
 */
using System;
using System.Collections.Generic;

namespace MitaLiaConector
{
    [Serializable]
    public class Mensagem
    {
        public string Operacao;
        public LotePertoCheck LotePertoCheck;
    }

    [Serializable]
    public class LotePertoCheck
    {
        public string NomeDaPortaSerial;
        public int TaxaDeTransmissaoNaPortaSerial;
        public string Localidade;
        public string CodigoDoBanco;
        public List<Cheque> Cheques;
    }

    [Serializable]
    public class Cheque
    {
        public DateTime Data;
        public string NomeDoFavorecido;
        public decimal Valor;
    }
}

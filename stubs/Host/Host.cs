// Stand-in for the application that owns the "Boletos" pipe: starts MitaLia.exe, sends it a Mensagem
// made of the command line and prints the answer.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using MitaLiaConector;

namespace MitaLia
{
    public class Host
    {
        public static void Main(string[] args)
        {
            var lote = new LotePertoCheck { NomeDaPortaSerial = args[1], TaxaDeTransmissaoNaPortaSerial = 9600, Localidade = args[2], CodigoDoBanco = args[3], Cheques = new List<Cheque>() };
            for (int i = 4; i + 2 < args.Length; i += 3)
            {
                lote.Cheques.Add(new Cheque { Data = DateTime.Parse(args[i]), NomeDoFavorecido = args[i + 1], Valor = decimal.Parse(args[i + 2], CultureInfo.InvariantCulture) });
            }

            using (var servidor = new NamedPipeServerStream("Boletos"))
            {
                Process.Start(AppDomain.CurrentDomain.BaseDirectory + "MitaLia.exe");
                servidor.WaitForConnection();
                var formatter = new BinaryFormatter();
                formatter.Serialize(servidor, new Mensagem { Operacao = args[0], LotePertoCheck = lote });
                object resposta = formatter.Deserialize(servidor);
                Console.WriteLine((resposta as Exception)?.Message ?? resposta);
            }
        }
    }
}

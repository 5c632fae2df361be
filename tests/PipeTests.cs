/*
 * Runs Program.Main inside the test process as the client of a "Boletos" pipe that the test
 * serves, sends it one Mensagem and checks the single object it answers with. Envia creates the
 * server before starting Main, writes the message with BinaryFormatter, reads the reply, then
 * waits for Main to end. The printing test passes a temporary file path as the port name and reads
 * the written lines back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
using MitaLiaConector;
using Xunit;

namespace MitaLia
{
    public class PipeTests
    {
        static object Envia(string operacao, LotePertoCheck lote)
        {
            using (var servidor = new NamedPipeServerStream("Boletos"))
            {
                // Main runs on another task because WaitForConnection blocks this thread until
                // Main connects.
                var programa = Task.Run(() => Program.Main(new string[0]));
                servidor.WaitForConnection();
                var formatter = new BinaryFormatter();
                formatter.Serialize(servidor, new Mensagem { Operacao = operacao, LotePertoCheck = lote });
                object resposta = formatter.Deserialize(servidor);
                // Waiting here lets Main finish writing the port file before the test reads it.
                programa.Wait();
                return resposta;
            }
        }

        [Fact]
        public void ImprimeOsChequesDoLote()
        {
            string porta = Path.GetTempFileName();
            var lote = new LotePertoCheck { NomeDaPortaSerial = porta, Localidade = "Sao Paulo", CodigoDoBanco = "001", Cheques = new List<Cheque>
            {
                new Cheque { Data = new DateTime(2026, 12, 13), NomeDoFavorecido = "Fulano", Valor = 1234.5m },
                new Cheque { Data = new DateTime(2026, 12, 14), NomeDoFavorecido = "Beltrano", Valor = 10m }
            } };
            Assert.Equal("Sucesso", Envia("ImpressaoNaPertoCheck", lote));
            // In these expected lines, day, month and two-digit year follow "!", and each amount
            // appears as its cents (123450 and 1000) padded to 13 digits and followed by 001.
            Assert.Equal(new[] { "!131226", "#Sao Paulo", "%Fulano", "$0000000123450001", "!141226", "#Sao Paulo", "%Beltrano", "$0000000001000001" }, File.ReadAllLines(porta));
        }

        [Theory]
        [InlineData("Outra", "Operação desconhecida!")]
        [InlineData("ImpressaoNaPertoCheck", "Falha na inicialização da impressora!")]
        public void FalhaRespondeComExcecao(string operacao, string mensagemDeErro)
        {
            // Failures come back as an answer object of exact type Exception rather than a throw;
            // this port name is expected to make printer initialization fail.
            Assert.Equal(mensagemDeErro, Assert.IsType<Exception>(Envia(operacao, new LotePertoCheck { NomeDaPortaSerial = "nao-existe/porta" })).Message);
        }
    }
}

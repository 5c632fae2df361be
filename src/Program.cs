/*
 * Handles one request: reads a Mensagem, prints cheques when Operacao asks for it, and returns the
 * result text or caught exception through the pipe.
 */
using System;
using MitaLiaConector;

namespace MitaLia
{
    public class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            PipeService pipeService = new PipeService();
            try
            {
                // A non-Mensagem object becomes null here, so the next line throws and that
                // exception is sent back.
                var message = pipeService.GetMessage() as Mensagem;
                object response;
                if (message.Operacao == "ImpressaoNaPertoCheck")
                {
                    response = new ImpressaoPertoCheckService().ImprimeCheques(message);
                }
                else
                {
                    throw new Exception("Operação desconhecida!");
                }
                pipeService.SendMessage(response);
            }
            catch (Exception ex)
            {
                pipeService.SendMessage(ex);
            }
            finally
            {
                pipeService.Close();
            }
        }
    }
}

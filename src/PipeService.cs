/*
 * Carries one request and one reply over a local named pipe called Boletos, using binary
 * serialization on a single client stream opened in the constructor.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using MitaLiaConector;

namespace MitaLia
{
    public class PipeService
    {
        readonly NamedPipeClientStream client;

        public PipeService()
        {
            // coloca o nome do pipe no constructor.
            client = new NamedPipeClientStream(".", "Boletos", PipeDirection.InOut);
            // Waits at most 30 milliseconds for the server, throwing a TimeoutException if none is
            // listening.
            client.Connect(30);
        }

        public object GetMessage()
        {
            // deserializa o stream do pipe.
            var formatter = new BinaryFormatter { Binder = new TiposDaMensagem() };
            return formatter.Deserialize(client);
        }

        public void SendMessage(object message)
        {
            // serializa o stream e adiciona no pipe.
            var formatter = new BinaryFormatter();
            formatter.Serialize(client, message);
        }

        public void Close()
        {
            client.Close();
        }

        /// <summary>
        /// Deserializes only types from the assembly holding Mensagem, plus List&lt;Cheque&gt;; any
        /// other type name throws a SerializationException carrying that name.
        /// </summary>
        class TiposDaMensagem : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type tipo = Type.GetType($"{typeName}, {assemblyName}");
                return tipo?.Assembly == typeof(Mensagem).Assembly || tipo == typeof(List<Cheque>) ? tipo : throw new SerializationException(typeName);
            }
        }
    }
}

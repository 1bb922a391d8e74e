// Stand-in for the ERP servers (tenant SOA service, data centre, log service): ErpServer.exe <port> <dataFolder>.
using System;
using System.Threading;

namespace ErpServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: ErpServer.exe <port> <dataFolder>");
                return 2;
            }
            ErpHost host = Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("ERP stand-in listening on " + host.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        /// <summary>
        /// Makes a fresh database in dataFolder from data/*.sql and starts answering on 127.0.0.1:port
        /// (port 0 = a free port).
        /// </summary>
        public static ErpHost Start(int port, string dataFolder)
        {
            return new ErpHost(port, dataFolder);
        }
    }
}

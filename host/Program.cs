using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;

namespace WCFdeber
{
    /// <summary>
    /// Does the part of IIS: serves WCFproductos at the address given as the first argument, or
    /// at http://localhost:8080/WCFproductos.svc, until the process is stopped.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            Uri direccion = new Uri(args.Length > 0 ? args[0] : "http://localhost:8080/WCFproductos.svc");
            WebServiceHost host = new WebServiceHost(typeof(WCFproductos), direccion);
            // Exact host name matching listens on the address that the host name gives, not on all.
            host.AddServiceEndpoint(typeof(IWCFproductos), new WebHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact }, "");
            host.Open();
            Console.WriteLine("Serving " + direccion);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

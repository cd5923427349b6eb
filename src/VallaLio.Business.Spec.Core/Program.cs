namespace VallaLio.Business.Spec
{
    using System;
    using System.ServiceModel;
    using VallaLio.Business.Spec.Service.SpecContext;

    /// <summary>
    /// Console host of the specification service.
    /// </summary>
    public static class Program
    {
        public const string DefaultAddress = "http://localhost:8733/SpecificationApplicationService";

        /// <summary>
        /// Creates the host of the service with one endpoint at the given address.
        /// </summary>
        public static ServiceHost CreateHost(string address)
        {
            // WCF builds the service object itself from the type; the class's ServiceBehavior
            // makes that one object shared by every call.
            var host = new ServiceHost(typeof(SpecificationApplicationService));
            host.AddServiceEndpoint(typeof(ISpecificationApplicationService), new BasicHttpBinding(), address);
            return host;
        }

        public static void Main(string[] args)
        {
            // The first argument, if any, replaces the default address; further arguments are
            // ignored.
            var address = args.Length > 0 ? args[0] : DefaultAddress;
            var host = CreateHost(address);
            host.Open();
            Console.WriteLine("SpecificationApplicationService listening at " + address + "; press Enter to stop.");
            Console.ReadLine();
            host.Close();
        }
    }
}

/*
 * Starts the real WCF host on a free local port and drives it through a client channel. It checks
 * that a domain round-trips and that an unknown id arrives as the typed business fault.
 */
namespace VallaLio.Business.Spec.Tests
{
    using System.Net;
    using System.Net.Sockets;
    using System.ServiceModel;
    using VallaLio.Business.Spec.Code;
    using VallaLio.Business.Spec.Service.SpecContext;
    using VallaLio.Seed.NLayer.Data;
    using VallaLio.Seed.NLayer.ExceptionHandling;
    using Xunit;

    public class HostTests
    {
        [Fact]
        public void ClientCallsTheHostedServiceOverWcf()
        {
            // Port 0 lets the system pick a free port; the listener is then stopped so the host
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = "http://localhost:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/SpecificationApplicationService";
            listener.Stop();

            var host = Program.CreateHost(address);
            host.Open();
            try
            {
                var factory = new ChannelFactory<ISpecificationApplicationService>(new BasicHttpBinding(), address);
                var client = factory.CreateChannel();

                var added = client.AddSpecificationDomain(new SpecificationDomainDto { Name = "Dental", Code = "DEN", Query = "Sector:Dental" });
                // A fresh host starts ids at 1.
                Assert.Equal(1, added.Id);
                Assert.Equal("Sector:Dental", client.GetSpecificationDomain(added.Id).Query);
                Assert.Equal(1, client.CountSpecificationDomain(new FilterInfo { { SpecFilter.Spec.Code, "DEN" } }));
                Assert.Equal(0, client.CountSpecificationDomain(new FilterInfo { { SpecFilter.Spec.Code, "VET" } }));

                // Over the wire, the exception is received as
                // FaultException<BusinessRulesFaultDetail>, with its message carried in Detail.
                var fault = Assert.Throws<FaultException<BusinessRulesFaultDetail>>(() => client.GetSpecificationDomain(99));
                Assert.Contains("99", fault.Detail.Message);
                factory.Close();
            }
            finally
            {
                // The host is closed in finally so that a failed assertion does not leave the port
                // bound.
                host.Close();
            }
        }
    }
}

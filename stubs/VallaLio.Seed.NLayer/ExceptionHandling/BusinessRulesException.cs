// Stand-in for the maker's framework VallaLio.Seed.NLayer, which cannot be had.
namespace VallaLio.Seed.NLayer.ExceptionHandling
{
    using System.ServiceModel;

    /// <summary>
    /// Thrown when a business rule is broken; reaches the client as its declared fault.
    /// </summary>
    public class BusinessRulesException : FaultException<BusinessRulesFaultDetail>
    {
        public BusinessRulesException(string message)
            : base(new BusinessRulesFaultDetail { Message = message }, message)
        {
        }
    }
}

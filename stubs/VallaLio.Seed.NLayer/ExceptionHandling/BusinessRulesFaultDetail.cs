// Stand-in for the maker's framework VallaLio.Seed.NLayer, which cannot be had.
namespace VallaLio.Seed.NLayer.ExceptionHandling
{
    /// <summary>
    /// Detail of the fault sent when a business rule is broken.
    /// </summary>
    public class BusinessRulesFaultDetail
    {
        public string Message { get; set; }
    }
}

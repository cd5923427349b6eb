/*
 * Carries one attribute value of a specification instance: the attribute code, the value as a
 * string, and the owning instance as both SpecInstanceId and SpecInstance.
 */
namespace VallaLio.Business.Spec.Service.SpecContext
{
    using VallaLio.Seed.NLayer.Application;

    /// <summary>
    /// SpecificationInstanceAttributeValue data transfer object.
    /// </summary>
    public class SpecificationInstanceAttributeValueDto : EntityDto<int>
    {
		public string AttributeCode { get; set; }
		
		public string Value { get; set; }
		
		public int SpecInstanceId { get; set; }
		public SpecificationInstanceDto SpecInstance { get; set; }
    }
}

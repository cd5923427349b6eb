/*
 * Carries a selector that ties a specification domain to a specification instance, each given both
 * as an id and as an object. The domain id is required, while the instance id is nullable.
 */
namespace VallaLio.Business.Spec.Service.SpecContext
{
    using System;
    using VallaLio.Seed.NLayer.Application;

    /// <summary>
    /// SpecificationSelector data transfer object.
    /// </summary>
    public class SpecificationSelectorDto : EntityDto<int>
    {    
        public DateTimeOffset CreatedDate { get; set; }

        public int SpecDomainId { get; set; }
        public int? SpecInstanceId { get; set; }

        public SpecificationDomainDto SpecDomain { get; set; }
        public SpecificationInstanceDto SpecInstance { get; set; }
    }
}

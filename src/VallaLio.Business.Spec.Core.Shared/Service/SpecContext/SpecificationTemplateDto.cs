/*
 * Carries a specification template: its Code, Name, Description, Definition and Constraint
 * strings, its creation and deactivation data, and the domains, instances and attributes linked to
 * it.
 */
namespace VallaLio.Business.Spec.Service.SpecContext
{
    using System;
    using System.Collections.Generic;
    using VallaLio.Seed.NLayer.Application;

    /// <summary>
    /// SpecificationTemplate data transfer object.
    /// </summary>
    public class SpecificationTemplateDto : EntityDto<int>
    {    
		public string Constraint { get; set; }
		
		public string Description { get; set; }
		
		public string Definition { get; set; }
		
		public string Name { get; set; }
		
		public string Code { get; set; }
		
		public DateTimeOffset CreatedDate { get; set; }
		
		public DateTimeOffset? DesactivatedDate { get; set; }
		
		public string DesactivatedNote { get; set; }
		
		public ICollection<SpecificationDomainDto> SpecDomains { get; set; }
		
		public ICollection<SpecificationInstanceDto> SpecInstances { get; set; }
        public ICollection<SpecificationAttributeDto> SpecAttributes { get; set; }

        /// <summary>
        /// Gives the linked domains by id alone, whereas SpecDomains holds full
        /// SpecificationDomainDto objects.
        /// </summary>
        public List<int> SpecDomainIds { get; set; }
    }
}

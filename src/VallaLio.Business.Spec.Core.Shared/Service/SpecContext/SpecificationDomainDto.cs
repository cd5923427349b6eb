/*
 * Carries a specification domain: its Query, Code, Name, Description, creation and deactivation
 * data, and its linked templates and selectors. The service interface takes and returns it in the
 * add, update, deactivate, get and query domain operations.
 */
namespace VallaLio.Business.Spec.Service.SpecContext
{
    using System;
    using System.Collections.Generic;
    using VallaLio.Seed.NLayer.Application;

    /// <summary>
    /// SpecificationDomain data transfer object.
    /// </summary>
    public class SpecificationDomainDto : EntityDto<int>
    {    
		public string Query { get; set; }
		
		public string Code { get; set; }
		
		public string Description { get; set; }
		
		public string Name { get; set; }
		
		public DateTimeOffset CreatedDate { get; set; }
		
		public DateTimeOffset? DesactivatedDate { get; set; }
		
		public string DesactivatedNote { get; set; }
		
		public ICollection<SpecificationTemplateDto> SpecTemplates { get; set; }
		
        /// <summary>
        /// SpecificationSelectorDto refers back to its domain through SpecDomainId and SpecDomain.
        /// </summary>
        public ICollection<SpecificationSelectorDto> Selectors { get; set; }
	}
}

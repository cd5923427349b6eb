/*
 * Carries a specification instance: its template link, its attribute values and selectors, and a
 * Connector string. It also holds two nullable instance ids, LeftOperator and RightOperator,
 * beside the SpecInstanceLeft and SpecInstanceRight objects and their reverse collections.
 */
namespace VallaLio.Business.Spec.Service.SpecContext
{
    using System;
    using System.Collections.Generic;
    using VallaLio.Seed.NLayer.Application;

    /// <summary>
    /// SpecificationInstance data transfer object.
    /// </summary>
    public class SpecificationInstanceDto : EntityDto<int>
    {
		public DateTimeOffset CreatedDate { get; set; }
		
		public bool? Include { get; set; }
		
		public string Connector { get; set; }
		
		public string Readable { get; set; }

		public int? LeftOperator { get; set; }
		
		public int? RightOperator { get; set; }
		
		/// <summary>
		/// Nullable, unlike SpecTemplateId on SpecificationAttributeDto, so an instance can exist
		/// without a template.
		/// </summary>
		public int? SpecTemplateId { get; set; }
		public SpecificationTemplateDto SpecTemplate { get; set; }
		
		public ICollection<SpecificationSelectorDto> Selectors { get; set; }

        public bool SpecComposed { get; set; }

        public ICollection<SpecificationInstanceAttributeValueDto> SpecInstanceAttributeValues { get; set; }
        /// <summary>
        /// Marked virtual, unlike the other properties, so a derived class can override these two.
        /// </summary>
        public virtual SpecificationInstanceDto SpecInstanceLeft { get; set; }
        public virtual SpecificationInstanceDto SpecInstanceRight { get; set; }
        public ICollection<SpecificationInstanceDto> SpecInstancesLeft { get; set; }
        public ICollection<SpecificationInstanceDto> SpecInstancesRight { get; set; }
    }
}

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
		
		public int? SpecTemplateId { get; set; }
		public SpecificationTemplateDto SpecTemplate { get; set; }
		
		public System.Collections.Generic.ICollection<SpecificationSelectorDto> Selectors { get; set; }

        public bool SpecComposed { get; set; }

        public System.Collections.Generic.ICollection<SpecificationInstanceAttributeValueDto> SpecInstanceAttributeValues { get; set; }
        public virtual SpecificationInstanceDto SpecInstanceLeft { get; set; }
        public virtual SpecificationInstanceDto SpecInstanceRight { get; set; }
        public System.Collections.Generic.ICollection<SpecificationInstanceDto> SpecInstancesLeft { get; set; }
        public System.Collections.Generic.ICollection<SpecificationInstanceDto> SpecInstancesRight { get; set; }
    }
}

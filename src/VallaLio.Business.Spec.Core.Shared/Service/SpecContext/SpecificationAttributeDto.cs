/*
 * Carries a specification attribute: its name, description, and creation and deactivation data. It
 * also carries the template it belongs to, both as SpecTemplateId and as the SpecTemplate object.
 */
namespace VallaLio.Business.Spec.Service.SpecContext
{
    using System;
    using VallaLio.Seed.NLayer.Application;

    /// <summary>
    /// SpecAttribute data transfer object.
    /// </summary>
    public class SpecificationAttributeDto : EntityDto<int>
    {    
        public DateTimeOffset CreatedDate { get; set; }

        public int SpecTemplateId { get; set; }

        public SpecificationTemplateDto SpecTemplate { get; set; }

        /// <summary>
        /// Nullable, unlike CreatedDate, so an attribute can have no deactivation date.
        /// </summary>
        public DateTimeOffset? DesactivatedDate { get; set; }

        public string DesactivatedNote { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }
    }
}

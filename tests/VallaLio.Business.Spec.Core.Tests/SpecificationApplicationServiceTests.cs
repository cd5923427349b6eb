/*
 * Exercises the service in process, covering adding, updating, filtering, sorting and paging,
 * attribute attachment, filter composition from an instance tree, and the faults raised for
 * missing references and unknown fields.
 */
namespace VallaLio.Business.Spec.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using VallaLio.Business.Spec.Code;
    using VallaLio.Business.Spec.Service.SpecContext;
    using VallaLio.Seed.NLayer.Data;
    using VallaLio.Seed.NLayer.ExceptionHandling;
    using Xunit;

    public class SpecificationApplicationServiceTests
    {
        /// <summary>
        /// xUnit creates a new test class instance for each test, so every test starts with empty
        /// dictionaries and ids from 1.
        /// </summary>
        private readonly SpecificationApplicationService service = new SpecificationApplicationService();

        [Fact]
        public void DomainsAreAddedUpdatedQueriedCountedAndDeactivated()
        {
            var dental = this.service.AddSpecificationDomain(new SpecificationDomainDto { Name = "Dental", Code = "DEN", Query = "Sector:Dental" });
            this.service.AddSpecificationDomain(new SpecificationDomainDto { Name = "Dental clinics", Code = "CLI" });
            this.service.AddSpecificationDomain(new SpecificationDomainDto { Name = "Veterinary", Code = "DEN" });
            // With no sort info, the service falls back to Id ascending.
            Assert.Equal(new[] { 1, 2, 3 }, this.service.QuerySpecificationDomain(0, 10, null, null).Select(d => d.Id));

            var created = this.service.GetSpecificationDomain(dental.Id).CreatedDate;
            // The update DTO carries no CreatedDate; the service keeps the stored one.
            var updated = this.service.UpdateSpecificationDomain(new SpecificationDomainDto { Id = dental.Id, Name = "Dentists", Code = "DEN" });
            Assert.Equal(created, updated.CreatedDate);
            Assert.Equal("Dentists", this.service.GetSpecificationDomain(dental.Id).Name);
            // Domains 1 and 3 share Code "DEN", so the lookup by code returns both.
            Assert.Equal(new[] { 1, 3 }, this.service.GetSpecificationDomains("DEN").Select(d => d.Id));

            // The filter "dent" matches "Dentists" and "Dental clinics" case-insensitively but not
            // "Veterinary". Name descending puts "Dentists" first, and page 1 of size 1 skips it,
            // leaving "Dental clinics".
            var page = this.service.QuerySpecificationDomain(
                1,
                1,
                new[] { new SortInfo { Field = SortQuery.Spec.Name, Descending = true } },
                new FilterInfo { { SpecFilter.Spec.Name, "dent" } });
            Assert.Equal("Dental clinics", page.Single().Name);
            Assert.Equal(2, this.service.CountSpecificationDomain(new FilterInfo { { SpecFilter.Spec.Code, "DEN" } }));
            Assert.Equal(3, this.service.CountSpecificationDomain());

            Assert.True(this.service.DeactivateSpecificationDomain(new SpecificationDomainDto { Id = dental.Id, DesactivatedNote = "closed" }));
            // The second call finds a deactivation date already set, so it returns false and
            // leaves the note "closed".
            Assert.False(this.service.DeactivateSpecificationDomain(new SpecificationDomainDto { Id = dental.Id, DesactivatedNote = "again" }));
            Assert.Equal("closed", this.service.GetSpecificationDomain(dental.Id).DesactivatedNote);
        }

        [Fact]
        public void FiltersSelectByStateAndCreatedDate()
        {
            // Round-trip "o" strings parse back with the invariant culture, and the one-minute
            // margins bracket both creation times.
            var before = DateTimeOffset.Now.AddMinutes(-1).ToString("o");
            var after = DateTimeOffset.Now.AddMinutes(1).ToString("o");
            this.service.AddSpecificationDomain(new SpecificationDomainDto { Code = "A" });
            var closed = this.service.AddSpecificationDomain(new SpecificationDomainDto { Code = "B" });
            // The returned DTO is the stored object, so its null note becomes the deactivation
            // note.
            this.service.DeactivateSpecificationDomain(closed);

            Assert.Equal(1, this.service.CountSpecificationDomain(new FilterInfo { { SpecFilter.Spec.Active, "true" } }));
            Assert.Equal("B", this.service.QuerySpecificationDomain(0, 5, null, new FilterInfo { { SpecFilter.Spec.Desactive, "true" } }).Single().Code);
            // Both filters apply together, forming the window from before to after, which holds
            // both domains.
            Assert.Equal(2, this.service.CountSpecificationDomain(new FilterInfo { { SpecFilter.Spec.Create, before }, { SpecFilter.Spec.Date, after } }));
            // No domain was created at or after a time one minute ahead.
            Assert.Equal(0, this.service.CountSpecificationDomain(new FilterInfo { { SpecFilter.Spec.Create, after } }));
        }

        [Fact]
        public void TemplatesComeBackWithTheirDomainsAndAttributes()
        {
            var domain = this.service.AddSpecificationDomain(new SpecificationDomainDto { Code = "DEN" });
            var template = this.service.AddSpecificationTemplate(new SpecificationTemplateDto { Code = "EMP", Definition = "Employees:[{Min} TO *]", SpecDomainIds = new List<int> { domain.Id } });
            this.service.AddSpecificationAttribute(new SpecificationAttributeDto { Name = "Min", SpecTemplateId = template.Id });

            var stored = this.service.GetSpecificationTemplates("EMP").Single();
            Assert.Equal(new[] { domain.Id }, stored.SpecDomainIds);
            Assert.Equal("Min", stored.SpecAttributes.Single().Name);
            // The query path attaches attributes too, not just the lookup by code.
            Assert.Equal("Min", this.service.QuerySpecificationTemplate(0, 1, null, null).Single().SpecAttributes.Single().Name);
            Assert.True(this.service.DeactivateSpecificationTemplate(stored));
            // The second call returns false because the template is already deactivated.
            Assert.False(this.service.DeactivateSpecificationTemplate(stored));
            Assert.Equal(1, this.service.CountSpecificationTemplate(new FilterInfo { { SpecFilter.Spec.Desactive, "true" } }));
        }

        [Fact]
        public void AttributesAreFoundByNameAndCounted()
        {
            // With no SpecDomainIds, the null list passes the domain check.
            var template = this.service.AddSpecificationTemplate(new SpecificationTemplateDto { Code = "EMP" });
            var min = this.service.AddSpecificationAttribute(new SpecificationAttributeDto { Name = "Min", SpecTemplateId = template.Id });
            this.service.AddSpecificationAttribute(new SpecificationAttributeDto { Name = "Max", SpecTemplateId = template.Id });
            this.service.UpdateSpecificationAttribute(new SpecificationAttributeDto { Id = min.Id, Name = "Minimum", SpecTemplateId = template.Id });

            Assert.Equal(min.Id, this.service.GetSpecificationAttributes("Minimum").Single().Id);
            Assert.Empty(this.service.GetSpecificationAttributes("Min"));
            // Ids are sequential, so Max, added second, has id 2.
            Assert.Equal("Max", this.service.GetSpecificationAttribute(2).Name);
            // The Name filter is a case-insensitive substring, so "MAX" matches "Max" but not
            // "Minimum".
            Assert.Equal(1, this.service.CountSpecificationAttribute(new FilterInfo { { SpecFilter.Spec.Name, "MAX" } }));
        }

        [Fact]
        public void InstancesAndSelectorsComposeTheirFilter()
        {
            // Leaves domain 1, templates 1 and 2, instances 1 to 3 (instance 3 is 1 AND 2) and
            // selector 1.
            var selector = this.AddExample();

            Assert.Equal("Madrid", this.service.GetSpecificationInstance(2).SpecInstanceAttributeValues.Single().Value);
            Assert.Equal(3, this.service.CountSpecificationInstance());
            Assert.True(this.service.GetSpecificationInstance(3).SpecComposed);
            Assert.Equal(3, this.service.GetSpecificationSelector(selector.Id).SpecInstanceId);
            Assert.Equal(1, this.service.CountSpecificationSelector(new FilterInfo { { SpecFilter.Spec.Id, "1" } }));

            // The expected string is "TOP 5 " plus "(Sector:Dental)", then " AND " and instance
            // 3's expression. That expression joins Employees with Min 10 and City Madrid, negated
            // because Include is false, with AND, and wraps them once more.
            Assert.Equal("TOP 5 (Sector:Dental) AND ((Employees:[10 TO *]) AND NOT (City:Madrid))", this.service.ComposeFilter(selector.Id, 5));
            var specifications = new Dictionary<SpecificationInstanceDto, string>
            {
                { this.service.GetSpecificationInstance(1), "AND" },
                { this.service.GetSpecificationInstance(2), "OR" },
            };
            // Each pair appends its connector and its instance's expression; with no topLimit,
            // there is no TOP prefix.
            Assert.Equal("(Sector:Dental) AND (Employees:[10 TO *]) OR NOT (City:Madrid)", this.service.ComposeFilter(selector.Id, specifications));

            // The update replaces the whole selector and drops SpecInstanceId, so only the domain
            // part remains.
            this.service.UpdateSpecificationSelector(new SpecificationSelectorDto { Id = selector.Id, SpecDomainId = 1 });
            Assert.Equal("(Sector:Dental)", this.service.ComposeFilter(selector.Id));
        }

        [Fact]
        public void BrokenRulesAreFaults()
        {
            var selector = this.AddExample();

            Assert.Contains("99", Assert.Throws<BusinessRulesException>(() => this.service.GetSpecificationTemplate(99)).Detail.Message);
            Assert.Throws<BusinessRulesException>(() => this.service.UpdateSpecificationDomain(new SpecificationDomainDto { Id = 99 }));
            Assert.Throws<BusinessRulesException>(() => this.service.DeactivateSpecificationDomain(new SpecificationDomainDto { Id = 99 }));
            Assert.Throws<BusinessRulesException>(() => this.service.AddSpecificationTemplate(new SpecificationTemplateDto { SpecDomainIds = new List<int> { 99 } }));
            Assert.Throws<BusinessRulesException>(() => this.service.AddSpecificationInstance(new SpecificationInstanceDto { SpecTemplateId = 99 }));
            Assert.Throws<BusinessRulesException>(() => this.service.AddSpecificationInstance(new SpecificationInstanceDto { SpecComposed = true, LeftOperator = 1, RightOperator = 99 }));
            // Making instance 1 use instance 3, which already contains 1, would form a loop:
            // Reaches(3, 1) descends into 3's left operator and returns true.
            Assert.Throws<BusinessRulesException>(() => this.service.UpdateSpecificationInstance(new SpecificationInstanceDto { Id = 1, SpecComposed = true, LeftOperator = 3, RightOperator = 2 }));
            Assert.Throws<BusinessRulesException>(() => this.service.AddSpecificationSelector(new SpecificationSelectorDto { SpecDomainId = 1, SpecInstanceId = 99 }));
            Assert.Throws<BusinessRulesException>(() => this.service.CountSpecificationSelector(new FilterInfo { { SpecFilter.Spec.Name, "x" } }));
            // "Sector" is not a known filter key, so it reaches the default branch.
            Assert.Throws<BusinessRulesException>(() => this.service.CountSpecificationDomain(new FilterInfo { { "Sector", "x" } }));
            // "Sector" names no property of the domain DTO, so Property refuses it as a sort
            // field.
            Assert.Throws<BusinessRulesException>(() => this.service.QuerySpecificationDomain(0, 1, new[] { new SortInfo { Field = "Sector" } }, null));
            Assert.Throws<BusinessRulesException>(() => this.service.ComposeFilter(99));
            var unknownOperator = new Dictionary<SpecificationInstanceDto, string> { { new SpecificationInstanceDto { SpecComposed = true, LeftOperator = 1, RightOperator = 99 }, "AND" } };
            // This instance is passed in directly and never saved, and it fails when its right
            // operator 99 is looked up.
            Assert.Throws<BusinessRulesException>(() => this.service.ComposeFilter(selector.Id, unknownOperator));
        }

        private SpecificationSelectorDto AddExample()
        {
            var domain = this.service.AddSpecificationDomain(new SpecificationDomainDto { Query = "Sector:Dental" });
            var employees = this.service.AddSpecificationTemplate(new SpecificationTemplateDto { Definition = "Employees:[{Min} TO *]" });
            var city = this.service.AddSpecificationTemplate(new SpecificationTemplateDto { Definition = "City:{City}" });
            var a = this.service.AddSpecificationInstance(new SpecificationInstanceDto
            {
                SpecTemplateId = employees.Id,
                SpecInstanceAttributeValues = new[] { new SpecificationInstanceAttributeValueDto { AttributeCode = "Min", Value = "10" } },
            });
            var b = this.service.AddSpecificationInstance(new SpecificationInstanceDto
            {
                SpecTemplateId = city.Id,
                Include = false,
                SpecInstanceAttributeValues = new[] { new SpecificationInstanceAttributeValueDto { AttributeCode = "City", Value = "Madrid" } },
            });
            // Instance 3 composes instance 1 AND instance 2; the selector below points at it.
            var c = this.service.AddSpecificationInstance(new SpecificationInstanceDto { SpecComposed = true, LeftOperator = a.Id, Connector = "AND", RightOperator = b.Id });
            return this.service.AddSpecificationSelector(new SpecificationSelectorDto { SpecDomainId = domain.Id, SpecInstanceId = c.Id });
        }
    }
}

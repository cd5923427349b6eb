/*
 * Keeps specification domains, templates, attributes, instances and selectors in five dictionaries
 * keyed by sequential ids, and turns a selector into a query string by joining its domain's query
 * with the expression built from its instance tree. Add methods check that referenced records
 * exist, stamp CreatedDate and get an id from Store. Update methods first load the stored record,
 * so that CreatedDate survives and an unknown id fails, and then replace that record. Query and
 * Count share one reflection-based filter and sort pipeline keyed by property names. A missing
 * reference or an unknown filter, sort field or id raises a BusinessRulesException, which WCF
 * sends to clients as a typed fault.
 */
namespace VallaLio.Business.Spec.Service.SpecContext
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.ServiceModel;
    using VallaLio.Business.Spec.Code;
    using VallaLio.Seed.NLayer.Application;
    using VallaLio.Seed.NLayer.Data;
    using VallaLio.Seed.NLayer.ExceptionHandling;

    /// <summary>
    /// Manages the specifications, held in memory for the life of the service.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class SpecificationApplicationService : ISpecificationApplicationService
    {
        /// <summary>
        /// InstanceContextMode.Single makes WCF serve every call from one object, so these
        /// dictionaries are the whole store and last as long as the host. No method here removes
        /// entries, which keeps the Count + 1 ids in Store unique.
        /// </summary>
        private readonly Dictionary<int, SpecificationDomainDto> domains = new Dictionary<int, SpecificationDomainDto>();
        private readonly Dictionary<int, SpecificationTemplateDto> templates = new Dictionary<int, SpecificationTemplateDto>();
        private readonly Dictionary<int, SpecificationAttributeDto> attributes = new Dictionary<int, SpecificationAttributeDto>();
        private readonly Dictionary<int, SpecificationInstanceDto> instances = new Dictionary<int, SpecificationInstanceDto>();
        private readonly Dictionary<int, SpecificationSelectorDto> selectors = new Dictionary<int, SpecificationSelectorDto>();

        public SpecificationDomainDto AddSpecificationDomain(SpecificationDomainDto specDomainInfo)
        {
            // Any CreatedDate sent by the caller is overwritten, and Store replaces any Id the
            // caller sent.
            specDomainInfo.CreatedDate = DateTimeOffset.Now;
            return Store(this.domains, specDomainInfo);
        }

        public SpecificationDomainDto UpdateSpecificationDomain(SpecificationDomainDto specDomainInfo)
        {
            // Find throws for an unknown id before the indexer could add a new key. The caller's
            // object then replaces the stored one whole, so every field except CreatedDate comes
            // from the request, including the deactivation fields.
            specDomainInfo.CreatedDate = Find(this.domains, specDomainInfo.Id).CreatedDate;
            return this.domains[specDomainInfo.Id] = specDomainInfo;
        }

        public bool DeactivateSpecificationDomain(SpecificationDomainDto specDomainInfo)
        {
            // Only Id and DesactivatedNote are read from the argument; the date and note are
            // written onto the stored object.
            var domain = Find(this.domains, specDomainInfo.Id);
            if (domain.DesactivatedDate != null)
            {
                // A domain that is already deactivated returns false and keeps its first date and
                // note.
                return false;
            }

            domain.DesactivatedDate = DateTimeOffset.Now;
            domain.DesactivatedNote = specDomainInfo.DesactivatedNote;
            return true;
        }

        public ICollection<SpecificationDomainDto> QuerySpecificationDomain(int pageIndex, int pageSize, ICollection<SortInfo> sortInfo, FilterInfo filterInfo)
        {
            // Filters, then sorts, then pages. An index past the end gives an empty page.
            return Query(this.domains.Values, pageIndex, pageSize, sortInfo, filterInfo).ToList();
        }

        public SpecificationDomainDto GetSpecificationDomain(int specDomainId)
        {
            return Find(this.domains, specDomainId);
        }

        public List<SpecificationDomainDto> GetSpecificationDomains(string specDomainCode)
        {
            // Uses an exact, case-sensitive comparison on Code; when nothing matches, the result
            // is an empty list rather than a fault.
            return this.domains.Values.Where(d => d.Code == specDomainCode).ToList();
        }

        public int CountSpecificationDomain(FilterInfo filterInfo = null)
        {
            // A null filter counts every domain.
            return Filter(this.domains.Values, filterInfo).Count();
        }

        public SpecificationTemplateDto AddSpecificationTemplate(SpecificationTemplateDto specTemplateInfo)
        {
            // Every listed domain id must exist; a null list passes.
            this.CheckDomains(specTemplateInfo);
            specTemplateInfo.CreatedDate = DateTimeOffset.Now;
            // Attributes are attached after storing, because they are matched against the newly
            // assigned Id.
            return this.WithAttributes(Store(this.templates, specTemplateInfo));
        }

        public SpecificationTemplateDto UpdateSpecificationTemplate(SpecificationTemplateDto specTemplateInfo)
        {
            specTemplateInfo.CreatedDate = Find(this.templates, specTemplateInfo.Id).CreatedDate;
            this.CheckDomains(specTemplateInfo);
            // The domain check runs before the replacement, so a bad domain id leaves the stored
            // template unchanged.
            return this.WithAttributes(this.templates[specTemplateInfo.Id] = specTemplateInfo);
        }

        public bool DeactivateSpecificationTemplate(SpecificationTemplateDto specTemplateInfo)
        {
            var template = Find(this.templates, specTemplateInfo.Id);
            if (template.DesactivatedDate != null)
            {
                return false;
            }

            template.DesactivatedDate = DateTimeOffset.Now;
            template.DesactivatedNote = specTemplateInfo.DesactivatedNote;
            return true;
        }

        public ICollection<SpecificationTemplateDto> QuerySpecificationTemplate(int pageIndex, int pageSize, ICollection<SortInfo> sortInfo, FilterInfo filterInfo)
        {
            // WithAttributes runs only on the page that is returned, not on every template.
            return Query(this.templates.Values, pageIndex, pageSize, sortInfo, filterInfo).Select(this.WithAttributes).ToList();
        }

        public SpecificationTemplateDto GetSpecificationTemplate(int specTemplateId)
        {
            return this.WithAttributes(Find(this.templates, specTemplateId));
        }

        public List<SpecificationTemplateDto> GetSpecificationTemplates(string specTemplateCode)
        {
            return this.templates.Values.Where(t => t.Code == specTemplateCode).Select(this.WithAttributes).ToList();
        }

        public int CountSpecificationTemplate(FilterInfo filterInfo = null)
        {
            return Filter(this.templates.Values, filterInfo).Count();
        }

        public SpecificationInstanceDto AddSpecificationInstance(SpecificationInstanceDto specInstanceInfo)
        {
            // A composed instance needs both operators to be stored; a plain instance needs its
            // template to be stored.
            this.CheckOperators(specInstanceInfo);
            specInstanceInfo.CreatedDate = DateTimeOffset.Now;
            return Store(this.instances, specInstanceInfo);
        }

        public SpecificationInstanceDto UpdateSpecificationInstance(SpecificationInstanceDto specInstanceInfo)
        {
            specInstanceInfo.CreatedDate = Find(this.instances, specInstanceInfo.Id).CreatedDate;
            this.CheckOperators(specInstanceInfo);
            // This runs after CheckOperators, so both operators are known to exist. The stored
            // entry is still the old version, so the check asks whether either new operator
            // already leads back to this Id. If one does, saving would close a loop.
            if (specInstanceInfo.SpecComposed && (this.Reaches(specInstanceInfo.LeftOperator, specInstanceInfo.Id) || this.Reaches(specInstanceInfo.RightOperator, specInstanceInfo.Id)))
            {
                throw new BusinessRulesException("SpecificationInstanceDto " + specInstanceInfo.Id + " cannot be composed of itself.");
            }

            return this.instances[specInstanceInfo.Id] = specInstanceInfo;
        }

        public SpecificationInstanceDto GetSpecificationInstance(int specInstanceId)
        {
            return Find(this.instances, specInstanceId);
        }

        public int CountSpecificationInstance(FilterInfo filterInfo = null)
        {
            return Filter(this.instances.Values, filterInfo).Count();
        }

        public SpecificationSelectorDto AddSpecificationSelector(SpecificationSelectorDto selectorInfo)
        {
            // The domain is required, while the instance is checked only when one is given.
            this.CheckBindings(selectorInfo);
            selectorInfo.CreatedDate = DateTimeOffset.Now;
            return Store(this.selectors, selectorInfo);
        }

        public SpecificationSelectorDto UpdateSpecificationSelector(SpecificationSelectorDto selectorInfo)
        {
            selectorInfo.CreatedDate = Find(this.selectors, selectorInfo.Id).CreatedDate;
            this.CheckBindings(selectorInfo);
            return this.selectors[selectorInfo.Id] = selectorInfo;
        }

        public SpecificationSelectorDto GetSpecificationSelector(int selectorId)
        {
            return Find(this.selectors, selectorId);
        }

        public string ComposeFilter(int selectorId, int? topLimit = null)
        {
            var selector = Find(this.selectors, selectorId);
            var filter = this.DomainFilter(selector, topLimit);
            if (selector.SpecInstanceId != null)
            {
                // Appends the expression of the selector's instance tree. For example, "TOP 5
                // (Sector:Dental)" plus " AND ((Employees:[10 TO *]) AND NOT (City:Madrid))".
                filter += " AND " + this.Expression(Find(this.instances, selector.SpecInstanceId));
            }

            return filter;
        }

        public string ComposeFilter(int selectorId, Dictionary<SpecificationInstanceDto, string> specificationsAndConnectorsList, int? topLimit = null)
        {
            var filter = this.DomainFilter(Find(this.selectors, selectorId), topLimit);
            foreach (var specificationAndConnector in specificationsAndConnectorsList)
            {
                // Each entry appends " connector (expression)". The keys are used as given and not
                // reloaded by id, but their operators and templates are still looked up, so an
                // unknown reference throws.
                filter += " " + specificationAndConnector.Value + " " + this.Expression(specificationAndConnector.Key);
            }

            return filter;
        }

        public int CountSpecificationSelector(FilterInfo filterInfo = null)
        {
            return Filter(this.selectors.Values, filterInfo).Count();
        }

        public SpecificationAttributeDto AddSpecificationAttribute(SpecificationAttributeDto specAttributeInfo)
        {
            // Find is called only so that it throws when the template is missing; its result is
            // unused.
            Find(this.templates, specAttributeInfo.SpecTemplateId);
            specAttributeInfo.CreatedDate = DateTimeOffset.Now;
            return Store(this.attributes, specAttributeInfo);
        }

        public SpecificationAttributeDto UpdateSpecificationAttribute(SpecificationAttributeDto specAttributeInfo)
        {
            specAttributeInfo.CreatedDate = Find(this.attributes, specAttributeInfo.Id).CreatedDate;
            // CreatedDate is taken from the stored attribute first, so an unknown attribute id
            // fails before the template check.
            Find(this.templates, specAttributeInfo.SpecTemplateId);
            return this.attributes[specAttributeInfo.Id] = specAttributeInfo;
        }

        public SpecificationAttributeDto GetSpecificationAttribute(int specAttributeId)
        {
            return Find(this.attributes, specAttributeId);
        }

        public List<SpecificationAttributeDto> GetSpecificationAttributes(string specAttributeName)
        {
            // Matches Name exactly and case-sensitively.
            return this.attributes.Values.Where(a => a.Name == specAttributeName).ToList();
        }

        public int CountSpecificationAttribute(FilterInfo filterInfo = null)
        {
            return Filter(this.attributes.Values, filterInfo).Count();
        }

        private static T Store<T>(Dictionary<int, T> store, T item) where T : EntityDto<int>
        {
            // Ids run 1, 2, 3 within each dictionary. For example, the third domain added gets
            // Count 2 + 1 = 3.
            item.Id = store.Count + 1;
            store.Add(item.Id, item);
            return item;
        }

        private static T Find<T>(Dictionary<int, T> store, int? id)
        {
            T item;
            // The id is nullable, so an unset optional reference fails the same way as an unknown
            // one, with a message such as "SpecificationDomainDto 99 not found."
            if (id == null || !store.TryGetValue(id.Value, out item))
            {
                throw new BusinessRulesException(typeof(T).Name + " " + id + " not found.");
            }

            return item;
        }

        private static IEnumerable<T> Query<T>(IEnumerable<T> items, int pageIndex, int pageSize, ICollection<SortInfo> sortInfo, FilterInfo filterInfo)
        {
            // OrderBy(i => 0) gives every item the same key, so the loop below can chain ThenBy
            // for every SortInfo, the first one included. Because LINQ sorting is stable, that
            // constant key leaves the filtered order unchanged.
            var sorted = Filter(items, filterInfo).OrderBy(i => 0);
            // When no sort is given, results are ordered by Id ascending.
            foreach (var sort in sortInfo != null && sortInfo.Any() ? sortInfo : new[] { new SortInfo { Field = nameof(EntityDto<int>.Id) } })
            {
                var property = Property<T>(sort.Field);
                // Values are compared as object with the default comparer, so each sorted property
                // must be comparable.
                sorted = sort.Descending ? sorted.ThenByDescending(property) : sorted.ThenBy(property);
            }

            // pageIndex is zero-based. For example, pageIndex 1 with pageSize 1 skips one item and
            // returns the second.
            return sorted.Skip(pageIndex * pageSize).Take(pageSize);
        }

        private static IEnumerable<T> Filter<T>(IEnumerable<T> items, FilterInfo filterInfo)
        {
            // Each key narrows the items further, so several filters combine with AND.
            foreach (var filter in filterInfo ?? new FilterInfo())
            {
                var value = filter.Value;
                var field = filter.Key;
                Func<object, bool> match;
                // Some keys test a different property: Active and Desactive check DesactivatedDate
                // for null, and Create and Date compare CreatedDate.
                switch (filter.Key)
                {
                    case SpecFilter.Spec.Id:
                        // Calls Equals on the boxed property value, so a row matches only when the
                        // property holds an int equal to the parsed value.
                        match = v => v.Equals(int.Parse(value));
                        break;
                    case SpecFilter.Spec.Name:
                        // Matches a case-insensitive substring; a null name never matches.
                        match = v => v != null && ((string)v).IndexOf(value, StringComparison.OrdinalIgnoreCase) >= 0;
                        break;
                    case SpecFilter.Spec.Code:
                        match = v => (string)v == value;
                        break;
                    case SpecFilter.Spec.Active:
                        field = SortQuery.Spec.DesactivatedDate;
                        // The value "true" keeps items with no deactivation date, and "false"
                        // keeps deactivated ones.
                        match = v => (v == null) == bool.Parse(value);
                        break;
                    case SpecFilter.Spec.Desactive:
                        field = SortQuery.Spec.DesactivatedDate;
                        match = v => (v != null) == bool.Parse(value);
                        break;
                    case SpecFilter.Spec.Create:
                        field = SortQuery.Spec.CreatedDate;
                        // An inclusive lower bound. The value is parsed with the invariant
                        // culture, so a round-trip "o" string is accepted.
                        match = v => (DateTimeOffset)v >= DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    case SpecFilter.Spec.Date:
                        field = SortQuery.Spec.CreatedDate;
                        // An inclusive upper bound on CreatedDate.
                        match = v => (DateTimeOffset)v <= DateTimeOffset.Parse(value, CultureInfo.InvariantCulture);
                        break;
                    default:
                        throw new BusinessRulesException("Unknown filter " + filter.Key + ".");
                }

                // Throws when T lacks that property, for example a filter key that maps to a field
                // the DTO does not have.
                var property = Property<T>(field);
                // ToList runs the filter at once, so a value that fails to parse throws within
                // this call. Over an empty set, match never runs and a bad value passes unnoticed.
                items = items.Where(i => match(property(i))).ToList();
            }

            return items;
        }

        private static Func<T, object> Property<T>(string field)
        {
            // A null field becomes an empty name, which finds no property and so leads to the
            // fault below.
            var property = typeof(T).GetProperty(field ?? string.Empty);
            if (property == null)
            {
                throw new BusinessRulesException(typeof(T).Name + " has no field " + field + ".");
            }

            // Returns a reflection getter whose values come back boxed as object.
            return i => property.GetValue(i);
        }

        private SpecificationTemplateDto WithAttributes(SpecificationTemplateDto template)
        {
            // The list is rebuilt on every read, so attributes added after the template still
            // appear. It is written onto the stored template itself.
            template.SpecAttributes = this.attributes.Values.Where(a => a.SpecTemplateId == template.Id).ToList();
            return template;
        }

        private void CheckDomains(SpecificationTemplateDto template)
        {
            foreach (var domainId in template.SpecDomainIds ?? new List<int>())
            {
                Find(this.domains, domainId);
            }
        }

        private void CheckOperators(SpecificationInstanceDto instance)
        {
            if (instance.SpecComposed)
            {
                Find(this.instances, instance.LeftOperator);
                Find(this.instances, instance.RightOperator);
            }
            else
            {
                Find(this.templates, instance.SpecTemplateId);
            }
        }

        private bool Reaches(int? operatorId, int instanceId)
        {
            var instance = Find(this.instances, operatorId);
            // Walks the stored operator tree depth first. For example, with instance 3 composed of
            // 1 and 2, Reaches(3, 1) goes into the left operator 1 and returns true.
            return operatorId == instanceId || (instance.SpecComposed && (this.Reaches(instance.LeftOperator, instanceId) || this.Reaches(instance.RightOperator, instanceId)));
        }

        private void CheckBindings(SpecificationSelectorDto selector)
        {
            Find(this.domains, selector.SpecDomainId);
            if (selector.SpecInstanceId != null)
            {
                Find(this.instances, selector.SpecInstanceId);
            }
        }

        private string DomainFilter(SpecificationSelectorDto selector, int? topLimit)
        {
            // For example, topLimit 5 gives "TOP 5 (Sector:Dental)"; a null limit omits the
            // prefix.
            var top = topLimit.HasValue ? "TOP " + topLimit + " " : string.Empty;
            return top + "(" + Find(this.domains, selector.SpecDomainId).Query + ")";
        }

        private string Expression(SpecificationInstanceDto instance)
        {
            string expression;
            if (instance.SpecComposed)
            {
                // Both sides are built recursively and joined by Connector; the outer parentheses
                // are added at the end.
                expression = this.Expression(Find(this.instances, instance.LeftOperator)) + " " + instance.Connector + " "
                    + this.Expression(Find(this.instances, instance.RightOperator));
            }
            else
            {
                expression = Find(this.templates, instance.SpecTemplateId).Definition;
                foreach (var attributeValue in instance.SpecInstanceAttributeValues ?? new List<SpecificationInstanceAttributeValueDto>())
                {
                    // Each {AttributeCode} placeholder is replaced by its value, and unmatched
                    // placeholders stay as they are. For example, "Employees:[{Min} TO *]" with
                    // Min = 10 becomes "Employees:[10 TO *]".
                    expression = expression.Replace("{" + attributeValue.AttributeCode + "}", attributeValue.Value);
                }
            }

            // Only an Include equal to false adds NOT. Every result is parenthesized, so nesting
            // yields "((Employees:[10 TO *]) AND NOT (City:Madrid))".
            return (instance.Include == false ? "NOT " : string.Empty) + "(" + expression + ")";
        }
    }
}

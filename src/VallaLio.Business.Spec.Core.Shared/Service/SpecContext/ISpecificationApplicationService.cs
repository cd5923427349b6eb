namespace VallaLio.Business.Spec.Service.SpecContext
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using VallaLio.Seed.NLayer.Data;
    using VallaLio.Seed.NLayer.ExceptionHandling;

    /// <summary>
    /// Represents the service to manage specification domains.
    /// A specification domain is a set of selectors which are restricted by a query.
    /// These selectors make up the scope of the specification domain.
    /// For example, if we want to create a specification domain for the dental sector, 
    /// we will have to define in the query the selectors that will apply to establishments in this 
    /// sector, so we would have to define:
    /// Query: Sector:Dental
    /// Specification domains only exist for establishments, so it doesn't make sense to ask if an 
    /// establishment of the dental sector is in a specification domain, it will be always true,
    /// that is, all establishments that are Sector Dental will be part of that domain.
    /// On the other hand, it makes sense to consult specification domains and check if a sender is part of it,
    /// because we already include establishments and departments.
    /// 
    /// For example, if we consult the specification instances of the dental sector, we will only retrieve
    /// specification instances that applies to establishments, because those are the only ones that applies
    /// for specification domains.
    /// </summary>
    [ServiceContract()]
    public interface ISpecificationApplicationService
    {
        /// <summary>
        /// Adds a new specification domain.
        /// </summary>
        /// <param name="specDomainInfo">Domain specification information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Domain specification added.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationDomainDto AddSpecificationDomain(SpecificationDomainDto specDomainInfo);

        /// <summary>
        /// Updates a new specification domain.
        /// </summary>
        /// <param name="specDomainInfo">Domain specification information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Domain specification updated.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationDomainDto UpdateSpecificationDomain(SpecificationDomainDto specDomainInfo);

        /// <summary>
        /// Deactivates a specification domain.
        /// </summary>
        /// <param name="specDomainInfo">Specification domain information to deactivate.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>true if operation is successful.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        bool DeactivateSpecificationDomain(SpecificationDomainDto specDomainInfo);

        /// <summary>
        /// Gets a list of specification domains.
        /// </summary>
        /// <param name="pageIndex">Index of page.</param>
        /// <param name="pageSize">Total records to recover.</param>
        /// <param name="sortInfo">Order information.</param>
        /// <param name="filterInfo">Filter information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>List of retrieved specification domains.</returns>
        [OperationContract()]
        ICollection<SpecificationDomainDto> QuerySpecificationDomain(int pageIndex, int pageSize, ICollection<SortInfo> sortInfo, FilterInfo filterInfo);

        /// <summary>
        /// Gets a specification domain.
        /// </summary>
        /// <param name="specDomainId">Identifier of specification domain to recover.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Retrieved specification domain.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationDomainDto GetSpecificationDomain(int specDomainId);

        /// <summary>
        /// Gets a specification domain/s.
        /// </summary>
        /// <param name="specDomainCode">Code of specification domain/s.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Retrieved specification domain/s.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        List<SpecificationDomainDto> GetSpecificationDomains(string specDomainCode);

        /// <summary>
        /// Returns the number of specification domains.
        /// </summary>
        /// <param name="filterInfo">Filter information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Number of retrieved specification domains.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        int CountSpecificationDomain(FilterInfo filterInfo = null);

        /// <summary>
        /// Adds a new specification template.
        /// </summary>
        /// <param name="specTemplateInfo">Specification template information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Specification template added.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationTemplateDto AddSpecificationTemplate(SpecificationTemplateDto specTemplateInfo);

        /// <summary>
        /// Updates a new specification template.
        /// </summary>
        /// <param name="specTemplateInfo">Specification template information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Specification template updated.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationTemplateDto UpdateSpecificationTemplate(SpecificationTemplateDto specTemplateInfo);

        /// <summary>
        /// Deactivates a specification template.
        /// </summary>
        /// <param name="specTemplateInfo">Specification template information to deactivate.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>true if operation is successful.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        bool DeactivateSpecificationTemplate(SpecificationTemplateDto specTemplateInfo);

        /// <summary>
        /// Gets a list of specification templates.
        /// </summary>
        /// <param name="pageIndex">Index of page.</param>
        /// <param name="pageSize">Total records to recover.</param>
        /// <param name="sortInfo">Order information.</param>
        /// <param name="filterInfo">Filter information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>List of retrieved specification templates.</returns>
        [OperationContract()]
        ICollection<SpecificationTemplateDto> QuerySpecificationTemplate(int pageIndex, int pageSize, ICollection<SortInfo> sortInfo, FilterInfo filterInfo);

        /// <summary>
        /// Gets a specification template.
        /// </summary>
        /// <param name="specTemplateId">Identifier of specification template to recover.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Retrieved specification template.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationTemplateDto GetSpecificationTemplate(int specTemplateId);

        /// <summary>
        /// Gets a specification template/s.
        /// </summary>
        /// <param name="specTemplateCode">Code of specification template/s.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Retrieved specification template/s.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        List<SpecificationTemplateDto> GetSpecificationTemplates(string specTemplateCode);

        /// <summary>
        /// Returns the number of specification templates.
        /// </summary>
        /// <param name="filterInfo">Filter information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Number of retrieved specification templates.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        int CountSpecificationTemplate(FilterInfo filterInfo = null);

        /// <summary>
        /// Adds a new specification instance.
        /// </summary>
        /// <param name="specInstanceInfo">Specification instance information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Specification template added.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationInstanceDto AddSpecificationInstance(SpecificationInstanceDto specInstanceInfo);

        /// <summary>
        /// Updates a new specification instance.
        /// </summary>
        /// <param name="specInstanceInfo">Specification instance information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Specification instance updated.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationInstanceDto UpdateSpecificationInstance(SpecificationInstanceDto specInstanceInfo);

        /// <summary>
        /// Gets a specification instance.
        /// </summary>
        /// <param name="specInstanceId">Identifier of specification instance to recover.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Retrieved specification instance.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationInstanceDto GetSpecificationInstance(int specInstanceId);

        /// <summary>
        /// Returns the number of specification instances.
        /// </summary>
        /// <param name="filterInfo">Filter information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Number of retrieved specification instances.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        int CountSpecificationInstance(FilterInfo filterInfo = null);

        /// <summary>
        /// Adds a new specification selector.
        /// </summary>
        /// <param name="selectorInfo">Specification selector information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Specification selector added.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationSelectorDto AddSpecificationSelector(SpecificationSelectorDto selectorInfo);

        /// <summary>
        /// Updates a new specification selector.
        /// </summary>
        /// <param name="selectorInfo">Specification selector information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Specification selector updated.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationSelectorDto UpdateSpecificationSelector(SpecificationSelectorDto selectorInfo);

        /// <summary>
        /// Gets a specification selector.
        /// </summary>
        /// <param name="selectorId">Identifier of specification selector to recover.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Retrieved specification selector.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationSelectorDto GetSpecificationSelector(int selectorId);

        /// <summary>
        /// Composes the filter by the given selector
        /// </summary>
        /// <param name="selectorId">Id of the selector</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>The composed filter</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        string ComposeFilter(int selectorId, int? topLimit = null);

        /// <summary>
        /// Composes the filter by the given selector and the custom list of specifications and its connectors
        /// </summary>
        /// <param name="selectorId">Id of the selector</param>
        /// <param name="specificationsAndConnectorsList">List of Specifications and its connectors</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>The composed filter</returns>
        [OperationContract(Name = "ComposeFilterBySpecifications")]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        string ComposeFilter(int selectorId, Dictionary<SpecificationInstanceDto, string> specificationsAndConnectorsList, int? topLimit = null);

        /// <summary>
        /// Returns the number of specification selectors.
        /// </summary>
        /// <param name="filterInfo">Filter information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Number of retrieved specification selectors.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        int CountSpecificationSelector(FilterInfo filterInfo = null);

        /// <summary>
        /// Adds a new specification attribute.
        /// </summary>
        /// <param name="specAttributeInfo">Specification attribute information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Specification attribute added.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationAttributeDto AddSpecificationAttribute(SpecificationAttributeDto specAttributeInfo);

        /// <summary>
        /// Updates a new specification attribute.
        /// </summary>
        /// <param name="specAttributeInfo">Specification attribute information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Specification attribute updated.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationAttributeDto UpdateSpecificationAttribute(SpecificationAttributeDto specAttributeInfo);

        /// <summary>
        /// Gets a specification attribute.
        /// </summary>
        /// <param name="specAttributeId">Identifier of specification attribute to recover.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Retrieved specification attribute.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        SpecificationAttributeDto GetSpecificationAttribute(int specAttributeId);

        /// <summary>
        /// Gets a specification attribute/s.
        /// </summary>
        /// <param name="specAttributeName">Name of specification attribute/s.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Retrieved specification attribute/s.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        List<SpecificationAttributeDto> GetSpecificationAttributes(string specAttributeName);


        /// <summary>
        /// Returns the number of specification attributes.
        /// </summary>
        /// <param name="filterInfo">Filter information.</param>
        /// <exception cref="BusinessRulesException">Error occurred.</exception>
        /// <returns>Number of retrieved specification attributes.</returns>
        [OperationContract()]
        [FaultContract(typeof(BusinessRulesFaultDetail))]
        int CountSpecificationAttribute(FilterInfo filterInfo = null);
    }
}

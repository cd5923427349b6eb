/*
 * Defines the data shapes and the WCF service contract used to manage spec domains, templates,
 * instances, selectors and attributes. The DTO classes carry entity data across the service
 * boundary. They reference each other in both directions, so one loaded object can lead to its
 * related objects and back again. ISpecApplicationService declares add, update, get and count
 * operations over these DTOs, plus deactivate and paged query operations for domains and
 * templates. Most of its operations declare BusinessRulesFaultDetail as a typed fault.
 */
#region

using System;
using System.Collections.Generic;
using System.ServiceModel;
using VallaLio.Seed.NLayer.Application;
using VallaLio.Seed.NLayer.Data;
using VallaLio.Seed.NLayer.ExceptionHandling;

#endregion

namespace VallaLio.Business.Spec.Service.SpecContext
{
  /// <summary>
  /// Holds one string value for an attribute code on a spec instance. SpecInstanceId is the key of
  /// that instance, and SpecInstance navigates to it. That instance in turn lists this object in
  /// its SpecInstanceAttributeValues.
  /// </summary>
  public class SpecInstanceAttributeValueDto : EntityDto<int>
  {
    public string AttributeCode { get; set; }
    public string Value { get; set; }
    public int SpecInstanceId { get; set; }
    public SpecInstanceDto SpecInstance { get; set; }
  }


  /// <summary>
  /// Self-referencing type: SpecInstanceLeft and SpecInstanceRight point at two other instances of
  /// this type, with LeftOperator, RightOperator and Connector alongside them, so instances can be
  /// linked into a binary structure. Include and the two ints are nullable, so null means no value
  /// was supplied, as distinct from false or 0.
  /// </summary>
  public class SpecInstanceDto : EntityDto<int>
  {
    public DateTimeOffset CreatedDate { get; set; }
    public bool? Include { get; set; }
    public string Connector { get; set; }
    public int? LeftOperator { get; set; }
    public int? RightOperator { get; set; }
    public int? SpecTemplateId { get; set; }
    public SpecTemplateDto SpecTemplate { get; set; }
    /// <summary>
    /// Selectors and SpecInstanceAttributeValues each point back here through their own
    /// SpecInstance property, so filling both sides creates a reference cycle in the object graph.
    /// </summary>
    public ICollection<SelectorDto> Selectors { get; set; }
    public bool SpecComposed { get; set; }
    public ICollection<SpecInstanceAttributeValueDto> SpecInstanceAttributeValues { get; set; }
    /// <summary>
    /// Only these two properties are virtual, so a derived class can override them.
    /// </summary>
    public virtual SpecInstanceDto SpecInstanceLeft { get; set; }
    public virtual SpecInstanceDto SpecInstanceRight { get; set; }
    /// <summary>
    /// These collections hold instances of this same type, and nothing in this class ties them to
    /// the Left and Right properties, so keeping them consistent is up to the code that fills them.
    /// </summary>
    public ICollection<SpecInstanceDto> SpecInstancesLeft { get; set; }
    public ICollection<SpecInstanceDto> SpecInstancesRight { get; set; }
  }


  public class SpecAttributeDto : EntityDto<int>
  {
    public DateTimeOffset CreatedDate { get; set; }
    public int SpecTemplateId { get; set; }
    public SpecTemplateDto SpecTemplate { get; set; }
    public DateTimeOffset? DesactivatedDate { get; set; }
    public string DesactivatedNote { get; set; }

    public string Name { get; set; }
    public string Description { get; set; }
  }


  /// <summary>
  /// Links a spec domain to a spec instance. SpecDomainId is required, while SpecInstanceId is
  /// nullable, so a selector can exist with no instance.
  /// </summary>
  public class SelectorDto : EntityDto<int>
  {
    public DateTimeOffset CreatedDate { get; set; }
    public int SpecDomainId { get; set; }
    public int? SpecInstanceId { get; set; }
    public SpecDomainDto SpecDomain { get; set; }
    public SpecInstanceDto SpecInstance { get; set; }
  }


  /// <summary>
  /// SpecDomainIds is a plain list of ids kept next to the SpecDomains objects, which lets ids
  /// travel without full domain objects. Nothing in this class keeps the two in step.
  /// </summary>
  public class SpecTemplateDto : EntityDto<int>
  {
    public string Constraint { get; set; }
    public string Description { get; set; }
    public string Definition { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public DateTimeOffset CreatedDate { get; set; }
    public DateTimeOffset? DesactivatedDate { get; set; }
    public string DesactivatedNote { get; set; }
    public ICollection<SpecDomainDto> SpecDomains { get; set; }
    public ICollection<SpecInstanceDto> SpecInstances { get; set; }
    public ICollection<SpecAttributeDto> SpecAttributes { get; set; }
    public List<int> SpecDomainIds { get; set; }
  }


  /// <summary>
  /// SpecTemplates here and SpecTemplateDto.SpecDomains hold each other, which forms a many-to-many
  /// relation and a cycle in the object graph.
  /// </summary>
  public class SpecDomainDto : EntityDto<int>
  {
    public string Query { get; set; }
    public string Code { get; set; }
    public string Description { get; set; }
    public string Name { get; set; }
    public DateTimeOffset CreatedDate { get; set; }
    public DateTimeOffset? DesactivatedDate { get; set; }
    public string DesactivatedNote { get; set; }
    public ICollection<SpecTemplateDto> SpecTemplates { get; set; }
    public ICollection<SelectorDto> Selectors { get; set; }
  }


  /// <summary>
  /// The ServiceContract attribute exposes this interface to WCF, but only methods marked
  /// OperationContract become operations that endpoints publish.
  /// </summary>
  [ServiceContract]
  public interface ISpecApplicationService
  {
    #region "SpecDomain"

    /// <summary>
    /// FaultContract declares that the operation may return a SOAP fault carrying
    /// BusinessRulesFaultDetail, which clients can catch as
    /// FaultException&lt;BusinessRulesFaultDetail&gt;.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecDomainDto AddSpecDomain(SpecDomainDto specDomainInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecDomainDto UpdateSpecDomain(SpecDomainDto specDomainInfo);

    /// <summary>
    /// Returns a bool rather than a DTO, unlike the Add and Update operations.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    bool DeactivateSpecDomain(SpecDomainDto specDomainInfo);

    /// <summary>
    /// Paged query taking a page index, page size, sort list and filter. Unlike the other domain
    /// operations it declares no FaultContract, so no typed BusinessRulesFaultDetail fault is part
    /// of its contract.
    /// </summary>
    [OperationContract]
    ICollection<SpecDomainDto> QuerySpecDomain(int pageIndex, int pageSize, ICollection<SortInfo> sortInfo,
                                               FilterInfo filterInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecDomainDto GetSpecDomain(int specDomainId);

    /// <summary>
    /// Returns a list for a single code, so more than one domain can come back for the same code
    /// value.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    List<SpecDomainDto> GetSpecDomains(string specDomainCode);

    /// <summary>
    /// The C# compiler fills in the null default at the call site, so it applies to callers
    /// compiled against this interface.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    int CountSpecDomain(FilterInfo filterInfo = null);

    #endregion

    #region "SpecTemplate"

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecTemplateDto AddSpecTemplate(SpecTemplateDto specTemplateInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecTemplateDto UpdateSpecTemplate(SpecTemplateDto specTemplateInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    bool DeactivateSpecTemplate(SpecTemplateDto specTemplateInfo);

    [OperationContract]
    ICollection<SpecTemplateDto> QuerySpecTemplate(int pageIndex, int pageSize, ICollection<SortInfo> sortInfo,
                                                   FilterInfo filterInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecTemplateDto GetSpecTemplate(int specTemplateId);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    List<SpecTemplateDto> GetSpecTemplates(string specTemplateCode);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    int CountSpecTemplate(FilterInfo filterInfo = null);

    #endregion

    #region "SpecInstance"

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecInstanceDto AddSpecInstance(SpecInstanceDto specInstanceInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecInstanceDto UpdateSpecInstance(SpecInstanceDto specInstanceInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecInstanceDto GetSpecInstance(int specInstanceId);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    int CountSpecInstance(FilterInfo filterInfo = null);

    #endregion

    #region "Selector"

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SelectorDto AddSelector(SelectorDto selectorInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SelectorDto UpdateSelector(SelectorDto selectorInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SelectorDto GetSelector(int selectorId);

    /// <summary>
    /// Has no OperationContract attribute, so it is not exposed as a WCF operation and can only be
    /// called directly on an object that implements the interface.
    /// </summary>
    string ComposeFilter(int selectorId, int? topLimit = null);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    int CountSelector(FilterInfo filterInfo = null);

    #endregion

    #region "SpecAttribute"

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecAttributeDto AddSpecAttribute(SpecAttributeDto specAttributeInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecAttributeDto UpdateSpecAttribute(SpecAttributeDto specAttributeInfo);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    SpecAttributeDto GetSpecAttribute(int specAttributeId);

    /// <summary>
    /// Looks attributes up by name rather than by code and returns a list, so more than one
    /// attribute can match.
    /// </summary>
    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    List<SpecAttributeDto> GetSpecAttributes(string specAttributeName);

    [OperationContract]
    [FaultContract(typeof (BusinessRulesFaultDetail))]
    int CountSpecAttribute(FilterInfo filterInfo = null);

    #endregion
  }
}

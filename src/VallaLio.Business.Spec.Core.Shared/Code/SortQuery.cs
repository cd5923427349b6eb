/*
 * Holds string constants naming the fields a specification query can be sorted by, read as
 * SortQuery.Spec.Name and so on. Each value is spelled exactly like its constant, and most match
 * property names on the specification DTOs.
 */
namespace VallaLio.Business.Spec.Code
{
    /// <summary>
    /// Defines query orders.
    /// </summary>
    public struct SortQuery
    {
        /// <summary>
        /// Specification orders.
        /// </summary>
        public struct Spec
        { 
            /// <summary>
            /// Order fields.
            /// </summary>
            public const string Name = "Name";
            public const string Description = "Description";
            public const string Code = "Code";
            /// <summary>
            /// Keeps the DTO spelling "Desactivated" so it matches the DesactivatedDate properties.
            /// </summary>
            public const string DesactivatedDate = "DesactivatedDate";
            public const string CreatedDate = "CreatedDate";
            public const string ActivatedDate = "ActivatedDate";
            public const string DesactivatedNote = "DesactivatedNote";
        };

    }
}

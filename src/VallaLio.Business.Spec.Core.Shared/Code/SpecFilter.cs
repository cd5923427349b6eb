namespace VallaLio.Business.Spec.Code
{
    /// <summary>
    /// Defines query filters.
    /// </summary>
    public struct SpecFilter
    {
        /// <summary>
        /// Specification filters.
        /// </summary>
        public struct Spec
        { 
            /// <summary>
            /// Filter fields.
            /// </summary>
            public const string Id = "Id";
            public const string Name = "Name";
            public const string Code = "Code";
            /// <summary>
            /// Active, Desactive, Create and Date name no DTO property in this namespace; only Id,
            /// Name and Code match a property.
            /// </summary>
            public const string Active = "Active";
            public const string Desactive = "Desactive";
            public const string Create = "Create";
            public const string Date = "Date";
        };

    }
}

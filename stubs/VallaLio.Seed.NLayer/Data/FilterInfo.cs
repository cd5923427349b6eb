// Stand-in for the maker's framework VallaLio.Seed.NLayer, which cannot be had.
namespace VallaLio.Seed.NLayer.Data
{
    using System.Collections.Generic;

    /// <summary>
    /// The filter of a query: each filter field with its value.
    /// </summary>
    public class FilterInfo : Dictionary<string, string>
    {
    }
}

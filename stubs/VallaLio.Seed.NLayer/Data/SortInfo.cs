// Stand-in for the maker's framework VallaLio.Seed.NLayer, which cannot be had.
namespace VallaLio.Seed.NLayer.Data
{
    /// <summary>
    /// One sort order of a query: a property name and its direction.
    /// </summary>
    public class SortInfo
    {
        public string Field { get; set; }

        public bool Descending { get; set; }
    }
}

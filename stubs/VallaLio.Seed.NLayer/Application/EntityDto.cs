// Stand-in for the maker's framework VallaLio.Seed.NLayer, which cannot be had.
namespace VallaLio.Seed.NLayer.Application
{
    /// <summary>
    /// Base of every data transfer object: the identifier of its entity.
    /// </summary>
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }
}

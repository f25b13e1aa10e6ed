/*
 * One product: its id, used for buying and for grouping accounts, plus its Disabled and
 * MediaSelection flags.
 */
namespace pritevel.Models
{
    public class ProductResult
    {
        public string ProductId { get; set; }
        public string Name { get; set; }
        public bool Disabled { get; set; }
        public bool MediaSelection { get; set; }
    }
}

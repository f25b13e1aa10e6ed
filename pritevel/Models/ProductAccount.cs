using System;
using Realms;

namespace pritevel.Models
{
    /// <summary>
    /// An account the user boosts, kept in Realm under the ProductId of its product.
    /// </summary>
    public class ProductAccount : RealmObject
    {
        public string Username { get; set; }
        public string ProductGroup { get; set; }
        public DateTimeOffset AddedOn { get; set; }
    }
}

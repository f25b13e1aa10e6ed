/*
 * One order, posted to api/orders and also loaded from there as a list.
 */
namespace pritevel.Models
{
    public class OrderResult
    {
        public string ProductId { get; set; }
        public string ProductName { get; set; }
        public string Username { get; set; }
        public string MediaId { get; set; }
    }
}

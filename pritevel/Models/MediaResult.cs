/*
 * One media item from the backend: its id, later sent in orders, and an image URL.
 */
namespace pritevel.Models
{
    public class MediaResult
    {
        public string MediaId { get; set; }
        public string ImageUrl { get; set; }
    }
}

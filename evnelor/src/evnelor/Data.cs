/*
 * Holds one item's heading, content text and image address.
 */
namespace evnelor
{
    public class Data
    {
        public string Heading { get; set; }
        public string Content { get; set; }
        public string ImageURI { get; set; }
    }
}

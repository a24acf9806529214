/*
 * Request to open a bundle, giving its base URI, content item id and title, source path and source
 * kind.
 */
using Client.Core.Portable.Enums;

namespace Client.Core.Portable.Models
{
    public class BundleRequest
    {
        public string BaseUri { get; set; }
        public string ContentItemId { get; set; }
        public string ContentItemTitle { get; set; }
        public string Path { get; set; }
        public BundleSourceType SourceType { get; set; }
    }
}

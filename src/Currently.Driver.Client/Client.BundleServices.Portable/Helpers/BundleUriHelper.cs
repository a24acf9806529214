namespace Client.BundleServices.Portable.Helpers
{
    public static class BundleUriHelper
    {
        public static string BundleUriForService(string contentItemId) => "bundle://" + contentItemId + "/";
    }
}

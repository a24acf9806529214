/*
 * Kinds of bundle source: a sandbox directory or a zip archive.
 */
namespace Client.Core.Portable.Enums
{
    public enum BundleSourceType
    {
        SandboxDirectory,
        Zip
    }
}

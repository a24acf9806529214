/*
 * Abstraction that maps a relative path to a file-system path.
 */
namespace Client.Core.Portable.Interfaces
{
    public interface IAppEnvironment
    {
        string MapPath(string path);
    }
}

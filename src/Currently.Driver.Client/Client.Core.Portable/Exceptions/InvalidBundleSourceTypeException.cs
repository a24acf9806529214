/*
 * Exception the standalone source factory throws for a source type outside the enum.
 */
using System;

namespace Client.Core.Portable.Exceptions
{
    public class InvalidBundleSourceTypeException : Exception
    {
    }
}

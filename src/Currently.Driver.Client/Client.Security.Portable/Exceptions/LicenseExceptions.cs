/*
 * Member-less exceptions for a missing software key, attached license, bundle signature or
 * license.
 */
using System;

namespace Client.Security.Portable.Exceptions
{
    public class NoSoftwareKeyAttachedException : Exception
    {
    }

    public class NoLicenseAttachedException : Exception
    {
    }

    public class NoBundleSignatureAttached : Exception
    {
    }

    public class NoLicenseException : Exception
    {
    }
}

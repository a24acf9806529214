/*
 * Opens the zip archive named by the first argument as a bundle, using that path as its base URI
 * too, and copies the entry named by the second argument to standard output.
 */
#:project ../src/Currently.Driver.Client/Currently.Driver.Client.csproj
using System;
using Client.BundleServices.Android.Classes;
using Client.BundleServices.Portable.Classes;
using Client.Core.Portable.Enums;
using Client.Core.Portable.Models;

var manager = new StandaloneBundleManager(null, new StandaloneBundleSourceFactory(), new KeyProviderFactory(), null, null, null, null, null, null, null);
var bundle = await manager.Open(new BundleRequest { BaseUri = args[0], Path = args[0], SourceType = BundleSourceType.Zip });
bundle.Source.OpenRead(args[1]).CopyTo(Console.OpenStandardOutput());

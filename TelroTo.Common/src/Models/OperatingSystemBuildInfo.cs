/*
 * Turns raw operating system build strings into a display build number and comparable Version
 * values, all set once in the constructor. Example: build "19045", revision "2006" and release id
 * "2009" give BuildNumber "19045.2006", Version 19045.2006.0.0 and ReleaseVersion
 * 2009.19045.2006.0.
 */
using System;

namespace TelroTo.Common.Models
{
  public class OperatingSystemBuildInfo
  {
    public string BuildNumber { get; private set; }
    public string VersionNumber { get; private set; }
    public Version Version { get; private set; }
    public Version ReleaseVersion { get; private set; }
    public string EditionId { get; private set; }
    public string InstallationType { get; private set; }

    public OperatingSystemBuildInfo(string build, string updateBuildRevision, string releaseId, string editionId, string installationType)
    { 
      SetBuildNumber(build, updateBuildRevision);
      VersionNumber = releaseId;
      SetVersion(build, updateBuildRevision);
      // Must run after VersionNumber and Version are set, since it reads both.
      SetReleaseVersion();
      EditionId = editionId;
      InstallationType = installationType;
    }

    private void SetBuildNumber(string build, string updateBuildRevision)
    {
      // An empty or null revision adds no dot, so build "7601" stays "7601".
      var releaseRevision = string.IsNullOrEmpty(updateBuildRevision) ? string.Empty : "." + updateBuildRevision;
      BuildNumber = build + releaseRevision;
    }
    
    private void SetVersion(string build, string updateBuildRevision)
    {
      // A non-integer build leaves Version null, and SetReleaseVersion then handles that null.
      var buildSuccessfullyParsed = int.TryParse(build, out var parsedBuild);
      if (!buildSuccessfullyParsed)
        return;

      var buildVersion = new Version(parsedBuild, 0, 0, 0);
      if (string.IsNullOrEmpty(updateBuildRevision))
      {
        Version = buildVersion;
        return;
      }
      
      // A non-integer revision is dropped rather than failing, so only the build is kept as Major.
      if (int.TryParse(updateBuildRevision, out var parsedReleaseRevision))
        Version = new Version(parsedBuild, parsedReleaseRevision, 0, 0);
      else
        Version = buildVersion;
    }

    private void SetReleaseVersion()
    {
      //Win10
      if (int.TryParse(VersionNumber, out var parsedReleaseId))
      {
        // Without a parsed Version, only the release id is kept, as releaseId.0.0.0.
        if (Version == null)
          ReleaseVersion = new Version(parsedReleaseId, 0, 0, 0);
        else
          ReleaseVersion = new Version(parsedReleaseId, Version.Major, Version.Minor, 0);

        return;
      }
      
      //Win8 || Win7
      ReleaseVersion = Version;
    }
  }
}

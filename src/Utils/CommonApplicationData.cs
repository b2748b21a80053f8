using System;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Ixrerex.Utils
{
    /// <summary>
    /// The application's folder under common application data: company folder, then application
    /// folder. It is made when missing.
    /// </summary>
    public class CommonApplicationData
    {
        public string ApplicationFolderPath { get; private set; }

        /// <summary>
        /// With allUsers true a newly made folder lets every user of the machine modify it and
        /// everything in it, so users who are not administrators can save there too.
        /// </summary>
        public CommonApplicationData(string companyFolder, string applicationFolder, bool allUsers)
        {
            ApplicationFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), companyFolder, applicationFolder);
            if (Directory.Exists(ApplicationFolderPath))
            {
                return;
            }

            var directoryInfo = Directory.CreateDirectory(ApplicationFolderPath);
            if (allUsers)
            {
                // Only the creator owns the folder, so its access can be widened only now.
                var directorySecurity = directoryInfo.GetAccessControl();
                directorySecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.BuiltinUsersSid, null),
                    FileSystemRights.Modify, InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                    PropagationFlags.None, AccessControlType.Allow));
                directoryInfo.SetAccessControl(directorySecurity);
            }
        }
    }
}

/*
 * Describes one file for export: its stored path, an optional rejection reason, a bad-status flag
 * and a load summary. The file name and full path are derived from the stored path.
 */
using System.IO;
using Ixrerex.Model.Summary;

namespace Ixrerex.Model
{
    public class ExportFile
    {
        public string FileNameAndPath { get; set; }
        public string RejectedReason { get; set; }
        public bool BadStatus { get; set; }
        public LoadSummary LoadSummary { get; set; }
        public string FileName
        {
            get
            {
                return Path.GetFileName(FileNameAndPath);
            }
        }
        
        public string FilePath
        {
            get
            {
                // GetFullPath resolves a relative path against the current directory and keeps the
                // file name. It throws on a null path, whereas GetFileName returns null.
                return Path.GetFullPath(FileNameAndPath);
            }
        }
    }
}

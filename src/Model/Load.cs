/*
 * Groups a path-and-file string, one Header and an observable collection of ScaleLog entries.
 */
using System.Collections.ObjectModel;

namespace Ixrerex.Model
{
    public class Load
    {
        public string PathAndFile { get; set; }
        public Header Header { get; set; }
        public ObservableCollection<ScaleLog> ScaleLogs { get; set; }
    }
}

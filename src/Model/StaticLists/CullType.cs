/*
 * Describes a cull type by id, code, name, a default method id and its allowed cull methods, and
 * joins those methods' codes into one display string.
 */
using System.Collections.ObjectModel;
using System.Linq;

namespace Ixrerex.Model.StaticLists
{
    public class CullType
    {
        public int CullTypeId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public int DefaultCullMethodId { get; set; }

        public ObservableCollection<CullMethod> CullMethods { get; set; }



        public string AllowableMethodsAsCombinedString
        {
            get
            {
                string allMethods = null;
                // A null or empty method list yields null, not a string.
                if (CullMethods != null && CullMethods.Count > 0)
                {
                    // Codes that are null or empty are dropped, so the codes "A", null and "B"
                    // join to "A, B".
                    allMethods = string.Join(", ", CullMethods.Where(c => !string.IsNullOrEmpty(c.Code)).Select(c => c.Code));
                }
                return allMethods;
            }
        }
    }
}

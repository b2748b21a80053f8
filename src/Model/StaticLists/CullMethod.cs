/*
 * Describes a cull method by a numeric id, a code, a name and the three strings C1Info to C3Info.
 */
namespace Ixrerex.Model.StaticLists
{
    public class CullMethod
    {
        public int CullMethodId { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string C1Info { get; set; }

        public string C2Info { get; set; }

        public string C3Info { get; set; }
    }
}

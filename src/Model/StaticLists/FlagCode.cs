/*
 * Pairs a numeric flag id with a code and a name.
 */
namespace Ixrerex.Model.StaticLists
{
    public class FlagCode
    {
        public int FlagId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}

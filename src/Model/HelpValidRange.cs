/*
 * Pairs an item name with integer From and To values.
 */
namespace Ixrerex.Model
{
    public class HelpValidRange
    {
        public string Item { get; set; }
        public int From { get; set; }
        public int To { get; set; }
    }
}

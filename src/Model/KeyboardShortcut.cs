/*
 * Pairs a description text with a shortcut text and holds no logic.
 */
namespace Ixrerex.Model
{
    public class KeyboardShortcut
    {
        public string Description { get; set; }
        public string ShortCut { get; set; }
    }
}

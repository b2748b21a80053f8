using System;
using System.Linq;

namespace Ixrerex.Tests
{
    /// <summary>
    /// Builds the text a check returns when it puts each message on its own line and trims the
    /// trailing line break.
    /// </summary>
    internal static class Messages
    {
        internal static string Lines(params string[] messages)
        {
            return string.Concat(messages.Select(m => m + Environment.NewLine)).TrimEnd('\r', '\n', ' ');
        }
    }
}

/*
 * Round-trips rows through CsvFileWriter into a byte array and back through CsvFileReader. Write
 * collects all rows into a MemoryStream and returns its bytes once the writer is disposed. Read
 * feeds those bytes to a reader and copies the shared row list after each ReadRow. One test checks
 * that fields with commas, quotes, line breaks and padding survive the round trip. The other
 * checks how each EmptyLineBehavior treats an empty row written between two single-column rows.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Ixrerex.Utils;
using Xunit;

namespace Ixrerex.Tests
{
    /// <summary>
    /// What CsvFileWriter writes, CsvFileReader gives back.
    /// </summary>
    public class CsvTests
    {
        private static byte[] Write(params List<string>[] rows)
        {
            var stream = new MemoryStream();
            using (var writer = new CsvFileWriter(stream))
            {
                foreach (var row in rows)
                {
                    writer.WriteRow(row);
                }
            }

            // ToArray is taken after the using block, so the writer has been disposed first;
            // MemoryStream.ToArray still works on a closed stream.
            return stream.ToArray();
        }

        private static List<List<string>> Read(byte[] data, EmptyLineBehavior emptyLineBehavior)
        {
            var rows = new List<List<string>>();
            // Seeded with a stale entry, so a reader that adds to the list instead of replacing
            // its contents fails the comparison.
            var row = new List<string> { "left over" };
            using (var reader = new CsvFileReader(new MemoryStream(data), emptyLineBehavior))
            {
                while (reader.ReadRow(row))
                {
                    // The same list is passed to every ReadRow call, so each result is copied
                    // before the next call reuses it.
                    rows.Add(new List<string>(row));
                }
            }

            return rows;
        }

        [Fact]
        public void ColumnsHoldingSpecialCharactersComeBackAsWritten()
        {
            var first = new List<string> { "Mill, North", "say \"hi\"", "one\r\ntwo", "  outer  ", "plain", "" };
            var second = new List<string> { "next", "\"" };

            var data = Write(first, second);

            // The padded field must appear in quotes in the raw UTF-8 text, not just come back
            // intact after reading.
            Assert.Contains("\"  outer  \"", Encoding.UTF8.GetString(data));
            Assert.Equal(new[] { first, second }, Read(data, EmptyLineBehavior.NoColumns));
        }

        [Theory]
        [InlineData(EmptyLineBehavior.NoColumns, "1:a 0: 1:b")]
        [InlineData(EmptyLineBehavior.EmptyColumn, "1:a 1: 1:b")]
        [InlineData(EmptyLineBehavior.Ignore, "1:a 1:b")]
        [InlineData(EmptyLineBehavior.EndOfFile, "1:a")]
        public void AnEmptyLineReadsAsItsBehaviorSays(EmptyLineBehavior emptyLineBehavior, string expected)
        {
            var rows = Read(Write(new List<string> { "a" }, new List<string>(), new List<string> { "b" }), emptyLineBehavior);

            // Each row is rendered as count:values. An empty row read as no columns shows as "0:",
            // and one read as a single empty column shows as "1:". Ignore drops the row, and
            // EndOfFile stops at it, so only the first row remains.
            Assert.Equal(expected, string.Join(" ", rows.Select(r => r.Count + ":" + string.Join(",", r))));
        }
    }
}

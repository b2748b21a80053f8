/*
 * Saves a load with a fully filled header and no logs to a temporary file, then reads it back with
 * CsvFileReader to check the row layout. The test expects Save to return false for this load
 * before it reads the file. The header row is compared value by value. It shows the trimmed
 * licensee, a null source read back as empty, commas and quotes restored, and the two flags
 * written as Y and N.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Ixrerex.Model;
using Ixrerex.Utils;
using Xunit;

namespace Ixrerex.Tests
{
    /// <summary>
    /// The file SaveAsCsv writes is the one OpenCsvLoad and the export read back: a row of 23 titles,
    /// the 23 header values in the order they index them, a blank row, then 17 log titles.
    /// </summary>
    public class SaveLayoutTests
    {
        [Fact]
        public void SaveWritesTheHeaderRowsTheReadersIndex()
        {
            // GetTempFileName creates an empty file, and the finally block deletes it whether or
            // not an assertion fails.
            var path = Path.GetTempFileName();
            try
            {
                var load = new Load
                {
                    PathAndFile = path,
                    ScaleLogs = new ObservableCollection<ScaleLog>(),
                    Header = new Header
                    {
                        Licensee = "  Holder Ltd ", MillName = "Mill, North", MillNumber = 123, Disposition = "CTL1234567",
                        SubDisposition = "A1", Source = null, LoadNumber = 345, DateWeighed = "2015-03-02", Population = 12,
                        TopDiameter = 14, NetWeight = 25000, Tm9Number = "T9-1", SpeciesCode = "S", ConditionCode = "GR",
                        ProductCode = "01", LogLength = 50, BlockNumber = "B7", NumTreesInLoad = 40, MillCode = "AB",
                        ScalerName = "Pat \"Q\" Lee", ScalerPermit = "P-1", SmallSawLog = true, TrimAllowance = false
                    }
                };

                Assert.False(new SaveAsCsv().Save(load));

                var rows = new List<List<string>>();
                var row = new List<string>();
                // NoColumns makes the blank separator row come back as an empty list, which the
                // check on the third row relies on.
                using (var reader = new CsvFileReader(path, EmptyLineBehavior.NoColumns))
                {
                    while (reader.ReadRow(row))
                    {
                        rows.Add(new List<string>(row));
                    }
                }

                Assert.Equal(4, rows.Count);
                Assert.Equal(23, rows[0].Count);
                // SmallSawLog true and TrimAllowance false come back as Y and N, and the numeric
                // fields come back as plain decimal text.
                Assert.Equal(new List<string>
                {
                    "Holder Ltd", "Mill, North", "123", "CTL1234567", "A1", "", "345", "2015-03-02", "12", "14", "25000", "T9-1",
                    "S", "GR", "01", "50", "B7", "40", "AB", "Pat \"Q\" Lee", "P-1", "Y", "N"
                }, rows[1]);
                Assert.Empty(rows[2]);
                Assert.Equal(17, rows[3].Count);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}

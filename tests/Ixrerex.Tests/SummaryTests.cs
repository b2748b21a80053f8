/*
 * Checks the load summaries built by CreateLoadSummary and LoadSummary. One test copies the header
 * fields into a summary; with an empty log list, it expects a total of zero logs. The others merge
 * GroupSummary entries that share species, condition and product codes. They also convert
 * decimetres and thousandths of a cubic metre into metres and cubic metres.
 */
using System.Collections.ObjectModel;
using Ixrerex.Model;
using Ixrerex.Model.Summary;
using Xunit;

namespace Ixrerex.Tests
{
    /// <summary>
    /// The load summaries the export file and the multiple load summary report are written from.
    /// </summary>
    public class SummaryTests
    {
        [Fact]
        public void CreateFromLoadCarriesTheHeader()
        {
            var load = new Load
            {
                ScaleLogs = new ObservableCollection<ScaleLog>(),
                Header = new Header
                {
                    Licensee = "HOLDER", MillName = "NORTH", MillNumber = 123, Disposition = "CTL1234567", SubDisposition = "A1",
                    Source = "", LoadNumber = 345, DateWeighed = "2015-03-02", Population = 12, TopDiameter = 14, NetWeight = 25000,
                    Tm9Number = "T9", SpeciesCode = "S", ConditionCode = "GR", ProductCode = "01", BlockNumber = "B7",
                    NumTreesInLoad = 40, MillCode = "AB", ScalerName = "PAT", ScalerPermit = "P-1", SmallSawLog = true
                }
            };

            var s = CreateLoadSummary.CreateFromLoad(load);

            // MillCode AB is expected both as the mill prefix and as the mill code, and
            // SmallSawLog true is expected as the text Y.
            Assert.Equal(new object[] { "HOLDER", "NORTH", "AB", 123, "CTL1234567", "A1", "", 345, "2015-03-02", 12, 14, 25000, "T9", "S", "GR", "01", "B7", 40, "AB", "PAT", "P-1", "Y", 0 },
                         new object[] { s.DispositionHolder, s.MillName, s.MillPrefix, s.MillNumber, s.Disposition, s.SubDisp, s.Source, s.LoadNo, s.DateWeighed, s.Population, s.TopDiameter, s.NetWeight, s.Tm9Number,
                                        s.PrimarySpCode, s.PrimaryCdCode, s.PrimaryPrCode, s.BlockNUmber, s.NumTreesInLoad, s.MillCode, s.ScalerName, s.ScalerPermit, s.SmallSawlogs, s.TotalLogs });
        }

        private static GroupSummary Group(string species, string condition, string product, int length, int gross, int cull)
        {
            // Each group counts as one log, so a merged count shows how many entries were folded
            // together.
            return new GroupSummary { SpeciesCode = species, ConditionCode = condition, ProductCode = product, LogsInGoup = 1, Length = length, GrossVolume = gross, CullVolume = cull };
        }

        [Fact]
        public void AddToGrpDictionaryMergesOneSpeciesConditionAndProduct()
        {
            var summary = new LoadSummary();
            // Only the first and last entries share all three codes; each of the others differs in
            // one code and so starts its own group.
            summary.AddToGrpDictionary(Group("S", "GR", "01", 50, 256, 10));
            summary.AddToGrpDictionary(Group("P", "GR", "01", 20, 80, 5));
            summary.AddToGrpDictionary(Group("S", "BK", "01", 20, 80, 5));
            summary.AddToGrpDictionary(Group("S", "GR", "06", 20, 80, 5));
            summary.AddToGrpDictionary(Group("S", "GR", "01", 40, 200, 0));

            Assert.Equal(4, summary.GroupSummaries.Count);
            var merged = summary.GroupSummaries[0];
            // The merged first group holds 1+1 logs, length 50+40, gross 256+200 and cull 10+0,
            // and it stays at index 0.
            Assert.Equal(new[] { 2, 90, 456, 10 }, new[] { merged.LogsInGoup, merged.Length, merged.GrossVolume, merged.CullVolume });
        }

        [Fact]
        public void LengthsAreInMetresAndVolumesInCubicMetres()
        {
            var group = Group("S", "GR", "01", 95, 456, 10);
            // Net volume is gross less cull: 456 - 10 = 446 thousandths, or 0.446. The 95
            // decimetres become 9.5 metres.
            var summary = new LoadSummary { TotalLength = 95, TotalGrossVolume = 456, TotalGrossCullVolume = 10 };

            Assert.Equal(new[] { 9.5, 0.456, 0.01 }, new[] { group.LengthInMeters, group.GVolInCubicMeter, group.CullVolInCubicMeter });
            Assert.Equal(new[] { 9.5, 0.456, 0.01, 0.446 },
                         new[] { summary.TotalLengthInMeters, summary.TotalGrossVolumeInM3, summary.TotalGrossCullVolumeInM3, summary.TotalNetVolumeInM3 });
        }
    }
}

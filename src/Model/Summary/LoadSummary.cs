using System.Collections.Generic;
using System.Linq;

namespace Ixrerex.Model.Summary
{
    /// <summary>
    /// A load's header values, its totals and its groups, for the export file and the reports.
    /// Lengths are in decimetres and volumes in cubic metres x 1000, except the members named in
    /// metres or cubic metres.
    /// </summary>
    public class LoadSummary
    {
        public LoadSummary()
        {
            GroupSummaries = new List<GroupSummary>();
            ReportLogs = new List<ScaleLog>();
        }

        #region Header
        public string DispositionHolder { get; set; }
        public string MillName { get; set; }
        public string MillPrefix { get; set; }
        public int MillNumber { get; set; }
        public string Disposition { get; set; }
        public string SubDisp { get; set; }
        public string Source { get; set; }
        public int LoadNo { get; set; }
        public string DateWeighed { get; set; }
        public int Population { get; set; }
        public int TopDiameter { get; set; }
        public int NetWeight { get; set; }
        public string Tm9Number { get; set; }
        public string PrimarySpCode { get; set; }
        public string PrimaryCdCode { get; set; }
        public string PrimaryPrCode { get; set; }
        public string BlockNUmber { get; set; }
        public int NumTreesInLoad { get; set; }
        public string MillCode { get; set; }
        public string ScalerName { get; set; }
        public string ScalerPermit { get; set; }
        public string SmallSawlogs { get; set; }
        #endregion

        #region Totals
        public int TotalLogs { get; set; }
        public int TotalLength { get; set; }
        public int TotalGrossVolume { get; set; }
        public int TotalGrossCullVolume { get; set; }

        public double TotalLengthInMeters
        {
            get { return TotalLength / 10.0; }
        }

        public double TotalGrossVolumeInM3
        {
            get { return TotalGrossVolume / 1000.0; }
        }

        public double TotalGrossCullVolumeInM3
        {
            get { return TotalGrossCullVolume / 1000.0; }
        }

        public double TotalNetVolumeInM3
        {
            get { return (TotalGrossVolume - TotalGrossCullVolume) / 1000.0; }
        }
        #endregion

        public List<GroupSummary> GroupSummaries { get; private set; }
        public List<ScaleLog> ReportLogs { get; set; }

        /// <summary>
        /// Adds the group's logs, length and volumes into the group of the same species, condition
        /// and product code, or adds it as a new group.
        /// </summary>
        public void AddToGrpDictionary(GroupSummary groupSummary)
        {
            var group = GroupSummaries.FirstOrDefault(g => g.SpeciesCode == groupSummary.SpeciesCode &&
                                                           g.ConditionCode == groupSummary.ConditionCode &&
                                                           g.ProductCode == groupSummary.ProductCode);
            if (group == null)
            {
                GroupSummaries.Add(groupSummary);
                return;
            }

            group.LogsInGoup += groupSummary.LogsInGoup;
            group.Length += groupSummary.Length;
            group.GrossVolume += groupSummary.GrossVolume;
            group.CullVolume += groupSummary.CullVolume;
        }
    }
}

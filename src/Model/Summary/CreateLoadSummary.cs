using System.Collections.Generic;

namespace Ixrerex.Model.Summary
{
    /// <summary>
    /// Builds the summary of a load from its header and logs.
    /// </summary>
    public static class CreateLoadSummary
    {
        /// <summary>
        /// Text members are never null. Each log adds to the totals and to the group of its
        /// species, condition and product code.
        /// </summary>
        public static LoadSummary CreateFromLoad(Load load)
        {
            var header = load.Header;
            var loadSummary = new LoadSummary
            {
                DispositionHolder = header.Licensee ?? string.Empty,
                MillName = header.MillName ?? string.Empty,
                // The header has no mill prefix; the mill code is the prefix of a load's file name.
                MillPrefix = header.MillCode ?? string.Empty,
                MillNumber = header.MillNumber,
                Disposition = header.Disposition ?? string.Empty,
                SubDisp = header.SubDisposition ?? string.Empty,
                Source = header.Source ?? string.Empty,
                LoadNo = header.LoadNumber,
                DateWeighed = header.DateWeighed ?? string.Empty,
                Population = header.Population,
                TopDiameter = header.TopDiameter,
                NetWeight = header.NetWeight,
                Tm9Number = header.Tm9Number ?? string.Empty,
                PrimarySpCode = header.SpeciesCode ?? string.Empty,
                PrimaryCdCode = header.ConditionCode ?? string.Empty,
                PrimaryPrCode = header.ProductCode ?? string.Empty,
                BlockNUmber = header.BlockNumber ?? string.Empty,
                NumTreesInLoad = header.NumTreesInLoad,
                MillCode = header.MillCode ?? string.Empty,
                ScalerName = header.ScalerName ?? string.Empty,
                ScalerPermit = header.ScalerPermit ?? string.Empty,
                SmallSawlogs = header.SmallSawLog ? "Y" : "N",
                ReportLogs = new List<ScaleLog>(load.ScaleLogs)
            };

            foreach (var log in load.ScaleLogs)
            {
                loadSummary.AddToGrpDictionary(new GroupSummary
                {
                    SpeciesCode = log.SelectedLogSpeciesCode,
                    ConditionCode = log.SelectedLogConditionCode,
                    ProductCode = log.SelectedLogProductCode,
                    LogsInGoup = 1,
                    Length = log.Length,
                    GrossVolume = log.GrossVolume,
                    CullVolume = log.CullVolume
                });

                loadSummary.TotalLogs += 1;
                loadSummary.TotalLength += log.Length;
                loadSummary.TotalGrossVolume += log.GrossVolume;
                loadSummary.TotalGrossCullVolume += log.CullVolume;
            }

            return loadSummary;
        }
    }
}

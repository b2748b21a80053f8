namespace Ixrerex.Model.Summary
{
    /// <summary>
    /// Totals of a load's logs that share a species, condition and product code. Length is in
    /// decimetres and volumes in cubic metres x 1000, as on the logs.
    /// </summary>
    public class GroupSummary
    {
        public string SpeciesCode { get; set; }
        public string ConditionCode { get; set; }
        public string ProductCode { get; set; }
        public int LogsInGoup { get; set; }
        public int Length { get; set; }
        public int GrossVolume { get; set; }
        public int CullVolume { get; set; }

        public double LengthInMeters
        {
            get { return Length / 10.0; }
        }

        public double GVolInCubicMeter
        {
            get { return GrossVolume / 1000.0; }
        }

        public double CullVolInCubicMeter
        {
            get { return CullVolume / 1000.0; }
        }
    }
}

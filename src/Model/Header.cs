/*
 * Holds the fields of one load header (identifying text, numeric measurements, two flags and
 * several codes) as plain settable properties, and produces independent copies through ICloneable.
 * Until they are set, strings are null, ints are 0 and bools are false.
 */
using System;

namespace Ixrerex.Model
{
    public class Header : ICloneable
    {
        #region Properties
        public string Licensee { get; set; }
        public string MillName { get; set; }
        public string Disposition { get; set; }
        public string SubDisposition { get; set; }
        public string Source { get; set; }
        /// <summary>
        /// MillNumber, LoadNumber and the measurement fields are ints, so an unset value reads as
        /// 0, never null.
        /// </summary>
        public int MillNumber { get; set; }
        public string BlockNumber { get; set; }
        public int LoadNumber { get; set; }
        public string DateWeighed { get; set; }
        public int Population { get; set; }
        public int LogLength { get; set; }
        public int TopDiameter { get; set; }
        public int NetWeight { get; set; }
        /// <summary>
        /// SmallSawLog and TrimAllowance are the only bool fields; both start false unless set.
        /// </summary>
        public bool SmallSawLog { get; set; }
        public bool TrimAllowance { get; set; }
        public string Tm9Number { get; set; }
        public string SpeciesCode { get; set; }
        public string ConditionCode { get; set; }
        public string ProductCode { get; set; }
        public string MillCode { get; set; }
        public int NumTreesInLoad { get; set; }
        public string VolumeCalMethod { get; set; }
        public string ScalerName { get; set; }
        public string ScalerPermit { get; set; }
        public int LoadId { get; set; }
        #endregion

        /// <summary>
        /// Builds a fresh Header one property at a time. Value-type fields are assigned directly,
        /// and each string goes through string.Copy, giving the clone its own string instances. The
        /// null checks are needed because string.Copy throws on null, so a missing value stays null
        /// in the clone. A property added to the class but left out of this list would come back at
        /// its default in the clone, and DefaultConfig.Clone relies on this method for its Header
        /// copy.
        /// </summary>
        public object Clone()
        {
            return new Header()
                       {
                           Licensee = Licensee == null ? null : string.Copy(Licensee),
                           MillName = MillName == null ? null : string.Copy(MillName),
                           Disposition = Disposition == null ? null : string.Copy(Disposition),
                           SubDisposition = SubDisposition == null ? null : string.Copy(SubDisposition),
                           Source = Source == null ? null : string.Copy(Source),
                           MillNumber = MillNumber,
                           BlockNumber = BlockNumber == null ? null : string.Copy(BlockNumber),
                           LoadNumber = LoadNumber,
                           DateWeighed = DateWeighed == null ? null : string.Copy(DateWeighed),
                           Population = Population,
                           LogLength = LogLength,
                           TopDiameter = TopDiameter,
                           NetWeight = NetWeight,
                           SmallSawLog = SmallSawLog,
                           TrimAllowance = TrimAllowance,
                           Tm9Number = Tm9Number == null ? null : string.Copy(Tm9Number),
                           SpeciesCode = SpeciesCode == null ? null : string.Copy(SpeciesCode),
                           ConditionCode = ConditionCode == null ? null : string.Copy(ConditionCode),
                           ProductCode = ProductCode == null ? null : string.Copy(ProductCode),
                           MillCode = MillCode == null ? null : string.Copy(MillCode),
                           NumTreesInLoad = NumTreesInLoad,
                           VolumeCalMethod = VolumeCalMethod == null ? null : string.Copy(VolumeCalMethod),
                           ScalerName = ScalerName == null ? null : string.Copy(ScalerName),
                           ScalerPermit = ScalerPermit == null ? null : string.Copy(ScalerPermit),
                           LoadId = LoadId,
                       };
        }
    }
}

/*
 * Computes log volumes, cull deductions, product codes, undersize status and rounded lengths for
 * ScaleLog records. Gross volume comes from the Smalian formula on the top and butt diameters and
 * length. Cull volume is chosen by a numbered cull method and capped against gross volume. Product
 * codes are reassigned from the load header's product code and a volume-per-length figure.
 * RecalculateSmalianVolumes must set GrossVolume before cull is worked out, and CalcUndersize
 * feeds back into DetermineMarginalProductCode when a log stops being undersize.
 */
using System;
using System.Collections.Generic;
using Ixrerex.Model;

namespace Ixrerex.Utils
{
    /// <summary>
    /// Holds no state; every method works only on its arguments or on the ScaleLog objects passed
    /// in, which it changes in place.
    /// </summary>
    public class Calculation
    {
        #region Volume Determination

        /// <summary>
        /// Recalculate all the Smalian gross cubic volumes for scale logs
        /// </summary>
        /// <param name="scaleLogs">Scale log record collection</param>
        public static void RecalculateSmalianVolumes(IEnumerable<ScaleLog> scaleLogs)
        {
            // Each log is changed in place and nothing is returned, so the caller's collection
            // holds the new values afterwards.
            foreach (var scaleLog in scaleLogs)
            {
                // GrossVolume is set first because the cull calculation below takes it as input.
                scaleLog.GrossVolume = SmalianVolume(scaleLog.TopDiameter, scaleLog.ButtDiameter, scaleLog.Length);
                // Only logs that already carry a positive cull volume are recalculated; a log with
                // zero cull keeps zero.
                if (scaleLog.CullVolume > 0)
                {
                    scaleLog.CullVolume = CullVolume(scaleLog.CullMethodId, scaleLog.LogId,
                                                     scaleLog.SelectedLogSpeciesCode, scaleLog.TopDiameter,
                                                     scaleLog.Length, scaleLog.GrossVolume, scaleLog.ButtDiameter,
                                                     scaleLog.Cull1, scaleLog.Cull2, scaleLog.Cull3);
                }
            }
        }

        /// <summary>
        /// Calculate gross volume using Smalian method
        /// </summary>
        /// <param name="topDiameter">Top diameter</param>
        /// <param name="buttDiameter">Butt diameter</param>
        /// <param name="length">Length</param>
        /// <returns>Gross volume</returns>
        public static int SmalianVolume(double topDiameter, double buttDiameter, double length)
        {
            // Any non-positive diameter or length gives a volume of 0 rather than an error.
            if ((topDiameter > 0) && (length > 0) && (buttDiameter > 0))
            {
                // Dividing the diameter by 200 halves it and scales it by 1/100. Each end area
                // times the scaled length is halved, so the two ends average, and rounded on its
                // own before summing. Example: top 20, butt 30, length 50 gives top 78.54 rounded
                // to 79, butt 176.71 rounded to 177, and a total of 256.
                double topArea = Math.PI * Math.Pow((topDiameter / 200), 2);
                double topVol = (topArea * (length / 10));
                topVol = Math.Floor((topVol * 1000 / 2) + .5);
                double buttArea = Math.PI * Math.Pow((buttDiameter / 200), 2);
                double buttVol = (buttArea * (length / 10));
                buttVol = Math.Floor((buttVol * 1000 / 2) + .5);
                double tmpGrossVolume = topVol + buttVol;
                return Convert.ToInt32(tmpGrossVolume);
            }

            return 0;
        }

        /// <summary>
        /// The method number picks the reduction formula, and the meaning of c1 to c3 depends on
        /// that method. The result is the cull volume as a whole number, never more than gvol when
        /// the cap below applies.
        /// </summary>
        public static int CullVolume(int method, int log, string species, int topd, int length, int gvol, int nButt, int c1, int c2, int c3)
        {
            // Starts at 0, so an unknown method number, or a case whose guard fails, gives no
            // cull.
            double tmpCullVolume = 0;

            switch (method)
            {
                case 1:
                    if ((c1 > 0) && (length > 0))
                    {
                        // The cull is the gross volume minus the volume of a log with c1 and c2 as
                        // its end diameters. If c2 is 0, SmalianVolume returns 0, so the whole
                        // gross volume becomes cull through the cap below.
                        tmpCullVolume = DiameterReduction(species, c1, c2, length, gvol, nButt);
                    }

                    break;
                case 2:
                    if (c1 > 0)
                    {
                        // The cull is the gross volume minus that of the log shortened by c1.
                        tmpCullVolume = LengthReduction(species, c1, length, gvol, topd, nButt);
                    }

                    break;
                case 3:
                    if (c1 > 0)
                    {
                        tmpCullVolume = PercentReduction(c1, gvol);
                    }

                    break;
                case 4:
                    if ((c1 > 0) && (c2 > 0))
                    {
                        tmpCullVolume = FractionReduction(c1, c2, gvol);
                    }

                    break;
                case 5:
                    if ((c1 > 0) && (c2 > 0) && (c3 > 0))
                    {
                        tmpCullVolume = BlockingOutReduction(c1, c2, c3);
                    }

                    break;
                case 6:
                    if ((c1 > 0) && (c2 > 0) && (c3 > 0))
                    {
                        tmpCullVolume = InteriorLogReduction(c1, c2, c3, length);
                    }

                    break;
                case 7:
                    if (c1 > 0)
                    {
                        tmpCullVolume = CubedCullReduction(c1);
                    }

                    break;
                case 8:
                    if ((c1 > 0) && (c2 > 0) && (c3 > 0))
                    {
                        tmpCullVolume = ButtRotReduction(species, c1, c2, c3, length, gvol, topd, nButt);
                    }

                    break;
            }

            // Cull above two thirds of gross counts as the whole log. Example: with gvol 300 the
            // limit is 200, so 201 becomes 300, while 150.4 rounds to 150.
            if (tmpCullVolume > (2.0 * gvol / 3))
            {
                tmpCullVolume = gvol;
            }
            else
            {
                // Rounds half up to a whole unit.
                tmpCullVolume = Math.Floor(tmpCullVolume + .5);
            }

            return Convert.ToInt32(tmpCullVolume);
        }

        internal static double DiameterReduction(string species, int c1, int c2, int length, double dGrossVolume, int nButt)
        {
            return dGrossVolume - (SmalianVolume(c1, c2, length));
        }

        internal static double LengthReduction(string species, int c1, int length, double dGrossVolume, int topd, int nButt)
        {
            // Returns no cull when the top diameter is missing or the cull length reaches the full
            // length.
            if ((topd > 0) && ((length - c1) > 0))
            {
                // Smalian adds both end volumes, so passing the butt as the top and the top as the
                // butt gives the same result.
                return dGrossVolume - (SmalianVolume(nButt, topd, length - c1));
            }

            return 0;
        }

        internal static double PercentReduction(int c1, double dGrossVolume)
        {
            // Takes c1 as a percentage of gross, for example 12 percent of 250 is 30.
            return (dGrossVolume * c1) / 100;
        }

        internal static double FractionReduction(int c1, int c2, double dGrossVolume)
        {
            // Takes the fraction c1/c2 of gross, rounded half up; the caller has already checked
            // that c2 is positive. Example: 1/3 of 250 is 83.33, which rounds to 83.
            return Math.Floor(((dGrossVolume * ((double)c1 / c2)) + 0.5));
        }

        internal static double BlockingOutReduction(int c1, int c2, int c3)
        {
            // Multiplies the three measurements and divides by 100, for example 10 x 20 x 30 gives
            // 60.
            return ((c1 * c2 * c3) / 100.0);
        }

        internal static double InteriorLogReduction(int c1, int c2, int c3, int length)
        {
            // Each diameter's scaled cross-section area is rounded, the two are averaged, and the
            // average is multiplied by length/10. Example: c1 10 and c2 20 give 8 and 31, which
            // average 19.5; at length 50 that is 97.5, rounded to 98.
            double tmpR1 = Math.Floor((Math.PI * ((c1 / 200.0) * (c1 / 200.0)) * 1000) + .5);
            double tmpR2 = Math.Floor((Math.PI * ((c2 / 200.0) * (c2 / 200.0)) * 1000) + .5);
            double tmpReduction = (tmpR1 + tmpR2) / 2;
            double tmpVolume = Math.Floor((tmpReduction * (length / 10.0)) + .5);

            // A c3 shorter than the log length halves the result, so the 98 above becomes 49.
            if (c3 < length)
            {
                tmpVolume = Math.Floor((tmpVolume / 2) + .5);
            }

            return tmpVolume;
        }

        internal static double CubedCullReduction(int c1)
        {
            // c1 is already a volume and is used as the cull directly.
            return c1;
        }

        internal static double ButtRotReduction(string species, int c1, int c2, int c3, int length, double dGrossVolume, int topd, int nButt)
        {
            //DIA/IN   (C1-Thump Dia    C2-Top Dia    C3-Decay Length)
            //LENGTH/CM  (same)
            //TOTAL/CU.DM   (CALCULATED)

            double R1;
            double r2;
            double dVolume = 0d;

            // π cancels in the ratio below, so the test is ((c2 - 2) / c1) squared <= 0.5.
            // Example: c1 30 and c2 20 give (18/30) squared = 0.36, which takes the first branch.
            R1 = Math.PI * (c1 / 2.0) * (c1 / 2.0);
            r2 = Math.PI * ((c2 - 2) / 2.0) * ((c2 - 2) / 2.0);

            if ((r2 / R1) <= 0.5)
            {
                // The first branch halves the volume of a cylinder of diameter c2 and length c3.
                // With c2 20 and c3 40 that is 0.1257 x 500 = 62.83, which rounds to 63.
                dVolume = Math.PI * (c2 / 200.0) * (c2 / 200.0) * (c3 / 10.0);
                dVolume = Math.Floor((dVolume * 0.5 * 1000) + .5);
            }
            else
            {
                // The second branch instead takes the cull as gross minus the Smalian volume of
                // the log shortened by half of c3, and gives 0 if that length is not positive.
                double tmpLen = length - (0.5 * c3);
                if ((topd > 0) && (tmpLen > 0))
                {
                    dVolume = SmalianVolume(nButt, topd, tmpLen);
                    dVolume = dGrossVolume - dVolume;
                }
            }

            return dVolume;
        }

        #endregion

        #region Product Code Determination

        /// <summary>
        /// Without sawlogs, only codes matching ProductCode_06 are set back to ProductCode_01. With
        /// sawlogs, every log goes through the full marginal check. SelectedLogProductCode must be
        /// non-null in the first case, because Equals is called on it.
        /// </summary>
        public static void RecalculateMarginalProductCodes(IEnumerable<ScaleLog> scaleLogs, bool sawlogs)
        {
            foreach (var scaleLog in scaleLogs)
            {
                if (!sawlogs && scaleLog.SelectedLogProductCode.Equals(Properties.Resources.ProductCode_06, StringComparison.InvariantCultureIgnoreCase))
                {
                    scaleLog.SelectedLogProductCode = Properties.Resources.ProductCode_01;
                }
                else if (sawlogs)
                {
                    DetermineMarginalProductCode(scaleLog, true);
                }
            }
        }

        public static void DetermineMarginalProductCode(ScaleLog scaleLog, bool sawlogs)
        {
            // Null logs and logs without gross volume are left untouched.
            if ((scaleLog == null) || (scaleLog.GrossVolume <= 0))
                return;

            // Logs marked ProductCode_99, as CalcUndersize sets for undersize logs, keep that
            // code.
            if (!sawlogs || scaleLog.SelectedLogProductCode.Equals(Properties.Resources.ProductCode_99, StringComparison.InvariantCultureIgnoreCase))
            {
                return;
            }

            var tmpSelectedLogProductCode = scaleLog.SelectedLogProductCode;
            // Loads with header code ProductCode_18 follow the OSB rules; all other loads follow
            // the non-OSB rules.
            tmpSelectedLogProductCode = scaleLog.LoadHeader.ProductCode.Equals(Properties.Resources.ProductCode_18, StringComparison.InvariantCultureIgnoreCase)
                ? DetermineOsbActualLogProductCode(scaleLog, tmpSelectedLogProductCode)
                : DetermineNonOsbActualLogProductCode(scaleLog, tmpSelectedLogProductCode);

            // Assigns only when the codes differ ignoring case, so a difference in case alone
            // keeps the existing string.
            if (!scaleLog.SelectedLogProductCode.Equals(tmpSelectedLogProductCode, StringComparison.InvariantCultureIgnoreCase))
            {
                scaleLog.SelectedLogProductCode = tmpSelectedLogProductCode;
            }
        }

        /// <summary>
        /// Scribner O.S.B. Conifer and Decid
        /// </summary>
        /// <param name="scaleLog"></param>
        /// <param name="tmpSelectedLogProductCode"></param>
        /// <returns></returns>
        private static string DetermineOsbActualLogProductCode(ScaleLog scaleLog, string tmpSelectedLogProductCode)
        {
            // Only logs coded ProductCode_01, ProductCode_06 or ProductCode_18 are reconsidered;
            // any other code is returned unchanged, as is any log with ProductOverride set.
            if (scaleLog.SelectedLogProductCode.Equals(Properties.Resources.ProductCode_01, StringComparison.InvariantCultureIgnoreCase) ||
                scaleLog.SelectedLogProductCode.Equals(Properties.Resources.ProductCode_06, StringComparison.InvariantCultureIgnoreCase) ||
                scaleLog.SelectedLogProductCode.Equals(Properties.Resources.ProductCode_18, StringComparison.InvariantCultureIgnoreCase))
            {
                if (!scaleLog.ProductOverride)
                {
                    // A ProductCode_06 log is first set back to ProductCode_18, so it returns to
                    // ProductCode_06 only if it still qualifies below.
                    if (tmpSelectedLogProductCode.Equals(Properties.Resources.ProductCode_06, StringComparison.InvariantCultureIgnoreCase))
                        tmpSelectedLogProductCode = Properties.Resources.ProductCode_18;

                    if (IsConiferLog(scaleLog.SelectedLogSpeciesCode) ||
                        (IsDecidLog(scaleLog.SelectedLogProductCode) && (scaleLog.GrossVolume > 0)))
                    {
                        var length = scaleLog.Length;
                        var volume = scaleLog.GrossVolume;
                        // The expression reduces to volume x 10 / length. For example, volume 120
                        // over length 50 gives 24, which makes the log ProductCode_06, while
                        // volume 130 gives 26 and leaves the code as it is.
                        var dLg1DDbDShort = Convert.ToInt32(Math.Round(((volume / 1000.0 / (length / 10.0)) * 1000), 0));

                        // if SCRIBNER then save Log1 Dbh Dcm 
                        if (dLg1DDbDShort <= 24)
                        {
                            tmpSelectedLogProductCode = Properties.Resources.ProductCode_06;
                        }
                    }
                }
            }

            return tmpSelectedLogProductCode;
        }

        /// <summary>
        /// Scribner Conifer and Decid
        /// </summary>
        /// <param name="scaleLog"></param>
        /// <param name="tmpSelectedLogProductCode"></param>
        /// <returns></returns>
        private static string DetermineNonOsbActualLogProductCode(ScaleLog scaleLog, string tmpSelectedLogProductCode)
        {
            // The non-OSB rules consider only ProductCode_01 and ProductCode_06. A ProductCode_06
            // log is first set back to ProductCode_01, and only conifers can become ProductCode_06
            // again.
            if (scaleLog.SelectedLogProductCode.Equals(Properties.Resources.ProductCode_01, StringComparison.InvariantCultureIgnoreCase) ||
                scaleLog.SelectedLogProductCode.Equals(Properties.Resources.ProductCode_06, StringComparison.InvariantCultureIgnoreCase))
            {
                if (!scaleLog.ProductOverride)
                {
                    if (tmpSelectedLogProductCode.Equals(Properties.Resources.ProductCode_06, StringComparison.InvariantCultureIgnoreCase))
                        tmpSelectedLogProductCode = Properties.Resources.ProductCode_01;

                    if (IsConiferLog(scaleLog.SelectedLogSpeciesCode) && (scaleLog.GrossVolume > 0))
                    {
                        var length = scaleLog.Length;
                        var volume = scaleLog.GrossVolume;
                        // This is the same volume x 10 / length measure and the same limit of 24
                        // as in the OSB rules.
                        var dLg1DDbDShort = Convert.ToInt32(Math.Round(((volume / 1000.0 / (length / 10.0)) * 1000), 0));

                        // if SCRIBNER then save Log1 Dbh Dcm 
                        if (dLg1DDbDShort <= 24)
                        {
                            tmpSelectedLogProductCode = Properties.Resources.ProductCode_06;
                        }
                    }

                }
            }

            return tmpSelectedLogProductCode;
        }

        /// <summary>
        /// Matching is on the trimmed code and is case-sensitive. A, PB, B, AB, ID and OD give
        /// false, and every other code, listed or not, gives true. A null code throws on Trim.
        /// </summary>
        public static bool IsConiferLog(string species)
        {
            species = species.Trim();
            if (species == "S") { return true; }
            if (species == "P") { return true; }
            if (species == "F") { return true; }
            if (species == "SP") { return true; }
            if (species == "A") { return false; }
            if (species == "PB") { return false; }
            if (species == "B") { return false; }
            if (species == "AB") { return false; }
            if (species == "FA") { return true; }
            if (species == "PW") { return true; }
            if (species == "LT") { return true; }
            if (species == "SB") { return true; }
            if (species == "DF") { return true; }
            if (species == "SE") { return true; }
            if (species == "PF") { return true; }
            if (species == "IC") { return true; }
            if (species == "ID") { return false; }
            if (species == "IF") { return true; }
            if (species == "OC") { return true; }
            if (species == "OD") { return false; }

            return true;
        }

        /// <summary>
        /// The listed codes give the reverse of IsConiferLog, but an unlisted code also gives true
        /// here, so an unknown code counts as both conifer and deciduous.
        /// </summary>
        public static bool IsDecidLog(string species)
        {
            species = species.Trim();
            if (species == "S") { return false; }
            if (species == "P") { return false; }
            if (species == "F") { return false; }
            if (species == "SP") { return false; }
            if (species == "A") { return true; }
            if (species == "PB") { return true; }
            if (species == "B") { return true; }
            if (species == "AB") { return true; }
            if (species == "FA") { return false; }
            if (species == "PW") { return false; }
            if (species == "LT") { return false; }
            if (species == "SB") { return false; }
            if (species == "DF") { return false; }
            if (species == "SE") { return false; }
            if (species == "PF") { return false; }
            if (species == "IC") { return false; }
            if (species == "ID") { return true; }
            if (species == "IF") { return false; }
            if (species == "OC") { return false; }
            if (species == "OD") { return true; }

            return true;
        }

        #endregion

        #region Undersize Calculations

        /// <summary>
        /// Recalculate undersize for all scale logs
        /// </summary>
        /// <param name="scaleLogs"></param>
        /// <param name="minTopD"></param>
        /// <param name="sawlogs"></param>
        /// <param name="hProdcode"></param>
        public static void RecalculateAllUndersize(IEnumerable<ScaleLog> scaleLogs, int minTopD, bool sawlogs, string hProdcode)
        {
            // Each log is checked against its own LoadHeader's minimum top diameter and product
            // code.
            foreach (var scaleLog in scaleLogs)
            {
                CalcUndersize(scaleLog);
            }
        }

        /// <summary>
        /// Calculate undersize for current log
        /// </summary>
        /// <param name="scaleLog"></param>
        public static void CalcUndersize(ScaleLog scaleLog)
        {
            // Logs with a manual product override are never re-coded here.
            if (scaleLog.ProductOverride) return;

            int dTopDiam = scaleLog.TopDiameter;
            var nMinTopD = scaleLog.LoadHeader.TopDiameter;

            // Logs without a species code or a top diameter keep their current code.
            if (!String.IsNullOrEmpty(scaleLog.SelectedLogSpeciesCode) && dTopDiam > 0)
            {
                // Example: with a header minimum of 10, a top of 8 marks the log ProductCode_99. A
                // log at 12 that was ProductCode_99 takes the header code back and is then
                // rechecked for marginal status, using SmallSawLog as the sawlogs flag.
                if (dTopDiam < nMinTopD)
                {
                    scaleLog.SelectedLogProductCode = Properties.Resources.ProductCode_99;
                }
                else
                {
                    // This uses == and so compares case-sensitively, unlike the Equals checks
                    // elsewhere in this class.
                    if (scaleLog.SelectedLogProductCode == Properties.Resources.ProductCode_99)
                    {
                        scaleLog.SelectedLogProductCode = scaleLog.LoadHeader.ProductCode;
                        DetermineMarginalProductCode(scaleLog, scaleLog.LoadHeader.SmallSawLog);
                    }
                }
            }
        }

        #endregion

        #region Length from Actual Length

        /// <summary>
        /// Calculates the length from actual length.
        /// The actual length is rounded up or down to the nearest 10
        /// </summary>
        /// <param name="actLength">The length.</param>
        public static int LengthFromActualLength(int actLength)
        {
            int nLenCm = 0;
            double dActLen = Convert.ToDouble(actLength);

            // Values outside 51 to 9025 return 0.
            if ((dActLen >= Common.MinActualLength) && (dActLen <= Common.MaxActualLength))
            {
                // Longer lengths lose a margin before rounding: 240 to 355 lose 5, 366 to 480 lose
                // 10, above 490 lose 15, and 356 to 365 and 481 to 490 keep their value.
                if (dActLen >= 240)
                {
                    if (dActLen <= 355)
                    {
                        if (dActLen > 235)
                        {
                            dActLen = dActLen - 5;
                        }
                    }
                    else if (dActLen <= 480)
                    {
                        if (dActLen > 365)
                        {
                            dActLen = dActLen - 10;
                        }
                    }
                    else if (dActLen > 490)
                    {
                        dActLen = dActLen - 15;
                    }
                }
                // Divides by ten and floors, and an odd result is moved to the nearest even one:
                // down when the adjusted length is an exact multiple of ten, otherwise up.
                // Examples: 230 gives 22, 235 gives 24, 300 becomes 295 and gives 30, and 500
                // becomes 485 and gives 48.
                var nLen = (int)Math.Floor(dActLen * 0.1);
                if (nLen % 2 != 0)
                {
                    if (dActLen % 10 == 0)
                    {
                        nLen--;
                    }
                    else
                    {
                        nLen++;
                    }
                }

                nLenCm = nLen;
            }

            return nLenCm;
        }

        #endregion
    }
}

/*
 * Checks single form fields, each from raw values passed in. Most checks return null when the
 * input is acceptable and otherwise return a message from Resources. Checks that can fail several
 * rules put one message per line and trim the trailing line break. Disposition and Source treat
 * the two fields as mutually exclusive, and both test the text's three-character prefix through
 * CheckValidDispOrSource. Cull1, Cull2 and Cull3 pick the rule for a cull method number and pass
 * each value to the cull helpers. Range limits come from Common. No state is kept between calls.
 */
using System;
using System.Linq;
using System.Text;
using Ixrerex.Properties;

namespace Ixrerex.Utils
{
    public static class Validate
    {
        #region Methods

        /// <summary>
        /// Zero and negative mill numbers are rejected, and any positive value returns null. The
        /// TrimEnd removes any line break or space stored at the end of the resource text.
        /// </summary>
        public static string HeaderMillNumber(int millNumber)
        {
            string msg = string.Empty;
            if (millNumber <= 0)
                msg = Resources.MillNumberIsRequired;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Validates the Disposition and ensures it meets the necessary criteria for a TM9 form.
        /// </summary>
        public static string Disposition(string disposition, string source)
        {
            StringBuilder sb = new StringBuilder();

            // Checks run in order and the first failure returns: both blank, then both filled,
            // then source only (accepted here and checked in Source), then length, then code.
            // Example: "CTL 1234567" has 11 characters and the prefix CTL, so it returns null.
            // "XYZ1234567" reaches the invalid-dispositions message.
            if (string.IsNullOrEmpty(disposition) && string.IsNullOrEmpty(source))
                return Resources.ValDispOrSourceRequired;

            if (!string.IsNullOrEmpty(disposition) && !string.IsNullOrEmpty(source))
                return Resources.ValDispCannotHaveBoth;

            if (string.IsNullOrEmpty(disposition) && !string.IsNullOrEmpty(source))
                return null;    // this is a valid case...the CheckValid is run for source

            // The length counts the untrimmed text, so spaces at either end count toward the ten
            // characters. CheckValidDispOrSource trims before it reads the prefix.
            if (disposition.Length < 10)
                return Resources.ValDispLessThanTenChar;

            bool hasValidDisp = CheckValidDispOrSource(disposition);

            if (hasValidDisp)
            {
                // Nothing has been appended to sb at this point, so a recognized code returns
                // null.
                return string.IsNullOrEmpty(sb.ToString()) ? null : sb.ToString().TrimEnd('\r', '\n', ' ');
            }

            sb.AppendLine(Resources.ValInvalidDispositions);

            return string.IsNullOrEmpty(sb.ToString()) ? null : sb.ToString().TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Follows the same branch order as Disposition, but the prefix test works the other way. A
        /// source that begins with one of the recognized codes is rejected, and any other non-blank
        /// source returns null. When only a disposition is given, this check returns null and
        /// Disposition does the checking.
        /// </summary>
        public static string Source(string disposition, string source)
        {
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(disposition) && string.IsNullOrEmpty(source))
                return Resources.ValDispOrSourceRequired;
            // Both fields filled is reported with a different resource key than the one
            // Disposition uses.
            if (!string.IsNullOrEmpty(disposition) && !string.IsNullOrEmpty(source))
                return Resources.ValSourceOrDispRequired;
            if (!string.IsNullOrEmpty(disposition) && string.IsNullOrEmpty(source))
                return null;

            bool hasValidSource = CheckValidDispOrSource(source);

            if (hasValidSource)
                sb.AppendLine(Resources.ValSourceFieldCannotContain);

            return string.IsNullOrEmpty(sb.ToString()) ? null : sb.ToString().TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Checks for valid dispositions and sources.
        /// </summary>
        static bool CheckValidDispOrSource(string dispOrSource)
        {
            string[] validDispoAndSrc = { "CTL", "CTP", "DTL", "DTP", "FMA" }; // ...From TM9 Form...

            // Both callers only reach this with non-empty text, so Trim is never called on null.
            // The first three characters after trimming are compared ignoring case under the
            // current culture. So " dtl-5" matches DTL, while "DT" is too short and returns false.
            string trimmed = dispOrSource.Trim();
            if (trimmed.Length < 3)
                return false;

            string first3Char = trimmed.Substring(0, 3);
            bool hasValidDisp = validDispoAndSrc.Any(s => s.Equals(first3Char, StringComparison.CurrentCultureIgnoreCase));
            return hasValidDisp;
        }

        /// <summary>
        /// Same positive-value rule as HeaderMillNumber: zero or below returns the required
        /// message.
        /// </summary>
        public static string HeaderLoadNumber(int loadNumber)
        {
            string msg = string.Empty;
            if (loadNumber <= 0)
                msg = Resources.LoadNumberRequired;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        public static string HeaderNetWeight(int netWeight)
        {
            string msg = string.Empty;
            if (netWeight <= 0)
                msg = Resources.NetWeightIsRequired;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Only null or empty fails here, so a string of spaces passes. HeaderMillCode and the
        /// scaler checks trim first.
        /// </summary>
        public static string HeaderTm9Number(string tm9Number)
        {
            string msg = string.Empty;
            if (string.IsNullOrEmpty(tm9Number))
                msg = Resources.TM9NumberIsRequired;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        public static string HeaderBlockNumber(string blockNumber)
        {
            string msg = string.Empty;
            if (string.IsNullOrEmpty(blockNumber))
                msg = Resources.BlockIsRequired;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        public static string HeaderMillCode(string millCode)
        {
            String msg = String.Empty;
            // Trimming catches input made only of spaces, such as "   ", which IsNullOrEmpty alone
            // would accept.
            if (String.IsNullOrEmpty(millCode) || millCode.Trim().Length == 0)
                msg = Resources.MillCodeRequired;

            if (String.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        public static string ScalerName(string scalerName)
        {
            String msg = String.Empty;
            if (String.IsNullOrEmpty(scalerName) || scalerName.Trim().Length == 0)
                msg = Resources.ValScalerNameRequired;

            if (String.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        public static string ScalerPermit(string scalerPermit)
        {
            String msg = String.Empty;
            if (String.IsNullOrEmpty(scalerPermit) || scalerPermit.Trim().Length == 0)
                msg = Resources.ValScalerPermitRequired;

            if (String.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Both failures assign rather than append, so a value that is odd and out of range returns
        /// only the range message. The NewLine added here is removed again by the final TrimEnd.
        /// </summary>
        public static string HeaderTopDiameter(int topDiameter)
        {
            string msg = string.Empty;
            if (topDiameter % 2 != 0)
                msg = Resources.ValTopDiaEven + System.Environment.NewLine;

            if (topDiameter < Common.MinTopD || topDiameter > Common.MaxTopD)
                msg = String.Format(Resources.ValTopDiaFromXtoY, Common.MinTopD, Common.MaxTopD) + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// A zero default is accepted and returns string.Empty rather than null. Otherwise the
        /// rules match HeaderTopDiameter, including the range message replacing the even-number
        /// message.
        /// </summary>
        public static string UserDefaultTopD(int topDiameter)
        {
            string msg = string.Empty;
            if (topDiameter == 0)  //0 for user default is OK
                return msg;

            if (topDiameter % 2 != 0)
                msg = Resources.ValTopDiaEven + System.Environment.NewLine;

            if (topDiameter < Common.MinTopD || topDiameter > Common.MaxTopD)
                msg = String.Format(Resources.ValTopDiaFromXtoY, Common.MinTopD, Common.MaxTopD) + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Only emptiness is checked, and any non-empty text returns null.
        /// </summary>
        public static string HeaderVolumeCalc(string volumeCalc)
        {
            string msg = string.Empty;

            if (string.IsNullOrEmpty(volumeCalc))
                return Resources.ValVolCalcMethRequired;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// The required check comes first, so zero or a negative value gets that message rather
        /// than the range message.
        /// </summary>
        public static string HeaderPopulation(int population)
        {
            if (population <= 0)
                return Resources.ValPopRequired;
            if (population < Common.MinPop || population > Common.MaxPop)
                return String.Format(Resources.ValPopFromXtoY, Common.MinPop, Common.MaxPop);

            return null;
        }

        #endregion

        #region Log Entry

        /// <summary>
        /// Unlike the header checks, each failing rule appends its own line, so several messages
        /// can come back together. Example: topD 0 gives only the blank message, because zero is
        /// even and is kept out of the range test.
        /// </summary>
        public static string TopDiameter(int topD, int buttD)
        {
            string msg = string.Empty;
            if (topD == 0)
                msg = msg + Resources.ValTopDiaBlank + System.Environment.NewLine;
            if (topD % 2 != 0)
                msg = msg + Resources.ValTopDiaEven + System.Environment.NewLine;
            // && binds tighter than ||, so this reads as (topD > 0 && topD < MinTopD) || topD >
            // MaxTopD. Zero is left to the blank message above and is not also reported as out of
            // range.
            if (topD > 0 && topD < Common.MinTopD || topD > Common.MaxTopD)
                msg = msg + String.Format(Resources.ValTopDiaFromXtoY, Common.MinTopD, Common.MaxTopD) + System.Environment.NewLine;
            // Skipped when buttD is zero or below. Example: topD 14 with buttD 12 adds the
            // top-less-than-butt message.
            if (buttD > 0 && topD > buttD)
                msg = msg + Resources.ValTopLessThanButt + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Zero passes every rule here, so an unset default returns null. A positive odd value
        /// outside the range returns both messages, one per line.
        /// </summary>
        public static string DefaultTopDiameter(int topD)
        {
            string msg = string.Empty;
            if (topD % 2 != 0)
                msg = msg + Resources.ValTopDiaEven + System.Environment.NewLine;
            if (topD > 0)
                if (topD < Common.MinTopD || topD > Common.MaxTopD)
                    msg = msg + String.Format(Resources.ValTopDiaFromXtoY, Common.MinTopD, Common.MaxTopD) + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Zero yields only the blank message, since it is even and the range rule needs a positive
        /// length. A positive odd length outside the range yields the even message, then the range
        /// message.
        /// </summary>
        public static string LogLength(int length)
        {
            string msg = string.Empty;
            if (length % 2 != 0)
                msg = msg + Resources.ValLogLenEven + System.Environment.NewLine;
            if (length < Common.MinLogLen || length > Common.MaxLogLen)
                if (length > 0)
                    msg = msg + String.Format(Resources.ValLogLenFromXtoY, Common.MinLogLen, Common.MaxLogLen) + System.Environment.NewLine;
            if (length == 0)
                msg = msg + Resources.ValLenBlank + System.Environment.NewLine;


            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// When trimAllowance is false nothing is checked and the result is null. When it is set,
        /// zero gets the blank message and a positive value outside MinActualLength to
        /// MaxActualLength gets the range message. Odd lengths are not rejected here.
        /// </summary>
        public static string ActualLogLength(int actualLogLength, bool trimAllowance)
        {
            string msg = string.Empty;

            if (trimAllowance && actualLogLength > 0)
                if (actualLogLength < Common.MinActualLength || actualLogLength > Common.MaxActualLength)
                    msg = msg + String.Format(Resources.ValActualLength, Common.MinActualLength, Common.MaxActualLength) + System.Environment.NewLine;
            if (trimAllowance && actualLogLength == 0)
                msg = msg + Resources.ValActLenBlank + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Works like LogLength without the blank rule, so zero is accepted. Because both rules
        /// assign, an odd out-of-range length returns only the range message.
        /// </summary>
        public static string DefaultLogLength(int iLength)
        {
            string msg = string.Empty;
            if (iLength % 2 != 0)
                msg = Resources.ValLogLenEven + System.Environment.NewLine;
            if (iLength < Common.MinLogLen || iLength > Common.MaxLogLen)
                if (iLength > 0)
                    msg = String.Format(Resources.ValLogLenFromXtoY, Common.MinLogLen, Common.MaxLogLen) + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Accumulates messages like TopDiameter. While buttD is zero, the range and top
        /// comparisons are skipped, so a blank butt diameter reports only the blank message.
        /// Example: buttD 12 with topD 14 adds the butt-versus-top message.
        /// </summary>
        public static string ButtDiameter(int buttD, int topD)
        {
            string msg = string.Empty;
            if (buttD == 0)
                msg = msg + Resources.ValButtDiaBlank + System.Environment.NewLine;
            if (buttD % 2 != 0)
                msg = msg + Resources.ValButtDiaEven + System.Environment.NewLine;
            if (buttD < Common.MinButtD || buttD > Common.MaxButtD)
                if (buttD > 0)
                    msg = msg + String.Format(Resources.ValButtDiaFromXtoY, Common.MinButtD, Common.MaxButtD) + System.Environment.NewLine;
            if (topD > buttD && buttD > 0)
                msg = msg + Resources.ValButtDiaGreaterTop + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// Returns string.Empty, not null, when the date is accepted.
        /// </summary>
        public static string DateWeighed(string dateWeighed)
        {
            string msg = string.Empty;

            if (string.IsNullOrEmpty(dateWeighed))
                return Resources.DateWeighedMustBeFilledIn;

            try
            {
                // Convert.ToDateTime parses with the current culture, so the accepted formats
                // follow the machine's settings. Any exception it throws becomes the bad-format
                // message below.
                DateTime dateEntered = Convert.ToDateTime(dateWeighed);
                DateTime today = DateTime.Now;   // set for CURRENT date and time

                // Only the date parts are compared, so a time later today still passes. Because of
                // the else, a year before 1900 is reported instead of the future-date message.
                if (dateEntered.Year < 1900)
                    msg = Resources.DateWeighedLater1900;
                else if (dateEntered.Date > today.Date)
                    msg = Resources.DateWeighedLessCurrent;
            }
            catch (Exception)
            {
                msg = Resources.DateWeighedBadFormat;
            }
            return msg;
        }

        #endregion

        #region Cull Entry

        /// <summary>
        /// A positive cull type with zero gross volume is rejected, and every other combination
        /// returns null.
        /// </summary>
        public static string CullType(int cullTypeId, int grossVolume)
        {
            if (cullTypeId > 0 && grossVolume == 0)
                return Resources.ValCullType;

            return null;
        }

        /// <summary>
        /// Equal lengths pass. A valid length returns string.Empty rather than null, and Cull1 and
        /// Cull3 return that value unchanged.
        /// </summary>
        public static string CullLength(int cullLength, int length)
        {
            string msg = string.Empty;
            if (cullLength > length)
                msg = Resources.ValCullLength;

            return msg;
        }

        /// <summary>
        /// Strict: a cull top diameter equal to the log top diameter is rejected, whereas
        /// Cull6TopDiameter allows equality.
        /// </summary>
        public static string Cull1TopDiameter(int cullTopD, int topD)
        {
            if (cullTopD >= topD)
                return Resources.ValCullType3Method1TopDiameter;

            return null;
        }

        public static string Cull6TopDiameter(int cullTopD, int topD)
        {
            if (cullTopD > topD)
                return Resources.ValCull6TopDiameter;

            return null;
        }

        /// <summary>
        /// Both rules can fail at once, and their messages are joined line by line. The butt
        /// comparison applies only when the volume calculation method is 'S'.
        /// </summary>
        public static string CullButtDiameter(int cullTopD, int topD, int buttD, char volCalcMeth)
        {
            string msg = string.Empty;
            if (cullTopD < topD)
                msg = msg + Resources.ValCullButtdGtorEqTopD + System.Environment.NewLine;
            if (cullTopD > buttD && volCalcMeth == 'S')
                msg = msg + Resources.ValCullButtCanNotGtButtD + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        public static string CullPercent(int cullPercent)
        {
            if (cullPercent > 100)
                return Resources.ValCullPercent;

            return null;
        }

        public static string CullBlockOutHeight(int height)
        {
            if (height > 99)
                return Resources.ValCullBlockOutHeight;

            return null;
        }

        /// <summary>
        /// Widths above 99 get one message, and only exactly zero gets the second.
        /// </summary>
        public static string CullBlockOutWidth(int width)
        {
            string msg = string.Empty;
            if (width > 99)
                msg = msg + Resources.ValCullBlockOutWidthHasToBeless + System.Environment.NewLine;
            if (width == 0)
                msg = msg + Resources.ValCullBlockOutWidthHasToBeGtZero + System.Environment.NewLine;

            if (string.IsNullOrEmpty(msg))
                return null;

            return msg.TrimEnd('\r', '\n', ' ');
        }

        /// <summary>
        /// With a positive c2 the numerator must be smaller: c1 3 with c2 4 passes, and c1 4 with
        /// c2 4 fails. A zero or negative c2 returns null.
        /// </summary>
        public static string CullFractionsNumerator(int c1, int c2)
        {
            if (c2 > 0 && c1 >= c2)
                return Resources.ValCullFractionsNumerator;

            return null;
        }

        public static string CullFractionsDenominator(int iC1, int iC2)
        {
            // Convert.ToBoolean(int) is true for any non-zero value, which gives these outcomes.
            // Both non-zero with iC1 >= iC2 returns Msg1, only iC1 set returns Msg2, and only iC2
            // set returns Msg3. Both zero, or iC1 < iC2, returns null.
            if (Convert.ToBoolean(iC1))
            {
                if (Convert.ToBoolean(iC2))
                {
                    if (iC1 >= iC2)
                        return Resources.ValCullFractionsDenominatorMsg1;
                }
                else
                    return Resources.ValCullFractionsDenominatorMsg2;
            }
            else
            {
                if (Convert.ToBoolean(iC2))
                    return Resources.ValCullFractionsDenominatorMsg3;
            }

            return null;
        }

        /// <summary>
        /// Checks the first cull value c1 against the rule for the chosen method, and method
        /// numbers without a case return null. For method 2, a valid value returns CullLength's
        /// string.Empty rather than null.
        /// </summary>
        public static string Cull1(int meth, int c1, int c2, int topd, int length, int grossvol, int buttD, char volCalcMeth)
        {
            string result = null;
            switch (meth)
            {
                case 0:
                    // With no cull method, c1 must be zero or below.
                    if (c1 > 0)
                        result = Resources.ValCull1Case0;
                    break;

                case 1:
                    result = Cull1TopDiameter(c1, topd);
                    break;

                case 6:
                    result = Cull6TopDiameter(c1, topd);
                    break;

                case 8:
                    result = CullButtDiameter(c1, topd, buttD, volCalcMeth); // Top diameter must be greater than or equal to the diameter of the affected end
                    break;

                case 2:
                    result = CullLength(c1, length);
                    break;

                case 3:
                    result = CullPercent(c1);
                    break;

                case 4:
                    result = CullFractionsNumerator(c1, c2);
                    break;

                case 5:
                    result = CullBlockOutHeight(c1);
                    break;

                case 7:
                    // Compares c1 with the gross volume: c1 30 with grossvol 25 fails, and c1 25
                    // passes.
                    result = (c1 > grossvol) ? Resources.ValCull1Case7 : null;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Checks the second cull value c2 for the chosen method. Method 6 and method numbers
        /// without a case return null.
        /// </summary>
        public static string Cull2(int method, int c1, int c2, int topD)
        {
            string result = null;
            switch (method)
            {
                case 0:
                    if (c2 > 0)
                        result = Resources.ValCull2Case0;
                    break;

                case 2:
                case 3:
                case 7:
                    if (c2 > 0)
                        result = String.Format(Resources.ValCull2Case7, method);
                    break;

                case 1:
                    result = Cull1TopDiameter(c2, topD);
                    break;

                case 4:
                    result = CullFractionsDenominator(c1, c2);
                    break;

                case 5:
                    result = CullBlockOutWidth(c2);
                    break;

                case 8: // Cull Butt Diameter
                    // Example with c1 10: c2 0 fails because c1 is set, c2 8 and c2 10 pass, and
                    // c2 12 fails. With c1 0 and c2 0 the result is null.
                    if (c2 == 0)
                        result = (c1 == 0) ? null : Resources.ValCullDiaHasToBeGreaterThan0;
                    else
                        result = (c2 <= c1) ? null : Resources.ValCullDiamHasToBeLessThanTheAffectedEndDiameter;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Methods 0 to 4 and 7 require c3 to be zero or below. Methods 5, 6 and 8 require a
        /// non-zero c3 no longer than the log length, checked through CullLength, which returns
        /// string.Empty when it fits.
        /// </summary>
        public static string Cull3(int method, int c3, int length)
        {
            string result = null;
            switch (method)
            {
                case 0:
                    if (c3 > 0)
                        result = Resources.ValNoCullMethodSelectedC3MustBeSetTo0;
                    break;

                case 1:
                case 2:
                case 3:
                case 4:
                case 7:
                    if (c3 > 0)
                        result = String.Format(Resources.ValC3MustBe0ForCullMethodx, method);
                    break;

                case 5:
                    result = (c3 == 0) ? Resources.ValBlockCullLengthHasToBeGreaterThan0 : CullLength(c3, length);
                    break;

                case 6:
                    result = (c3 == 0) ? Resources.ValInternalLogCullLengthHasToBeGreaterThan : CullLength(c3, length);
                    break;

                case 8:
                    result = (c3 == 0) ? Resources.ValEndRotReductionCullLengthMustHaveAValue : CullLength(c3, length);
                    break;
            }
            return result;
        }
        #endregion
    }
}

using System;

namespace Ixrerex.Utils
{
	/// <summary>
	/// Contains common utility types, constants, and methods/functions for internal usage
	/// </summary>
	public static class Common
	{
		#region Constants

		/// <summary>
		/// These are maximum character counts for the matching input fields.
		/// </summary>
		public const int LicenseeMaxLen = 20;
		public const int MillNameMaxLen = 20;
		public const int DispositionMaxLen = 10;
		public const int SubDispositionMaxLen = 4;
		public const int SourceMaxLen = 20;
		public const int MillNumberMaxLen = 6;
		public const int MillCodeMaxLen = 2;
		public const int BlockNumberMaxLen = 4;
		public const int LoadNumberMaxLen = 8;
		public const int Tm9NumberMaxLen = 10;
		public const int PopulationMaxLen = 4;
		public const int ActualLogLengthMaxLen = 4;
		public const int LogLengthMaxLen = 3;
		public const int TopDiameterMaxLen = 2;
		public const int ButtDiameterMaxLen = 3;
		public const int NetWeightMaxLen = 6;
		public const int NumTreesInLoadMaxLen = 4;
		public const int ScalerNameMaxLen = 40;
		public const int ScalerPermitMaxLen = 12;
		public const int DiameterAtBreastHeightMaxLen = 2;
		public const int CullLengthMaxLen = 3;
		public const int DateWeighedMaxLen = 10;
		public const int SpeciesCodeMaxLen = 2;
		public const int ProductCodeMaxLen = 2;
		public const int ConditionCodeMaxLen = 2;

		public const int MinButtD = 8;
		public const int MaxButtD = 150;
		public const int MinLoadNum = 0;
		public const int MaxLoadNum = 999999;
		/// <summary>
		/// Calculation.LengthFromActualLength gives 0 outside this range.
		/// </summary>
		public const int MinActualLength = 51;
		public const int MaxActualLength = 9025;
		public const int MinLogLen = 6;
		public const int MaxLogLen = 900;
		public const int MinPop = 1;
		public const int MaxPop = 9999;
		public const int MinTopD = 2;
		public const int MaxTopD = 76;
		public const int MinWeight = 0;
		public const int MaxWeight = 999999;

		#endregion

		#region Methods/Functions

		public static bool IsDouble(string numberString)
	    {
            double number;
	        // The parsing helpers use the current culture, so decimal and group separators follow
	        // the machine settings.
	        return double.TryParse(numberString, out number);
	    }

        public static bool IsInt(string numberString)
	    {
            int number;
            return int.TryParse(numberString, out number);
	    }

	    /// <summary>
	    /// An unparseable string returns 0, which cannot be told apart from a genuine "0".
	    /// </summary>
	    public static int ToInt32(string numberString)
	    {
            int number;
            if (int.TryParse(numberString, out number))
            {
                return number;
            }

            return 0;
	    }

        public static bool IsLong(string numberString)
        {
            long number;
            return long.TryParse(numberString, out number);
        }

        /// <summary>
        /// Determines if a value is numeric.
        /// Will return true for short, int, long, decimal, float, double, and strings with a numeric value.
        /// Returns false otherwise...don't look for it to work on dates.
        /// </summary>
        /// <param name="expression">Value to check</param>
        /// <returns>If the passed in value is numeric</returns>
        public static bool IsNumeric(object expression)
        {
            if (expression == null || expression is DateTime)
                return false; 

            // Booleans count as numeric. Other types, including byte and unsigned integers, fall
            // through to parsing their ToString text.
            if (expression is System.Int16 || expression is System.Int32 ||
                expression is System.Int64 || expression is System.Decimal ||
                expression is System.Single || expression is System.Double ||
                expression is bool)
                return true;

            // below I know that the type is not known numeric type, 
            // but it may still be convertible to one, or might contain numeric data in string format
            try
            {
                // check string
                if (expression is string)
                    System.Double.Parse(expression as string);
                else
                    System.Double.Parse(expression.ToString());

                // if no exception, the input is numeric, we are consistent with operator 'is'
                return true;
            }
            catch   // just to be on safe side
            { }

            return false; // in all others, return false
        }

	    /// <summary>
	    /// Null stays null and an empty string stays empty. Otherwise a separate string instance is
	    /// returned.
	    /// </summary>
	    public static string StringIsNullOrEmptyCopy(string stringToCopy)
	    {
	        if (!string.IsNullOrEmpty(stringToCopy))
	        {
	            return String.Copy(stringToCopy);
	        }

	        if (stringToCopy != null)
	        {
	            return string.Empty;
	        }

	        return null;
	    }

        public static string FormatStringForLoad(string str)
        {
            try
            {
                // Null or empty gives an empty string. Otherwise the text is trimmed and
                // upper-cased using the current culture.
                return string.IsNullOrEmpty(str) ? string.Empty : str.Trim().ToUpper();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

		#endregion
	}

    #region Classes

    /// <summary>
    /// Encapsulates generic members common to csv file reading/writing
    /// </summary>
    public abstract class CsvFileCommon
    {
        /// <summary>
        /// Index 0 holds the delimiter and index 1 the quote. The accessors below depend on this
        /// order. Each instance gets its own array, so changing Delimiter or Quote also changes
        /// which characters count as special.
        /// </summary>
        protected char[] SpecialChars = { ',', '"', '\r', '\n' };
        private const int DelimiterIndex = 0;
        public char Delimiter { get { return SpecialChars[DelimiterIndex]; } set { SpecialChars[DelimiterIndex] = value; } }
        private const int QuoteIndex = 1;
        public char Quote { get { return SpecialChars[QuoteIndex]; } set { SpecialChars[QuoteIndex] = value; } }
    }

    #endregion
}

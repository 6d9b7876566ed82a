using System;
using System.Text.RegularExpressions;

namespace ClearTaxpayerData
{
    /// <summary>
    /// Compares versions only by Major and Minor. The == operator throws on null operands, and
    /// Equals tests whether this version is at least rhs rather than equal to it.
    /// </summary>
    class ProductVersion
    {
        public int Major { get; set; }
        public int Minor { get; set; }
        public string Release { get; set; }
        public int Month { get; set; }
        public int Year { get; set; }

        /// <summary>
        /// Default constructor; sets the internal reference string to 01.01 (01/01)
        /// Sets the release to "None".
        /// </summary>
        public ProductVersion()
        {
            string strDefaultDotted = "01.01 (01/01)";

            ParseWebInput(strDefaultDotted);

            Release = "None";
        }

        /// <summary>
        /// The constructor sets the Major and Minor properties (ints) as well as the
        /// Release property (string)
        /// </summary>
        /// <param name="strVersion">The string from which to parse the version.</param>
        public ProductVersion(string strVersion)
        {
            int intNumberOfDots = 0;

            foreach (char ch in strVersion)
            {
                if (ch == '.')
                    intNumberOfDots++;
            }

            if (intNumberOfDots < 2)
            {
                ParseWebInput(strVersion);
            }
            else
            {
                ParseProductInput(strVersion);
            }

            // Overwrites the Release value that the parser just set, so a constructed instance
            // always reports "None".
            Release = "None";
        }

        /// <summary>
        /// This parses the version string from the TW12 for Windows program.
        /// </summary>
        /// <param name="strInput">The string version such as: 1.2.10.8, where 1.2.10 is the
        /// Major, Minor, and Build attributes, and the 8 represents the "PrivatePart", which is
        /// the intra-month release count.</param>
        /// <returns>Boolean value indicating success or failure.</returns>
        private bool ParseProductInput(string strInput)
        {
            bool blnSuccess = false;

            // The trailing "(?x)  # ..." is a comment under IgnorePatternWhitespace, so only the
            // four dotted numbers are matched.
            Regex productVersionRx = new Regex(@"(?<Major>\d{1,2})\." +
                                               @"(?<Minor>\d{1,2})\." +
                                               @"(?<Build>\d{1,2})\." +
                                               @"(?<PrivatePart>\d{1,2})(?x)  # " +
                                                   "Major.Minor.Build.PrivatePart)",
            RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.Compiled
            | RegexOptions.IgnorePatternWhitespace);

            // Find matches in the Original string.
            MatchCollection productVersionMatches = productVersionRx.Matches(strInput);

            if (productVersionMatches.Count == 1)
            {
                GroupCollection groups = productVersionMatches[0].Groups;
                Major = Convert.ToInt32(groups["Major"].Value);
                Minor = Convert.ToInt32(groups["Minor"].Value);
                Release = "Valid Product String";
                Month = 1;
                Year = 1;
                blnSuccess = true;
            }
            else
            {
                Major = 1;
                Minor = 1;
                Release = "Improper Input String";
                Month = 1;
                Year = 1;
            }

            return blnSuccess;
        }



        /// <summary>
        /// This parses the website TW12 release webstring
        /// </summary>
        /// <param name="strInput">The release string published on the website</param>
        /// <returns>The Boolean value indicating success.</returns>
        private bool ParseWebInput(string strInput)
        {
            bool blnSuccess = false;

            // Matches "Major.Minor Month/Year", the Month/Year with or without parentheses. For
            // example, "12.3 (01/12)" gives 12, 3, 1 and 12, and a four-digit year is kept as written.
            Regex productVersionRx = new Regex(@"(?<Major>\d{1,2})\." +
            @"(?<Minor>\d{1,2})" + @"\s+\(?" + //Major.Minor [space] (
            @"(?<Month>\d{1,2})/" + //Month/
            @"(?<Year>(?:\d{4}" + "|" + @"\d{2}))(?x)  # Major.Minor (Month/Year)",
            RegexOptions.IgnoreCase
            | RegexOptions.Multiline
            | RegexOptions.Compiled
            | RegexOptions.IgnorePatternWhitespace);

            // Find matches in the Original string.
            MatchCollection productVersionMatches = productVersionRx.Matches(strInput);

            if (productVersionMatches.Count == 1)
            {
                GroupCollection groups = productVersionMatches[0].Groups;
                Major = Convert.ToInt32(groups["Major"].Value);
                Minor = Convert.ToInt32(groups["Minor"].Value);
                Month = Convert.ToInt32(groups["Month"].Value);
                Year = Convert.ToInt32(groups["Year"].Value);
                Release = "Valid Web Input String";
                blnSuccess = true;
            }
            else
            {
                // On failure, the fields fall back to the same 1.1 and 1/1 values as the default
                // constructor's string.
                Major = 1;
                Minor = 1;
                Release = "Improper Input String";
                Month = 1;
                Year = 1;
            }

            return blnSuccess;
        }



        public override string ToString()
        {
            return String.Format("Major = {0}, Minor = {1}, " +
                                 "Release = {2}, Month = {3}, " + 
                                 "Year = {4}",
                                 Major, Minor, Release, Month, Year);
        }

        public static bool operator ==(ProductVersion lhs, ProductVersion rhs)
        {
            return (lhs.Major == rhs.Major && lhs.Minor == rhs.Minor);
        }

        public static bool operator !=(ProductVersion lhs, ProductVersion rhs)
        {
            return !(lhs == rhs);
        }

        public bool Equals(ProductVersion rhs)
        {
            return this.Major > rhs.Major || (this.Major == rhs.Major && this.Minor >= rhs.Minor);
        }
    }
}

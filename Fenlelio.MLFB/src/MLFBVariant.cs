using System.Linq;

namespace Fenlelio.MLFB
{
    /// <summary>
    /// This class houses the static matching methods
    /// </summary>
    public static class MLFBVariant
    {
        /// <summary>
        /// Returns false instead of throwing for any string that does not fit the fixed pattern.
        /// </summary>
        public static bool MLFBStringIsValid(string MLFBString)
        {
            bool IsMatch = false;

            try
            {
                MLFB TheMLFB = new MLFB(MLFBString);
                IsMatch = true;
            }
            catch (ExceptionParse EXP)
            {

            }
            catch
            {

            }

            return IsMatch;
        }

        /// <summary>
        /// Returns false for any variant string the parser rejects, including one that ends early
        /// or has extra characters.
        /// </summary>
        public static bool VariantStringIsValid(string VariantString)
        {
            bool IsMatch = false;

            try
            {
                Variant TheVariant = new Variant(VariantString);
                IsMatch = true;
            }
            catch (ExceptionParse EXP)
            {

            }
            catch
            {

            }

            return IsMatch;
        }

        /// <summary>
        /// Determines if the MLFB string can be matched by the variant slot
        /// </summary>
        /// <param name="VariantString">The string to generate the variant from</param>
        /// <param name="MLFBString">The MLFB strong to attempt the match</param>
        /// <returns>True if the MLFB can be matched by the generated variant
        /// False if otherwise</returns>
        public static bool VariantMLFBMatch(string MLFBString, string VariantString)
        {
            // An invalid MLFB or variant string yields false rather than an exception, so a false
            // result does not tell an invalid input from a mismatch.
            bool IsMatch = false;

            try
            {
                MLFB TheMLFB = new MLFB(MLFBString);
                Variant TheVariant = new Variant(VariantString);

                IsMatch = TheMLFB.MatchToVariant(TheVariant);
            }
            catch
            {
                IsMatch = false;
            }


            return IsMatch;
        }


    }
}

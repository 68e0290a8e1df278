/*
 * Checks the MLFB helpers. A variant pattern with bracketed character classes comes back unchanged
 * from ToString and matches only order numbers that fit every class. The validity checks refuse
 * wrong lengths, an unclosed bracket and lowercase letters.
 */
using Fenlelio.MLFB;
using Xunit;

namespace Fenlelio.Tests
{
    public class MlfbTests
    {
        [Fact]
        public void VariantIsParsedAndMatched()
        {
            Variant v = new Variant("7SR1[1-35]xx-x[A-C]A[0-2]x-xxx[12]");

            Assert.Equal("7SR1[1-35]xx-x[A-C]A[0-2]x-xxx[12]", v.ToString());
            Assert.True(MLFBVariant.VariantMLFBMatch("7SR1512-1BA23-1CA2", v.LoadedString));
            Assert.True(MLFBVariant.VariantMLFBMatch("7SR1212-1CA03-1CA1", v.LoadedString));
            // A 4 fails the class [1-35] while 5 and 2 pass, so the class reads as 1 to 3 plus 5.
            // The next case fails the same way, with D against [A-C].
            Assert.False(MLFBVariant.VariantMLFBMatch("7SR1412-1BA23-1CA2", v.LoadedString));
            Assert.False(MLFBVariant.VariantMLFBMatch("7SR1512-1DA23-1CA2", v.LoadedString));
        }

        [Fact]
        public void InvalidStringsAreRefused()
        {
            Assert.True(MLFBVariant.MLFBStringIsValid("7SR1512-1BA23-1CA2"));
            // The valid number has 18 characters; one fewer or one more is refused.
            Assert.False(MLFBVariant.MLFBStringIsValid("7SR1512-1BA23-1CA"));
            Assert.False(MLFBVariant.MLFBStringIsValid("7SR1512-1BA23-1CA2X"));
            Assert.False(MLFBVariant.VariantStringIsValid("7SR1[1-3xx-xxxxx-xxxx"));
            Assert.False(MLFBVariant.VariantStringIsValid("7sR1xxx-xxxxx-xxxx"));
        }
    }
}

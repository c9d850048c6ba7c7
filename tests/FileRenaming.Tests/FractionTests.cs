/*
 * Checks Fraction's operators and text form: a sum comes out unreduced, so 1/2 + 1/2 prints as
 * 4/4, and a whole number prints without a denominator.
 */
using gma.Drawing.ImageInfo;
using Xunit;

namespace FileRenaming.Tests
{
	public class FractionTests
	{
		[Fact]
		public void ArithmeticAndText()
		{
			Fraction half = new Fraction(1, 2);
			Assert.Equal("4/4", (half + half).ToString());
			Assert.Equal("1/6", (half * new Fraction(1, 3)).ToString());
			Assert.Equal("3", new Fraction(3).ToString());
			Assert.Equal(0.5, (double)half);
		}
	}
}

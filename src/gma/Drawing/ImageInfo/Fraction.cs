/*
 * Holds a fraction as an int numerator and denominator; addition and multiplication never reduce
 * the result and throw on overflow.
 */
using System;
using System.Windows.Forms;

namespace gma.Drawing.ImageInfo
{
	public class Fraction
	{
		private int num;
		private int den = 1;

		public Fraction(int num, int den)
		{
			this.num = num;
			this.den = den;
		}

		public Fraction(uint num, uint den)
		{
			// Convert.ToInt32 throws OverflowException above int.MaxValue.
			this.num = Convert.ToInt32(num);
			this.den = Convert.ToInt32(den);
		}

		public Fraction(int num)
		{
			this.num = num;
		}

		public override string ToString()
		{
			// Only a denominator of exactly 1 prints as a whole number, so 2/2 prints "2/2".
			if(den == 1)
			{
				return string.Format("{0}", num);
			}
			else
			{
				return string.Format("{0}/{1}", num, den);
			}
		}

		public int Numerator
		{
			get
			{
				return num;
			}
			set
			{
				num = value;
			}
		}

		public int Denumerator
		{
			get
			{
				return den;
			}
			set
			{
				den = value;
			}
		}

		public static Fraction operator+(Fraction a, Fraction b)
		{
			// Cross-multiplies without reducing: 1/2 + 1/3 = (3+2)/6 = 5/6.
			return checked(new Fraction(a.num * b.den + b.num * a.den, a.den *b.den));
		}

		public static Fraction operator*(Fraction a, Fraction b)
		{
			return checked(new Fraction(a.num * b.num, a.den *b.den));
		}

		public static implicit operator double(Fraction f)
		{
			// A zero denominator yields infinity or NaN, not an exception.
			return Convert.ToDouble(f.num) / Convert.ToDouble(f.den);
		}
	}
}

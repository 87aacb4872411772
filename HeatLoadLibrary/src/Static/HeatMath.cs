/*
 * Heat-balance helpers for flow and temperature series. Power and DeltaHot convert between flow,
 * temperature drop and power through cp. The approximation methods derive drop, flow and outlet
 * temperature from a quadratic fit in inlet temperature and load. The delay methods walk a series
 * from index i, adding HotFlow × hours, until the sum reaches R.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using HeatLoadLibrary.DataClass;

namespace HeatLoadLibrary.Static
{
	public static class HeatMath
	{
		//Prediction
		public const double cp = 4.18f;  //kJ/kgK Specific heat in temperature and pressure of interest

		public static double Hour(DateTime dateTime)
		{
			return dateTime.Hour;
		}

		/// <summary>
		/// Example: hourly samples with HotFlow 10 and R = 25 sum to 10, 20, then 30, so the result
		/// is i+3. With R ≤ 0 the result is i.
		/// </summary>
		public static int ForwardDelay(double R, int i, IList<Measurement> measurements)
		{
			int n = measurements.Count();
			int k = i;
			double integral = 0.0;
			double delta = 0.0;

			// k stops below n−2, so k+1 stays in range. If i is already at n−2 or beyond, i is
			// returned unchanged.
			while (integral < R && k < n - 2)
			{
				delta = (measurements[k + 1].DateTime - measurements[k].DateTime).TotalHours;
				integral = integral + measurements[k].HotFlow * delta;
				k++;
			}

			return k;
		}
		/// <summary>
		/// Walks backward and weights each step with the later sample's HotFlow. It stops at index
		/// 0 even if R is not reached.
		/// </summary>
		public static int BackwardDelay(double R, int i, IList<Measurement> measurements)
		{
			int k = i;
			double integral = 0.0;
			double delta = 0.0;

			while (integral < R && k > 0)
			{
				delta = (measurements[k].DateTime - measurements[k - 1].DateTime).TotalHours;
				integral = integral + measurements[k].HotFlow * delta;
				k--;
			}

			return k;
		}

		/// <summary>
		/// Same walk as the Measurement overload, but over predicted values.
		/// </summary>
		public static int ForwardDelay(double R, int i, IList<Prediction> measurements)
		{
			int n = measurements.Count();
			int k = i;
			double integral = 0.0;
			double delta = 0.0;

			while (integral < R && k < n - 2)
			{
				delta = (measurements[k + 1].DateTime - measurements[k].DateTime).TotalHours;
				integral = integral + measurements[k].HotFlow * delta;
				k++;
			}

			return k;
		}
		public static int BackwardDelay(double R, int i, IList<Prediction> measurements)
		{
			int k = i;
			double integral = 0.0;
			double delta = 0.0;

			while (integral < R && k > 0)
			{
				delta = (measurements[k].DateTime - measurements[k - 1].DateTime).TotalHours;
				integral = integral + measurements[k].HotFlow * delta;
				k--;
			}

			return k;
		}

		/// <summary>
		/// With cp in kJ/kgK and mhot in kg/s the result is in kW. Example: 10 kg/s cooled by 20 K
		/// gives about 836 kW.
		/// </summary>
		public static double Power(double mhot, double hin, double hout)
		{
			return cp * mhot * (hin - hout);
		}


		/// <summary>
		/// Inverse of Power. A zero mhot gives infinity or NaN under double division rather than an
		/// exception.
		/// </summary>
		public static double DeltaHot(double P, double mhot)
		{
			return P / (cp * mhot);
		}

		public static double DeltaHotApproximation(double hin, double Q,
			double a, double b, double c, double d, double e)
		{
			return a + b * hin + c * hin * hin + d * Q + e * Q * Q;
		}

		/// <summary>
		/// Inverts Power using the approximated temperature drop. A drop of zero makes the result
		/// infinite or NaN.
		/// </summary>
		public static double HotFlowApproximation(double hin, double Q,
			double a, double b, double c, double d, double e)
		{
			double delta0 = DeltaHotApproximation(hin, Q, a, b, c, d, e);
			return Q / (cp * delta0);
		}

		public static double HotOutApproximation(double hin, double Q,
			double a, double b, double c, double d, double e)
		{
			double delta0 = DeltaHotApproximation(hin, Q, a, b, c, d, e);
			return hin - delta0;
		}

		/// <summary>
		/// 1 kg/s equals 3.6 t/h, for example 5 kg/s gives 18 t/h.
		/// </summary>
		public static double ConvertKgPerSec2TonPerHour(double KgPerSec)
		{
			return KgPerSec * (60.0 * 60.0) / 1000.0;
		}
	}
}

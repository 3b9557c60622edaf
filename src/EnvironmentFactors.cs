/*
 * Holds one float per environment factor type. It supports an in-place reset, element-wise
 * addition and a weighted distance to another set.
 */
using UnityEngine;

[System.Serializable]
public class EnvironmentFactors
{
	public float[] Factors = new float[(int)EnvironmentFactorTypes.NumberOfFactors];

	public void ResetToZero()
	{
		for (int i = 0; i < Factors.Length; i++)
		{
			Factors[i] = 0;
		}
	}

	public void Add(EnvironmentFactors other)
	{
		for (int i = 0; i < Factors.Length; i++)
		{
			Factors[i] = Factors[i] + other.Factors[i];
		}
	}

	public float GetDifference(EnvironmentFactors other)
	{
		float result = 0;
		for (int i = 0; i < Factors.Length; i++)
		{
			// Each gap is weighted by this set's own magnitude, so a zero factor here never
			// counts. With this set at 0.5 and other at 0.1, the term is 0.4 * 0.5 = 0.2.
			result = result + Mathf.Abs(other.Factors[i] - Factors[i]) * Mathf.Abs(Factors[i]);
		}

		return result;
	}
}

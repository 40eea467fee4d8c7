/*
 * Applies a translation, rotation or scale to a matrix in place by building a TRS matrix for that
 * one step and multiplying it on the left. Because of the left multiplication, the new step acts
 * after the matrix's existing transform: translating by (1,0,0) after a scale of 2 moves a point
 * at (1,0,0) to (3,0,0).
 */
using UnityEngine;

namespace EnergyBarToolkit
{
	public class MadMatrix
	{
		public static void Translate(ref Matrix4x4 matrix, float x, float y, float z)
		{
			MadMatrix.Translate(ref matrix, new Vector3(x, y, z));
		}

		public static void Translate(ref Matrix4x4 matrix, Vector3 vector)
		{
			matrix = Matrix4x4.TRS(vector, Quaternion.identity, Vector3.one) * matrix;
		}

		public static void Rotate(ref Matrix4x4 matrix, float x, float y, float z)
		{
			MadMatrix.Rotate(ref matrix, Quaternion.Euler(x, y, z));
		}

		public static void Rotate(ref Matrix4x4 matrix, Vector3 rotate)
		{
			MadMatrix.Rotate(ref matrix, Quaternion.Euler(rotate));
		}

		public static void Rotate(ref Matrix4x4 matrix, Quaternion rotate)
		{
			matrix = Matrix4x4.TRS(Vector3.zero, rotate, Vector3.one) * matrix;
		}

		public static void Scale(ref Matrix4x4 matrix, float x, float y, float z)
		{
			MadMatrix.Scale(ref matrix, new Vector3(x, y, z));
		}

		public static void Scale(ref Matrix4x4 matrix, Vector3 scale)
		{
			matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale) * matrix;
		}
	}
}

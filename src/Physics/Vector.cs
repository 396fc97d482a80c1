using System;

namespace WinPridaraDock.Physics
{
	/** 
	 * Represents a vector in the plane. Also contains operator overloads.
	 * */
	public struct Vector
	{
		/// <summary>
		///Vector's X Component 
		/// </summary>
		public float X;

		/// <summary>
		/// Vector's Y Component
		/// </summary>
		public float Y;

		/// <summary>
		/// Constructs a vector with given X and Y
		/// </summary>
		/// <param name="X">A float corresponding to the vector's X component</param>
		/// <param name="Y">A float corresponding to the vector's Y component</param>
		public Vector(float X, float Y)
		{
			// As a struct, a Vector is copied on assignment, so fields like Entity.Force and the
			// normals are handed out as values.
			this.X = X;
			this.Y = Y;
		}

		/// <summary>
		/// Overrides the + operator, so it can be used to add vectors 
		/// Changing the vector's elements won't affect those of the individual elements
		/// </summary>
		/// <param name="a">Left Vector</param>
		/// <param name="b">Right Vector</param>
		/// <returns>The sum (new instance)</returns>
		public static Vector operator +(Vector a, Vector b)
		{
			// Only addition is defined; callers subtract and scale component by component.
			return new Vector(a.X + b.X, a.Y + b.Y);
		}

		/// <summary>
		/// Calculates the magnitude of the vector
		/// </summary>
		public float Length
		{
			get
			{
				// Recomputed on every read; nothing is cached.
				return (float)Math.Sqrt(X * X + Y * Y);
			}
		}
	}
}

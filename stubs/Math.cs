// A plain stand-in for the Unity engine: vectors, rotations held as Euler degrees, Mathf and the inspector's Range attribute.
using System;
using System.Globalization;

namespace UnityEngine {

	public enum Space { World, Self }

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z){
			this.x = x; this.y = y; this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b){ return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d){ return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a){ return a * d; }

		public override string ToString(){
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}

		//Turns v by these Euler degrees: z first, then x, then y, as Unity does
		internal Vector3 Turn(Vector3 v){
			float s = (float)Math.Sin(z * Math.PI / 180), c = (float)Math.Cos(z * Math.PI / 180);
			v = new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
			s = (float)Math.Sin(x * Math.PI / 180); c = (float)Math.Cos(x * Math.PI / 180);
			v = new Vector3(v.x, v.y * c - v.z * s, v.y * s + v.z * c);
			s = (float)Math.Sin(y * Math.PI / 180); c = (float)Math.Cos(y * Math.PI / 180);
			return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
		}
	}

	public struct Vector2 {
	}

	//A rotation, held as the Euler degrees it was made from
	public struct Quaternion {
		/// <summary>
		/// Holds Euler degrees, unlike Unity's Quaternion, which stores x, y, z and w components.
		/// </summary>
		public Vector3 eulerAngles;
	}

	public static class Mathf {
		//Moves an angle toward a target the shortest way round, never past it
		public static float MoveTowardsAngle(float current, float target, float maxDelta){
			float delta = ((target - current) % 360 + 540) % 360 - 180;
			if(Math.Abs(delta) <= maxDelta){
				return target;
			}
			return current + Math.Sign(delta) * maxDelta;
		}

		public static float Clamp(float value, float min, float max){
			return Math.Max(min, Math.Min(max, value));
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute {
		public readonly float min, max;

		public RangeAttribute(float min, float max){
			this.min = min; this.max = max;
		}
	}
}

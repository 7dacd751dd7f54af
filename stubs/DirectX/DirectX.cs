// Stand-in for Managed DirectX (Microsoft.DirectX): a renderer that no package registry serves.
// Only the members that 008's RenderViewDirectX calls. Matrix does real arithmetic; GraphicsStream
// keeps what is written to a vertex buffer. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace Microsoft.DirectX
{
	public struct Matrix
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		public static Matrix Identity
		{
			get { Matrix m = new Matrix(); m.M11 = m.M22 = m.M33 = m.M44 = 1f; return m; }
		}

		float this[int r, int c]
		{
			get
			{
				switch (r * 4 + c)
				{
					case 0: return M11; case 1: return M12; case 2: return M13; case 3: return M14;
					case 4: return M21; case 5: return M22; case 6: return M23; case 7: return M24;
					case 8: return M31; case 9: return M32; case 10: return M33; case 11: return M34;
					case 12: return M41; case 13: return M42; case 14: return M43; default: return M44;
				}
			}
			set
			{
				switch (r * 4 + c)
				{
					case 0: M11 = value; break; case 1: M12 = value; break; case 2: M13 = value; break; case 3: M14 = value; break;
					case 4: M21 = value; break; case 5: M22 = value; break; case 6: M23 = value; break; case 7: M24 = value; break;
					case 8: M31 = value; break; case 9: M32 = value; break; case 10: M33 = value; break; case 11: M34 = value; break;
					case 12: M41 = value; break; case 13: M42 = value; break; case 14: M43 = value; break; default: M44 = value; break;
				}
			}
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			Matrix m = new Matrix();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					m[r, c] = a[r, 0] * b[0, c] + a[r, 1] * b[1, c] + a[r, 2] * b[2, c] + a[r, 3] * b[3, c];
			return m;
		}

		/// <summary>Becomes a scaling matrix, as in Managed DirectX.</summary>
		public void Scale(float x, float y, float z)
		{
			this = Identity;
			M11 = x; M22 = y; M33 = z;
		}

		/// <summary>Left-handed off-centre orthographic projection (D3DXMatrixOrthoOffCenterLH).</summary>
		public static Matrix OrthoOffCenterLH(float left, float right, float bottom, float top, float zn, float zf)
		{
			Matrix m = Identity;
			m.M11 = 2f / (right - left);
			m.M22 = 2f / (top - bottom);
			m.M33 = 1f / (zf - zn);
			m.M41 = (left + right) / (left - right);
			m.M42 = (top + bottom) / (bottom - top);
			m.M43 = zn / (zn - zf);
			return m;
		}
	}

	/// <summary>The bytes locked out of a buffer: here the arrays written to it.</summary>
	public class GraphicsStream
	{
		private readonly List<Array> written = new List<Array>();

		public void Write(Array value) { written.Add(value); }

		public IList<Array> Written { get { return written; } }
	}
}

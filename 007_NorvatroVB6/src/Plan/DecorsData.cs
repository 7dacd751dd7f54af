/*
 * Holds a plan element's placement as an affine transform (m00, m01, m10, m11 plus translation x,
 * y) and exposes it to COM. Salle must be set before any of these is used: the factored GetMatrix,
 * GetMatrixNoRotation, GetBoundingBox, or a Contains call with new image sizes. Those paths scale
 * by Salle.FacteurSalle. Contains maps a point back through the inverse of the unscaled matrix and
 * tests it against the scaled image rectangle centred on the origin.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Soap;

using System.Drawing.Drawing2D;
using Norvatro.Common.Interop;

namespace Norvatro.VB6.Plan
{
	[ GuidAttribute("04E9A9E0-E00D-42e2-BD51-2C9C1BA94C51")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class DecorsData : IDecorsData
	{
		public float m00, m01,	m10, m11, x, y;
		public Rectangle	boundingBox;
		public int Index;
		protected int cle_place;
		protected int type;
		private Salle salle;
		
		/// <summary>
		/// Built from GetMatrix on the first Contains call and reused on every later call.
		/// </summary>
		private Matrix matrixContains;
		/// <summary>
		/// These sizes start at 0, so a first Contains call with sizes 0 and 0 leaves rectContains
		/// empty.
		/// </summary>
		private int lastContainsImageWidth;
		private int lastContainsImageHeight ;
		private RectangleF rectContains;

		private Matrix matrix;

		public DecorsData()
		{
			cle_place = -1;
			type = 0;
			boundingBox = Rectangle.Empty;
		}

		public Salle Salle
		{
			get { return salle; }
			set{ salle = value;}
		}

		public int Type
		{
			get { return type; }
			set { type = value; }
		}

		public int Cle_place
		{
			get { return cle_place; }
			set { cle_place = value; }
		}

		public bool Contains( System.Drawing.PointF pointToCheck, int imageWidth, int imageHeight )
		{
			if( matrixContains==null)
			{
				matrixContains = GetMatrix().Clone();
				matrixContains.Invert();
			}
			PointF[] pointTransfo = {pointToCheck};
			matrixContains.TransformPoints( pointTransfo );

			if( imageWidth != lastContainsImageWidth || imageHeight != lastContainsImageHeight)
			{
				// For example, a 40 by 20 image with FacteurSalle 0.5 gives a rectangle from
				// (-10,-5) that is 20 wide and 10 high.
				float largeur = imageWidth*salle.FacteurSalle;
                float hauteur = imageHeight * salle.FacteurSalle;
				rectContains= new RectangleF( -largeur/2,-hauteur/2,largeur,hauteur);
				lastContainsImageWidth = imageWidth;
				lastContainsImageHeight = imageHeight;
			}
			return rectContains.Contains(pointTransfo[0]);
		}


		public Matrix GetMatrix( float factorx, float factory,float xOffset, float yOffset  )
		{
			// Only the linear part is scaled by FacteurSalle. The translation uses factorx,
			// factory and the offsets instead.
			return new Matrix( m00*salle.FacteurSalle, m01*salle.FacteurSalle, m10*salle.FacteurSalle,
				m11*salle.FacteurSalle, (float) x*factorx + xOffset , (float) y*factory + yOffset );

		}
	
		public Matrix GetMatrix()
		{
			if( matrix == null)
			{
				matrix = new Matrix( m00, m01, m10, m11, x, y );
			}
			return matrix;
		}

		/// <summary>
		/// Uses the same translation as the factored GetMatrix but drops rotation and skew, keeping
		/// only the FacteurSalle scale.
		/// </summary>
		public Matrix GetMatrixNoRotation( float factorx, float factory,float xOffset, float yOffset  )
		{
			return new Matrix( 1*salle.FacteurSalle, 0,
				0,1*salle.FacteurSalle,(float) x*factorx + xOffset , (float) y*factory + yOffset );
		}


		public Rectangle GetBoundingBox( float factorx, float factory,float xOffset, float yOffset , int imageWidth, int imageHeight )
		{
			// These are the four corners of the image centred on the origin. Integer division
			// trims odd sizes, so width 5 spans -2 to 2.
			Point[] pts= {new Point(-imageWidth/2,-imageHeight/2), new Point(imageWidth/2,-imageHeight/2), new Point(-imageWidth/2,imageHeight/2), new Point(imageWidth/2,imageHeight/2)} ;
			
			Matrix matrix = GetMatrix( factorx, factory,xOffset,  yOffset    );

			matrix.TransformPoints( pts );
			// This matrix is a new instance, so disposing it leaves the cached one untouched.
			matrix.Dispose();

			// The result is the smallest axis-aligned rectangle holding all four transformed
			// corners.
			int xmin = Math.Min( Math.Min( Math.Min(pts[0].X, pts[1].X  ), pts[2].X ), pts[3].X); 
			int xmax = Math.Max( Math.Max( Math.Max(pts[0].X, pts[1].X  ), pts[2].X ), pts[3].X);

			int ymin = Math.Min( Math.Min( Math.Min(pts[0].Y, pts[1].Y  ), pts[2].Y ), pts[3].Y); 
			int ymax = Math.Max( Math.Max( Math.Max(pts[0].Y, pts[1].Y  ), pts[2].Y ), pts[3].Y);

			return new Rectangle(xmin, ymin, xmax-xmin, ymax-ymin);
		}

		public void setData( float m00, float m01, float m10, float m11, float x, float y )
		{
			this.x = x; this.y = y;
			this.m00 = m00; this.m01 = m01;
			this.m10 = m10; this.m11 = m11;
		}
		#region ComRegister

		/// <summary>
		/// Called during COM registration of the assembly; ComUtils does the registration work.
		/// </summary>
		[ComRegisterFunction()]
		static void ComRegister( Type t )
		{
			ComUtils.ComRegister( t );
		}

		[ComUnregisterFunction()]
		static void ComUnregister( Type t )
		{
			ComUtils.ComUnregister( t );
		}
		#endregion

	}
}

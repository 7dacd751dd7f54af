/*
 * Splits an image file into tiles of a given size, saves each tile as a quality-75 JPEG in its own
 * temporary file, and returns those paths. The class is exposed to COM, and its registration hooks
 * pass the type to ComUtils.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Collections;
using Norvatro.Common.Interop;

namespace Norvatro.Common.Utils
{
	[Guid("6dc4fbcd-32f8-4af4-a69d-a6f2fcfa932c"), ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
	public class Drawing : IDrawing
	{
		public Drawing()
		{
		}

		public string[] DecoupeImage(int width, int height, string fileName)
		{
			Image img = Image.FromFile(fileName);
			int nbImgHorz = img.Width / width;
			int nbImgVert = img.Height / height;
			// A partial tile at the right or bottom edge counts as a full one. For example, width
			// 100 on a 250-pixel-wide image gives 2 columns, then 3.
			if (img.Width % width > 0)
				nbImgHorz++;
			if (img.Height % height > 0)
				nbImgVert++;
			
			ArrayList fileList = new ArrayList(nbImgHorz*nbImgVert);
			
			ImageCodecInfo info = GetEncoderInfo("image/jpeg");
			
			var qualityEncoder = Encoder.Quality;
			EncoderParameters myEncoderParameters = new EncoderParameters(1);
			
			EncoderParameter myEncoderParameter = new EncoderParameter(qualityEncoder, 75L);
			myEncoderParameters.Param[0] = myEncoderParameter;
			// The outer loop walks columns and the inner loop walks rows, so paths come out column
			// by column.
			for (int vert = 0; vert < nbImgHorz; vert++)
			{
				for (int horz = 0; horz < nbImgVert; horz++)
				{	
					using (Bitmap part = new Bitmap(width, height))
					{
						// Negative offsets shift the source so the wanted tile lands at the bitmap
						// origin. The white clear fills the uncovered part of edge tiles.
						int xPos = -vert *width;
						int yPos = -horz * height;
						Graphics g = Graphics.FromImage(part);
						g.Clear(Color.White);
						g.DrawImageUnscaled(img, xPos, yPos);
						g.Dispose();

						// These temporary files are not deleted here.
						string tmpFile = Path.GetTempFileName();
						part.Save(tmpFile, info, myEncoderParameters);
						fileList.Add(tmpFile);
					}
				}
			}

			{
				// the source image is released, so its file is no longer locked
				img.Dispose();
				string[] retArray = new string[fileList.Count];
				fileList.CopyTo(retArray);
				return retArray;
			}
		}

		private static ImageCodecInfo GetEncoderInfo(String mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; ++j)
			{
				if (encoders[j].MimeType == mimeType)
					return(encoders[j]);
			}
			// Returns null when no installed encoder has this MIME type.
			return(null);
		}
		#region COM Registration
		[ComRegisterFunction()  ]
		private static void ComRegister(Type t) { ComUtils.ComRegister(t); }

		[ComUnregisterFunction()]
		private static void ComUnregister(Type t) { ComUtils.ComUnregister(t); }
		#endregion
	}
}

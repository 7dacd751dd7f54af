using System;
using System.Runtime.InteropServices;
using Norvatro.Common.Interop;

namespace Norvatro.VB6.Plan
{
	[Guid("7991ad52-294e-4f0c-bc9a-69ef7c525862")]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public class Salle
	{
		public int Largeur;
		public int Hauteur;
		/// <summary>
		/// Starts at 1, so DecorsData transforms stay unscaled until a caller sets another value.
		/// </summary>
		private float facteurSalle;
		private bool directX;
		private DateTime dateDerniereModification;

		public Salle()
		{
			// MinValue is the start value and is earlier than any real time, so any assigned time
			// compares as later.
			dateDerniereModification = DateTime.MinValue;
			facteurSalle = 1f;
		}

		public float FacteurSalle
		{
			get 
			{ 
				return facteurSalle; 
			}
			set { facteurSalle = value; }
		}

		public bool DirectX
		{
			get { return directX; }
			set { directX = value; }
		}


		public DateTime DateDerniereModification
		{
			get{return dateDerniereModification;}
			set {dateDerniereModification = value;}
		}
		#region ComRegister
		/// <summary>
		/// Called during COM registration of the assembly; ComUtils does the registration work.
		/// </summary>
		[System.Runtime.InteropServices.ComRegisterFunctionAttribute()]
		static void ComRegister( Type t )
		{
			ComUtils.ComRegister( t );
		}

		[System.Runtime.InteropServices.ComUnregisterFunction()]
		static void ComUnregister( Type t )
		{
			ComUtils.ComUnregister( t );
		}
		#endregion
	}
}

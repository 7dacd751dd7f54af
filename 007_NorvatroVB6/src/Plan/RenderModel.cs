/*
 * Loads a venue's seat plan from a MySQL database, either for one performance (when
 * cleRepresentation is above zero) or as the venue's own plan, and keeps it as SiegeData objects
 * in alSieges. Side lists hold their positions, grouped by seat type, status and access, for
 * rendering. InitializeDatabase must run first: it stores the connection settings and enables a
 * one-minute keep-alive timer. LoadData then fills the image table from a disk cache and the
 * database, reads seats, contingents and optional decors, builds the lists and raises DataLoaded.
 * The Change methods edit seats and can save each one through UpdateSiegeToDb, which rereads the
 * row; some also refile the seat through RefreshSiege. LoadData, UpdateSiegeToDb,
 * UpdateSiegeFromDB and Dispose lock timerDb, the object the timer handler also locks, so their
 * queries never overlap a keep-alive query.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Text;

using System.Drawing.Imaging;
using System.Windows.Forms;
using Norvatro.VB6.Configuration;
using Norvatro.Common.Interop;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Media;

using MySql.Data.MySqlClient;
using System.Runtime.InteropServices;

namespace Norvatro.VB6.Plan {
	[ClassInterface(ClassInterfaceType.AutoDual), GuidAttribute("e08332ac-229a-4053-93c8-8381c3480fd0")]
	public class RenderModel : IRenderModel, IDisposable
	{    
		/// <summary>
		/// Values of Contingent.type that assignImageContingent maps to fixed image types; a
		/// contingent with any other value gets a recoloured copy of the mask image instead.
		/// </summary>
		private const int TYPEIMAGEFNAC = 1;
		private const int TYPEIMAGEWEB = 2;
		private const int TYPEIMAGEHANDIC = 3;

		/// <summary>
		/// Keep-alive timer. Its object also serves as the lock that keeps database work on the
		/// caller's thread apart from the timer's pool thread. It is created disabled, and only
		/// InitializeDatabase turns it on.
		/// </summary>
		System.Timers.Timer timerDb;

		/// <summary>
		/// Images opened for rendering, both cached files and generated contingent bitmaps. Cleanup
		/// dequeues each entry, casts it to IDisposable and disposes it, so anything enqueued here
		/// must implement IDisposable.
		/// </summary>
		public Queue DisposableQueue;

		private Salle salle;
		/// <summary>
		/// Seats in load order. Each SiegeData.Index equals its position here, and every render
		/// list below stores these positions as boxed ints rather than the seats.
		/// </summary>
		private ArrayList alSieges;
		private ArrayList alDecors;
		private Hashtable htContingents;
		/// <summary>
		/// Render lists of positions in alSieges. Each seat records its slot in each list in a
		/// matching field such as fauteuilArrayIndex, or -1 when it is not in that list, so
		/// rempliTableauxRenderSiege can remove it without searching.
		/// </summary>
		private ArrayList alFauteuils;
		private ArrayList alStrapontins;
		private ArrayList alEdites;
		private ArrayList alEnCours;
		private ArrayList alSelection;
		private ArrayList alEuro;
		private ArrayList alIndisp;
		private ArrayList alReserve;
		private ArrayList alInvalides;
		private ArrayList alExporte;
		private ArrayList alAcces;
		/// <summary>
		/// Last contingent looked up by rempliTableauxRenderSiege. It is reused while the next seat
		/// carries the same key, and RefreshSiege and rempliTableauxRender clear it before use.
		/// </summary>
		private Contingent tmpContingent;
		/// <summary>
		/// Opened lazily by the Connection getter. A failed keep-alive or Dispose sets it to null,
		/// so the next Connection access builds and opens a new one.
		/// </summary>
		private IDbConnection connection;
		private int cleUtilisateur;
		private int cleSalle;
		/// <summary>
		/// A value above zero puts Mode in Representation; 0 or below selects the venue's own plan.
		/// </summary>
		private int cleRepresentation;
		private int cleBloc;
		private bool modeDegrade;
		private bool acces;
		/// <summary>
		/// Workstation key compared with seat statuses in rempliTableauxRenderSiege when the ini
		/// remote setting is not "-1".
		/// </summary>
		private int numeroPoste;
		private int port;
		private string serveur;
		private string database;
		private string userName;
		private string password;
		/// <summary>
		/// Two-level table from NiveauZoom to a Hashtable of TypesImage to ImageData. LoadData
		/// replaces it with an empty table before getDatabaseImages fills it.
		/// </summary>
		private Hashtable imageDatas;
		/// <summary>
		/// Path of the on-disk image index. getDatabaseImages sets it, and SaveImagesData reuses
		/// it.
		/// </summary>
		private string pathXmlImageDescription;
		/// <summary>
		/// Mask loaded once per load and reused to tint every contingent that has no fixed image
		/// type.
		/// </summary>
		private Image imageMasqueContingent;
		/// <summary>
		/// True only between a successful LoadData and the next LoadData or Cleanup.
		/// </summary>
		private bool ready;

		/// <summary>
		/// The interval is 60000 ms, one minute. The handler is attached here, but the timer stays
		/// off until InitializeDatabase, so no keep-alive tick runs before connection settings
		/// exist.
		/// </summary>
		public RenderModel() {

			this.DisposableQueue = new Queue();

			this.timerDb = new System.Timers.Timer();
			this.timerDb.Interval = 60000.0;
			this.timerDb.Elapsed += new System.Timers.ElapsedEventHandler(timerDb_Elapsed);
		}

		/// <summary>
		/// Every minute, runs a query that returns no rows so that an open connection does not time
		/// out for idleness. On any failure the connection is dropped, so the next access to
		/// Connection opens a new one. This handler runs on a thread-pool thread, not the UI
		/// thread: it and the public methods that use the connection lock timerDb, so that the two
		/// threads never use the connection at once.
		/// </summary>
		void timerDb_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			lock (this.timerDb)
			{
				try 
				{
					// The field, not Connection: a tick queued before Dispose opens no connection.
					if (this.connection != null && this.connection.State == ConnectionState.Open) 
					{
						using (IDbCommand command = this.connection.CreateCommand()) 
						{
							command.CommandText = "Select Cle_Spectacle from Spectacle limit 0" ;
							command.CommandType = CommandType.Text;
							command.ExecuteNonQuery();
						}
					}
				}
				catch {
					this.connection = null;
				}
			}
		}

		/// <summary>
		/// Taking the lock makes Dispose wait for a running keep-alive tick to finish before it
		/// closes the connection. Errors from Close are swallowed.
		/// </summary>
		public void Dispose() {
			lock (this.timerDb) {
				// Stops the keep-alive, which would otherwise open the connection again.
				this.timerDb.Enabled = false;
				try {
					if (this.connection != null) {
						this.connection.Close();
					}
					this.connection = null;
				}
				catch { }
			}
		}

		/// <summary>
		/// Only seats whose zone differs are changed and, when changeEnBase is set, saved.
		/// UpdateSiegeToDb also rereads each saved seat. ZoneChanged fires once after the loop with
		/// the whole argument array, including seats that already had the zone. It does not fire
		/// when nothing changed or the array is empty. The render lists are left as they are.
		/// </summary>
		public void ChangeZone(string zone, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.LibelleZone != zone) {
					dataChanged = true;
					seg.LibelleZone = zone;
					if (changeEnBase) {
						UpdateSiegeToDb(seg, false);
					}
				}
			}
			if (dataChanged) {
				this.OnZoneChanged(siege);
			}
		}

		public event SiegeEventHandler ZoneChanged;

		protected virtual void OnZoneChanged(params SiegeData[] siege) {
			if (ZoneChanged != null) {
				ZoneChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// Same pattern as ChangeZone, but each changed seat also goes through RefreshSiege after
		/// any save. The lists are therefore rebuilt from the values just reread from the database.
		/// </summary>
		public void ChangeSerie(int cle_Serie, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.Cle_serie != cle_Serie) {
					seg.Cle_serie = cle_Serie;

					if (changeEnBase) { 
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
					}
					// Maj de seatsDataQuery
					this.RefreshSiege(seg);

					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnSerieChanged(siege);
			}			
		}

		public event SiegeEventHandler SerieChanged;

		protected virtual void OnSerieChanged(params SiegeData[] siege) {
			if (this.SerieChanged != null) {
				this.SerieChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// The Cle_Image property is compared, then the cle_Image field is set. UpdateSiegeToDb
		/// writes the image key only in Salle mode. In Representation mode the reread row supplies
		/// a constant 0 at column 29, so a saved seat comes back with key 0.
		/// </summary>
		public void ChangeImage(int cle_Image, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.Cle_Image != cle_Image) {
					seg.cle_Image = cle_Image;
                    if (changeEnBase) { 
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
					}
					// Maj de seatsDataQuery
					this.RefreshSiege(seg);

					dataChanged = true;
					
				}
			}
			if (dataChanged) {
				this.OnImageChanged(siege);
			}			
		}

		public event SiegeEventHandler ImageChanged;

		protected virtual void OnImageChanged(params SiegeData[] siege) {
			if (this.ImageChanged != null) {
				this.ImageChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// Like ChangeSerie. The floor key also scopes every duplicate test in VerifieSalle.
		/// </summary>
		public void ChangeEtage(int cle_Etage, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.Cle_etage != cle_Etage) {
					seg.Cle_etage = cle_Etage;
					if (changeEnBase) {
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
					}
					// Maj de seatsDataQuery
					this.RefreshSiege(seg);
					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnEtageChanged(siege);
			}			
		}

		public event SiegeEventHandler EtageChanged;

		protected virtual void OnEtageChanged(params SiegeData[] siege) {
			if (this.EtageChanged != null) {
				this.EtageChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// Like ChangeZone: changed seats are saved on request but not passed to RefreshSiege.
		/// </summary>
		public void ChangeDenomination(int cle_Denomination, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.Cle_denomination != cle_Denomination) {
					seg.Cle_denomination = cle_Denomination;
					if (changeEnBase) {
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
                    }
					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnDenominationChanged(siege);
			}			
		}

		public event SiegeEventHandler DenominationChanged;

		protected virtual void OnDenominationChanged(params SiegeData[] siege) {
			if (this.DenominationChanged != null) {
				this.DenominationChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// cle_pointacces is written only in Salle mode. In Representation mode the reread after a
		/// save reads the query's constant 0 at column 30, so a saved seat ends with point access
		/// 0.
		/// </summary>
		public void ChangePointAcces(int cle_PointAcces, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.Cle_PointAcces!= cle_PointAcces) {
					seg.Cle_PointAcces = cle_PointAcces;
					if (changeEnBase) {
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
					}
					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnPointAccesChanged(siege);
			}			
		}

		public event SiegeEventHandler PointAccesChanged;

		protected virtual void OnPointAccesChanged(params SiegeData[] siege) {
			if (this.PointAccesChanged != null) {
				this.PointAccesChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// Strings are compared by value, so null and an empty string count as different.
		/// VerifieSalle treats both as blank.
		/// </summary>
		public void ChangeNumPlace(string numPlace, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.NumeroPlace != numPlace) {
					seg.NumeroPlace = numPlace;
					if (changeEnBase) {
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
					}
					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnNumPlaceChanged(siege);
			}			
		}

		public event SiegeEventHandler NumPlaceChanged;

		protected virtual void OnNumPlaceChanged(params SiegeData[] siege) {
			if (this.NumPlaceChanged != null) {
				this.NumPlaceChanged(this, new SiegeEventArgs(siege));
			}
		}

		public void ChangeNumPlaceBis(string numPlaceBis, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.NumeroBis != numPlaceBis) {
					seg.NumeroBis = numPlaceBis;
					if (changeEnBase) {
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
					}
					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnNumPlaceBisChanged(siege);
			}			
		}

		public event SiegeEventHandler NumPlaceBisChanged;

		protected virtual void OnNumPlaceBisChanged(params SiegeData[] siege) {
			if (this.NumPlaceBisChanged != null) {
				this.NumPlaceBisChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// Row number and number within the row feed VerifieSalle's duplicate test, and changing
		/// them here does not re-run that test.
		/// </summary>
		public void ChangeNumRang(int numRang, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.NumeroDeRang != numRang) {
					seg.NumeroDeRang = numRang;
					if (changeEnBase) {
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
					}
					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnNumRangChanged(siege);
			}			
		}

		public event SiegeEventHandler NumRangChanged;

		protected virtual void OnNumRangChanged(params SiegeData[] siege) {
			if (this.NumRangChanged != null) {
				this.NumRangChanged(this, new SiegeEventArgs(siege));
			}
		}

		public void ChangeNumDansRang(int numDansRang, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.NumeroDansRang != numDansRang) {
					seg.NumeroDansRang = numDansRang;
					if (changeEnBase) {
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, false);
					}
					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnNumDansRangChanged(siege);
			}			
		}

		public event SiegeEventHandler NumDansRangChanged;

		protected virtual void OnNumDansRangChanged(params SiegeData[] siege) {
			if (this.NumDansRangChanged != null) {
				this.NumDansRangChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// The only Change method that asks UpdateSiegeToDb to write the status column.
		/// RefreshSiege then files the seat under its new status. For example, going from 1 to 3
		/// moves the seat from alReserve to alEdites.
		/// </summary>
		public void ChangeStatut(int statut, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				if (seg.Statut != statut) {
					seg.Statut = statut;

					if (changeEnBase) {
						// Ici enregistre en base.
						this.UpdateSiegeToDb(seg, true);
					}
					// Maj de seatsDataQuery
					this.RefreshSiege(seg);
					dataChanged = true;
				}
			}
			if (dataChanged) {
				this.OnStatutChanged(siege);
			}			
		}

		public event SiegeEventHandler StatutChanged;

		protected virtual void OnStatutChanged(params SiegeData[] siege) {
			if (this.StatutChanged != null) {
				this.StatutChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// Unlike the other Change methods there is no comparison. Every seat passed is set, saved
		/// on request and refreshed, and the event fires whenever at least one seat was given.
		/// RefreshSiege attaches the Contingent from htContingents, or null for a key of 0 or less.
		/// </summary>
		public void ChangeContingent(int cleContingent, bool changeEnBase, params SiegeData[] siege) {
			bool dataChanged = false;
			foreach (SiegeData seg in siege) {
				seg.Cle_contingent = cleContingent;

				if (changeEnBase) { 
					// Ici enregistre en base.
					this.UpdateSiegeToDb(seg, false);
				}
				// Maj de seatsDataQuery
				this.RefreshSiege(seg);
				dataChanged = true;
			}
			if (dataChanged) {
				this.OnContingentChanged(siege);
			}			
		}

		public event SiegeEventHandler ContingentChanged;

		protected virtual void OnContingentChanged(params SiegeData[] siege) {
			if (this.ContingentChanged != null) {
				this.ContingentChanged(this, new SiegeEventArgs(siege));
			}
		}

		/// <summary>
		/// Resets each selected seat's SelectionArrayIndex to -1 before emptying the list, so seats
		/// and list stay in step. Does nothing before LoadData or after Cleanup, when the list is
		/// null.
		/// </summary>
		public void ClearSelection() 
		{
			if (this.Selections != null) {
				foreach (int siegeIndex in this.Selections) {
					SiegeData seg = (SiegeData) this.alSieges[siegeIndex];
					seg.SelectionArrayIndex = -1;
				}
				this.Selections.Clear();
			}
		}  

		/// <summary>
		/// Builds one multi-table update for the seat's row: place_representation keyed by
		/// cle_placerepresentation in Representation mode, plan_place keyed by cle_place otherwise.
		/// The serie and contingent tables are joined on the seat's new keys, and a key with no
		/// match copies NULL. Status is written only when updateStatut is true. The seat is reread
		/// afterwards, and UpdateSiegeFromDB takes the same lock again, which a .NET Monitor allows
		/// on the same thread.
		/// </summary>
		public void UpdateSiegeToDb(SiegeData siege, bool updateStatut) {
			lock (this.timerDb) {
				IDbCommand updateCommand = this.Connection.CreateCommand();
				StringBuilder commandText = new StringBuilder();
				commandText.Append(" update ");
				if (this.Mode == Modes.Representation) {
					commandText.Append(" place_representation as p ");
				}
				else {
					commandText.Append(" plan_place as p ");
				}

				// The serie and contingent keys are bound twice, once as join conditions here and
				// once as values set on the row further on.
				commandText.Append(" left outer join serie as s on s.cle_serie = ?cleSerieBis left outer join contingent as c on c.cle_contingent = ?cleCtgBis ");
			
				IDbDataParameter p = updateCommand.CreateParameter();
				p.ParameterName = "cleSerieBis";
				p.Value = siege.Cle_serie;

				updateCommand.Parameters.Add(p);

				p = updateCommand.CreateParameter();
				p.ParameterName = "cleCtgBis";
				p.Value = siege.Cle_contingent;

				updateCommand.Parameters.Add(p);

				commandText.Append(" set  ");
				// Zone
				commandText.Append("  zone = ?zone");
				p = updateCommand.CreateParameter();
				p.ParameterName = "zone";
				p.DbType = DbType.String;
				p.Value = siege.LibelleZone;
				updateCommand.Parameters.Add(p);

				//cle serie
				commandText.Append(" , p.cle_serie = ?cleSerie");
				p = updateCommand.CreateParameter();
				p.ParameterName = "cleSerie";
				p.Value = siege.Cle_serie;
				updateCommand.Parameters.Add(p);

				// Representation rows store copies of the contingent and serie labels and colours,
				// taken from the joined rows; plan rows store the image key instead.
				if (this.Mode == Modes.Representation) {
					// cle_contingent
					commandText.Append(" , p.libelle_contingent = c.libelle_contingent ");
					commandText.Append(" , p.couleur_contingent = c.couleur_contingent ");
					commandText.Append(" , p.libelle_serie = s.libelle_serie ");
					commandText.Append(" , p.couleur_serie = s.couleur_serie ");
				}
				else {
					// cleImage
					commandText.Append(" , p.cleImage = ?cleimage");
					p = updateCommand.CreateParameter();
					p.ParameterName = "cleimage";
					p.Value = siege.cle_Image;
					updateCommand.Parameters.Add(p);
				}

				// cle_etage
				commandText.Append(" , p.cle_etage = ?cleEtage");
				p = updateCommand.CreateParameter();
				p.ParameterName = "cleEtage";
				p.Value = siege.Cle_etage;
				updateCommand.Parameters.Add(p);

				// cle_denomination
				commandText.Append(" , cle_denomination = ?cleDenom");
				p = updateCommand.CreateParameter();
				p.ParameterName = "cleDenom";
				p.Value = siege.Cle_denomination;
				updateCommand.Parameters.Add(p);

				if (this.Mode != Modes.Representation) {
					// cle_PointAcces
					commandText.Append(" , cle_pointacces = ?clepointacces");
					p = updateCommand.CreateParameter();
					p.ParameterName = "clepointacces";
					p.Value = siege.Cle_PointAcces;
					updateCommand.Parameters.Add(p);
				}

				// Num_Place
				commandText.Append(" , num_place = ?numPlace");
				p = updateCommand.CreateParameter();
				p.ParameterName = "numPlace";
				p.DbType = DbType.String;
				p.Value = siege.NumeroPlace;
				updateCommand.Parameters.Add(p);

				// Num_Place_Bis
				commandText.Append(" , num_place_bis = ?numBis");
				p = updateCommand.CreateParameter();
				p.ParameterName = "numBis";
				p.DbType = DbType.String;
				p.Value = siege.NumeroBis;
				updateCommand.Parameters.Add(p);

			
				// NumRang
				commandText.Append(" , num_rang = ?numRang");
				p = updateCommand.CreateParameter();
				p.ParameterName = "numRang";
				p.Value = siege.NumeroDeRang;
				updateCommand.Parameters.Add(p);

				// NumDansRang
				commandText.Append(" , num_dansrang = ?numDansRang");
				p = updateCommand.CreateParameter();
				p.ParameterName = "numDansRang";
				p.Value = siege.NumeroDansRang;
				updateCommand.Parameters.Add(p);

				// The status column is statut_place in performance rows and statut_defaut in plan
				// rows; both take the same parameter.
				if (updateStatut) {
					if (this.Mode == Modes.Representation) {
						// Statut
						commandText.Append(" , statut_place = ?statut");
						p = updateCommand.CreateParameter();
						p.ParameterName = "statut";
						p.Value = siege.Statut;
						updateCommand.Parameters.Add(p);
					}
					else {
						// Statut
						commandText.Append(" , statut_defaut = ?statut");
						p = updateCommand.CreateParameter();
						p.ParameterName = "statut";
						p.Value = siege.Statut;
						updateCommand.Parameters.Add(p);
					}
				}

				commandText.Append(" , p.cle_contingent = ?cleCtg");
				p = updateCommand.CreateParameter();
				p.ParameterName = "cleCtg";
				p.Value = siege.Cle_contingent;
				updateCommand.Parameters.Add(p);

				commandText.Append(" where ");
				if (this.Mode == Modes.Representation) {
					commandText.Append(" cle_placerepresentation = ?clePR ");

					p = updateCommand.CreateParameter();
					p.ParameterName = "clePR";
					p.Value = siege.Cle_PlaceRep;
					updateCommand.Parameters.Add(p);
				}
				else {
					commandText.Append(" cle_place = ?clePlace");
					p = updateCommand.CreateParameter();
					p.ParameterName = "clePlace";
					p.Value = siege.Cle_place;
					updateCommand.Parameters.Add(p);
				}
				updateCommand.CommandText = commandText.ToString();
				updateCommand.ExecuteNonQuery();

				// Rereading after the write puts what was stored into the seat, including labels
				// and colours copied by the joins.
				this.UpdateSiegeFromDB(siege);

			}
		}

		/// <summary>
		/// Clearing tmpContingent forces a fresh htContingents lookup. Each seat is taken out of
		/// every render list it is in and filed again from its current type, access flag and
		/// status. Selections and Invalides are not touched.
		/// </summary>
		public void RefreshSiege(params SiegeData[] sieges) {
			this.tmpContingent = null;
			foreach (SiegeData s in sieges) {
				this.rempliTableauxRenderSiege(s);
			}
		}

		/// <summary>
		/// Reuses the full load query, narrowed by an extra "and" condition on the seat's key, so
		/// columns arrive in the positions readSeatData and readSeatDataSalle expect. Fields are
		/// overwritten on the existing object, and its Index and list slots stay. If no row
		/// matches, the seat is left unchanged. Whether coordinates are float is judged from the
		/// first row's m00 value.
		/// </summary>
		public void UpdateSiegeFromDB(SiegeData siege) {
			lock (this.timerDb) {
				// Maj de seatsDataQuery
				string queryGetSiegesData = null ;
				if (this.Mode == Modes.Representation) {
					queryGetSiegesData = this.getSeatsDataQuery(" and PR.cle_placerepresentation = " + siege.Cle_PlaceRep);
				}
				else {
					queryGetSiegesData = this.getSeatsDataSalleQuery(" and PP.cle_place = " + siege.Cle_place);
				}

				IDbCommand command = this.Connection.CreateCommand() ;
				command.CommandText = queryGetSiegesData ;

				using(IDataReader dr = command.ExecuteReader()) {
					bool first = true;
					bool typeFloat = true;
					while (dr.Read()) {
						if (first) {
							typeFloat = (dr[0] is float);
							first = false;
						}

						if (this.Mode == Modes.Representation) {
							this.readSeatData(dr, siege, typeFloat);
						}
						else {
							this.readSeatDataSalle(dr, siege, typeFloat);
						}
					}
				}
			}
		}

		public Salle Salle {
			get {
				return this.salle;
			}
		}

		public Hashtable Contingents {
			get {
				return this.htContingents;
			}
		}

		#region IRenderModel Members

		IImageData IRenderModel.GetImageDataPourNiveauZoomEtType(TypesImage type, NiveauZoom niveauZoom) {
			return this.GetImageDataPourNiveauZoomEtType(type, niveauZoom);
		}
		/// <summary>
		/// Looks up the zoom level first, then the image type. Returns null when no table is loaded
		/// or either level lacks an entry. After LoadData, images stored under NiveauZoom.Tous are
		/// also found under Rapproche, Ajuste and Travail.
		/// </summary>
		public ImageData GetImageDataPourNiveauZoomEtType(TypesImage type, NiveauZoom niveauZoom) {
			if (this.ImageDatas == null) {
				return null;
			}
			Hashtable hImageTypes = (Hashtable) this.ImageDatas[niveauZoom];
			ImageData imgTmp = null;
			if (hImageTypes != null) {
				imgTmp = (ImageData) hImageTypes[type];
			}
			return imgTmp;
		}

		#endregion

		/// <summary>
		/// ready is cleared first, so a caller checking Ready stops using the lists. Every queued
		/// image is disposed, which also releases files that Image.FromFile keeps open. Then image
		/// references, the image table and all render lists are dropped. alDecors and the
		/// connection are kept, and LoadData must run again before the lists can be used.
		/// </summary>
		public virtual void Cleanup() {
			this.ready = false;

			this.alSieges = null;
			while (this.DisposableQueue.Count > 0) {
				IDisposable disposable = this.DisposableQueue.Dequeue() as IDisposable;
				disposable.Dispose();
				disposable = null;
			}
			if (this.htContingents != null) {
				foreach (Contingent ctg in this.htContingents.Values) {
					if (ctg.imageContingent != null) {
						ctg.imageContingent = null;
					}
				}
			}

			this.imageDatas = null;

			this.alSelection = null;
			this.alFauteuils = null;
			this.alStrapontins = null;
			this.alEdites = null;
			this.alEnCours = null;
			this.alEuro = null;
			this.alIndisp = null;
			this.alReserve = null;
			this.alExporte = null;
			this.alAcces = null;
			this.alInvalides = null;

			this.htContingents = null;

			if (this.imageMasqueContingent != null) {
				this.imageMasqueContingent.Dispose();
			}
			this.imageMasqueContingent = null;
		}

		#region PROPERTIES
		/// <summary>
		/// The list properties return the live ArrayLists, not copies; entries are positions in
		/// Sieges. They are null before LoadData and after Cleanup.
		/// </summary>
		public IList Fauteuils {
			get {
				return this.alFauteuils;
			}
		}
		public IList Strapontins {
			get {
				return this.alStrapontins;
			}
		}
		public IList Edites {
			get {
				return this.alEdites;
			}
		}
		public IList EnCours {
			get {
				return this.alEnCours;
			}
		}
		public IList Selections {
			get {
				return this.alSelection;
			}
		}
		/// <summary>
		/// Backed by alEuro, which holds seats with status 2.
		/// </summary>
		public IList Payes {
			get {
				return this.alEuro;
			}
		}
		public IList Indisponibles {
			get {
				return this.alIndisp;
			}
		}
		public IList Reserves {
			get {
				return this.alReserve;
			}
		}
		public IList Invalides {
			get {
				return this.alInvalides;
			}
		}
		public IList Decors {
			get {
				return this.alDecors;
			}
		}
		/// <summary>
		/// Holds seats with status 6 and status 7 alike.
		/// </summary>
		public IList Exportes {
			get {
				return this.alExporte;
			}
		}
		public IList LesAcces {
			get {
				return this.alAcces;
			}
		}
		#endregion

		#region Remplit les tableaux de rendu.
		/// <summary>
		/// Creates fresh lists sized to the seat count, then files each seat in load order. Because
		/// the lists start empty, every seat's slot fields must be -1 on entry; otherwise the
		/// removal step would index into empty lists. htContingents must already be loaded.
		/// tmpContingent is reset for each seat, so each seat does its own lookup.
		/// </summary>
		private void rempliTableauxRender() {
			try {
				this.alSelection = new ArrayList(this.alSieges.Count);
				this.alFauteuils = new ArrayList(this.alSieges.Count);
				this.alStrapontins = new ArrayList(this.alSieges.Count);
				this.alEdites = new ArrayList(this.alSieges.Count);
				this.alEnCours = new ArrayList(this.alSieges.Count);
				this.alEuro = new ArrayList(this.alSieges.Count);
				this.alIndisp = new ArrayList(this.alSieges.Count);
				this.alReserve = new ArrayList(this.alSieges.Count);
				this.alInvalides = new ArrayList(this.alSieges.Count);
				this.alExporte = new ArrayList(this.alSieges.Count);
				this.alAcces = new ArrayList(this.alSieges.Count);
	
				for (int i = 0; i < this.alSieges.Count; i++) {
					this.tmpContingent = null;
					SiegeData siege = (SiegeData) this.alSieges[i];
					this.rempliTableauxRenderSiege(siege);
				}
			} catch(Exception e){
				throw new Exception("RenderModel.rempliTableauxRender:" + e.Message + "\n" + e.StackTrace, e);
			}

		}
		#endregion

		/// <summary>
		/// Moves one seat to the lists matching its current values: eight removal blocks take it
		/// out of any list it is in, then it is added back. Each removal is swap-with-last. For
		/// example, alReserve holds [4, 9, 12] and seat 9 has ReserveArrayIndex 1. Seat 12 moves to
		/// slot 1 and gets index 1, the list becomes [4, 12], and seat 9 gets -1. If the seat is
		/// itself last, its index is set to -1 at the end. List order is not kept.
		/// </summary>
		private void rempliTableauxRenderSiege(SiegeData siege) {
			if (siege.strapontinArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alStrapontins[this.alStrapontins.Count - 1]];
				this.alStrapontins[siege.strapontinArrayIndex] = this.alStrapontins[this.alStrapontins.Count - 1];
				tmpSiegeData.strapontinArrayIndex = siege.strapontinArrayIndex;
				this.alStrapontins.RemoveAt(this.alStrapontins.Count - 1);
				siege.strapontinArrayIndex = -1;
			}

			if (siege.fauteuilArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alFauteuils[this.alFauteuils.Count - 1]];
				this.alFauteuils[siege.fauteuilArrayIndex] = this.alFauteuils[this.alFauteuils.Count - 1];
				tmpSiegeData.fauteuilArrayIndex = siege.fauteuilArrayIndex;
				this.alFauteuils.RemoveAt(this.alFauteuils.Count - 1);
				siege.fauteuilArrayIndex = -1;
			}

			if (siege.ReserveArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alReserve[this.alReserve.Count - 1]];
				this.alReserve[siege.ReserveArrayIndex] = this.alReserve[this.alReserve.Count - 1];
				tmpSiegeData.ReserveArrayIndex = siege.ReserveArrayIndex;
				this.alReserve.RemoveAt(this.alReserve.Count - 1);
				siege.ReserveArrayIndex = -1;
			}

			if (siege.EuroArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alEuro[this.alEuro.Count - 1]];
				this.alEuro[siege.EuroArrayIndex] = this.alEuro[this.alEuro.Count - 1];
				tmpSiegeData.EuroArrayIndex = siege.EuroArrayIndex;
				this.alEuro.RemoveAt(this.alEuro.Count - 1);
				siege.EuroArrayIndex = -1;
			}

			if (siege.EditeArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alEdites[this.alEdites.Count - 1]];
				this.alEdites[siege.EditeArrayIndex] = this.alEdites[this.alEdites.Count - 1];
				tmpSiegeData.EditeArrayIndex = siege.EditeArrayIndex;
				this.alEdites.RemoveAt(this.alEdites.Count - 1);
				siege.EditeArrayIndex = -1;
			}
			if (siege.ExporteArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alExporte[this.alExporte.Count - 1]];
				this.alExporte[siege.ExporteArrayIndex] = this.alExporte[this.alExporte.Count - 1];
				tmpSiegeData.ExporteArrayIndex = siege.ExporteArrayIndex;
				this.alExporte.RemoveAt(this.alExporte.Count - 1);
				siege.ExporteArrayIndex = -1;
			}

			if (siege.AccesArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alAcces[this.alAcces.Count - 1]];
				this.alAcces[siege.AccesArrayIndex] = this.alAcces[this.alAcces.Count - 1];
				tmpSiegeData.AccesArrayIndex = siege.AccesArrayIndex;
				this.alAcces.RemoveAt(this.alAcces.Count - 1);
				siege.AccesArrayIndex = -1;
			}

			if (siege.IndispArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alIndisp[this.alIndisp.Count - 1]];
				this.alIndisp[siege.IndispArrayIndex] = this.alIndisp[this.alIndisp.Count - 1];
				tmpSiegeData.IndispArrayIndex = siege.IndispArrayIndex;
				this.alIndisp.RemoveAt(this.alIndisp.Count - 1);
				siege.IndispArrayIndex = -1;
			}

			if (siege.EnCoursArrayIndex != -1) {
				SiegeData tmpSiegeData = (SiegeData) this.alSieges[(int) this.alEnCours[this.alEnCours.Count - 1]];
				this.alEnCours[siege.EnCoursArrayIndex] = this.alEnCours[this.alEnCours.Count - 1];
				tmpSiegeData.EnCoursArrayIndex = siege.EnCoursArrayIndex;
				this.alEnCours.RemoveAt(this.alEnCours.Count - 1);
				siege.EnCoursArrayIndex = -1;
			}

			// The contingent is reattached from its key. A key of 0 or less leaves null, and a key
			// absent from htContingents also gives null, since a Hashtable returns null for a
			// missing key.
			siege.contingent = null;
			if (siege.Cle_contingent > 0) {
				siege.contingent = null;
				if (this.tmpContingent == null || siege.Cle_contingent != this.tmpContingent.cle) {
					this.tmpContingent = (Contingent) this.htContingents[siege.Cle_contingent];
				}
				siege.contingent = this.tmpContingent;
			}

			// Type values above 8 go to alStrapontins and all others to alFauteuils, so every seat
			// is in exactly one of the two.
			if (siege.typeFauteuil > 8) {
				siege.strapontinArrayIndex = this.alStrapontins.Add(siege.Index);
			}
			else {
				siege.fauteuilArrayIndex = this.alFauteuils.Add(siege.Index);
			}

			if (siege.Acces) {
				siege.AccesArrayIndex = this.alAcces.Add(siege.Index);
			}

			// Status 1 files in alReserve, 2 in alEuro, 3 in alEdites, 4 in alIndisp, both 6 and 7
			// in alExporte, and 0 nowhere.
			switch (siege.Statut) {
				case 1:
					siege.ReserveArrayIndex = this.alReserve.Add(siege.Index);
					break;
				case 2:
					siege.EuroArrayIndex = this.alEuro.Add(siege.Index);
					break;
				case 3:
					siege.EditeArrayIndex = this.alEdites.Add(siege.Index);
					break;
				case 4:
					siege.IndispArrayIndex = this.alIndisp.Add(siege.Index);
					break;
				case 6:
					siege.ExporteArrayIndex = this.alExporte.Add(siege.Index);
					break;
				case 7:
					siege.ExporteArrayIndex = this.alExporte.Add(siege.Index);
					break;
				case 0:
					break;
				// Any other status is read as 10 plus a holder key. The key is NumeroPoste when
				// the ini remote setting is not "-1", else CleUtilisateur. Example with key 5:
				// status 15 files in alEnCours, status 23 in alReserve, and status 5, 8 or 9
				// nowhere. A new ini object is created for each seat that reaches this branch.
				default:
					SatSpecIni iniFile = new SatSpecIni();
					string iRemoteDp = iniFile.RemoteDesktopProtocol;
					int clePoste;
					if (iRemoteDp != "-1") {
						clePoste = this.NumeroPoste;
					}
					else {
						clePoste = this.CleUtilisateur;
					}
					if (siege.Statut - clePoste - 10 == 0) {
						siege.EnCoursArrayIndex = this.alEnCours.Add(siege.Index);
					}
					else {
						if (siege.Statut >= 10) {
							siege.ReserveArrayIndex = this.alReserve.Add(siege.Index);
						}
					}

					break;
			}

		}

		/// <summary>
		/// Replaces htContingents with a table keyed by contingent key, one Contingent per row; a
		/// repeated key keeps the last row read. It must run before rempliTableauxRender, which
		/// resolves seat contingents from this table. Read errors are rethrown wrapped, and the
		/// reader is closed on every path.
		/// </summary>
		private void initializeContingents() { 
			this.htContingents = new Hashtable();
			using (IDataReader drDenoms = this.getContingentsData()) {
				try {
					while (drDenoms.Read()) {
						this.readContingentData(drDenoms);
					}
				}
				catch (Exception e) {
					drDenoms.Close();
					throw new Exception("RenderModel.initializeContingents:" + e.Message + "\n" + e.StackTrace, e);
				}
				finally {
					drDenoms.Close();
				}
			}
		}

		/// <summary>
		/// Mode follows cleRepresentation, so this reads performance rows for a performance and
		/// plan rows otherwise.
		/// </summary>
		private void initializeSeats() {
			if (this.Mode == Modes.Representation) {
				this.initializeSeatsDataRepres();
			}
			else if (this.Mode == Modes.Salle) {
				this.initializeSeatsDataSalle();
			}
		}

		/// <summary>
		/// Reads plan rows with fauteuil 0 that have coordinates; each DecorsData records its
		/// position in alDecors. LoadData calls this only in degraded mode, so otherwise alDecors
		/// stays empty.
		/// </summary>
		private void initializeDecors() {
			using (IDataReader drDecors = this.getDecorsDataSalle()) {
				try {
					while (drDecors.Read()) {
						DecorsData data = new DecorsData();
						data.Salle = this.salle;
						this.readDecorsDataSalle(drDecors, data);
						data.Index = this.alDecors.Add(data);
					}
				}
				catch (Exception e) {
					drDecors.Close();
					throw new Exception("RenderModel.initializeDecors:", e.InnerException);
				}
				finally {
					drDecors.Close();
				}
			}
		}

		/// <summary>
		/// Builds the performance seat query. Readers use column positions, so the select list
		/// order is fixed: 0 to 3 matrix, 4 and 5 position, 6 and 7 colours, 8 type, through 31 for
		/// Acces. The where text is appended after the base conditions and must start with "and";
		/// null appends nothing. Keys are concatenated as integers.
		/// </summary>
		private string getSeatsDataQuery(string where) {
			StringBuilder commandText = new StringBuilder();
				
			commandText.Append("select PR.m00");
			commandText.Append(" ,PR.m01");
			commandText.Append(" ,PR.m10");
			commandText.Append(" ,PR.m11");
			// When the venue's coordinate flag is non-zero the stored dx and dy are used;
			// otherwise raw x and y are, and LoadData rescales them later.
			commandText.Append(" ,case when S.DirectX <> 0 then PR.dx else PR.x  end as dx");
			commandText.Append(" ,case when S.DirectX <> 0 then PR.dy else PR.y  end as dy");
			commandText.Append(" ,coalesce(PR.Couleur_serie, 16777215) as Couleur_serie");
			commandText.Append(" ,PR.Couleur_Contingent");
			commandText.Append(" ,PR.Type");
			commandText.Append(" ,PR.Num_Rang");
			commandText.Append(" ,PR.Num_DansRang");
			commandText.Append(" ,PR.STATUT_PLACE");
			commandText.Append(" ,PR.Libelle_Denomination");
			commandText.Append(" ,PR.TypeImage ");

			commandText.Append(" ,PR.Cle_Etage");
			commandText.Append(" ,PR.Libelle_Etage");
			commandText.Append(" ,PR.Cle_Contingent");
			commandText.Append(" ,PR.Libelle_Contingent");
			commandText.Append(" ,PR.Cle_Serie");
			commandText.Append(" ,PR.Libelle_Serie ");

			commandText.Append(" ,PR.Cle_PlaceRepresentation");
			commandText.Append(" ,PR.Cle_Denomination");
			commandText.Append(" ,PR.Num_Place");
			commandText.Append(" ,PR.Zone");
			commandText.Append(" ,PR.Num_Place_Bis");
			commandText.Append(" ,PR.cle_bloc");
			commandText.Append(" ,LR.cle_lignereservation");
			commandText.Append(" ,LR.cle_reservation");
			commandText.Append(" ,S.DirectX");
			commandText.Append(" ,0 as Cle_Image");
			commandText.Append(" ,0 as Cle_PointAcces ");
			if (this.Acces == true) {
				commandText.Append(" ,COALESCE(ACCES.CLE,0) as Acces");
			}
			else {
				commandText.Append(" ,0 as Acces");
			}
			
			commandText.Append(" from PLACE_REPRESENTATION as PR ");
			commandText.Append(" inner join Salle as S on S.Cle_Salle = PR.Cle_Salle ");
			// Reservation lines with status 2 are left out. The group by keeps one row per seat
			// even when several lines or access rows join.
			commandText.Append(" left outer join LIGNE_RESERVATION as LR on LR.Cle_placerepresentation = PR.cle_placerepresentation and LR.statut_lignereservation <> 2 ");
			if (this.Acces == true) {
				commandText.Append(" LEFT OUTER JOIN ACCES ON ACCES.CLE_LIGNERESERVATION=LR.CLE_LIGNERESERVATION");

			}
			commandText.Append(" where PR.Cle_Representation = ");
			commandText.Append(this.CleRepresentation);
			commandText.Append(" and num_place <> '' and not (num_place is null) and fauteuil<>0 ");
			commandText.Append("  ");
			commandText.Append(where);
			commandText.Append(" group by PR.cle_placerepresentation");
			commandText.Append(" order by PR.cle_contingent, Type, cle_bloc, m01");

			return commandText.ToString();
		}

		/// <summary>
		/// Returns true only when the venue's plan was modified after the date held in Salle, and
		/// then copies the newer factor and date into Salle. A false result leaves both untouched.
		/// getDatabaseImages uses the result to decide whether to rewrite the cache file. The casts
		/// need a float factor column and a datetime date column.
		/// </summary>
		private bool getLastFacteurSalle() {
			IDbCommand command = this.Connection.CreateCommand();
			command.CommandText = " select facteurSiegeSalle, dateModificationPlan from SALLE where cle_salle = ?cleSalle and dateModificationPlan > ?dateModificationPlan";
			IDataParameter p = command.CreateParameter();
			p.ParameterName = "cleSalle";
			p.Value = this.CleSalle;
			command.Parameters.Add(p);

			p = command.CreateParameter();
			p.ParameterName = "dateModificationPlan";
			p.Value = this.salle.DateDerniereModification;
			p.DbType = DbType.DateTime;
			command.Parameters.Add(p);

			try {
				using(IDataReader dr = command.ExecuteReader()) {
					if (dr.Read()) {
						this.salle.FacteurSalle = (float) dr["facteurSiegeSalle"];
						this.salle.DateDerniereModification = (DateTime) dr["dateModificationPlan"];
						dr.Close();
						return true;
					}
				}
			} catch(Exception e) {
				throw new Exception("RenderModel.getLastFacteurSalle:" + e.Message + "\n" + e.StackTrace, e);
			}
			return false;
		}

		/// <summary>
		/// The caller owns and must close the returned reader; the shared connection cannot run
		/// another command while it is open.
		/// </summary>
		private IDataReader getSeatsData() {
			IDbCommand command = this.Connection.CreateCommand();
			command.CommandText = this.getSeatsDataQuery(null);
			return command.ExecuteReader();
		}

		/// <summary>
		/// This query must keep the same column positions as getSeatsDataQuery, because
		/// readSeatDataSalle reads by index. The extra `where` text is added to the outer where
		/// clause.
		/// </summary>
		private string getSeatsDataSalleQuery(string where) {
			StringBuilder commandText = new StringBuilder();
				
			commandText.AppendLine("select ");
			commandText.AppendLine(" coalesce(CP.m00, 0.0) as m00");
			commandText.AppendLine(" ,coalesce(CP.m01, 0.0) as m01 ");
			commandText.AppendLine(" ,coalesce(CP.m10, 0.0) as m10");
			commandText.AppendLine(" ,coalesce(CP.m11, 0.0) as m11");
			// Without a coordinates row the matrix reads as 0, and x and y fall back to the plan's
			// own X and Y.
			commandText.AppendLine(" ,coalesce(CP.x, PP.X + 0.0) as x");
			commandText.AppendLine(" ,coalesce(CP.y, PP.y + 0.0) as y");
			commandText.AppendLine(" ,coalesce(S.Couleur_serie, 16777215) as Couleur_serie");
			commandText.AppendLine(" ,C.Couleur_Contingent");
			commandText.AppendLine(" ,PP.Type");
			commandText.AppendLine(" ,PP.Num_Rang");
			commandText.AppendLine(" ,PP.Num_DansRang");
			commandText.AppendLine(" ,PP.Statut_defaut");
			commandText.AppendLine(" ,DE.Libelle_Denomination");

			commandText.AppendLine(" ,C.TypeImage");

			commandText.AppendLine(" ,ET.Cle_Etage");
			commandText.AppendLine(" ,ET.Libelle_Etage");
			commandText.AppendLine(" ,Coalesce(C.Cle_Contingent, 0) as Cle_Contingent ");
			commandText.AppendLine(" ,Coalesce(C.Libelle_Contingent, 'Hors Contingent') as LibelleContingent ");
			commandText.AppendLine(" ,S.Cle_Serie");
			commandText.AppendLine(" ,S.Libelle_Serie ");

			commandText.AppendLine(" ,PP.Cle_PLACE");
			commandText.AppendLine(" ,DE.Cle_Denomination");
			commandText.AppendLine(" ,PP.Num_Place");
			commandText.AppendLine(" ,PP.Zone");
			commandText.AppendLine(" ,PP.Num_Place_Bis");
			commandText.AppendLine(" ,PP.Cle_Bloc");
			// These constant columns keep the positions shared with the performance query;
			// readSeatDataSalle does not read positions 26, 27 or 31.
			commandText.AppendLine(" ,0 as cle_lignereservation");
			commandText.AppendLine(" ,0 as cle_reservation");
			commandText.AppendLine(" ,Salle.DirectX");
			commandText.AppendLine(" ,PP.CleImage ");
			commandText.AppendLine(" ,PP.Cle_PointAcces");
			commandText.AppendLine(" ,0 as Acces");

			commandText.Append(" from Salle inner join PLAN_PLACE as PP on PP.cle_salle = Salle.cle_salle and PP.Cle_Salle = ");
			commandText.Append(this.CleSalle);
			commandText.AppendLine(" left outer join COORDONNEES_PLACE as CP on (PP.Cle_Place = CP.Cle_Place and PP.fauteuil <> 0 ");
			commandText.AppendLine(" ) ");
			commandText.AppendLine(" left outer join ETAGE as ET on (PP.Cle_Etage = ET.Cle_Etage) ");
			commandText.AppendLine(" left outer join SERIE as S on (S.Cle_Serie = PP.Cle_Serie) ");
			commandText.AppendLine(" left outer join CONTINGENT as C on (C.Cle_Contingent = PP.Cle_Contingent) ");
			commandText.AppendLine(" left outer join DENOMINATION as DE on (DE.Cle_Denomination = PP.Cle_Denomination) ");
			// With the coordinate flag set, only seats with a coordinates row are kept; without
			// it, types 1 to 16 are kept, the same range used for rescaling.
			commandText.AppendLine(" where ( (Salle.DirectX <> 0 and CP.Cle_Place is not null) or (Salle.DirectX = 0 and PP.type > 0 and PP.type < 17)) ");
			commandText.Append("  ");
			commandText.AppendLine(where);
			commandText.AppendLine(" order by C.cle_Contingent, PP.Type, PP.Cle_bloc, CP.m01");
			return commandText.ToString();
		}

		/// <summary>
		/// Position 6 is the type and 7 the place key, as readDecorsDataSalle expects. The venue
		/// filter sits inside the join condition.
		/// </summary>
		private string getDecorsDataSalleQuery() {
			StringBuilder commandText = new StringBuilder();
				
			commandText.Append("SELECT CP.M00");
			commandText.Append(" ,CP.M01");
			commandText.Append(" ,CP.M10");
			commandText.Append(" ,CP.M11");
			commandText.Append(" ,CP.X");
			commandText.Append(" ,CP.Y");
			commandText.Append(" ,PP.TYPE");
			commandText.Append(" ,PP.CLE_PLACE");
			commandText.Append(" ,PP.CLE_SALLE");

			commandText.Append(" FROM PLAN_PLACE AS PP ");
			commandText.Append(" INNER JOIN COORDONNEES_PLACE AS CP ON (PP.CLE_PLACE = CP.CLE_PLACE AND PP.FAUTEUIL=0 AND PP.CLE_SALLE = ");
			commandText.Append(this.CleSalle);
			commandText.Append(" ) ");
			commandText.Append(" ORDER by PP.TYPE, PP.CLE_BLOC, CP.M01");
			return commandText.ToString();
		}

		private IDataReader getSeatsDataSalle() {
			IDbCommand command = this.Connection.CreateCommand();
			command.CommandText = this.getSeatsDataSalleQuery(null);
			return command.ExecuteReader();
		}
		private IDataReader getDecorsDataSalle() {
			IDbCommand command = this.Connection.CreateCommand();
			command.CommandText = this.getDecorsDataSalleQuery();
			return command.ExecuteReader();
		}

		/// <summary>
		/// Joins each contingent to the current user's rights row, if any; columns 2 and 3 become
		/// -1 when there is none. The reader is returned open for initializeContingents to drain
		/// and close.
		/// </summary>
		private IDataReader getContingentsData() {
			StringBuilder commandText = new StringBuilder();

			commandText.Append("select Couleur_Contingent, C.Cle_Contingent, coalesce(DC.DROIT_CONTINGENTEMENT, -1), coalesce(DC.DROIT_DECONTINGENTEMENT, -1), typeimage, libelle_contingent ");
			commandText.Append(" from CONTINGENT as C ");
			commandText.Append(" left outer join DROIT_CONTINGENT as DC on ( DC.Cle_Contingent = C.Cle_Contingent ");
			commandText.Append(" and Cle_Utilisateur = ");
			commandText.Append(this.CleUtilisateur);
			commandText.Append(" ) ");

			IDbCommand command = this.Connection.CreateCommand();
			command.CommandText = commandText.ToString();
			return command.ExecuteReader();
		}

		/// <summary>
		/// A missing right is coalesced to -1, so only an explicit 0 denies contingenting or
		/// decontingenting. Both -1 and 1 grant it. The rights are compared as numbers, whatever
		/// integer type the coalesce gives; the other casts are exact: the column types must match
		/// int, sbyte and string.
		/// </summary>
		private void readContingentData(IDataReader dr) {
			Contingent ctg = new Contingent();
			ctg.couleur = ColorTranslator.FromOle((int) dr[0]);
			ctg.cle = (int) dr[1];
			ctg.droitContingentement = Convert.ToInt32(dr[2]) != 0;
			ctg.droitDecontingentement = Convert.ToInt32(dr[3]) != 0;
			ctg.type = (sbyte) dr[4];
			ctg.nom = (string) dr[5];
			this.htContingents[ctg.cle] = ctg;
		}

		/// <summary>
		/// Builds the connection string from the values stored by InitializeDatabase and opens the
		/// connection on first access; later calls return the same object. The getter takes no lock
		/// itself and relies on its callers holding the lock on timerDb.
		/// </summary>
		public IDbConnection Connection {
			get {
				if (connection == null) {
					MySql.Data.MySqlClient.MySqlConnectionString csb = new MySql.Data.MySqlClient.MySqlConnectionString();
					csb.Database = this.Database;
					csb.Host = this.Serveur;
					csb.Password = this.Password;
					csb.User = this.UserName;
					csb.Port = (uint) this.Port;

					connection = new MySqlConnection(csb.ConnectionString);
					connection.Open();
				}
				
				return connection;
			}
		}


		/// <summary>
		/// The type of the first row's m00 value decides, for all rows, whether the matrix columns
		/// are read as float. Each seat is tied to the shared Salle and gets its position in
		/// alSieges as Index.
		/// </summary>
		private void initializeSeatsDataRepres() {
			using (IDataReader drSeats = this.getSeatsData()) {
				try {
					bool first = true;
					bool typeFloat = true;
					while (drSeats.Read()) {
						if (first) {
							typeFloat = (drSeats[0] is float);
							first = false;
						}
						SiegeData data = new SiegeData();
						data.Salle = this.salle;
						this.readSeatData(drSeats, data, typeFloat);
						data.Index = this.alSieges.Add(data);
					}
				}
				catch (Exception e) {
					throw new Exception("RenderModel.initializeSeatsDataRepres:" + e.Message + "\n" + e.StackTrace, e);
				}
				finally {
					drSeats.Close();
				}
			}
		}

		private void initializeSeatsDataSalle() {
			using (IDataReader drSeats = this.getSeatsDataSalle()) {
				try {
					bool first = true;
					bool typeFloat = true;
					while (drSeats.Read()) {
						if (first) {
							typeFloat = (drSeats[0] is float);
							first = false;
						}
						SiegeData data = new SiegeData();
						data.Salle = this.salle;
						this.readSeatDataSalle(drSeats, data, typeFloat);
						data.Index = this.alSieges.Add(data);
					}
				}
				catch (Exception e) {
					drSeats.Close();
					throw new Exception("RenderModel.initilizeSeatsDataSalle:" + e.Message + "\n" + e.StackTrace, e);
				}
				finally {
					drSeats.Close();
				}
			}
		}

		public int CleUtilisateur {
			get {return this.cleUtilisateur;}
		}

		public int CleSalle {
			get {return this.cleSalle;}
		}

		public int CleRepresentation {
			get {return this.cleRepresentation;}
		}

		public int CleBloc {
			get {return this.cleBloc;}
			set {this.cleBloc = value;}
		}

		public bool ModeDegrade {
			get {return this.modeDegrade;}
			set {this.modeDegrade = value;}
		}

		public bool Acces {
			get {return this.acces;}
			set {this.acces = value;}
		}

		public int NumeroPoste {
			get {return this.numeroPoste;}
		}

		public int Port {
			get { return this.port; }
		}

		public string Serveur {
			get { return this.serveur; }
		}

		public string Database {
			get { return this.database; }
		}

		public string UserName {
			get { return this.userName; }
		}
			
		public string Password {
			get { return this.password; }
		}


		/// <summary>
		/// Reads one performance row by column position. Matrix values are read only when they
		/// arrive as float; otherwise they stay 0. Nullable columns are copied only when not
		/// DBNull, so a seat being reread keeps its old value for a column that comes back NULL.
		/// </summary>
		private void readSeatData(IDataReader dr, SiegeData s, bool floatType) {
			object tmpRes;
			float m00 = 0f, m01 = 0f, m10 = 0f, m11 = 0f, dx = 0f, dy = 0f;
			if (floatType) {
				m00 = (float) dr[0];
				m01	= (float) dr[1];
				m10 = (float) dr[2];
				m11 = (float) dr[3];
			}
			tmpRes = dr[4];
			// Position columns are accepted as Int32, Int64 or double; for example, a long dx of
			// 120 becomes 120f. Any other type leaves both at 0.
			if(dr[4] is Int32) {
				dx = (Int32)dr[4];
				dy = (Int32)dr[5];
			}
			else if(dr[4] is long) {
				dx = (Int64)dr[4];
				dy = (Int64)dr[5];
			}
			else if(dr[4] is double) {
				dx = (Single)(double)dr[4];
				dy = (Single)(double)dr[5];
			}

			s.setData(m00, m01, m10, m11, dx, dy);
			s.typeFauteuil = (sbyte) dr[8];
			s.NumeroDeRang = (int) dr[9];
			s.NumeroDansRang = (int) dr[10];
			s.Statut = (int) dr[11];
			s.Cle_PlaceRep = (int) dr[20];
			s.NumeroPlace = (string) dr[22];
			s.LibelleZone = (string) dr[23];
			tmpRes = dr[24] ;
			if (tmpRes != DBNull.Value)
				s.NumeroBis = (string) dr[24];
			tmpRes = dr[16];
			if (tmpRes != DBNull.Value) {
				s.Cle_contingent = (int) dr[16];
				s.couleurContingent = ColorTranslator.FromOle((int) dr[7]);
				s.typeImageContingent = (sbyte) dr[13];
				s.LibelleContingent = (string) dr[17];
			}
			tmpRes = dr[14];
			if (tmpRes != DBNull.Value) {
				s.Cle_etage = (int) tmpRes;
				s.LibelleEtage = (string) dr[15];
			}
			tmpRes = dr[18] ;
			if (tmpRes != DBNull.Value) {
				s.Cle_serie = (int) dr[18];
				s.LibelleSerie = (string) dr[19];
				tmpRes = dr[6];
				// The cast requires the coalesced colour column to arrive as Int64 before it is
				// narrowed to int for FromOle.
				s.couleurSerie = ColorTranslator.FromOle((int) (Int64) dr[6]);
			}
			tmpRes = dr[21];
			if (tmpRes != DBNull.Value) {
				s.Cle_denomination = (int) dr[21];
				s.LibelleDenomination = (string) dr[12];
			}

			tmpRes = dr[25];
			if (tmpRes != DBNull.Value) {
				s.Cle_Bloc = (int) dr[25];
			}
			tmpRes = dr[25];
			if (tmpRes != DBNull.Value) {
				s.Cle_Bloc = (int) dr[25];
			}

			tmpRes = dr[29];
			if (tmpRes != DBNull.Value) {
				s.cle_Image = Convert.ToInt32(dr[29]);
			}

			tmpRes = dr[30];
			if (tmpRes != DBNull.Value) {
				s.Cle_PointAcces = Convert.ToInt32(dr[30]);
			}

			tmpRes = dr[26];
			if (tmpRes != DBNull.Value) {
				s.Cle_LigneReservation = (int) tmpRes;
				s.Cle_Reservation = (int) dr[27];
			}

			// Any non-zero value sets Acces; NULL leaves the flag as it was.
			tmpRes = dr[31];
			if(tmpRes != DBNull.Value) {
				int i = Convert.ToInt32(tmpRes);
				if(i == 0) {
					s.Acces = false;
				}
				else{
					s.Acces = true;
				}
			}
			// Every row writes the one Salle object shared by all seats. After loading, the flag
			// holds the last row's value, and LoadData tests it to decide whether to rescale.
			s.Salle.DirectX = !(Convert.ToInt32(dr[28]) == 0);
		}

		private void readDecorsDataSalle(IDataReader dr, DecorsData decorsData) {
			decorsData.setData((float) dr[0], (float) dr[1], (float) dr[2], (float) dr[3], (float) dr[4], (float) dr[5]);
			decorsData.Type = (int) dr[6];
			decorsData.Cle_place = (int) dr[7];
		}

		/// <summary>
		/// Uses the same positions as readSeatData. The six coordinates are read as float or, when
		/// typeFloat is false, as double and then narrowed, and the type is read as int instead of
		/// sbyte. Contingent fields go through Convert and are each guarded, because the key is
		/// coalesced to 0 while colour and image type can be NULL.
		/// </summary>
		private void readSeatDataSalle(IDataReader dr, SiegeData s, bool typeFloat) {
			if (typeFloat) {
				s.setData((float) dr[0], (float) dr[1], (float) dr[2], (float) dr[3], (float) dr[4], (float) dr[5]);
			}
			else {
				s.setData((float) (double) dr[0], (float) (double) dr[1], (float) (double) dr[2], (float) (double) dr[3], (float) (double) dr[4], (float) (double) dr[5]);
			}
			s.typeFauteuil = (int) dr[8];
			s.NumeroDeRang = (int) dr[9];
			s.NumeroDansRang = (int) dr[10];
			s.Statut = (int) dr[11];
			s.Cle_place = (int) dr[20];
			s.NumeroPlace = (string) dr[22];
			object tmpRes = dr[23];
			if (tmpRes != DBNull.Value) {
				s.LibelleZone = (string) tmpRes;
			}

			tmpRes = dr[24];
			if (tmpRes != DBNull.Value) {
				s.NumeroBis = (string) tmpRes;
			}

			tmpRes = dr[16];
			if (tmpRes != DBNull.Value) {
				s.Cle_contingent = Convert.ToInt32(tmpRes);
				if (dr[7] != DBNull.Value) {
					s.couleurContingent = ColorTranslator.FromOle(Convert.ToInt32(dr[7]));
				}
				if (dr[13] != DBNull.Value) {
					s.typeImageContingent = Convert.ToSByte(dr[13]);
				}
				s.LibelleContingent = Convert.ToString(dr[17]);
			}

			tmpRes = dr[14];
			if (tmpRes != DBNull.Value) {
				s.Cle_etage = (int) tmpRes;
				s.LibelleEtage = (string) dr[15];
			}

			tmpRes = dr[18];
			if (tmpRes != DBNull.Value) {
				s.Cle_serie = (int) dr[18];
				s.LibelleSerie = (string) dr[19];
				tmpRes = dr[6];
				s.couleurSerie = ColorTranslator.FromOle((int) (Int64) dr[6]);
			}

			tmpRes = dr[21];
			if (tmpRes != DBNull.Value) {
				s.Cle_denomination = (int) dr[21];
				s.LibelleDenomination = (string) dr[12];
			}

			tmpRes = dr[25];
			if (tmpRes != DBNull.Value) {
				s.Cle_Bloc = (int) dr[25];
			}
			s.Salle.DirectX = !(Convert.ToInt32(dr[28]) == 0);

			tmpRes = dr[29];
			if (tmpRes != DBNull.Value) {
				s.cle_Image = (int) tmpRes;
			}

			tmpRes = dr[30];
			if (tmpRes != DBNull.Value) {
				s.Cle_PointAcces = (int) tmpRes;
			}
		}

		public Hashtable ImageDatas {
			get { return this.imageDatas; }
			set { this.imageDatas = value; }
		}

		/// <summary>
		/// Resolves the application base directory, or the system temp folder when that is empty,
		/// then appends temp, the server and the database. It returns the full path and creates the
		/// directory if missing on every read. Caches for different databases therefore never share
		/// a folder.
		/// </summary>
		public string TempPathSalle {
			get {
				string pathTemp = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
				if (pathTemp == null || pathTemp == "") {
					pathTemp = Path.GetTempPath();
				}

				pathTemp = Path.Combine(pathTemp, "temp");

				pathTemp = Path.Combine(pathTemp, this.serveur);
				pathTemp = Path.Combine(pathTemp, this.database);

				pathTemp = Path.GetFullPath(pathTemp) ;

				if (!Directory.Exists(pathTemp)) {
					Directory.CreateDirectory(pathTemp);
				}

				return pathTemp;

			}
		}

		/// <summary>
		/// Fills ImageDatas from a text cache file and the database. The file's first line is the
		/// plan date, the second the seat factor, then one record per image. Records are parsed
		/// only while ImageDatas is empty, and a short record stops parsing and reloads all images
		/// from the database instead. With a file, only venue images dated after the stored date
		/// are fetched next; without one, all images are fetched. The file is rewritten when
		/// anything new arrived.
		/// </summary>
		private void getDatabaseImages() {
			try {
				this.pathXmlImageDescription = Path.Combine(this.TempPathSalle, "salle-" + this.CleSalle + "-" + "images.sat");
				bool modifications = false;
				if (File.Exists(this.pathXmlImageDescription)) {
					FileStream fs = File.OpenRead(this.pathXmlImageDescription);
					StreamReader sr = new StreamReader(fs);
					string th = sr.ReadLine();
					this.salle.DateDerniereModification = DateTime.Parse(th, CultureInfo.InvariantCulture);

					string facteurSiegeSalle = sr.ReadLine();
					this.salle.FacteurSalle = float.Parse(facteurSiegeSalle, CultureInfo.InvariantCulture);

					// A newer plan date in the database replaces the factor and date just read and
					// forces a rewrite of the file.
					modifications = modifications || this.getLastFacteurSalle();
					if (this.ImageDatas.Count == 0) {
						string imageRecord = sr.ReadLine();
						while (imageRecord != null ) {
							string[] imageRecordArray = imageRecord.Split(';');
							// The ten fields are, in order: DecalageX, DecalageY, FacteurZoom,
							// Type number, NiveauZoom number, FilePath, width, height,
							// TaillePolice and CleImage, with the floats in invariant culture.
							if (imageRecordArray.Length >= 10) {
								ImageData img = new ImageData();
								img.DecalageX = float.Parse(imageRecordArray[0], CultureInfo.InvariantCulture);
								img.DecalageY = float.Parse(imageRecordArray[1], CultureInfo.InvariantCulture);
								img.FacteurZoom = float.Parse(imageRecordArray[2], CultureInfo.InvariantCulture);
								img.Type = (TypesImage) int.Parse(imageRecordArray[3]);
								img.NiveauZoom = (NiveauZoom) int.Parse(imageRecordArray[4]);
								img.FilePath = imageRecordArray[5];
								img.Size = new Size(int.Parse(imageRecordArray[6]), int.Parse(imageRecordArray[7]));
								img.TaillePolice = int.Parse(imageRecordArray[8]);
								img.CleImage = int.Parse(imageRecordArray[9]);
								this.ajouteImageToImageDatas(img);
								imageRecord = sr.ReadLine();
							} else {
								IDataReader dr = this.getAllImagesPourSalle(this.cleSalle);
								modifications = !(this.addImageFromDataReader(dr) == 0);
								dr.Close();
								break;
							}
						}
					}
					sr.Close();
					fs.Close();

					// Uses the date as it stands after the steps above, which getLastFacteurSalle
					// or a full reload may have raised.
					IDataReader drImg = this.getNewImagesPourSalle(this.salle.DateDerniereModification, this.cleSalle);
					modifications = modifications || this.addImageFromDataReader(drImg) != 0;
					drImg.Close();
				} else {
					IDataReader drImg = this.getAllImagesPourSalle(this.cleSalle);
					modifications = modifications || this.addImageFromDataReader(drImg) != 0;
					drImg.Close();
				}
				if (modifications) {
					this.genereXmlImageCache(this.pathXmlImageDescription);
				}
				// Runs after the file is written, so the copies it makes for other zoom levels are
				// not part of that write.
				this.completeImageDatas();
			} catch(Exception e) {
				throw new Exception("RenderModel.getDatabaseImages:" + e.Message + "\n" + e.StackTrace, e);
			}
		}

		/// <summary>
		/// Rewrites the cache only when getDatabaseImages set its path and the file still exists.
		/// This write includes the copies made by completeImageDatas, each keeping its own
		/// NiveauZoom, so a reload files them under Tous again.
		/// </summary>
		public void SaveImagesData() {
			if (this.pathXmlImageDescription != null  && File.Exists(this.pathXmlImageDescription)){
				this.genereXmlImageCache(this.pathXmlImageDescription);
			}
		}

		/// <summary>
		/// Writes plain semicolon-separated text, replacing any existing file. Floats use the
		/// invariant culture, so getDatabaseImages can parse them back whatever the locale. One
		/// line is written per entry per zoom table, in the field order getDatabaseImages reads.
		/// </summary>
		private void genereXmlImageCache(string filePath) {
			StreamWriter sw = File.CreateText(filePath);
			sw.WriteLine(this.salle.DateDerniereModification.ToString(CultureInfo.InvariantCulture));
			sw.WriteLine(this.salle.FacteurSalle.ToString(CultureInfo.InvariantCulture));

			foreach (Hashtable ht in this.ImageDatas.Values) {
				foreach (ImageData img in ht.Values) {
					sw.Write(img.DecalageX.ToString(CultureInfo.InvariantCulture));
					sw.Write(";");
					sw.Write(img.DecalageY.ToString(CultureInfo.InvariantCulture));
					sw.Write(";");
					sw.Write(img.FacteurZoom.ToString(CultureInfo.InvariantCulture));
					sw.Write(";");
					sw.Write(((int) img.Type).ToString());
					sw.Write(";");
					sw.Write(((int) img.NiveauZoom).ToString());
					sw.Write(";");
					sw.Write(img.FilePath);
					sw.Write(";");
					sw.Write(img.Size.Width.ToString());
					sw.Write(";");
					sw.Write(img.Size.Height.ToString());
					sw.Write(";");
					sw.Write(img.TaillePolice);
					sw.Write(";");
					sw.WriteLine(img.CleImage);
				}
			}
			sw.Close();
		}

		/// <summary>
		/// Consumes a reader from getAllImagesPourSalle or getNewImagesPourSalle and returns the
		/// number of rows read. Each row raises the Salle's date to the newest image date and takes
		/// the venue factor when it is not NULL. Image bytes are written to disk only if the target
		/// file is absent, so an existing file is reused as is. Rows stored with size 0 by 0 are
		/// measured after the reader is closed, because the measuring update needs the same
		/// connection.
		/// </summary>
		private int addImageFromDataReader(IDataReader dataReader) {
			try {
				int i = 0;
				Hashtable imagesAUpdater = new Hashtable();
				while (dataReader.Read()) {
					object d = dataReader["date"];
					if (!DBNull.Value.Equals(d)) {
						DateTime db = (DateTime) d;
						if (db > this.salle.DateDerniereModification) {
							this.salle.DateDerniereModification = db;
						}
					}
					d = dataReader["facteurSiegeSalle"];
					if(!DBNull.Value.Equals(d)) {
						this.salle.FacteurSalle = (float) d;
					}
					ImageData img = new ImageData();
					img.DecalageX = (float) dataReader["DecalageX"];
					img.DecalageY= (float) dataReader["DecalageY"];
					img.FacteurZoom = (float) dataReader["FacteurZoom"];
					img.Type = (TypesImage) dataReader["Type"];
					img.NiveauZoom = (NiveauZoom) dataReader["NiveauZoom"];

					// For venue 12 and an image of type number 3, the name is 12-3- followed by
					// the type name, a dash, the zoom name and .sat.
					img.FilePath = Path.Combine(this.TempPathSalle, dataReader["cle_salle"] + "-" + (int) img.Type + "-" + img.Type + "-" + img.NiveauZoom + ".sat");
					img.TaillePolice = System.Convert.ToInt32(dataReader["TaillePolice"]);
					img.CleImage = (int) dataReader["cle_image"] ;

					if (!File.Exists(img.FilePath)) {
						FileStream fs = File.Create(img.FilePath);
						byte[] buffer = (byte[]) dataReader["Data"];
						fs.Write(buffer, 0, buffer.Length);
						fs.Close();
					}

					// A stored size of 0 by 0 equals Size.Empty and queues the image for
					// measuring; any other size is kept as read.
					img.Size = new Size((int) dataReader["Largeur"], (int) dataReader["Hauteur"]);
					if (img.Size == Size.Empty) {
						imagesAUpdater.Add(dataReader["cle_image"], img);
					}
					this.ajouteImageToImageDatas(img);

					i++;
				}
				dataReader.Close();

				foreach (DictionaryEntry dicEntry in imagesAUpdater) {
					this.updateSizeDBForImage(dicEntry.Key, (ImageData) dicEntry.Value);
				}
	
				return i;
			} catch(Exception e) {
				throw new Exception("RenderModel.addImageFromDataReader:", e.InnerException);
			} finally {
				dataReader.Close();
			}
		}

		/// <summary>
		/// Opens the cached file to get its pixel size, stores that in the image table and then in
		/// img.Size. Disposing the image at the end releases the file.
		/// </summary>
		private void updateSizeDBForImage(object cleImage, ImageData img) {
			using (Image image = Image.FromFile(img.FilePath)) {
				StringBuilder commandText = new StringBuilder();
				commandText.Append("update image set ");
				commandText.Append(" largeur = ?largeur ");
				commandText.Append(" , hauteur = ?hauteur ");
				commandText.Append(" where cle_image = ?cle ");
				
				IDbCommand updateCommand = this.Connection.CreateCommand();
				updateCommand.CommandText = commandText.ToString();

				IDbDataParameter p;
				p = updateCommand.CreateParameter();
				p.ParameterName = "largeur";
				p.Value = image.Width;
				updateCommand.Parameters.Add(p);
				
				p = updateCommand.CreateParameter();
				p.ParameterName = "hauteur";
				p.Value = image.Height;
				updateCommand.Parameters.Add(p);

				p = updateCommand.CreateParameter();
				p.ParameterName = "cle";
				p.Value = cleImage;
				updateCommand.Parameters.Add(p);

				try {
					updateCommand.ExecuteNonQuery();
				} catch(Exception e) {
					throw new Exception("RenderModel.updateSizeDBForImage:", e);
				}

				img.Size = new Size(image.Width, image.Height);
			}
		}

		/// <summary>
		/// Returns only images whose cle_salle equals this venue and whose date is after
		/// dateDerniereModif; shared images are not included. On error the connection is closed and
		/// a wrapped exception is thrown.
		/// </summary>
		private IDataReader getNewImagesPourSalle(DateTime dateDerniereModif, int cleSalle) {
			StringBuilder commandText = new StringBuilder();
			commandText.Append("select im.*, s.dateModificationPlan, s.facteurSiegeSalle ");
			commandText.Append(" from image as im ");
			commandText.Append(" inner join salle as s on s.cle_salle = im.cle_salle ");
			commandText.Append(" where s.cle_salle = ?cleSalle ");
			commandText.Append(" and im.date > ?date ");
			commandText.Append(" order by im.date desc");

			IDbCommand command = this.Connection.CreateCommand();
			command.CommandText = commandText.ToString();

			IDbDataParameter p = command.CreateParameter();
			p.ParameterName = "cleSalle";
			p.Value = this.CleSalle;
			command.Parameters.Add(p);

			p = command.CreateParameter();
			p.ParameterName = "date";
			p.DbType = DbType.DateTime;
			p.Value = dateDerniereModif;
			command.Parameters.Add(p);

			try {
				return command.ExecuteReader();
			} catch (Exception e) {
				command.Connection.Close();
				throw new Exception("RenderModel.getNewImagesPourSalle:", e);
			}

		}

		/// <summary>
		/// For each type and zoom level, picks the newest image among shared ones and this venue's
		/// own, limited to types 0 to 74 with non-empty data. MySQL temporary tables live for the
		/// connection's session, so the table is dropped first in case an earlier call left one.
		/// </summary>
		private IDataReader getAllImagesPourSalle(int cleSalle) {
			IDbCommand command = this.Connection.CreateCommand();
			try {
				command.CommandText = "drop table if exists maxDate";
				command.ExecuteNonQuery();
			
				StringBuilder commandText = new StringBuilder();
				commandText.Append("create temporary table maxDate ");
				// c is the venue when its own newest image is the newest of the pair, else 0 for a
				// shared image, so the join on im.cle_salle only matches shared rows whose stored
				// cle_salle is 0, not NULL.
				commandText.Append(" select Type as T1, max(date) as D1 , case when max(case when cle_salle > 0 then date end) = max(date) then max(cle_salle) else 0 end as c, NiveauZoom  ");
				commandText.Append(" from image where (cle_salle is null or cle_salle = 0 or cle_salle = ?cleSalle) ");
				commandText.Append(" and Type >= 0 and Type <= 74 and data<>'' ");
				commandText.Append(" group by Type, NiveauZoom ");

				command.CommandText = commandText.ToString();

				IDbDataParameter p = command.CreateParameter();
				p.ParameterName = "cleSalle";
				p.Value = this.CleSalle;
				command.Parameters.Add(p);
				
				command.ExecuteNonQuery();

				// Rows must match the newest date, type, zoom level and owner. If two rows tie on
				// all four, both return and the one read later wins in ImageDatas. The venue
				// columns are NULL for shared rows, and addImageFromDataReader skips NULLs.
				commandText = new StringBuilder();
				commandText.Append(" select im.*, s.dateModificationPlan, s.facteurSiegeSalle from image as im ");
				commandText.Append(" inner join maxDate as m on ");
				commandText.Append(" m.d1 = im.date and m.t1 = im.type ");
				commandText.Append(" and m.c = im.cle_salle and im.NiveauZoom = m.NiveauZoom");
				commandText.Append(" left outer join salle as s on s.cle_salle = m.c  ");

				// The command object is reused for the final select, so the earlier parameter is
				// cleared.
				command.Parameters.Clear();
				command.CommandText = commandText.ToString();
				return command.ExecuteReader();
			} catch(Exception e) {
				command.Connection.Close();
				throw new Exception("RenderModel.getAllImagesPourSalle:", e);
			}
		}

		private void ajouteImageToImageDatas(ImageData img) {
			this.ajouteImageToImageDatas(img.NiveauZoom, img);
		}

		/// <summary>
		/// Files an image under its zoom level and type, creating the inner table on first use. An
		/// existing entry for the same type is replaced.
		/// </summary>
		private void ajouteImageToImageDatas(NiveauZoom niveauZoom, ImageData img) {
			Hashtable hImageTypes = (Hashtable) this.ImageDatas[niveauZoom];
			if (hImageTypes == null) {
				hImageTypes = new Hashtable();
				if (this.ImageDatas[niveauZoom] == null) {
					this.ImageDatas[niveauZoom] = hImageTypes;
				}
			}
			hImageTypes[img.Type] = img;
		}

		/// <summary>
		/// Makes each image stored under NiveauZoom.Tous also reachable under Rapproche, Ajuste and
		/// Travail. The same object is shared, and it replaces any level-specific image of that
		/// type.
		/// </summary>
		private void completeImageDatas() {
			Hashtable hImageTypes = (Hashtable) this.ImageDatas[NiveauZoom.Tous];
			if (hImageTypes != null) {
				foreach (ImageData img in hImageTypes.Values) {
					this.ajouteImageToImageDatas(NiveauZoom.Rapproche, img);
					this.ajouteImageToImageDatas(NiveauZoom.Ajuste, img);
					this.ajouteImageToImageDatas(NiveauZoom.Travail, img);
				}
			}
		}

		/// <summary>
		/// Opens the cached file as a new Image on each call and queues it for Cleanup to dispose;
		/// the file stays open until then. Returns null when no entry exists, but a missing or
		/// unreadable file throws.
		/// </summary>
		private Image loadImagePourNiveauZoomEtType(TypesImage type, NiveauZoom niveauZoom) {
			ImageData img = this.GetImageDataPourNiveauZoomEtType(type, niveauZoom);
			if (img == null) {
				return null;
			}

			Image image = Image.FromFile(img.FilePath);
			this.DisposableQueue.Enqueue(image);
			return image;
		}

		/// <summary>
		/// Same as the overload above, and also reports the file path through filePath, which is
		/// null when no entry exists.
		/// </summary>
		private Image loadImagePourNiveauZoomEtType(TypesImage type, NiveauZoom niveauZoom, out string filePath) {
			filePath = null;
			ImageData img = this.GetImageDataPourNiveauZoomEtType(type, niveauZoom);
			if (img == null) {
				return null;
			}

			Image image = Image.FromFile(img.FilePath);
			this.DisposableQueue.Enqueue(image);
			filePath = img.FilePath;
			return image;
		}

		/// <summary>
		/// Gives each contingent an image at Travail zoom. The three constant types use fixed image
		/// types; when none is loaded, imageContingent and filePath become null. Any other type
		/// gets a copy of the mask recoloured to the contingent's colour, saved as PNG and reused
		/// from disk on later loads, with one file per colour. Example: opaque red has ARGB -65536,
		/// giving ctg--65536.sat. Errors are rethrown wrapped.
		/// </summary>
		private void assignImageContingent() {
			try {
				if (this.htContingents != null) {
					foreach (Contingent ctg in this.htContingents.Values) {
						if (ctg.type == TYPEIMAGEFNAC) {
							ctg.imageContingent = this.loadImagePourNiveauZoomEtType(TypesImage.Fnac, NiveauZoom.Travail, out ctg.filePath);
						}
						else if (ctg.type == TYPEIMAGEWEB) {
							ctg.imageContingent = this.loadImagePourNiveauZoomEtType(TypesImage.Web, NiveauZoom.Travail, out ctg.filePath);
						}
						else if (ctg.type == TYPEIMAGEHANDIC) {
							ctg.imageContingent = this.loadImagePourNiveauZoomEtType(TypesImage.Handic, NiveauZoom.Travail, out ctg.filePath);
						}
						else {
							// The mask is loaded once per load. If no mask image exists, the
							// Bitmap copy below cannot be made and the error is rethrown wrapped.
							if (this.imageMasqueContingent == null) {
								this.imageMasqueContingent = this.loadImagePourNiveauZoomEtType(TypesImage.MasqueContingent, NiveauZoom.Travail);
							}

							if (ctg.filePath == null || ctg.filePath == "") {
								ctg.filePath = Path.Combine(this.TempPathSalle, "ctg-" + ctg.couleur.ToArgb().ToString() + ".sat");
							}
							if (ctg.imageContingent != null) {
								ctg.imageContingent.Dispose();
								ctg.imageContingent = null;
							}
							if (!File.Exists(ctg.filePath)) {
								ImageAttributes iaColor = new ImageAttributes();
								ColorMap[] cmArray = new ColorMap[1];
								cmArray[0] = new ColorMap();
								ColorMap mapColor = cmArray[0];
								mapColor.OldColor = Color.Red;
								mapColor.NewColor = ctg.couleur;
								iaColor.SetRemapTable(cmArray);

								Bitmap bTmp = new Bitmap(this.imageMasqueContingent);
								Graphics g = System.Drawing.Graphics.FromImage(bTmp);
								Rectangle rectIma = new Rectangle(0, 0, bTmp.Width, bTmp.Height);
								// The bitmap is drawn onto itself through the remap table, which
								// changes only pixels exactly equal to Color.Red; near-red pixels
								// keep their colour.
								g.DrawImage(bTmp, rectIma, 0, 0, rectIma.Width, rectIma.Height, GraphicsUnit.Pixel, iaColor);
								ctg.imageContingent = bTmp;

								bTmp.Save(ctg.filePath, ImageFormat.Png);
								this.DisposableQueue.Enqueue(ctg.imageContingent);
							}
							else {
								ctg.imageContingent = Image.FromFile(ctg.filePath);
								this.DisposableQueue.Enqueue(ctg.imageContingent);
							}
						}
					}
				}
			} catch(Exception e) {
				throw new Exception("Problème sur les images pour la création des plans \n " + e.ToString(), e);
			}
		}

		/// <summary>
		/// Loads everything under the lock, so keep-alive ticks wait, and the order matters. Images
		/// come first because they set the Salle's date and factor. Seats follow because their rows
		/// set the coordinate flag that decides rescaling. Contingents load before the render
		/// lists, which look them up, and contingent images come last, needing both contingents and
		/// images. ready becomes true and DataLoaded fires only when every step succeeds; a failure
		/// is rethrown wrapped with ready still false.
		/// </summary>
		public void LoadData(int cleRepresentation, int cleSalle, int cleBloc, int numPoste, int cleUtilisateur, bool _modeDegrade, bool acces) {
			lock (this.timerDb) {

				try {
					this.ready = false;
					this.alSieges = new ArrayList(1000);
					this.alDecors = new ArrayList(1000);
					this.imageDatas = new Hashtable();
					this.salle = new Salle();
					this.cleRepresentation = cleRepresentation;
					this.cleSalle = cleSalle;
					this.cleBloc = cleBloc;
					this.ModeDegrade = _modeDegrade;
					this.cleUtilisateur = cleUtilisateur;
					this.numeroPoste = numPoste;
					this.Acces = acces;

					this.getDatabaseImages();
					this.initializeSeats();
				
					if (salle.DirectX == false )
					{
						convertSeatsToDirectX();
					}	

					this.initializeContingents();

					if (_modeDegrade) {
						this.initializeDecors();
					}
					this.rempliTableauxRender();
					this.assignImageContingent();
					this.ready = true;
					this.OnDataLoaded();
				}
				catch (Exception e) {
					throw new Exception("RenderModel.LoadData:" + e.Message + "\n" + e.StackTrace, e);
				}
			}
		}

		public event EventHandler DataLoaded;

		/// <summary>
		/// Raised on the thread that called LoadData while that thread still holds the lock on
		/// timerDb.
		/// </summary>
		protected virtual void OnDataLoaded() {
			if (this.DataLoaded != null) {
				this.DataLoaded(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// A performance key above zero means Representation mode, and 0 or a negative key means
		/// Salle mode. Queries, tables and status columns all switch on this.
		/// </summary>
		public Modes Mode {
			get {
				if (this.cleRepresentation > 0) {
					return Modes.Representation;
				}
				return Modes.Salle;
			}
		}

		/// <summary>
		/// Stores the settings without connecting, because Connection opens on first use. Enabling
		/// the timer starts the one-minute keep-alive, which does nothing until a connection is
		/// open.
		/// </summary>
		public void InitializeDatabase(string strServeur, string strDatabase, string strUsername, string strPassword, int iPort) {
			this.port = iPort;
			this.serveur = strServeur;
			this.database = strDatabase;
			this.userName = strUsername;
			this.password = strPassword;

			this.timerDb.Enabled = true;
		}

		public IList Sieges {
			get {
				return this.alSieges;
			}
		}

		public bool Ready {
			get {
				return this.ready;
			}
		}

		/// <summary>
		/// Rebuilds Invalides after resetting old flags. A seat is flagged when a checked number is
		/// blank. It is also flagged when a later seat on the same floor repeats its row and number
		/// in the row, or its place or bis number when those checks are on. Seats are compared only
		/// forward, so if seats 0 and 3 share floor, row and number, only seat 0 is listed, unless
		/// seat 3 matches a later one. Returns the count. Needs a loaded plan.
		/// </summary>
		public int VerifieSalle(TypesVerification typeVerification) {
			foreach (int i in Invalides) {
				SiegeData seg = (SiegeData) alSieges[i];
				seg.InvalideArrayIndex = -1;
			}
			Invalides.Clear();

			for (int i = 0; i < alSieges.Count; i++) {
				SiegeData seg1 = (SiegeData) alSieges[i];

				// A seat flagged for a blank number skips the duplicate scan.
				if ((typeVerification & TypesVerification.NumPlace) == TypesVerification.NumPlace) {
					if (seg1.NumeroPlace == null || seg1.NumeroPlace.Trim() == string.Empty) {
						seg1.InvalideArrayIndex = this.Invalides.Add(i);
						continue;
					}
				}
				if ((typeVerification & TypesVerification.NumPlaceBis) == TypesVerification.NumPlaceBis) {
					if (seg1.NumeroBis == null || seg1.NumeroBis.Trim() == string.Empty) {
						seg1.InvalideArrayIndex = this.Invalides.Add(i);
						continue;
					}
				}

				for (int j = i + 1; j < alSieges.Count; j++) {
					SiegeData seg2 = (SiegeData) alSieges[j];
					if (seg1.Cle_etage == seg2.Cle_etage && seg1.NumeroDeRang == seg2.NumeroDeRang && seg1.NumeroDansRang == seg2.NumeroDansRang) {
						seg1.InvalideArrayIndex = Invalides.Add(i);
						break;
					}
					else if (seg1.Cle_etage == seg2.Cle_etage) {
						if ((typeVerification & TypesVerification.NumPlace) == TypesVerification.NumPlace && seg1.NumeroPlace == seg2.NumeroPlace) {
							seg1.InvalideArrayIndex = this.Invalides.Add(i);
							break;
						}
						else if ((typeVerification & TypesVerification.NumPlaceBis) == TypesVerification.NumPlaceBis && seg1.NumeroBis == seg2.NumeroBis) {
							seg1.InvalideArrayIndex = this.Invalides.Add(i);
							break;
						}
					}
				}
			}
			return this.Invalides.Count;
		}

		

		/// <summary>
		/// Changes the factor only in memory. It reaches the cache file on the next SaveImagesData
		/// and is never written to the database here.
		/// </summary>
		public void UpdateFacteurs(float facteurSiegeSalle) {
			this.salle.FacteurSalle = facteurSiegeSalle;
		}

		/// <summary>
		/// Runs when the assembly is registered for COM; the registration work is left to ComUtils.
		/// </summary>
		[ComRegisterFunction()]
		static void ComRegister( Type t ) {
			Norvatro.Common.Interop.ComUtils.ComRegister( t );
		}

		[ComUnregisterFunction()]
		static void ComUnregister( Type t ) {
			Norvatro.Common.Interop.ComUtils.ComUnregister( t );
		}

		/// <summary>
		/// Fits raw plan coordinates, bounded from PLAN_PLACE seat types 1 to 16, into a canvas
		/// starting at 1027 by 768, and sets each seat's matrix from its type. The range gets a
		/// margin of 2 below and 3 above. If the bounds do not come back as Int32 or Int64, as with
		/// no seats, the range stays 0 to 1. Runs inside LoadData's lock.
		/// </summary>
		private void convertSeatsToDirectX()
		{
			//Mise a l'echelle de la salle, les coordonnées en base sont comprises entre 0 et 1023 et 0 et 767
			this.Salle.Largeur = 1027;
			this.Salle.Hauteur = 768;

			int largeurSiegeMax = 16;


			int largeurSiegebase =40;

			//On récupere les min et max des x et y afin de définir la zone de recentrage de la salle
			IDbCommand command = this.Connection.CreateCommand();
			command.CommandText = "SELECT Min(X) as XMin, Max(X) as XMax, Min(Y) as YMin, Max(Y) as YMax FROM PLAN_PLACE WHERE Type > 0 and Type < 17 and Cle_Salle = " + this.CleSalle;
			int xMinInit = 0 ;
			int yMinInit = 0;
			int xMaxInit = 1;
			int yMaxInit = 1;
			using (IDataReader dr = command.ExecuteReader())
			{
				dr.Read();
				if (dr[0] is Int32)
				{
					xMinInit = (int)dr[0]-2;
					yMinInit = (int)dr[2]-2;
					xMaxInit = (int)dr[1]+3;
					yMaxInit = (int)dr[3]+3;
				}
				else if (dr[0] is Int64)
				{
					xMinInit = (int)(Int64)dr[0]-2;
					yMinInit = (int)(Int64)dr[2]-2;
					xMaxInit = (int)(Int64)dr[1]+3;
					yMaxInit = (int)(Int64)dr[3]+3;
				}
			}

			Single recentreRatio = largeurSiegeMax;
			// The axis whose range is larger relative to the canvas sets the scale, and the other
			// canvas side shrinks. Example: X from 10 to 410 becomes 8 to 413, a range of 405, and
			// Y from 20 to 220 becomes 18 to 223, a range of 205. 405 times 768 is 311040, which
			// exceeds 205 times 1027, 210535. So the ratio is 1027/405, about 2.536, and Hauteur
			// becomes 519.
			if ( ((xMaxInit-xMinInit)*this.Salle.Hauteur) > ((yMaxInit-yMinInit)*this.Salle.Largeur) )
			{
                // The scale fits the seats' range to the width, for example 1024/(500-0) gives 2.048.
                recentreRatio = (Single)this.Salle.Largeur/(Int32)(xMaxInit-xMinInit);
				this.Salle.Hauteur = (Int32)(recentreRatio*(Int32)(yMaxInit-yMinInit));
			}
			else
			{
				recentreRatio = (Single)this.Salle.Hauteur/(Int32)(yMaxInit-yMinInit);
				this.Salle.Largeur = (Int32)(recentreRatio*(Int32)(xMaxInit-xMinInit));
			}

			// The cap of 16 applies after the canvas size is set, so a small plan's canvas uses
			// the uncapped ratio while its seats use the capped one.
			if (recentreRatio > largeurSiegeMax)
				recentreRatio = largeurSiegeMax;

			// Seat matrices scale by ratio/40. Diagonal types use 0.707 times that, close to cos
			// 45 degrees, giving a 45-degree turn at the same scale. With ratio 2.536 the values
			// are about 0.0634 and 0.0448.
			Single siegeRatio = 1* recentreRatio /largeurSiegebase;
            Single diagoZoom = 0.707F * recentreRatio / largeurSiegebase;

			// Affectation des nouvelles coordonnees en fonction du zoom appliqué.
			foreach (SiegeData data in Sieges)
			{
				// Types 1 to 4 are quarter turns at one scale and 5 to 8 the 45-degree turns
				// between them. Types 9 to 12 repeat 1, 2, 1, 2, and 13 to 15 repeat 6 to 8. Any
				// other type, including 16, uses type 5's matrix.
				switch(data.typeFauteuil)
				{
					case 1:
						data.m00 = siegeRatio;
						data.m01 = 0;
						data.m10 = 0;
						data.m11 = siegeRatio;
						break;
					case 2:
						data.m00 = 0;
						data.m01 = siegeRatio;
						data.m10 = -siegeRatio;
						data.m11 = 0;
						break;
					case 3:
						data.m00 = -siegeRatio;
						data.m01 = 0;
						data.m10 = 0;
						data.m11 = -siegeRatio;
						break;
					case 4:
						data.m00 = 0;
						data.m01 = -siegeRatio;
						data.m10 = siegeRatio;
						data.m11 = 0;
						break;
					case 5:
						data.m00 = diagoZoom;
						data.m01 = diagoZoom;
						data.m10 = -diagoZoom;
						data.m11 = diagoZoom;
						break;
					case 6:
						data.m00 = -diagoZoom;
						data.m01 = diagoZoom;
						data.m10 = -diagoZoom;
						data.m11 = -diagoZoom;
						break;
					case 7:
						data.m00 = -diagoZoom;
						data.m01 = -diagoZoom;
						data.m10 = diagoZoom;
						data.m11 = -diagoZoom;
						break;
					case 8:
						data.m00 = diagoZoom;
						data.m01 = -diagoZoom;
						data.m10 = diagoZoom;
						data.m11 = diagoZoom;
						break;
					case 9:
						data.m00 = siegeRatio;
						data.m01 = 0;
						data.m10 = 0;
						data.m11 = siegeRatio;
						break;
					case 10:
						data.m00 = 0;
						data.m01 = siegeRatio;
						data.m10 = -siegeRatio;
						data.m11 = 0;
						break;
					case 11:
						data.m00 = siegeRatio;
						data.m01 = 0;
						data.m10 = 0;
						data.m11 = siegeRatio;
						break;
					case 12:
						data.m00 = 0;
						data.m01 = siegeRatio;
						data.m10 = -siegeRatio;
						data.m11 = 0;
						break;
					case 13:
						data.m00 = -diagoZoom;
						data.m01 = diagoZoom;
						data.m10 = -diagoZoom;
						data.m11 = -diagoZoom;
						break;
					case 14:
						data.m00 = -diagoZoom;
						data.m01 = -diagoZoom;
						data.m10 = diagoZoom;
						data.m11 = -diagoZoom;
						break;
					case 15:
						data.m00 = diagoZoom;
						data.m01 = -diagoZoom;
						data.m10 = diagoZoom;
						data.m11 = diagoZoom;
						break;
					default:
						data.m00 = diagoZoom;
						data.m01 = diagoZoom;
						data.m10 = -diagoZoom;
						data.m11 = diagoZoom;
						break;
				}
				// On centre les places
				data.x = (data.x - xMinInit)*recentreRatio+recentreRatio/2;
				data.y = (data.y  - yMinInit)*recentreRatio+recentreRatio/2;
			}

		}
	}
}
